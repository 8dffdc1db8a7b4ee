using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BLE_PDL_v2_10.Profiles;
using System.Runtime.InteropServices;
using System.Globalization;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

namespace BLE_PDL_v2_10.API_Generation
{
    /// <summary>
    /// Class that contains common API generation utility functions and constants.
    /// </summary>
    public static class CyApiUtils
    {
        // Attribute handle NULL value
        public const string INVALID_ATTR_HANDLE = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";

        // NULL
        public const string NULL = "NULL";

        // uint8 type
        public const string TYPE_UINT8 = "uint8_t";

        // API code packet line length
        public const int PACKET_LINE_LENGTH = 60;

        // API code lines maximum length
        public const int MAX_LINE_LENGTH = 120;

        // Tab space lenght
        public const int TAB_LENGTH = 4;

        // Tab constants
        public const string TAB_1 = "    ";
        public const string TAB_2 = "        ";
        public const string TAB_3 = "            ";
        public const string TAB_4 = "                ";

        // Length in characters for API comment entries
        private const int COMMENT_LENGTH = 35;

        // Length in characters per item in byte array
        private const int BYTE_ARRAY_ELEM_LENGTH = 6;

        /// <summary>
        /// Converts value to hex string.
        /// </summary>
        /// <typeparam name="T">Type of the value to convert.</typeparam>
        /// <param name="value">Value to convert.</param>
        /// <returns>Hex string or string.Empty if failed.</returns>
        public static string ConvertToHex<T>(T value)
        {
            // Defaults to a type suffix and full-width zero padding, so a byte becomes "0x0Bu" and
            // a UInt32 becomes "0x0000000Bu".
            return ConvertToHex<T>(value, true, false);
        }

        /// <summary>
        /// Converts value type of T to hex string.
        /// </summary>
        /// <typeparam name="T">Type of the value.</typeparam>
        /// <param name="value">Value to convert.</param>
        /// <param name="addSuffix">if set to <c>true</c> [add suffix].</param>
        /// <param name="optimizeZero">Removes leading zero if set to <c>true</c>.</param>
        /// <returns>Hex string or string.Empty if failed.</returns>
        public static string ConvertToHex<T>(T value, bool addSuffix, bool optimizeZero)
        {
            string suffix = "";
            if (addSuffix)
            {
                // Only the signed and unsigned integer type names listed here are accepted when a
                // suffix is wanted; any other type returns the fixed text "0x00000000" without
                // formatting the value.
                string typeName = typeof(T).Name;
                switch (typeName)
                {
                    case "Int32":
                    case "Int16":
                    case "Int8":
                    case "SByte": 
                        break;
                    case "UInt32":
                    case "UInt16":
                    case "UInt8":
                    case "Byte":
                        // Unsigned types get the C "u" suffix so the literal keeps its unsigned
                        // type in the generated source.
                        suffix = "u";
                        break;
                    default:
                        return "0x00000000";
                }
            }

            // The pad width is two hex digits per byte of the type, e.g. a UInt16 pads to 4 digits
            // and a UInt32 pads to 8.
            int length = Marshal.SizeOf(typeof(T)) << 1;
            // When no suffix is requested the type is not checked, so a value that is not
            // IFormattable makes formatable null and the next line throws.
            IFormattable formatable = value as IFormattable;
            string hexString = formatable.ToString("X", NumberFormatInfo.InvariantInfo);
            if (optimizeZero)
            {
                // With optimizeZero the natural length is only rounded up to an even digit count,
                // e.g. 0x5 becomes "05" and 0x123 becomes "0123", instead of padding to the full
                // type width.
                length = (hexString.Length % 2 == 0) ? hexString.Length : hexString.Length + 1;
            }
            hexString = "0x" + hexString.PadLeft(length, '0') + suffix;
            return hexString;
        }

        /// <summary>
        /// Converts the bool value to hex string.
        /// </summary>
        /// <param name="value">bool value</param>
        /// <returns>True = 0x01u, False = 0x00u.</returns>
        public static string ConvertBoolToHex(bool value)
        {
            return ConvertToHex<byte>(CyUtils.ConvertBoolToByte(value));
        }

        /// <summary>
        /// Formats the UUID string in 0x{0}u format.
        /// </summary>
        /// <param name="uuid">The UUID.</param>
        /// <returns></returns>
        public static string FormatUuidApi(string uuid)
        {
            return string.Format("0x{0}u", uuid);
        }

