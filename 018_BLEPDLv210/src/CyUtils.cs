/*
 * Converts between the text a user types into a Bluetooth LE parameter editor and the
 * little-endian byte lists stored for each field, and provides small helpers for the WinForms
 * controls that show those values. ValidateFieldValue is the main entry point. It sends array
 * values to ConvertStringArrayToByteList and other values to ParseFieldStringValue. Both rely on
 * the hex predicates, on ConvertIntToByteList and on the bit packing in SetBits and
 * AddFieldValueToList. The per-format tables GetNumBytesInType, GetNumBitsInType and
 * GetIntegerTypeRange decide how many bytes each value becomes and which numbers are in range. The
 * remaining members fill and read combo boxes, numeric up-downs, table cells and error providers,
 * and handle XML round-trips, UUID and URI encodings and identifier cleanup; none of them keep
 * state between calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;
using NorleNo.Toolkit.TableView_v1;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using BLE_PDL_v2_10.Profiles;
using BLE_PDL_v2_10.Controls;
using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.Linq;

namespace BLE_PDL_v2_10
{
	public static class CyUtils
	{
		#region Constants

		/// <summary>
		/// Delimiter for resource strings that hold one description per enum member; the position
		/// of each piece must match the order returned by Enum.GetValues.
		/// </summary>
		public const char RESOURCE_SEPARATOR_CHAR = ';';

		/// <summary>
		/// Tolerance added to range bounds in double comparisons, so a value such as 255.000001
		/// still passes a maximum of 255, and used to decide when rounding leaves a value
		/// unchanged.
		/// </summary>
		public const double EPS = 0.00001;

		#endregion

		#region Enum converting

		/// <summary>
        /// Convert string to enum of appropriate type.
        /// </summary>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <param name="value">String value to convert.</param>
        /// <returns>Converted enum value.</returns>
		public static T ConvertStringToEnum<T>(string value)
		{
            // The final argument makes the match case-insensitive, so "channel_39" resolves to
            // CHANNEL_39; a name that is not in the enum makes Enum.Parse throw.
            return (T)Enum.Parse(typeof(T), value, true);
		}

        /// <summary>
        /// Convert string with descriptions to dictionary of enum values and descriptions.
        /// </summary>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <param name="descriptions">String with element descriptions. Should use ';' as a delimiter.</param>
        /// <returns>Dictionary of enum values and descriptions.</returns>
		public static Dictionary<T, string> GetEnumDictionary<T>(string descriptions)
		{
			// Pairs the i-th description with the i-th value in Enum.GetValues order; for an enum
			// {A, B} and the text "x; y" the result is {A: "x", B: "y"}, with the spaces trimmed.
			Dictionary<T, string> dict = new Dictionary<T, string>();
			string[] arr = descriptions.Split(RESOURCE_SEPARATOR_CHAR);
			T[] values = (T[])Enum.GetValues(typeof(T));
			// A count mismatch yields an empty dictionary instead of an exception;
			// FillComboFromDictionary then leaves the combo box untouched.
			if (values.Length != arr.Length) return dict; //resources and enums do not match
			for (int i = 0; i < values.Length; i++)
				dict.Add(values[i], arr[i].Trim());
			return dict;
		}

		/// <summary>
		/// Works like GetEnumDictionary, except that the descriptions at the CHANNEL_37_38 and
		/// CHANNEL_39 positions are attached to the neighbouring value.
		/// </summary>
		public static Dictionary<CyEAdvChannelMap, string> GetChannelsEnumDictionary(string descriptions)
		{
			Dictionary<CyEAdvChannelMap, string> dict = new Dictionary<CyEAdvChannelMap, string>();
			string[] arr = descriptions.Split(RESOURCE_SEPARATOR_CHAR);
			CyEAdvChannelMap[] values = (CyEAdvChannelMap[])Enum.GetValues(typeof(CyEAdvChannelMap));
			if (values.Length != arr.Length) return dict; //resources and enums do not match
			for (int i = 0; i < values.Length; i++)
			{
				// The description found at the CHANNEL_37_38 index goes to the next value and the
				// one at the CHANNEL_39 index goes to the previous value, so when the two are
				// adjacent their texts swap. Both look-ups index beyond the current element, so
				// the enum must not start with CHANNEL_39 or end with CHANNEL_37_38.
				if (values[i] == CyEAdvChannelMap.CHANNEL_37_38)
					dict.Add(values[i + 1], arr[i].Trim());
				else if (values[i] == CyEAdvChannelMap.CHANNEL_39)
					dict.Add(values[i - 1], arr[i].Trim());
				else
					dict.Add(values[i], arr[i].Trim());
			}
			return dict;
		}

        /// <summary>
        /// Get enum description from the resource .
        /// </summary>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <param name="enumValue">Enum value for which we retrieve value from resource.</param>
        /// <param name="res">Resource in which descriptions are located. Each description should be separated by ';'.</param>
        /// <returns>Enum description.</returns>
		public static string GetEnumDescriptionFromRes<T>(T enumValue, string res)
		{
			// Matches by name through ToString rather than by numeric value, and returns an empty
			// string when the value is missing or the resource has fewer pieces than the value's
			// index. Unlike GetEnumDictionary, it tolerates a count mismatch.
			string value = string.Empty;
			string[] arr = res.Split(RESOURCE_SEPARATOR_CHAR);
			T[] values = (T[])Enum.GetValues(typeof(T));
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i].ToString() == enumValue.ToString() 
                    && arr.Length > i)
				{
					value = arr[i].Trim();
					break;
				}
			}
			return value;
		}

		#endregion

        #region Serialization

        /// <summary>
        /// Overwrite certain bits in the uint value. 
        /// </summary>
        /// <param name="initialValue">Initial value to overwrite</param>
        /// <param name="startBit">Start bit number.</param>
        /// <param name="length">Number of bits to overwrite.</param>
        /// <param name="value">Value to put.</param>
        /// <returns>Converted uint value.</returns>
        public static uint SetBits(uint initialValue, int startBit, int length, uint value)
        {
            // The value is shifted without masking, so it must fit in length bits. Example:
            // SetBits(0xFF, 4, 2, 1) gets mask 0x30, clears it to 0xCF, then ORs in 0x10 to give
            // 0xDF.
            uint mask = GetMask(startBit, length);

            return (initialValue & ~mask) // clear bits in region
                | (value << startBit);    // or with value to get final result
        }

        /// <summary>
        /// Sets length consecutive bits starting at startBit; GetMask(2, 3) is 0x1C and a length of
        /// 0 gives 0. C# takes uint shift counts modulo 32, so startBit + length must stay within
        /// 32.
        /// </summary>
        public static uint GetMask(int startBit, int length)
        {
            uint mask = 0;
            for (int i = 0; i < length; i++)
                mask |= ((uint)1 << (startBit + i));
            return mask;
        }
        /// <summary>
        /// Convert comma separated values to separate byte array values. Supported formats: hex values and hex string. 
        /// </summary>
        /// <param name="text">String to convert.</param>
        /// <param name="numBits">Max number of bits per value to convert.</param>
        /// <param name="result">Converted byte values.</param>
        /// <returns>Errors occured while conversion.</returns>
        public static CyCustErr ConvertStringArrayToByteList(string text, int numBits, out List<byte> result, out int elementCount)
        {
            CyCustErr err = CyCustErr.OK;

            result = new List<byte>();

            // Bytes per element, rounded up: 12 bits need 2 bytes and 8 bits need 1.
            int numBytes = (int)Math.Ceiling(numBits / 8.0); // bytes per one value
            // Widths that are not whole bytes are bit-packed one after another instead of each
            // taking whole bytes.
            bool isNotMultipleOf8 = numBits % 8 != 0;
            int remainingBits = 0;

            // Splitting leaves surrounding blanks and empty tokens between repeated separators;
            // the loop below trims each token and drops the empty ones.
            List<string> list = new List<string>(text.Split(CyProfileData.BYTE_ARRAY_SEPARATORS));
            for (int i = 0; i < list.Count; i++) // remove empty strings
            {
                list[i] = list[i].Trim();
                // The i-- offsets the removal, so the element that moves into slot i is checked on
                // the next pass.
                if (string.IsNullOrEmpty(list[i])) list.RemoveAt(i--);
            }

            // A single "0x..." token with elements of at most 8 bits is read as one long hex
            // number split into bytes, least significant first: "0x0102" gives [0x02, 0x01] and
            // elementCount 2.
            if (list.Count == 1 && numBytes == 1 && IsHexStr(list[0]))
            {
                result = ConvertHexStrToByteList(list[0]);
                elementCount = result.Count;
            }
            else
            {
                // Max value for numBits bits.
                // This works for numBits from 0 to 64.
                ulong maxValue = numBits >= 64 ? ulong.MaxValue : (((ulong)1 << numBits) - 1);

                for (int i = 0; i < list.Count; i++)
                {                    
                    string s = list[i];

                    ulong valToAdd = 0;
                    bool validVal = false;

                    // Parse hex value with or without "0x" prefix
                    if (ContainsOnlyHexChars(s) || IsHexStr(s))
                    {                        
                        if (ConvertHexStrToUInt64(s, out valToAdd) == CyCustErr.OK)
                            validVal = true;
                    }

                    // A value wider than numBits is rejected instead of truncated, e.g. 0x1000 for
                    // a 12-bit element.
                    if (validVal && valToAdd > maxValue)
                        validVal = false;

                    if (validVal)
                    {
                        // Whole-byte widths append exactly numBytes little-endian bytes per
                        // element: 0x1234 at 16 bits adds [0x34, 0x12].
                        if (!isNotMultipleOf8)
                            result.AddRange(ConvertIntToByteList(valToAdd, numBytes));
                        else
                            AddFieldValueToList(result, ConvertIntToByteList(valToAdd, numBytes), numBits, ref remainingBits);
                    }
                    else
                    {
                        // The loop continues after a bad token, so result holds only the valid
                        // elements and err holds the same format message however many tokens
                        // failed.
                        err = new CyCustErr(ResourceGen.ErrorWrongFormatArray);
                    }
                }

                // Counts every non-empty token, including ones rejected above.
                elementCount = list.Count;
            }

            return err;
        }


        /// <summary>
        /// Convenience overload for callers that do not need the element count.
        /// </summary>
        public static CyCustErr ConvertStringArrayToByteList(string text, int numBits, out List<byte> result)
        {
            int elementCount;
            return ConvertStringArrayToByteList(text, numBits, out result, out elementCount);
        }

        /// <summary>
        /// Appends a field of fieldBitLength bits to resList, starting at bit bitOffset of the last
        /// byte (0 means byte-aligned), and updates bitOffset to the number of bits used in the new
        /// last byte.
        /// </summary>
        public static void AddFieldValueToList(List<byte> resList, List<byte> fieldBytesValue, int fieldBitLength, ref int bitOffset)
        {
            // A whole-byte field is appended as-is even after a partial byte; that byte's unused
            // upper bits stay zero and the offset resets to 0.
            if (fieldBitLength % 8 == 0 || bitOffset == 0) // add empty bits
            {
                resList.AddRange(fieldBytesValue);
                bitOffset = fieldBitLength % 8;
            }
            else
            {
                // A nonzero offset only arises after an earlier append, so the list has a last
                // byte to merge into.
                byte initialVal = resList[resList.Count - 1];

                // Example: offset 4 with a 4-bit value 0xA and last byte 0x05 gives SetBits(0x05,
                // 4, 4, 0xA) = 0xA5, and the new offset is (4 + 4) % 8 = 0.
                if (fieldBitLength <= 8 - bitOffset) // all the bytes fit to the existing byte
                {
                    resList[resList.Count - 1] = (byte)SetBits(initialVal, bitOffset, fieldBitLength, fieldBytesValue[0]);
                }
                else
                {
                    // Splitting case, e.g. a 12-bit 0xABC (bytes [0xBC, 0x0A]) at offset 4: the
                    // low 4 bits, 0x0C, fill the top nibble of the last byte, which becomes low |
                    // 0xC0.
                    byte firstByteInField = (byte)(GetMask(0, 8 - bitOffset) & fieldBytesValue[0]);

                    resList[resList.Count - 1] = (byte)SetBits(initialVal, bitOffset, fieldBitLength, firstByteInField);

                    // The bits that did not fit move down: 0xBC >> 4 = 0x0B.
                    byte secondByteInField = (byte)(fieldBytesValue[0] >> (8 - bitOffset));

                    if (fieldBytesValue.Count > 1) // if there are more than 1 bytes - complete it
                    {
                        // The next field byte fills the upper bits: SetBits(0x0B, 4, 4, 0x0A) =
                        // 0xAB, so the list ends ..., low | 0xC0, 0xAB, which is 0xABC shifted
                        // left by 4.
                        secondByteInField = (byte)SetBits(secondByteInField, bitOffset, 8 - bitOffset, fieldBytesValue[1]);
                    }

                    resList.Add(secondByteInField);
                }
                // In the 12-bit example, (4 + 12) % 8 = 0, so the next element starts on a byte
                // boundary.
                bitOffset = (bitOffset + fieldBitLength) % 8;
            }
        }

        /// <summary>
        /// Checks text as an array of 8-bit elements; the bytes are discarded and only the error is
        /// returned.
        /// </summary>
        public static CyCustErr ValidateStringArray(string text)
        {
            List<byte> result;
            return ConvertStringArrayToByteList(text, 8, out result);
        }

        /// <summary>
        /// Least significant byte first, truncated or zero-filled to numBytes:
        /// ConvertIntToByteList(0x1234, 3) gives [0x34, 0x12, 0x00].
        /// </summary>
        public static List<byte> ConvertIntToByteList(ulong value, int numBytes)
        {
            List<byte> listRes = new List<byte>();
            for (int i = 0; i < numBytes; i++)
            {
                listRes.Add((byte)((value >> (i * 8)) & 0xFF));
            }
            return listRes;
        }

        /// <summary>
        /// The right shift on a signed long is arithmetic, so negative values fill upper bytes with
        /// 0xFF: -2 with 2 bytes gives [0xFE, 0xFF].
        /// </summary>
        public static List<byte> ConvertIntToByteList(long value, int numBytes)
        {
            List<byte> listRes = new List<byte>();
            for (int i = 0; i < numBytes; i++)
            {
                listRes.Add((byte)((value >> (i * 8)) & 0xFF));
            }
            return listRes;
        }

        /// <summary>
        /// Starts from all eight little-endian bytes and drops zeros above the first byte; 0x1234
        /// gives [0x34, 0x12], and 0 still gives [0x00].
        /// </summary>
        public static List<byte> ConvertIntToByteList(long value)
        {
            List<byte> listRes = new List<byte>();
            for (int i = 0; i < 8; i++)
            {
                listRes.Add((byte)((value >> (i * 8)) & 0xFF));
            }
            // remove excess, leave at least 1
            for (int i = listRes.Count - 1; i >= 1; i--)
            {
                if (listRes[i] == 0) listRes.RemoveAt(i);
            }
            return listRes;
        }

        /// <summary>
        /// Turns one hex number into bytes, least significant first: "0x123" is padded to "0123",
        /// read as [0x01, 0x23], then reversed to [0x23, 0x01].
        /// </summary>
        public static List<byte> ConvertHexStrToByteList(string str)
        {
            List<byte> list = new List<byte>();
            // Empty input and non-hex input both return an empty list, so callers cannot tell them
            // apart by the result.
            if (string.IsNullOrEmpty(str)) return list;
            // Only a lowercase "0x" prefix is removed; "0X12" then fails the hex check and yields
            // an empty list.
            if (str.StartsWith("0x")) str = str.Remove(0, "0x".Length);
            if (str.Length % 2 == 1) str = str.Insert(0, "0");
            if (!ContainsOnlyHexChars(str)) return list;
            for (int i = 0; i < str.Length; i += 2)
            {
                byte val = Convert.ToByte(str.Substring(i, 2), 16);
                list.Add(val);
            }
            list.Reverse();
            return list;
        }

        /// <summary>
        /// Inverse of ConvertHexStrToByteList: reads from the last byte down, so [0x23, 0x01] gives
        /// "0123", without a prefix.
        /// </summary>
        public static string ConvertByteListToHexStr(List<byte> byteList)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = byteList.Count - 1; i >= 0; i--)
            {
                sb.Append(byteList[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Keeps list order and puts ':' after each byte: [0x01, 0xAB] is built as "01:AB:" before
        /// the trim.
        /// </summary>
        public static string ConvertByteListToDirectHexStr(List<byte> byteList)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < byteList.Count; i++)
            {
                sb.Append(byteList[i].ToString("X2"));
                sb.Append(":");
            }
            // Trim removes separator characters from both ends of the built string.
            return sb.ToString().Trim(CyProfileData.BYTE_ARRAY_SEPARATORS);
        }

        public static List<byte> ConvertDirectHexStrToByteList(string str)
        {
            // Every "0x" occurrence is removed, not only a leading one, so each token may carry
            // its own prefix.
            str = str.Replace("0x", ""); 
            List<byte> list = new List<byte>();
            if (string.IsNullOrEmpty(str)) return list;
            string[] arr = str.Split(CyProfileData.BYTE_ARRAY_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in arr)
            {
                // Each token is parsed as a hex byte in input order; a token that is not hex or is
                // above FF makes Convert.ToByte throw, and nothing here catches it.
                byte val = Convert.ToByte(s, 16);
                list.Add(val);
            }
            return list;
        }

        /// <summary>
        /// Tries decimal first, then hex: "10" gives 10, "1A" gives 26 and "0x1A" gives 26, while
        /// text that is neither gives 0.
        /// </summary>
        public static int ConvertStrToInt(string str)
        {
            int res = 0;
            if (!int.TryParse(str, out res))
                res = CyUtils.ConvertHexStrToInt(str);
            return res;
        }

		/// <summary>
		/// Convert string to int assuming that is it hex format
		/// </summary>
		/// <param name="str">Hex string.</param>
		/// <returns>Conversion result integer value. Zero is returned if str is not hex.</returns>
        public static int ConvertHexStrToInt(string str)
        {
            int res = 0;
            // The empty string passes ContainsOnlyHexChars, so it is not rejected by this check.
            if (IsHexStr(str) || ContainsOnlyHexChars(str))
            {
                str = str.Replace("0x", "");
                // Base-16 parsing fills 32 bits as two's complement, so "FFFFFFFF" comes back as
                // -1.
                res = Convert.ToInt32(str, 16);
            }
            return res;
        }

        /// <summary>
        /// Converts string to uint64 assuming that it is in hex format.
        /// </summary>
        /// <param name="s">String to convert.</param>
        /// <param name="res">Conversion res.</param>
        /// <returns>CyCustErr.OK if succeeded, error with message otherwise.</returns>
        public static CyCustErr ConvertHexStrToUInt64(string s, out UInt64 res)
        {
            // res stays 0 on failure, and the exception message is returned as the error instead
            // of propagating.
            res = 0;
            try
            {
                res = Convert.ToUInt64(s.Replace("0x", "").Trim(), 16);
            }
            catch (Exception ex)
            {
                return new CyCustErr(ex.Message);
            }
            return CyCustErr.OK;
        }

		/// <summary>
		/// Check if char is valid hex character.
		/// </summary>
		/// <param name="c">Char to check.</param>
		/// <returns>True if it is valid hex character, false otherwise</returns>
		public static bool IsHexChar(char c)
		{
			// Accepts both cases of the letters A–F.
			return "ABCDEFabcdef0123456789".IndexOf(c) >= 0;
		}

		/// <summary>
		/// Check if string is valid hex string: "0x" in the beginning and valid hex characters ever after that.
		/// </summary>
		/// <param name="str">String to check.</param>
		/// <returns>True if hex string is valid, false otherwise</returns>
		public static bool IsHexStr(string str)
		{
			// Requires a lowercase "0x" and at least one digit after it: "0x" and "0X1F" are
			// false, "0x1f" is true.
			bool ret = str.StartsWith("0x") && str.Length > 2;
			for (int i = 2; i < str.Length; i++)
			{
				ret &= IsHexChar(str[i]);
			}
			return ret;
		}

		/// <summary>
		/// Returns true for the empty string, because no character fails the test.
		/// </summary>
		public static bool ContainsOnlyHexChars(string str)
		{
			bool ret = true;
			for (int i = 0; i < str.Length; i++)
			{
				ret &= IsHexChar(str[i]);
			}
			return ret;
		}

		/// <summary>
		/// Convert float value to 16-bit SFLOAT value.
		/// </summary>
		/// <param name="floatValue">Float value to convert.</param>
		/// <returns>Converted 16-bit value.</returns>
        public static ushort ConvertToSFloat(float floatValue)
        {
            // Reinterprets the float's bits as an int to pack them into 16 bits: sign in bit 15,
            // exponent in bits 10–14, 10 mantissa bits below.
            int intValue = BitConverter.ToInt32(BitConverter.GetBytes(floatValue), 0);
            // Moves the sign from bit 31 down to bit 15.
            int sign = (int)((uint)intValue >> 16) & 0x00008000;
            // Adding half of the 13 mantissa bits that will be dropped rounds to nearest before
            // the shift.
            int temp = (intValue & 0x7FFFFFFF) + 0x1000;

            // Values too large to encode, infinities and NaNs take this branch.
            if (temp >= 0x4780B000)
            {
                // The number is too large or is INF or NaN. We warp NaN and INF
                // values unless the mantissa part of the original number is zero.
                if ((intValue & 0x7FFFFFFF) >= 0x4780B000)
                {
                    if (temp < 0x7F800000)
                    {
                        return (ushort)(sign | 0x7C00);
                    }
                    return (ushort)(sign | 0x7C00 | (
                       (intValue & 0x007FFFFF) >> 13));
                }
                // Only the rounding carry pushed the value over, so it is clamped to the largest
                // finite pattern, 0x7BFF.
                return (ushort)(sign | 0x7BFF);
            }

            if (temp >= 0x38800000)
            {
                // Normal range: rebias the exponent and drop 13 mantissa bits. For 1.0f
                // (0x3F800000), temp is 0x3F801000, and (0x3F801000 - 0x38000000) >> 13 gives
                // 0x3C00.
                return (ushort)(sign | temp - 0x38000000 >> 13);
            }
            else if (temp < 0x33000000)
            {
                // Magnitudes below the smallest encodable step become a zero that keeps its sign.
                return (ushort)(sign);
            }

            // Subnormal range: restore the implicit leading 1 in the mantissa, round, and shift
            // right by an amount that grows as the exponent shrinks.
            temp = (intValue & 0x7FFFFFFF) >> 23;
            return (ushort)(sign | ((intValue & 0x007FFFFF | 0x00800000) +
                (0x00800000 >> temp - 102) >> 126 - temp));
        }

        public static byte ConvertBoolToByte(bool value)
        {
            return value ? (byte)1 : (byte)0;
        }
        
        /// <summary>
        /// Decodes UTF-8 bytes to UTF-16, then, when a scheme is required, looks up the low byte of
        /// the first code unit as a prefix key in uriMapDict. The first code unit (2 bytes) is
        /// skipped whether or not the key is found. If 0x01 maps to S, the bytes [0x01, 0x61] give
        /// S + "a".
        /// </summary>
        public static string ConvertByteListToUriStr(List<byte> byteList, Dictionary<int, string> uriMapDict, bool schemeMandatory)
        {
            if (byteList.Count == 0) return string.Empty;
            string resString = string.Empty;
            byte[] resList = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, byteList.ToArray());
            int startPos = schemeMandatory ? 2 : 0;

            // adding the scheme only for the first URI
            if (schemeMandatory)
            {
                int key = resList[0];
                if (uriMapDict.ContainsKey(key))
                {
                    resString = uriMapDict[key];
                }
            }

            // When only the scheme code unit is present, the result is just the mapped prefix, or
            // empty if the key was not found.
            if (resList.Length > startPos)
            {
                byte[] byteStr = new byte[resList.Length - startPos];
                Array.Copy(resList, startPos, byteStr, 0, byteStr.Length);
                resString += Encoding.Unicode.GetString(byteStr);
            }           
            return resString;
        }

        /// <summary>
        /// Builds a scheme code unit followed by the rest of the URI. It starts as 0x0001, and its
        /// low byte is replaced by the key of the prefix that the URI starts with, whose text is
        /// then cut off.
        /// </summary>
        public static List<byte> ConvertUriToByteList(string uri, Dictionary<int, string> uriMapDict)
        {
            if (string.IsNullOrEmpty(uri)) return new List<byte>();
            byte[] tempVal = new byte[] { 0x01, 0x00 };

            foreach (KeyValuePair<int, string> kvp in uriMapDict)
            {
                if (uri.StartsWith(kvp.Value))
                {
                    tempVal[0] = (byte)kvp.Key;
					uri = uri.Substring(kvp.Value.Length);
                }
            }

            byte[] tempListUnicode = Encoding.Unicode.GetBytes(uri);
            byte[] uriByteListUnicode = new byte[tempVal.Length + tempListUnicode.Length];
            tempVal.CopyTo(uriByteListUnicode, 0);
            tempListUnicode.CopyTo(uriByteListUnicode, tempVal.Length);

            // Re-encoding as UTF-8 turns the scheme code unit into a single byte when its key is
            // below 0x80, which ConvertByteListToUriStr reads back as resList[0].
            byte[] uriByteList = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, uriByteListUnicode);

            return uriByteList.ToList();
        }

        /// <summary>
        /// Returns List<String> which contain description of information within one field.
        /// One line contains one line of service descripton in Manufacturer Specific Data
        /// </summary>
        /// <param name="byteList">List of Byte</param>
        /// <returns>List<String></returns>
        public static List<string> GetUriDescription(List<byte> byteList, Dictionary<int, string> uriMapDict)
        {
            // Produces one label per byte, and the scheme lookup applies only at index 0.
            List<string> listResult = new List<string>();
            int index = 0;
            while (index < byteList.Count)
            {
                // Bytes below 0xC2 are decoded alone. From 0xC2 up, a byte starts a two-byte UTF-8
                // sequence, so it and the next byte are decoded together and given two labels, "
                // [0]" and " [1]", keeping one entry per byte.
                if (byteList[index] < 0xC2)
                {
                    listResult.Add(CyUtils.ConvertByteListToUriStr((new List<byte>() { byteList[index] }), uriMapDict, index == 0));
                    index++;
                }
                else if (index + 1 < byteList.Count)
                {
                    string res = CyUtils.ConvertByteListToUriStr(new List<byte>() { byteList[index], byteList[index + 1] }, uriMapDict, index == 0);
                    listResult.Add(res + " [0]");
                    listResult.Add(res + " [1]");
                    index += 2;
                }
                else
                {
                    // A lead byte with no following byte ends the walk, so the result then has one
                    // entry fewer than the input has bytes.
                    break;
                }
            }
            return listResult;
        }


        /// <summary>
        /// Validate input value of property. Return error message if value is not valid.
        /// </summary>
        /// <param name="field">Field to validate value of.</param>
        /// <returns>Error message, null if value is valid.</returns>
        public static CyCustErr ValidateFieldValue(CyFieldExt field)
        {
            List<byte> bytes;
            CyCustErr err;
            // Arrays are checked element by element at the width of their data format; every other
            // value type goes through the single-value parser.
            if (field.ValueType == CyEFieldValueType.ARRAY)
            {
                err = CyUtils.ConvertStringArrayToByteList(field.GeneralValue, CyUtils.GetNumBitsInType(field.DataFormat), out bytes);
            }
            else
            {
                err = CyUtils.ParseFieldStringValue(field.GeneralValue, field.DataFormat, out bytes);
            }

            // The range check runs only after a successful parse, for integer formats whose value
            // type is DEFINED and whose value is not empty.
            if (err.IsOK && CyUtils.IsIntegerType(field.DataFormat) 
                && field.ValueType == CyEFieldValueType.DEFINED
                && !string.IsNullOrEmpty(field.GeneralValue))
            {
                try
                {
                    bool unsigned = IsIntegerUnsignedType(field.DataFormat);

                    CyInterval range;
                    // A declared field range takes priority over the full range of the data
                    // format.
                    if (field.Range != null && field.Range.IsDeclared)
                    {
                        range = new CyInterval(field.Range.Minimum, field.Range.Maximum);
                    }
                    else
                    {
                        range = CyUtils.GetIntegerTypeRange(field.DataFormat);
                    }
                    
                    if (unsigned)
                    {
                        ulong val = 0; 
                        
                        // Hex text is turned into a number from the bytes already parsed, decimal
                        // text is parsed again; both are compared as doubles with EPS added to the
                        // bounds.
                        if (IsHexStr(field.GeneralValue))
                            val = CyHidReportItem.ConvertByteListToUInt(bytes);
                        else
                            val = ulong.Parse(field.GeneralValue);

                        // Max value should not be checked for "Additional values" 
                        // So discrete values count will be checked only if it's 
                        // not an "Additional value".
                        if ((val < range.Minimum - EPS || val > range.Maximum + EPS)
                            && !field.HasAdditionalValue(val.ToString()))
                        {
                            // Values listed as additional values of the field are accepted even
                            // outside the range.
                            err = new CyCustErr(2, ResourceGen.ErrorValueOutOfRange);
                        }
                    }
                    else
                    {
                        long val;
                        if (IsHexStr(field.GeneralValue))
                            val = CyHidReportItem.ConvertByteListToInt(bytes, unsigned);
                        else
                            val = long.Parse(field.GeneralValue);

                        if (val < range.Minimum - EPS || val > range.Maximum + EPS)
                        {
                            if (!field.HasAdditionalValue(val.ToString()))
                                err = new CyCustErr(2, ResourceGen.ErrorValueOutOfRange);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // This check runs for every value type and compares the number of characters against
            // ByteLength. It replaces any earlier error or success.
            if (field.DataFormat == CyEFormats.utf8s && field.GeneralValue.Length > field.ByteLength)
            {
                err = new CyCustErr(ResourceGen.ErrorCellValueExceedLength);
            }
            return err;
        }

        /// <summary>
        /// Parse-only check for a bare value and format; the parsed bytes are thrown away.
        /// </summary>
        public static CyCustErr ValidateFieldValue(string value, CyEFormats format)
        {
            List<byte> byteList;
            return CyUtils.ParseFieldStringValue(value, format, out byteList);
        }

        public static CyCustErr ParseFieldStringValue(string value, CyEFormats format, out List<byte> byteList)
        {
            CyCustErr err = CyCustErr.OK;
            byteList = new List<byte>();
            // Empty or null text is valid and yields no bytes.
            if (string.IsNullOrEmpty(value)) return err;
            try
            {
                switch (format)
                {
                    case CyEFormats.boolean:
                        // Accepts "true" or "false" in any case, stored as a single byte; other
                        // text throws and is caught below.
                        bool boolVal = bool.Parse(value);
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
                        ulong ulongVal;
                        // Decimal text is cut to the byte size of the format, so uint16 "300"
                        // gives [0x2C, 0x01] and an over-range decimal is caught only by the range
                        // check in ValidateFieldValue.
                        if (ulong.TryParse(value, out ulongVal))
                        {
                            byteList = CyUtils.ConvertIntToByteList(ulongVal, CyUtils.GetNumBytesInType(format));
                        }
                        else
                        {   
                            if (IsHexStr(value))
                            {
                                // Hex text keeps as many bytes as it has digit pairs, not the
                                // format's size: "0x1" gives [0x01] even for uint32.
                                byteList = CyUtils.ConvertHexStrToByteList(value);
                            }
                            else
                            {   err = new CyCustErr(1, ResourceGen.ErrorWrongValueFormat); }
                        }
                        break;

                    case CyEFormats.uint128:
                    case CyEFormats.sint128:
                        // 128-bit formats accept only "0x" hex text, and at most 16 bytes.
                        if (CyUtils.IsHexStr(value))
                        {
                            byteList = CyUtils.ConvertHexStrToByteList(value);
                            if (byteList.Count > 16
                                || (format == CyEFormats.sint128 && byteList.Count == 16 && byteList[0] > 0x7F))
                            {   err = new CyCustErr(1, ResourceGen.ErrorWrongValueFormat); }
                        }
                        else
                        {
                            err = new CyCustErr(1, ResourceGen.ErrorWrongValueFormatHex);
                        }
                        break;

                    case CyEFormats.characteristic:
                    case CyEFormats.struct_t:
                    case CyEFormats.regcertdatalist:
                    case CyEFormats.variable:
                        // Opaque formats accept only "0x" hex text, stored as bytes least
                        // significant first.
                        if (IsHexStr(value))
                        {
                            byteList = ConvertHexStrToByteList(value);
                        }
                        else
                        {
                            err = new CyCustErr(1, ResourceGen.ErrorWrongValueFormatHex);
                        }
                        break;

                    case CyEFormats.sint8:
                    case CyEFormats.sint12:
                    case CyEFormats.sint16:
                    case CyEFormats.sint24:
                    case CyEFormats.sint32:
                    case CyEFormats.sint48:
                    case CyEFormats.sint64:
                        long longVal;
                        if (long.TryParse(value, out longVal))
                        {
                            // Negative decimals are sign-extended through the long overload:
                            // sint16 "-2" gives [0xFE, 0xFF].
                            byteList = CyUtils.ConvertIntToByteList(longVal, CyUtils.GetNumBytesInType(format));
                        }
                        else
                        {
                            if (IsHexStr(value))
                            {
                                byteList = CyUtils.ConvertHexStrToByteList(value);
                            }
                            else
                            {   err = new CyCustErr(1, ResourceGen.ErrorWrongValueFormat); }
                        }
                        break;
                    case CyEFormats.float32:
                    case CyEFormats.FLOAT:
                        // float.Parse uses the current culture's decimal separator; text that
                        // fails throws and is caught below.
                        float floatVal = float.Parse(value);
                        byteList.AddRange(BitConverter.GetBytes(floatVal));
                        break;
                    case CyEFormats.SFLOAT:
                        // Stored as the two bytes of the 16-bit pattern from ConvertToSFloat.
                        ushort sfloatVal = CyUtils.ConvertToSFloat(float.Parse(value));
                        byteList.AddRange(BitConverter.GetBytes(sfloatVal));
                        break;
                    case CyEFormats.float64:
                        double doubleVal = double.Parse(value);
                        byteList.AddRange(BitConverter.GetBytes(doubleVal));
                        break;
                    case CyEFormats.utf8s:
                        // Strings are stored as their UTF-8 or UTF-16 code bytes with no
                        // terminator.
                        byteList.AddRange(Encoding.UTF8.GetBytes(value));
                        break;
                    case CyEFormats.utf16s:
                        byteList.AddRange(Encoding.Unicode.GetBytes(value));
                        break;
                    case CyEFormats.uint8_array_sig:
                    case CyEFormats.sint16_array:
                    case CyEFormats.uint8_array:
                        List<byte> listVal;
                        // The element width comes from the format: 16 bits for sint16_array and 8
                        // bits for the other two array formats.
                        err = CyUtils.ConvertStringArrayToByteList(value, CyUtils.GetNumBitsInType(format), out listVal);
                        if (err.IsOK)
                        {
                            byteList.AddRange(listVal);
                        }
                        // Formats with no case here, such as duint16 or gatt_uuid, return OK with
                        // no bytes.
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any parse exception becomes the returned error instead of propagating.
                err = new CyCustErr(ex);
            }
            return err;
        }
        
        public static CyInterval GetIntegerTypeRange(CyEFormats format)
        {
            // Formats that are not integers keep this unbounded interval, because their max stays
            // 0 below.
            CyInterval result = new CyInterval(double.MinValue, double.MaxValue);
            // add reserved
            double min = 0,
                   max = 0;
            switch (format)
            {
                // Note BCC Spec 1.0:
                // Item2Bit and Item4Bit we don't
                // see [2:5] and [0:7].  We see a collection of
                // bits of the declared type.
                case CyEFormats.Item2bit:
                    // Powers of two are exact in double: Item2bit gives 0..3, uint8 gives 0..255.
                    max = Math.Round(Math.Pow(2, 2)) - 1;
                    break;
                case CyEFormats.Item4bit:
                case CyEFormats.nibble:                
                    max = Math.Round(Math.Pow(2, 4)) - 1;
                    break;
                case CyEFormats.Item8bit:
                    max = Math.Round(Math.Pow(2, 8)) - 1;
                    break;
                case CyEFormats.Item16bit:
                    max = Math.Round(Math.Pow(2, 16)) - 1;
                    break;
                case CyEFormats.Item24bit:
                    max = Math.Round(Math.Pow(2, 24)) - 1;
                    break;
                case CyEFormats.Item32bit:
                    max = Math.Round(Math.Pow(2, 32)) - 1;
                    break;
                case CyEFormats.uint8:
                    max = Math.Round(Math.Pow(2, 8)) - 1;
                    break;
                case CyEFormats.uint12:
                    max = Math.Round(Math.Pow(2, 12)) - 1;
                    break;
                case CyEFormats.uint16:
                    max = Math.Round(Math.Pow(2, 16)) - 1;
                    break;
                case CyEFormats.uint24:
                    max = Math.Round(Math.Pow(2, 24)) - 1;
                    break;
                case CyEFormats.uint32:
                    max = Math.Round(Math.Pow(2, 32)) - 1;
                    break;
                case CyEFormats.uint40:
                    max = Math.Round(Math.Pow(2, 40)) - 1;
                    break;
                case CyEFormats.uint48:
                    max = Math.Round(Math.Pow(2, 48)) - 1;
                    break;
                case CyEFormats.uint64:
                    max = Math.Round(Math.Pow(2, 64)) - 1;
                    break;
                case CyEFormats.sint8:
                    // Signed ranges are symmetric around zero: sint8 gives -128..127 and sint12
                    // gives -2048..2047.
                    min = -Math.Round(Math.Pow(2, 7));
                    max = Math.Round(Math.Pow(2, 7)) - 1;
                    break;
                case CyEFormats.sint12:
                    min = -Math.Round(Math.Pow(2, 12) / 2);
                    max = Math.Round(Math.Pow(2, 12) / 2) - 1;
                    break;
                case CyEFormats.sint16:
                    min = -Math.Round(Math.Pow(2, 16) / 2);
                    max = Math.Round(Math.Pow(2, 16) / 2) - 1;
                    break;
                case CyEFormats.sint24:
                    min = -Math.Round(Math.Pow(2, 24) / 2);
                    max = Math.Round(Math.Pow(2, 24) / 2) - 1;
                    break;
                case CyEFormats.sint32:
                    min = -Math.Round(Math.Pow(2, 32) / 2);
                    max = Math.Round(Math.Pow(2, 32) / 2) - 1;
                    break;
                case CyEFormats.sint48:
                    min = -Math.Round(Math.Pow(2, 48) / 2);
                    max = Math.Round(Math.Pow(2, 48) / 2) - 1;
                    break;
                case CyEFormats.sint64:
                    min = -Math.Round(Math.Pow(2, 64) / 2);
                    max = Math.Round(Math.Pow(2, 64) / 2) - 1;
                    break;
            }
            // max is nonzero for every integer case listed above, so it marks whether the switch
            // matched.
            if (max != 0)
                result = new CyInterval(min, max);
            return result;
        }

        public static bool IsIntegerType(CyEFormats format)
        {
            bool res = IsIntegerUnsignedType(format);
            // Depends on sint8 through sint64 being declared contiguously in CyEFormats.
            if (CyEFormats.sint8 <= format && format <= CyEFormats.sint64) res = true;
            return res;
        }

        public static bool IsIntegerUnsignedType(CyEFormats format)
        {
            bool res = false;
            // Depends on the declaration order of CyEFormats: any member placed inside these two
            // spans counts as unsigned.
            if ((CyEFormats.Item2bit <= format && format <= CyEFormats.uint64) ||
                (CyEFormats.duint16 <= format && format <= CyEFormats.gatt_uuid))
            {
                res = true;
            }
            else
            {
                res = false;
            }
            return res;
        }

        public static string FormatArrayIndex(int index)
        {
            // Example: 3 gives "[3]".
            return "[" + index + "]";
        }

        /// <summary>
        /// Sub-byte formats round up to one byte and uint12 and sint12 to two. For the opaque and
        /// array formats the result is the size of one element, strings give 0, and any format not
        /// listed also gives 0.
        /// </summary>
        public static int GetNumBytesInType(CyEFormats format)
        {
            int res = 0;
            switch (format)
            {
                // Note BCC Spec 1.0:
                // Item2Bit and Item4Bit we don't
                // see [2:5] and [0:7].  We see a collection of
                // bits of the declared type.
                case CyEFormats.boolean:
                case CyEFormats.Item2bit:
                case CyEFormats.Item4bit:
                case CyEFormats.nibble:
                case CyEFormats.Item8bit:
                case CyEFormats.uint8:
                case CyEFormats.sint8:
                    res = 1;
                    break;
                case CyEFormats.Item16bit:
                case CyEFormats.uint16:
                case CyEFormats.sint16:
                    res = 2;
                    break;
                case CyEFormats.Item24bit:
                case CyEFormats.uint24:
                case CyEFormats.sint24:
                    res = 3;
                    break;
                case CyEFormats.Item32bit:
                case CyEFormats.uint32:
                case CyEFormats.sint32:
                    res = 4;
                    break;
                case CyEFormats.uint12:
                case CyEFormats.sint12:
                    res = 2;
                    break;
                case CyEFormats.uint40:
                    res = 5;
                    break;
                case CyEFormats.uint48:
                case CyEFormats.sint48:
                    res = 6;
                    break;
                case CyEFormats.uint64:
                case CyEFormats.sint64:
                    res = 8;
                    break;
                case CyEFormats.uint128:
                case CyEFormats.sint128:
                    res = 16;
                    break;
                case CyEFormats.float32:
                case CyEFormats.FLOAT:
                    res = sizeof(float);
                    break;
                case CyEFormats.SFLOAT:
                    res = sizeof(ushort);
                    break;
                case CyEFormats.float64:
                    res = sizeof(double);
                    break;
                case CyEFormats.duint16:
                    res = sizeof(ushort);
                    break;
                case CyEFormats.utf8s:
                case CyEFormats.utf16s:
                    res = 0;
                    break;
                case CyEFormats.uint8_array_sig:
                case CyEFormats.characteristic:
                case CyEFormats.struct_t:
                case CyEFormats.regcertdatalist:
                case CyEFormats.variable:
                case CyEFormats.uint8_array:
                    res = 1;
                    break;
                case CyEFormats.sint16_array:
                    res = 2;
                    break;
                case CyEFormats.gatt_uuid:
                    res = 2;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Bit widths drive element parsing and bit packing in ConvertStringArrayToByteList; as
        /// with byte sizes, strings and formats not listed give 0.
        /// </summary>
        public static int GetNumBitsInType(CyEFormats format)
        {
            int res = 0;
            switch (format)
            {
                case CyEFormats.Item2bit:
                    // Note BCC Spec 1.0:
                    // we don't see [2:5] and [0:7].  We see a collection of
                    // bits of the declared type.
                    res = 2;
                    break;
                case CyEFormats.Item4bit:
                case CyEFormats.nibble:
                    // Note BCC Spec 1.0:
                    // we don't see [2:5] and [0:7].  We see a collection of
                    // bits of the declared type.
                    res = 4;
                    break;
                case CyEFormats.boolean:
                case CyEFormats.Item8bit:
                case CyEFormats.uint8:
                case CyEFormats.sint8:
                    res = 8;
                    break;
                case CyEFormats.Item16bit:
                case CyEFormats.uint16:
                case CyEFormats.sint16:
                    res = 16;
                    break;
                case CyEFormats.Item24bit:
                case CyEFormats.uint24:
                case CyEFormats.sint24:
                    res = 24;
                    break;
                case CyEFormats.Item32bit:
                case CyEFormats.uint32:
                case CyEFormats.sint32:
                    res = 32;
                    break;
                case CyEFormats.uint12:
                case CyEFormats.sint12:
                    res = 12;
                    break;
                case CyEFormats.uint40:
                    res = 40;
                    break;
                case CyEFormats.uint48:
                case CyEFormats.sint48:
                    res = 48;
                    break;
                case CyEFormats.uint64:
                case CyEFormats.sint64:
                    res = 64;
                    break;
                case CyEFormats.uint128:
                case CyEFormats.sint128:
                    res = 128;
                    break;
                case CyEFormats.float32:
                case CyEFormats.SFLOAT:
                case CyEFormats.FLOAT:
                    res = sizeof (float) * 8;
                    break;
                case CyEFormats.float64:
                    res = sizeof (double) * 8;
                    break;
                case CyEFormats.duint16:
                    res = sizeof (ushort) * 8;
                    break;
                case CyEFormats.utf8s:
                case CyEFormats.utf16s:
                    res = 0;
                    break;
                case CyEFormats.uint8_array_sig:
                case CyEFormats.characteristic:
                case CyEFormats.struct_t:
                case CyEFormats.regcertdatalist:
                case CyEFormats.variable:
                case CyEFormats.uint8_array:
                    res = 8;
                    break;
                case CyEFormats.sint16_array:
                    res = 16;
                    break;
                case CyEFormats.gatt_uuid:
                    res = 16;
                    break;
            }
            return res;
        }

        public static bool IsFormatDataLengthVariable(CyEFormats format)
        {
            // Formats whose byte length depends on the value rather than on the type; the array
            // formats below are a subset.
            return format == CyEFormats.utf8s || format == CyEFormats.utf16s || format == CyEFormats.characteristic
                    || format == CyEFormats.struct_t || format == CyEFormats.regcertdatalist || format == CyEFormats.variable 
                    || format == CyEFormats.sint16_array || format == CyEFormats.uint8_array || format == CyEFormats.uint8_array_sig;
        }

        public static bool IsFormatArray(CyEFormats format)
        {
            return format == CyEFormats.sint16_array || format == CyEFormats.uint8_array || format == CyEFormats.uint8_array_sig;
        }

        #endregion

        #region ComboComboBox

        public static void FillComboFromDictionary<T>(ComboBox cb, Dictionary<T, string> dict)
        {
            // An empty dictionary leaves any earlier data source in place; otherwise the items are
            // KeyValuePair entries, which GetComboValue relies on.
            if (dict.Count > 0)
            {
                cb.DataSource = new BindingSource(dict, null);
                cb.ValueMember = "Key";
                cb.DisplayMember = "Value";
            }
        }

        public static void SetComboValue(ComboBox cb, object value)
        {
            // Matched against the Key member set by FillComboFromDictionary.
            cb.SelectedValue = value;
        }

        public static T GetComboValue<T>(ComboBox cb)
        {
            // Returns default(T) when nothing is selected. The cast needs the combo to have been
            // filled by FillComboFromDictionary with the same T.
            if (cb.SelectedItem == null) return default(T);
            return ((KeyValuePair<T, string>)cb.SelectedItem).Key;
        }

        #endregion

        #region Numeric

        public static void SetNudValue(NumericUpDown nud, double value)
        {
            // Clamps into the control's range: with a range of 0..10, the value 12 shows as 10.
            decimal dec = (decimal)value;
            if (dec < nud.Minimum) dec = nud.Minimum;
            else if (dec > nud.Maximum) dec = nud.Maximum;
            nud.Value = dec;
        }

		public static void SetNudValueExt(NumericUpDown nud, double value)
		{
			// Widens the control's range to take the value instead of clamping it.
			decimal dec = (decimal)value;
			if (dec < nud.Minimum) nud.Minimum = dec;
			else if (dec > nud.Maximum) nud.Maximum = dec;
			nud.Value = dec;
		}

		public static void SetNumericMinMax(NumericUpDown num, double min, double max)
		{
			// Maximum is set before Minimum.
			num.Maximum = (decimal)max;
			num.Minimum = (decimal)min;
		}

		public static void SetNumericDecimalPlaces(NumericUpDown num)
		{
			// Picks the fewest decimal places (0 to 2) that show the value unchanged within EPS,
			// else 3: 2.0 gives 0, 2.5 gives 1 and 1.23456 gives 3.
			int dp = 3; // default value;
			double val = (double)num.Value; // copy the value

			for (int i = 0; i < dp; i++) // check how many decimal digits can we represent without rounding up to 0
			{
				if (Math.Abs(val - Math.Round(val, i)) < CyUtils.EPS)
				{
					dp = i; break; // change the value (store the lowest decimal digit that can be zero)
				}
			}
			num.DecimalPlaces = dp; // initialize the "DecimalPlaces" property for the NumericUpDown control
		}

		#endregion

        #region Validation

		public static bool ValidateDoubleString(string text, double min, double max)
		{
			double res;
			// Parses with the current culture, so "abc" or the wrong decimal separator gives
			// false.
			bool valid = double.TryParse(text, out res);

			if (valid)
			{
				// Bounds are inclusive with an EPS margin on each side.
				if (res < min - CyUtils.EPS || res > max + CyUtils.EPS)
					valid = false;
			}
			return valid;
		}
				
		public static bool ValidateNumeric(NumericUpDown num, decimal min, decimal max, ErrorProvider errProvider)
		{
			// Checks the typed text, which can differ from Value before the control commits it.
			bool valid = ValidateDoubleString(num.Text, (double)min, (double)max);

			// generate error message
			string tag = num.Tag != null ? num.Tag.ToString() : "";
			// A valid value passes an empty message, which clears any earlier error because the
			// overload overwrites.
			string err_msg = valid ? "" : string.Format(ResourceGen.MsgValueRange, min, max, tag);
			SetError(errProvider, num, err_msg);
			return valid;
		}


        #endregion

        #region Table

        public static string GetCellValueString(CyTableViewCell cell)
        {
            if (cell.Value == null) return string.Empty;
            return cell.Value.ToString();
        }

        public static bool GetCellValueBool(CyTableViewCheckBoxCell cell)
        {
            if (cell.Value == null) return false;
            // Convert.ToBoolean accepts bool values and convertible forms such as "True" or 1.
            return Convert.ToBoolean(cell.Value);
        }

        public static T GetCellValueEnum<T>(CyTableViewComboBoxCell cell)
        {
            // Any other content, including null, gives default(T).
            if (cell.Value is KeyValuePair<T, string>)
                return ((KeyValuePair<T, string>)cell.Value).Key;
            return default(T);
        }

        public static bool SetCellValueEnum<T>(CyTableViewComboBoxCell cell, T value)
        {
            bool ret = false;
            // Keys are compared through ToString, and the first match is selected; when none
            // matches the selection is left unchanged and false is returned.
            foreach (KeyValuePair<T, string> item in cell.Items)
            {
                if (item.Key.ToString() == value.ToString())
                {
                    cell.SelectedItem = item;
                    ret = true;
                    break;
                }
            }
            return ret;
        }


        public static int CalculateDropDownWidth<T>(CyTableViewComboBoxCell cbcell, Font fnt)
        {
            int width = 0;
            for (int i = 0; i < cbcell.Items.Count; i++)
            {
                // Each item must be a KeyValuePair<T, string>; the displayed text is measured with
                // the given font.
                int item_width = TextRenderer.MeasureText(((KeyValuePair<T, string>)cbcell.Items[i]).Value, fnt).Width;
                if (item_width > width) width = item_width;
            }
            // Adds room for a vertical scroll bar to the widest item text.
            return width + SystemInformation.VerticalScrollBarWidth;
        }

        /// <summary>
        /// Rebuilds the child rows of parentRow from serviceList while keeping the checked state,
        /// and the text of the single child row, of services that were checked before. Rows are
        /// matched by the identity of their Tag object. When the list is empty, a placeholder row
        /// tagged "EXTRA_SERVICE_UUID" takes its place.
        /// </summary>
        public static void UpdateServiceCheckedList(CyTableViewRow parentRow, List<CyProfileTreeItem> serviceList, bool hasChildRow)
        {
            List<CyProfileTreeItem> refSvc = new List<CyProfileTreeItem>();
            List<string> refUuid = new List<string>();
            CyTableViewRow refEv = null;

            for (int i = 0; i < parentRow.Rows.Count; i++)
            {
                if (parentRow.Rows[i].Checked && parentRow.Rows[i].Tag is CyProfileTreeItem)
                {
                    refSvc.Add((CyProfileTreeItem)parentRow.Rows[i].Tag);
                    if (hasChildRow && parentRow.Rows[i].Rows.Count == 1)
                        refUuid.Add(((CyTableViewTextCell)parentRow.Rows[i].Rows[0].Cells[1]).Text);
                    else
                        refUuid.Add(string.Empty);
                }
                else if (parentRow.Rows[i].Tag != null && parentRow.Rows[i].Tag.ToString() == "EXTRA_SERVICE_UUID")
                {
                    // The placeholder row is kept as the same object so its checked state and text
                    // survive the clear below.
                    refEv = parentRow.Rows[i];
                }
            }
            // The table's bounds updates are suspended while the rows are cleared and rebuilt, and
            // resumed at the end.
            parentRow.OwningTable.SuspendBoundsUpdates();
            parentRow.Rows.Clear();
            for (int i = 0; i < serviceList.Count; i++)
            {
                CyTableViewRow row = CyFieldBaseRow.CreateHeaderRow(serviceList[i].ToString(), CyFieldBaseRow.m_defaultColor);
                row.ShowCheckBox = true;
                row.Tag = serviceList[i];
                parentRow.Rows.Add(row);

                if (hasChildRow)
                {
                    CyTableViewRow child = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, String.Empty, true);
                    row.Rows.Add(child);
                    // New child rows start collapsed.
                    row.Expanded = false;
                }
            }
            if (serviceList.Count == 0)
            {
                if (refEv != null)
                {
                    // The saved placeholder is added back as the same object, so nothing needs
                    // restoring for it.
                    parentRow.Rows.Add(refEv);
                }
                else
                {
                    refEv = CyAdvParamView.CreateTextRow("Service UUID", String.Empty, true);
                    refEv.Tag = "EXTRA_SERVICE_UUID";
                    refEv.ShowCheckBox = true;
                    parentRow.Rows.Add(refEv);

                    if (hasChildRow)
                    {
                        CyTableViewRow child = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, String.Empty, true);
                        refEv.Rows.Add(child);
                        refEv.Expanded = false;
                    }
                }
            }
            for (int i = 0; i < refSvc.Count; i++)
            {
                for (int j = 0; j < parentRow.Rows.Count; j++)
                {
                    // The Tag is typed object, so == here compares references. A checked service
                    // that is no longer in serviceList has no row and its state is dropped.
                    if (parentRow.Rows[j].Tag == refSvc[i])
                    {
                        parentRow.Rows[j].Checked = true;
                        if (hasChildRow)
                            ((CyTableViewTextCell)parentRow.Rows[j].Rows[0].Cells[1]).Text = refUuid[i];
                    }
                }
            }
            parentRow.OwningTable.ResumeBoundsUpdates();
        }

        #endregion

        #region Serialization

        public static string Serialize<T>(T obj)
        {
            // Builds a new XmlSerializer on every call; the overload below accepts one to reuse.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return Serialize<T>(obj, serializer);
        }

        public static string Serialize<T>(T obj, XmlSerializer serializer)
        {
            string xmlString = "";
            using (StringWriter textWriter = new StringWriter())
            {
                try
                {
                    serializer.Serialize(textWriter, obj);
                }
                catch { }
                xmlString = textWriter.ToString();
            }
            return xmlString;
        }

        public static T Deserialize<T>(String serializedXml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return Deserialize<T>(serializedXml, serializer);
        }

        public static T Deserialize<T>(String serializedXml, XmlSerializer serializer)
        {
            T returnValue = default(T);
            using (StringReader textReader = new StringReader(serializedXml))
            {
                try
                {
                    // XmlSerializer reports malformed XML as InvalidOperationException, which
                    // leaves the result as default(T); other exception types still propagate.
                    returnValue = (T)serializer.Deserialize(textReader);
                }
                catch (InvalidOperationException) { }
            }
            return returnValue;
        }

        #endregion

        #region Misc

        public static string HexByteStr(byte value)
        {
            // Example: 10 gives "0x0A", and HexUshortStr(10) gives "0x000A".
            return string.Format("0x{0:X2}", value);
        }

        public static string HexUshortStr(ushort value)
        {
            return string.Format("0x{0:X4}", value);
        }

        public static byte HexStrToByte(string s)
        {
            byte res = 0;
            try
            {
                // Any parse failure returns 0, which cannot be told apart from a real "0x00".
                res = Convert.ToByte(s.Replace("0x", "").Trim(), 16);
            }
            catch { }

            return res;
        }


        public static List<byte> UUIDToHexByteList(string s, int uuidByteLength)
        {
            List<byte> resList = new List<byte>();
            if (string.IsNullOrEmpty(s)) return resList;

            // Two hex digits per byte. After dashes are removed, longer text keeps its leading
            // digits and shorter text is zero-padded on the left.
            int requiredCharCount = uuidByteLength * 2;
            s = s.Replace("-", "");
            if (s.Length > requiredCharCount)
            {
                s = s.Substring(0, requiredCharCount);
            }
            else
            {
                s = s.PadLeft(requiredCharCount, '0');
            }

            try
            {
                for (int i = 0; i < uuidByteLength; i++)
                {
                    // Inserting at the front reverses the pairs, so "180D" with 2 bytes gives
                    // [0x0D, 0x18], least significant first.
                    resList.Insert(0, Convert.ToByte(s.Substring(i * 2, 2), 16));
                }
            }
            catch { }
            return resList;
        }

        public static string HexByteListToUUID(List<byte> byteList)
        {
            // Gives plain uppercase hex with no dashes or prefix.
            return ConvertByteListToHexStr(byteList);
        }

        public static bool UuidEqual(string uuid1, string uuid2)
        {
            // Both strings are rewritten in the 128-bit form before being compared as 16-byte
            // lists, and hex parsing makes the comparison case-insensitive.
            CyProfileData.ConvertUuidStrTo128bitFormat(ref uuid1);
            CyProfileData.ConvertUuidStrTo128bitFormat(ref uuid2);

            List<byte> list1 = CyUtils.UUIDToHexByteList(uuid1, 16);
            List<byte> list2 = CyUtils.UUIDToHexByteList(uuid2, 16);
            bool ret = true;
            if (list1.Count != list2.Count)
            {
                ret = false;
            }
            else
            {
                for (int i = 0; i < list1.Count; i++)
                {
                    if (list1[i] != list2[i])
                    {
                        ret = false;
                        break;
                    }
                }
            }
            return ret;
        }

        public static bool ParseUUID(ref string uuid, out CyEUuidLength uuidLength)
        {
            // uuidLength stays BIT_16 on every failure path. uuid is passed by ref, so it is
            // already stripped of dashes once the empty check passes.
            uuidLength = CyEUuidLength.BIT_16;
            if (string.IsNullOrEmpty(uuid))
                return false;

            uuid = uuid.Replace("-", "");

            if (uuid.StartsWith("0x"))
                uuid = uuid.Remove(0, "0x".Length);

            if (!ContainsOnlyHexChars(uuid))
                return false;

            // Only 4, 8 or 32 hex digits are accepted, i.e. 16-, 32- or 128-bit UUIDs.
            if (uuid.Length != 4 && uuid.Length != 8 && uuid.Length != 32)
                return false;

            // The cast takes the byte count, 2, 4 or 16, as the enum value.
            uuidLength = (CyEUuidLength)(uuid.Length / 2);
            // Normalizes to uppercase hex without a prefix: "0x180d" becomes "180D".
            uuid = HexByteListToUUID(UUIDToHexByteList(uuid, (int)uuidLength));

            return true;
        }

        /// <summary>
        /// The 8-bit checksum of a byte list: the sum of its bytes, modulo 256.
        /// </summary>
        public static byte CalcChecksum(List<byte> bytes)
        {
            byte sum = 0;
            foreach (byte b in bytes)
            {
                // The byte cast wraps the sum: [0xFF, 0x02] gives 0x01.
                sum = (byte)(sum + b);
            }
            return sum;
        }

		public static Dictionary<int, string> ConvertListToDictionary(List <CyEnumeration> inputList, bool padOverflow)
		{
			// A null list gives null, not an empty dictionary.
			Dictionary<int, string> dict = null;
			
			if (inputList != null) 
			{
				dict = new Dictionary<int, string>();

				for (int i = 0; i < inputList.Count; i++)
				{
					int resKey;					
					// padOverflow switches key parsing to hex, so "1A" gives 26; otherwise keys
					// are decimal.
					bool isConvOK = padOverflow
						? int.TryParse(inputList[i].key, System.Globalization.NumberStyles.HexNumber, null, out resKey)
						: int.TryParse(inputList[i].key, out resKey);
					
					// Keys that fail to parse are skipped, and for duplicate keys the first entry
					// wins.
					if (isConvOK && !dict.ContainsKey(resKey))
						dict.Add(resKey, inputList[i].value);
				}
			}
			
			return dict;
		}
		/// <summary>
		/// Set error of control only if control is Enabled.
		/// </summary>
		/// <param name="errorProvider">Error provider.</param>
		/// <param name="control">Control to set error.</param>
		/// <param name="message">Error message.</param>
        /// <param name="overwrite">Overwrite error message if already exists.</param>
		public static void SetError(ErrorProvider errorProvider, Control control, string message, bool overwrite)
		{
            if (!control.Enabled)
            {
                // A disabled control always has its error cleared, whatever message is passed.
                errorProvider.SetError(control, string.Empty);
                return;
            }
            // Without overwrite, an existing error message is kept; an empty message clears the
            // error only when it is allowed to overwrite.
            if (string.IsNullOrEmpty(errorProvider.GetError(control)) || overwrite)
            {
                errorProvider.SetError(control, message);
            }
		}

		//Overload for above def
		public static void SetError(ErrorProvider errorProvider, Control control, string message)
		{
			SetError(errorProvider, control, message, true); 
		}

        public static string GetXml(string name)
        {
            // Resource names use underscores in place of dots and dashes, so "a.b-c" is looked up
            // as "a_b_c".
            return ResourceGen.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
        }

        public static bool IsValidIdentifier(string s)
        {
            // Creates a C# code provider on every call to test the name.
            return CodeDomProvider.CreateProvider("C#").IsValidIdentifier(s);
        }

        public static string ConvertToIdentifier(string s)
        {
            // First attempt: spaces become underscores and letters are upper-cased, so "heart
            // rate" gives "HEART_RATE".
            string ret = s.Replace(" ", "_").ToUpper();
            if (IsValidIdentifier(ret)) return ret;
            for (int i = 0; i < ret.Length; i++)
            {
                // Second attempt: punctuation and non-ASCII characters other than '_' are removed
                // everywhere they occur, so "rate (bpm)" becomes "RATE_BPM".
                if (!char.IsLetterOrDigit(ret[i]) || ret[i] >= 127)
                {
                    if (ret[i] != '_')
                        ret = ret.Replace(ret[i].ToString(), "");
                }
            }
            if (IsValidIdentifier(ret)) return ret;
            // Text that is still not a valid identifier, such as one starting with a digit, gives
            // an empty string.
            return string.Empty;
        }

        public static OrderedDictionary ConvertDictionaryToOrderedDict<T, U>(Dictionary<T, U> inputDict)
        {
            OrderedDictionary ret = new OrderedDictionary();
            foreach (KeyValuePair<T, U> elem in inputDict)
            {
                // Entries are added in the dictionary's enumeration order.
                ret.Add(elem.Key, elem.Value);
            }
            return ret;
        }

        public static void DisposeComboBoxDataSource(ComboBox cb)
        {
            if (cb != null && cb.DataSource is BindingSource)
            {
                // Release event handlers.
                BindingSource bs = cb.DataSource as BindingSource;
                // The data source is detached before the BindingSource is disposed; combo boxes
                // with any other kind of data source are left alone.
                cb.DataSource = null; // this will release event handlers from component model
                bs.Dispose();
            }
        }

        public static string GetItemNamePrefixStr(CyProfileTreeItem item)
        {
            // Produces "DisplayName TypeLabel: ", for example the item name followed by the
            // service label.
            return string.Concat(item.DisplayName, " ", GetItemTypeText(item), ": ");
        }

        private static string GetItemTypeText(CyProfileTreeItem item)
        {
            string itemType = string.Empty;
            // Object types other than these four give an empty label, so the prefix reads "Name :
            // ".
            switch (CyProfileData.GetBleObjectType(item.StringID))
            {
                case CyEBleOblectType.PROFILE:
                    itemType = ResourceGen.TreeNodeLabelProfile;
                    break;
                case CyEBleOblectType.SERVICE:
                    itemType = ResourceGen.TreeNodeLabelService;
                    break;
                case CyEBleOblectType.CHARACTERISTIC:
                    itemType = ResourceGen.TreeNodeLabelCharacteristic;
                    break;
                case CyEBleOblectType.DESCRIPTOR:
                    itemType = ResourceGen.TreeNodeLabelDescriptor;
                    break;
            }

            return itemType;
        }
        
        public static string CreateDesignPersistantPath(ICyInstEdit_v1 instEdit, string filePath)
        {
            string designPersistantPath = filePath;

            // Without an editor instance, the path is returned unchanged.
            if (instEdit != null)
            {
                designPersistantPath = instEdit.CreateDesignPersistantPath(filePath);
            }

            return designPersistantPath;
        }

        public static string GenerateRandomUuid128()
        {
            // Gives the 36-character dashed GUID form in upper case.
            return Guid.NewGuid().ToString().ToUpperInvariant();
        }

        public static void ShowErrorMessageBox(string message)
        {
            // Shows a modal message box with a single OK button and the error icon.
            MessageBox.Show(message, ResourceGen.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion
    }
}