        /// <summary>
        /// Converts value to char string.
        /// </summary>
        /// <param name="b">The byte.</param>
        /// <returns></returns>
        public static string ToCharStr(byte b)
        {
            // A zero byte is emitted as the C escape \0, because a raw NUL character cannot appear
            // inside a char literal.
            char c = Convert.ToChar(b);
            string s = b == 0 ? "\\0" : c.ToString();
            List<char> sl = new List<char> { '\'', '"', '?', '\\' };

            // Quote, double quote, question mark and backslash are prefixed with a backslash so
            // the C literal stays valid; the question mark escape also blocks trigraphs.
            if (sl.Contains(c))
            {
                // add back slash for escaping 
                s = "\\" + s;
            }

            return String.Format("(uint8_t)'{0}'", s);
        }

        /// <summary>
        /// Generates global array (name[size] = {...};) as string value from the apiStructList dictionary with aligned comments.
        /// </summary>
        /// <param name="apiStructList">The API structure list.</param>
        /// <returns>Global array string.</returns>
        public static string GenStructList(List<CyApiStruct> apiStructList)
        {
            StringBuilder sbStruectList = new StringBuilder();

            // Check input parameters
            if (apiStructList.Count == 0)
            {
                return string.Empty;
            }

            // Align comments
            AlignComments(apiStructList);

            // Header
            sbStruectList.AppendLine(GenArrayHeader(apiStructList[0].StructType, apiStructList[0].StructName, apiStructList.Count));

            // Fill array elements
            for (int row = 0; row < apiStructList.Count; row++)
            {
                sbStruectList.Append(TAB_1);
                sbStruectList.Append("{ ");
                for (int col = 0; col < apiStructList[row].Items.Count; col++)
                {
                    // Each row needs FieldNames and Comments lists at least as long as Items,
                    // otherwise the indexing throws.
                    sbStruectList.Append(GenStructItemWithComment(apiStructList[row].FieldNames[col], apiStructList[row].Items[col], apiStructList[row].Comments[col], true));
                }
                // Drops the ", " left by the last item; a row with no items would instead remove
                // the "{ " just written.
                sbStruectList.Remove(sbStruectList.Length - 2, 2);
                sbStruectList.Append(" },");
                if (!string.IsNullOrEmpty(apiStructList[row].Comment))
                {
                    sbStruectList.AppendFormat(" {0}", InsertComment(apiStructList[row].Comment));
                }
                sbStruectList.AppendLine();
            }

            // Footer
            sbStruectList.Append(GenArrayFooter());
            return sbStruectList.ToString();
        }

        /// <summary>
        /// Generates global array structure (name[] = {...};) as multi-line string value from the apiStructDict dictionary.
        /// </summary>
        /// <param name="apiStructList">The API structure list.</param>
        /// <returns>Global array multi-line string.</returns>
        public static string GenStructListMultiLine(List<CyApiStruct> apiStructList)
        {
            StringBuilder sbStructList = new StringBuilder();

            // Check input parameters
            if (apiStructList.Count == 0)
            {
                return string.Empty;
            }

            // The element count in the header is written as a hex literal with an even number of
            // digits, for example 3 becomes 0x03u.
            sbStructList.AppendLine(GenArrayHeader(apiStructList[0].StructType, apiStructList[0].StructName, apiStructList.Count));

            // Fill array elements
            for (int i = 0; i < apiStructList.Count; i++)
            {
                sbStructList.AppendLine(GenStructWithoutHeader(apiStructList[i], TAB_1));
            }

            // Footer
            sbStructList.AppendLine(GenArrayFooter());
            return sbStructList.ToString();
        }

        /// <summary>
        /// Generates the part structure list (name = {...};) as multi-line string value from the apiStructDict dictionary.
        /// </summary>
        /// <param name="apiStructList">The partStructList.</param>
        /// <param name="tabShift">The tab shift.</param>
        /// <returns>Part struct multi-line string.</returns>
        public static string GenPartStructListMultiLine(List<CyApiStruct> apiStructList, string tabShift)
        {
            StringBuilder sbPartStructList = new StringBuilder();

            // Check input parameters
            if (apiStructList.Count == 0)
            {
                return string.Empty;
            }

            sbPartStructList.AppendLine("{");

            // Fill struct entities
            for (int i = 0; i < apiStructList.Count; i++)
            {
                sbPartStructList.AppendLine(GenStructWithoutHeader(apiStructList[i], TAB_1 + tabShift));
            }

            // Footer
            sbPartStructList.Append(tabShift + "}");
            return sbPartStructList.ToString();
        }

        /// <summary>
        /// Generates the global array structure ( = {...};) as multi-line string value from the structDict dictionary.
        /// </summary>
        /// <param name="apiStruct">The structDict.</param>
        /// <param name="tabShift">The tab shift.</param>
        /// <returns>Struct multi-line string.</returns>
        public static string GenStructWithoutHeader(CyApiStruct apiStruct, string tabShift)
        {
            StringBuilder sbStruct = new StringBuilder();

            // A blank line is written before a commented struct to set it apart from the previous
            // entry.
            if (!string.IsNullOrEmpty(apiStruct.Comment))
            {
                sbStruct.AppendLine();
                sbStruct.Append(tabShift);
                sbStruct.AppendLine(InsertComment(apiStruct.Comment));
            }

            if (!string.IsNullOrEmpty(apiStruct.FieldName))
            {
                sbStruct.Append(tabShift);
                // The designated-initializer prefix is emitted only when the struct has its own
                // field name, for nesting inside a parent struct.
                sbStruct.AppendLine(string.Format(".{0} = ", apiStruct.FieldName));
            }

            sbStruct.Append(tabShift);
            sbStruct.Append("{");
            sbStruct.AppendLine();

            // Fill array elements
            for (int i = 0; i < apiStruct.Items.Count; i++)
            {
                sbStruct.Append(tabShift);
                sbStruct.Append(TAB_1);
                sbStruct.AppendLine(GenStructItemWithComment(apiStruct.FieldNames[i], apiStruct.Items[i], apiStruct.Comments[i], false));
            }

            // Footer
            sbStruct.Append(tabShift);
            sbStruct.Append("},");

            return sbStruct.ToString();
        }

        /// <summary>
        /// Generates the char data array.
        /// </summary>
        /// <param name="apiStructList">The apiStructDict.</param>
        /// <param name="isCCCD">True if the content is CCCD.</param>
        /// <param name="cccdArraySize">Size of the CCCD array.</param>
        /// <param name="elemCount">Output: Number of array elements.</param>
        /// <returns>Char data array.</returns>
        public static string GenCharDataArray(List<CyApiStruct> apiStructList, bool isCCCD, int cccdArraySize, out int elemCount)
        {
            // Check input parameters
            if (apiStructList.Count == 0 && !isCCCD)
            {
                elemCount = 0;
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            // Calculate number of elements in the array
            elemCount = 0;
            // Counts elements as the commas in each Items[0] string, so every item text must end
            // with a trailing comma; a comma inside the char literal ',' is skipped.
            for (int i = 0; i < apiStructList.Count; i++)
            {
                string s = apiStructList[i].Items[0];
                for (int j = 0; j < s.Length; j++)
                {
                    if (s[j] == ',')
                    {
                        // Checks a three-character window centred on the comma for the quoted
                        // literal ','.
                        if (!(j > 0 && j < s.Length - 1 && s.Substring(j - 1, 3) == "','"))
                        {
                            elemCount++;
                        }
                    }
                }
            }

            if (!isCCCD)
            {
                // The first entry is read here, so a non-CCCD call always has at least one entry
                // after the check above.
                sb.AppendLine("static " + GenArrayHeader(TYPE_UINT8, apiStructList[0].StructName, elemCount));
            }

            StringBuilder partSb = new StringBuilder();
            for (int i = 0; i < apiStructList.Count; i++)
            {
                CyApiStruct apiStruct = apiStructList[i];

                if (!string.IsNullOrEmpty(apiStruct.Comment))
                {
                    partSb.Append(TAB_1).AppendLine(InsertComment(apiStruct.Comment));
                }
                partSb.Append(TAB_1);
                partSb.AppendLine(apiStruct.Items[0]);

                if (!string.IsNullOrEmpty(apiStruct.Comment))
                {
                    partSb.AppendLine();
                }
            }

            if (isCCCD)
            {
                if (partSb.Length == 0)
                {
                    partSb.Append(TAB_1).AppendLine("0x00u");
                }
                else
                {
                    List<byte> byteList;
                    // The "u" suffixes are removed so the text parses as plain numbers before the
                    // checksum is computed.
                    CyCustErr err = CyUtils.ConvertStringArrayToByteList(partSb.ToString().Replace("u", ""), 8, out byteList);
                    byte checkSum = CyUtils.CalcChecksum(byteList);
                    if (err.IsNotOK)
                    {
                        // If parsing fails, the CRC byte is written as 0 instead of a checksum
                        // over partially parsed data.
                        checkSum = 0;
                    }
                    partSb.Append(TAB_1).Append(ConvertToHex<byte>(checkSum)).AppendLine(" /* CRC */");
                }

                // The same body plus CRC is repeated cccdArraySize times, one copy for each slot;
                // a size of 0 yields just "{}".
                sb.Append("{");
                for (int i = 0; i < cccdArraySize; i++)
                {
                    sb.AppendLine("{");
                    sb.Append(partSb);
                    sb.Append("}");
                    if (i < cccdArraySize - 1)
                    {
                        sb.AppendLine(",");
                    }
                }
                sb.Append("}");
            }
            else
            {
                sb.Append(partSb);
                sb.Append(GenArrayFooter());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the size of the flash storage array.
        /// </summary>
        /// <param name="maxBondedDevices">The maximum bonded devices.</param>
        /// <param name="maxConnectionCount">The maximum connection count.</param>
        /// <returns></returns>
        public static int GetFlashStorageArraySize(int maxBondedDevices, int maxConnectionCount)
        {
            // One storage slot is needed for each bonded device plus one for each active
            // connection, e.g. 4 bonded and 2 connections give 6.
            return maxBondedDevices + maxConnectionCount;
        }

        /// <summary>
        /// Generates global array UUID list.
        /// </summary>
        /// <param name="apiStructList">The apiStructDict.</param>
        /// <param name="uuidLength">Length of the UUID(16/32/128 bits).</param>
        /// <param name="arrayDeclaration">Returns the array declaration.</param>
        /// <param name="gattDb">Indicates whether UUID are in GATT database or other places.</param>
        /// <returns></returns>
        public static string GenUuidArray(List<CyApiStruct> apiStructList, CyEUuidLength uuidLength, out string arrayDeclaration, bool gattDb)
        {
            StringBuilder sb = new StringBuilder();
            // UUID byte widths: 16 bytes for 128-bit, 4 for 32-bit, and 2 for all other lengths.
            byte uuidSize = (uuidLength == CyEUuidLength.BIT_128) ? (byte)16 : (uuidLength == CyEUuidLength.BIT_32) ? (byte)4 : (byte)2;

            // Header
            if (gattDb)
            {
                // The first entry is read here, so the list must not be empty; the GATT form is a
                // 2D array with a fixed row width in bytes.
                sb.AppendFormat("static const {0} {1}[][{2}u] = {{", apiStructList[0].StructType, apiStructList[0].StructName, uuidSize).AppendLine();
            }
            else
            {
                sb.AppendFormat("static const {0} {1}[] = {{", apiStructList[0].StructType, apiStructList[0].StructName).AppendLine();
            }

            // Fill array elements
            for (int row = 0; row < apiStructList.Count; row++)
            {
                CyApiStruct apiStruct = apiStructList[row];

                if (!string.IsNullOrEmpty(apiStruct.Comment))
                {
                    sb.Append(TAB_1);
                    sb.AppendLine(InsertComment(apiStruct.Comment));
                }

                sb.Append(TAB_1);
                if (uuidLength == CyEUuidLength.BIT_16)
                {
                    sb.Append(apiStruct.Items[0]).Append(",").AppendLine();
                }
                else
                {
                    // 32-bit and 128-bit UUIDs are byte lists and need their own braces as rows;
                    // 16-bit values are single scalars.
                    sb.Append(InsertBrackets(apiStruct.Items[0])).Append(",").AppendLine();
                }
            }

            // Footer
            sb.Append(GenArrayFooter());
            // The row count is cast to byte, so more than 255 UUIDs would wrap the declared size.
            // The declared type is always uint8_t, whatever StructType is.
            arrayDeclaration = string.Format("extern const {0} {1}[{2}u][{3}u];", TYPE_UINT8, apiStructList[0].StructName, (byte)apiStructList.Count, uuidSize);
            return sb.ToString();
        }

        /// <summary>
        /// Generates the HID report array.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static string GenHidReport(List<byte> data)
        {
            CyHidReportDescriptor parser = new CyHidReportDescriptor(data);
            StringBuilder str = new StringBuilder();

            str.AppendLine();

            int maxItemLen = 0;

            int i;
            for (i = 0; i < parser.Items.Count; i++)
            {
                if (parser.Items[i].Value.Count > maxItemLen)
                {
                    maxItemLen = parser.Items[i].Value.Count;
                }
            }

            // Pads each byte run to the width of the longest item so the item-name comments line
            // up; each byte takes 6 characters, as in "0x05u,".
            int alignToColumn = maxItemLen * BYTE_ARRAY_ELEM_LENGTH;
            for (int j = 0; j < parser.Items.Count; j++)
            {
                str.Append(GenByteListPartStr(parser.Items[j].Value).PadRight(alignToColumn));
                str.AppendLine(InsertComment(parser.Items[j].Name.ToString().PadRight(18))); // 18 is a length of "0x00, 0x00, 0x00\r\n"
            }

            // trim last new line chars
            return str.ToString().TrimEnd(new char[] { '\r', '\n' });
        }

        /// <summary>
        /// Generates an array header.
        /// </summary>
        /// <param name="arrayType">Array type.</param>
        /// <param name="name">Array name.</param>
        /// <param name="elementCount">Number of elements in the array.</param>
        /// <returns>Array header string.</returns>
        public static string GenArrayHeader(string arrayType, string name, int elementCount)
        {
            // The element count is treated as unsigned and written with an even number of digits,
            // e.g. 10 becomes "0x0Au".
            return string.Format("{0} {1}[{2}] = {{", arrayType, name, ConvertToHex<UInt32>((UInt32)elementCount, true, true));
        }

        /// <summary>
        /// Generates a 2-dimentional array header.
        /// </summary>
        /// <param name="arrayType">Array type.</param>
        /// <param name="name">Array name.</param>
        /// <param name="elementCount1">Number of rows in the array.</param>
        /// <param name="elementCount2">Number of columns in the array.</param>
        /// <returns>2-dimentional array header string.</returns>
        public static string GenArrayHeader2D(string arrayType, string name, string elementCount1, string elementCount2)
        {
            return string.Format("{0} {1}[{2}][{3}] = {{", arrayType, name, elementCount1, elementCount2);
        }

        /// <summary>
        /// Generates an array header declaration.
        /// </summary>
        /// <param name="arrayType">Array type.</param>
        /// <param name="name">Array name.</param>
        /// <param name="elementCount">Number of elements in the array.</param>
        /// <returns>Array declaration string.</returns>
        public static string GenArrayHeaderDecl(string arrayType, string name, string elementCount)
        {
            return string.Format("{0} {1}[{2}];", arrayType, name, elementCount);
        }

        /// <summary>
        /// Generates a 2-dimentional array header.
        /// </summary>
        /// <param name="arrayType">Array type.</param>
        /// <param name="name">Array name.</param>
        /// <param name="elementCount1">Number of rows in the array.</param>
        /// <param name="elementCount2">Number of columns in the array.</param>
        /// <returns>2-dimentional array declaration string.</returns>
        public static string GenArrayHeaderDecl2D(string arrayType, string name, string elementCount1, string elementCount2)
        {
            return string.Format("{0} {1}[{2}][{3}];", arrayType, name, elementCount1, elementCount2);
        }

        /// <summary>
        /// Generates an array item.
        /// </summary>
        /// <param name="item">Item string.</param>
        /// <returns>Array item insert string.</returns>
        public static string GenArrayItem(string item)
        {
            return string.Format("{0}, ", item);
        }

        /// <summary>
        /// Generates the array item with comment.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="comment">The comment.</param>
        /// <param name="commaAfterComment">if set to <c>true</c> comma is insert after comment.</param>
        /// <returns></returns>
        public static string GenArrayItemWithComment(string item, string comment, bool commaAfterComment)
        {
            if (string.IsNullOrEmpty(comment))
            {
                return GenArrayItem(item);
            }

            string format = commaAfterComment ? "{0} {1}, " : "{0}, {1} ";
            return string.Format(format, item, InsertComment(comment));
        }

        /// <summary>
        /// Generates the structure item, i.e. .field = value.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="item">The item.</param>
        /// <param name="comment">The comment.</param>
        /// <param name="commaAfterComment">if set to <c>true</c> comma is insert after comment.</param>
        /// <returns></returns>
        public static string GenStructItemWithComment(string fieldName, string item, string comment, bool commaAfterComment)
        {
            StringBuilder sb = new StringBuilder();

            if (!string.IsNullOrEmpty(fieldName))
            {
                sb.Append(string.Format(".{0} = ", fieldName));
            }

            sb.Append(GenArrayItemWithComment(item, comment, commaAfterComment));
            return sb.ToString();
        }

        /// <summary>
        /// Generates the array footer.
        /// </summary>
        /// <returns>Global array footer string.</returns>
        static string GenArrayFooter()
        {
            return "};";
        }

        /// <summary>
        /// Inserts the comment.
        /// </summary>
        /// <param name="text">The text to comment.</param>
        /// <returns>Comment string.</returns>
        public static string InsertComment(string text)
        {
            return string.Format("/* {0} */", text);
        }

        /// <summary>
        /// Wraps the text in curly brackets separated by spaces.
        /// </summary>
        /// <param name="text">The text to wrap.</param>
        /// <returns>Text in brackets.</returns>
        public static string InsertBrackets(string text)
        {
            return string.Format("{{ {0} }}", text);
        }

        /// <summary>
        /// Wraps the text in curly brackets without spaces.
        /// </summary>
        /// <param name="text">The text to wrap.</param>
        /// <returns>Text in brackets.</returns>
        public static string InsertBracketsNoSpace(string text)
        {
            return string.Format("{{{0}}}", text);
        }

        /// <summary>
        /// Generates the byte list string.
        /// </summary>
        /// <param name="byteList">The byte list.</param>
        /// <returns></returns>
        public static string GenByteListStr(List<byte> byteList)
        {
            if (byteList.Count == 0)
            {
                return string.Empty;
            }

            string[] byteStrList = new string[byteList.Count];

            int i;
            for (i = 0; i < byteList.Count; i++)
            {
                byteStrList[i] = ConvertToHex<byte>(byteList[i]);
            }

            // Build comma separated value string
            string str = string.Join(", ", byteStrList);

            if (str.Length > 0)
            {
                // remove trailing white space
                str = str.TrimEnd(new char[0]);
            }

            return str;
        }

        /// <summary>
        /// Generates the byte list string representation using single quotes.
        /// Example: "a" = 97u = 0x61; ' = 39u = 0x27u; 0 = 48u = 0x30u;
        /// </summary>
        /// <param name="byteList">The byte list.</param>
        /// <returns></returns>
        public static string GenCharArrayStr(List<byte> byteList)
        {
            if (byteList.Count == 0)
            {
                return string.Empty;
            }

            string[] byteStrList = new string[byteList.Count];

            int i;
            for (i = 0; i < byteList.Count; i++)
            {
                byteStrList[i] = ToCharStr(byteList[i]);
            }

            // Build comma separated value string
            string str = string.Join(", ", byteStrList);

            if (str.Length > 0)
            {
                // remove trailing white space
                str = str.TrimEnd(new char[0]);
            }

            return str;
        }

        /// <summary>
        /// Generates the byte list string with a comma at the end.
        /// </summary>
        /// <param name="byteList">The byte list.</param>
        /// <returns></returns>
        public static string GenByteListPartStr(List<byte> byteList)
        {
            string str = GenByteListStr(byteList);
            if (!string.IsNullOrEmpty(str))
            {
                str = string.Format("{0}, ", str);
            }

            return str;
        }

        /// <summary>
        /// Generates the byte list string representation using single quotes with a comma at the end.
        /// </summary>
        /// <param name="byteList">The byte list.</param>
        /// <returns></returns>
        public static string GenCharArrayPartStr(List<byte> byteList)
        {
            string str = GenCharArrayStr(byteList);
            if (!string.IsNullOrEmpty(str))
            {
                str = string.Format("{0}, ", str);
            }

            return str;
        }

        /// <summary>
        /// Replaces size of the array with the definition.
        /// </summary>
        /// <param name="arrayStr">Array string with a size, for example, uint8 array[3] = </param>
        /// <param name="nameToInsert">Insert some name, for example, uint8 array[ CY_BLE_SIZE ] = </param>
        /// <returns></returns>
        public static string ReplaceArraySizeWithDefine(string arrayStr, string nameToInsert)
        {
            int idx1 = arrayStr.IndexOf("[");
            int idx2 = arrayStr.IndexOf("]");

            // Only the first bracket pair is replaced, so for 2D arrays only the first dimension
            // changes.
            if (idx1 >= 0 && idx2 > idx1)
            {
                arrayStr = arrayStr.Remove(idx1 + 1, idx2 - idx1 - 1);
                arrayStr = arrayStr.Insert(idx1 + 1, nameToInsert);
            }

            return arrayStr;
        }

        /// <summary>
        /// Generates the enum byte list.
        /// </summary>
        /// <param name="items">The enum items.</param>
        /// <param name="enumType">Type of the enum.</param>
        public static string GenEnum(List<string> items, string enumType)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("typedef enum");
            sb.AppendLine("{");

            for (int i = 0; i < items.Count; i++)
            {
                // Every enum member gets the "CY_BLE_" prefix, so the items must be given without
                // it.
                sb.AppendFormat("{0}CY_BLE_{1}", TAB_1, items[i]);
                if (i < items.Count - 1)
                {
                    sb.AppendLine(",");
                }
                else
                {
                    sb.AppendLine("");
                }
            }

            sb.AppendFormat("}}{0};", enumType);

            return sb.ToString();
        }

        /// <summary>
        /// Generates the enum element.
        /// </summary>
        /// <param name="name">The enum name.</param>
        /// <param name="value">The enum value.</param>
        /// <param name="comment">The comment.</param>
        /// <returns></returns>
        public static string GenEnumElement(string name, string value, string comment)
        {
            return string.Format("{0}CY_BLE_{1} = {2},       /* {3} */", TAB_1, name, value, comment);
        }

        /// <summary>
        /// Generates the define ‘CY_BLE_name (value)'.
        /// </summary>
        /// <param name="name">The define name.</param>
        /// <param name="value">The define value.</param>
        /// <returns></returns>
        public static string GenDefine(string name, string value)
        {
            return string.Format("#define CY_BLE_{0}   ({1})", name, value);
        }

        /// <summary>
        /// Generates the define ‘CY_BLE_name'.
        /// </summary>
        /// <param name="name">The define name.</param>
        /// <returns></returns>
        public static string GenDefineNoValue(string name)
        {
            return string.Format("#define CY_BLE_{0}", name);
        }

        /// <summary>
        /// Gets the indentifier name.
        /// </summary>
        /// <param name="item">The profile item.</param>
        /// <returns></returns>
        public static string GetIndentifierName(CyProfileTreeItem item)
        {
            string name = CyUtils.ConvertToIdentifier(item.DisplayName);
            if (string.IsNullOrEmpty(name))
            {
                name = CyUtils.ConvertToIdentifier(item.Name);
            }

            return name;
        }

        /// <summary>
        /// Gets the distinct indentifier name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="existingNames">The existing names.</param>
        /// <returns></returns>
        public static string GetDistinctIndentifierName(string name, List<string> existingNames)
        {
            string strippedName = CyUtils.ConvertToIdentifier(name);

            string distinctName = strippedName;
            // Suffixes start at 2, so repeated "Name" values become "Name", "Name_2", "Name_3".
            int i = 2;
            while (existingNames.Contains(distinctName))
            {
                distinctName = strippedName + "_" + i++;
            }

            return distinctName;
        }

        /// <summary>
        /// Aligns comments so they are under each other.
        /// </summary>
        /// <param name="apiStructList">The list of API structures.</param>
        private static void AlignComments(List<CyApiStruct> apiStructList)
        {
            if (apiStructList.Count == 0)
            {
                return;
            }

            // Rows may have different comment counts, so the number of columns is taken from the
            // widest row.
            int maxCommentCount = 0;
            int i;
            for (i = 0; i < apiStructList.Count; i++)
            {
                maxCommentCount = Math.Max(maxCommentCount, apiStructList[i].Comments.Count);
            }

            // Find max comment length in the column
            int[] maxLength = new int[maxCommentCount];
            for (int row = 0; row < apiStructList.Count; row++)
            {
                for (int col = 0; col < apiStructList[row].Comments.Count; col++)
                {
                    if (!string.IsNullOrEmpty(apiStructList[row].Comments[col]) && apiStructList[row].Comments[col].Length > maxLength[col])
                    {
                        // Column width is capped at COMMENT_LENGTH (35) characters, so longer
                        // comments are cut below.
                        maxLength[col] = Math.Min(apiStructList[row].Comments[col].Length, COMMENT_LENGTH);
                    }
                }
            }

            // Space all comments in the column to align
            for (int row = 0; row < apiStructList.Count; row++)
            {
                for (int col = 0; col < apiStructList[row].Comments.Count; col++)
                {
                    if (!string.IsNullOrEmpty(apiStructList[row].Comments[col]))
                    {
                        apiStructList[row].Comments[col] = apiStructList[row].Comments[col].PadRight(maxLength[col]);
                        if (apiStructList[row].Comments[col].Length > maxLength[col])
                        {
                            apiStructList[row].Comments[col] = apiStructList[row].Comments[col].Remove(maxLength[col]);
                        }
                    }
                    else
                    {
                        // Add a blank comment if the column is consistent of blank entries
                        apiStructList[row].Comments[col] = "".PadRight(maxLength[col]);
                    }
                }
            }
        }


        /// <summary>
        /// Splits the string line into many lines if it is more than provided line length.
        /// </summary>
        /// <param name="str">String to be split if it is longer than 'maxLineLength'.
        /// Note: str should be presetted with PACKED_LINE_LENGTH length</param>
        /// <param name="indent">Indent in spaces.</param>
        /// <param name="maxLineLength">Maximum line length.</param>
        /// <returns>
        /// Splitted string line.
        /// </returns>
        public static StringBuilder SplitStringLine(string str, int indent, int maxLineLength)
        {
            // i starts from maxLineLength in the indented text and is the candidate break point;
            // the search moves back to the nearest space.
            int i = maxLineLength;
            StringBuilder sb = new StringBuilder(str);
            sb.Insert(0, "".PadLeft(indent)); // indent start

            while (i < sb.Length)
            {
                // Searching for a space symbol
                while (sb[i] != ' ' && i > 0)
                {
                    i--;
                }

                // No space was found before the limit, so the first space after the limit is used
                // instead; with no space at all the line is left unsplit.
                if (i == 0)
                {
                    // Looking forward for a space symbol
                    for (; i < sb.Length && sb[i] != ' '; i++)
                    { }

                    if (i == sb.Length)
                    {
                        break;
                    }
                }

                if (i > 0)
                {
                    // A space between single quotes is the literal ' ', so it is not split; the
                    // break point moves one character back.
                    if (sb[i - 1] == '\'' && sb.Length > i + 1 && sb[i + 1] == '\'')
                    {
                        // Go before single quote
                        i--;
                    }
                    else
                    {
                        // Replace space symbol with a new line
                        sb.Insert(i + 1, Environment.NewLine + "".PadLeft(indent));
                        sb.Remove(i, 1);
                        // The next limit is measured from the newly inserted line start; the
                        // indent and newline are included, so every following line is held to the
                        // same width.
                        i += maxLineLength + Environment.NewLine.Length;
                    }
                }
            }

            return sb;
        }

        /// <summary>
        /// Indents each newline line of the string with the specified indent string.
        /// </summary>
        /// <param name="str">String to be indented.</param>
        /// <param name="indent">Indent string.</param>
        /// <returns>Indented string.</returns>
        public static string InsertIndent(string str, string indent)
        {
            // Only characters after a newline are indented, so the first line keeps whatever
            // indent the caller puts in front.
            return str.Replace("\n", "\n" + indent);
        }

        /// <summary>
        /// Appends the to parameter dictionary.
        /// </summary>
        /// <param name="codeParameterDict">The code parameter dictionary.</param>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        public static void AppendToParameterDictionary(Dictionary<string, string> codeParameterDict, string paramName, string value)
        {
            if (codeParameterDict.ContainsKey(paramName))
            {
                // An existing entry is appended to, not replaced, so code fragments pile up across
                // calls.
                codeParameterDict[paramName] += value;
            }
            else
            {
                codeParameterDict.Add(paramName, value);
            }
        }

        /// <summary>
        /// Adds to parameter dictionary.
        /// </summary>
        /// <param name="codeParameterDict">The code parameter dictionary.</param>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        public static void AddToParameterDictionary(Dictionary<string, string> codeParameterDict, string paramName, string value)
        {
            // The first value for a name is kept and later values are ignored.
            if (!codeParameterDict.ContainsKey(paramName))
            {
                codeParameterDict.Add(paramName, value);
            }
        }

        /// <summary>
        /// Trims the parameter from dictionary.
        /// </summary>
        /// <param name="codeParameterDict">The code parameter dictionary.</param>
        /// <param name="paramName">Name of the parameter.</param>
        public static void TrimParameterFromDictionary(Dictionary<string, string> codeParameterDict, string paramName)
        {
            if (codeParameterDict.ContainsKey(paramName))
            {
                codeParameterDict[paramName] = codeParameterDict[paramName].Trim();
            }
        }

        /// <summary>
        /// Generates the handles for the GATT database.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public static void GenerateHandles(CyProfileExt profile)
        {
            // GATT handles start at 1 and are assigned in tree order; the order here must match
            // the order of the generated attribute database.
            ushort currentHandle = 0x0001;
            for (int node = 0; node < profile.Nodes.Count; node++)
            {
                CyProfileRoleExt role = (CyProfileRoleExt)profile.Nodes[node];
                // Client roles hold no local attributes, so they use up no handles.
                if (role.RoleType != CyEGattRole.CLIENT)
                {
                    for (int service = 0; service < profile.Nodes[node].Nodes.Count; service++)
                    {
                        CyServiceExt cyService = (CyServiceExt)profile.Nodes[node].Nodes[service];
                        cyService.GattInfo.Handle = currentHandle++;

                        // Reserve handles for included services
                        if (cyService.IncludedServices != null)
                        {
                            // Each included service takes one declaration handle right after the
                            // service declaration.
                            currentHandle += (ushort)cyService.IncludedServices.Count;
                        }

                        for (int attribute = 0; attribute < cyService.Nodes.Count; attribute++)
                        {
                            CyCharacteristicExt cyChar = (CyCharacteristicExt)cyService.Nodes[attribute];

                            // Characteristic Declaration Handle
                            currentHandle++;

                            // Characteristic Value Handle
                            cyChar.GattInfo.Handle = currentHandle++;

                            // Descriptor handles
                            for (int desc = 0; desc < cyChar.Nodes.Count; desc++)
                            {
                                CyDescriptorExt cyDesc = (CyDescriptorExt)cyChar.Nodes[desc];
                                cyDesc.GattInfo.Handle = currentHandle++;
                            }
                        }
                    }
                }
            }
        }

        // Advertisement type API constants
        public static string[] ADV_TYPE_API_CONSTANTS = new string[]
        {
            "CY_BLE_GAPP_CONNECTABLE_UNDIRECTED_ADV",
            "CY_BLE_GAPP_CONNECTABLE_HIGH_DC_DIRECTED_ADV",
            "CY_BLE_GAPP_SCANNABLE_UNDIRECTED_ADV",
            "CY_BLE_GAPP_NON_CONNECTABLE_UNDIRECTED_ADV",
            "CY_BLE_GAPP_CONNECTABLE_LOW_DC_DIRECTED_ADV"
        };

        // I/O Capability type API constants
        public static string[] IO_CAPABILITY_API_CONSTANTS = new string[]
        {
            "CY_BLE_GAP_IOCAP_DISPLAY_ONLY",
            "CY_BLE_GAP_IOCAP_DISPLAY_YESNO",
            "CY_BLE_GAP_IOCAP_KEYBOARD_ONLY",
            "CY_BLE_GAP_IOCAP_NOINPUT_NOOUTPUT",
            "CY_BLE_GAP_IOCAP_KEYBOARD_DISPLAY"
        };
    }
}
