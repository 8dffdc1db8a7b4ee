/*
 * Builds pieces of C source text (hex literals, #define lines, enums and array initializers) from
 * CyApiStruct lists, byte lists and profile tree items, and numbers GATT attribute handles across
 * a profile. Most generators are built from smaller helpers: ConvertToHex formats numeric
 * literals, GenArrayItem and GenArrayItemWithComment format single entries, and GenArrayHeader
 * with GenArrayFooter wrap them in a braced initializer ending in "};". The array generators take
 * the type and name from the first struct in the list and read each struct's Comments by the same
 * index as its Items. GenStructList first calls AlignComments, which rewrites the comment strings
 * in place so they line up in columns. The dictionary helpers keep named text fragments per key,
 * by concatenating, by keeping the first value, or by trimming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Globalization;
using BLE_v3_10.Profiles;

namespace BLE_v3_10.API_Generation
{
    public static class CyApiUtils
    {
        /// <summary>
        /// C element type used for the generated byte arrays and for the extern declaration that
        /// GenUuidArray writes.
        /// </summary>
        public const string TYPE_UINT8 = "uint8";

        public const int PACKET_LINE_LENGTH = 60;       // Maximum length for packet binary representation lines
        public const int MAX_LINE_LENGTH = 120;       // Maximum length for text lines
        /// <summary>
        /// Width of one indent level; TAB_1 to TAB_4 hold one to four such levels of spaces.
        /// </summary>
        public const int TAB_LENGTH = 4;
        public const string TAB_1 = "    ";
        public const string TAB_2 = "        ";
        public const string TAB_3 = "            ";
        public const string TAB_4 = "                ";

        /// <summary>
        /// AlignComments cuts longer comments to this width, e.g. a 40-character comment keeps only
        /// its first 35 characters.
        /// </summary>
        private const int COMMENT_LENGTH = 35;          // Max comment length in comment alignment
        /// <summary>
        /// GenHidReport pads the value column to this many characters times the largest byte count
        /// of any descriptor item.
        /// </summary>
        private const int BYTE_ARRAY_ELEM_LENGTH = 6;   // Size of a single element in a byte array

        public const string INVALID_ATTR_HANDLE = "BELMERIX_GATT_INVALID_ATTR_HANDLE_VALUE";
        public const string NULL = "NULL";

        /// <summary>
        /// GenCharDataArray repeats the CCCD initializer this many times as inner groups.
        /// </summary>
        public const int MAX_BONDED_DEVICES = 5;

        /// <summary>
        /// Converts an integer variable to a hex string representation for C language.
        /// </summary>
        /// <param name="value">Integer variable to be converted to hex.</param>
        /// <returns>String with a hex value in a C language conventional form.</returns>
        public static string ConvertToHex<T>(T value)
        {
            // Defaults to adding the C suffix and using the full width of T, e.g. byte 10 becomes
            // 0x0Au and uint 5 becomes 0x00000005u.
            return ConvertToHex<T>(value, true, false);
        }

        /// <summary>
        /// Renders value as uppercase hex after 0x. With addSuffix, unsigned types get a u suffix
        /// and signed ones none, and any other type returns the fixed text 0x00000000 without
        /// converting value. Without optimizeZero the digits are zero-padded to twice the byte size
        /// of T; with it, only up to the next even digit count. E.g. uint 0x123 gives 0x00000123u,
        /// or 0x0123u when optimized; int -1 gives 0xFFFFFFFF, since hex formatting shows negatives
        /// in two's complement.
        /// </summary>
        public static string ConvertToHex<T>(T value, bool addSuffix, bool optimizeZero)
        {
            string suffix = "";

            // Define suffix depending on the variable type
            if (addSuffix)
            {
                // Matches the runtime type name, so only the names listed in the cases are
                // recognized; the check runs only when a suffix is requested.
                switch (typeof(T).Name)
                {
                    // Signed types
                    case "Int32":
                    case "Int16":
                    case "Int8":
                    case "SByte":
                        break;

                    // Unsigned types: 
                    case "UInt32":
                    case "UInt16":
                    case "UInt8":
                    case "Byte":
                        suffix = "u";
                        break;

                    default:
                        return "0x00000000";
                }
            }

            // Calculate minimal length
            int strLen = Marshal.SizeOf(typeof(T)) << 1;

            // The cast needs T to implement IFormattable, as the numeric types do; the invariant
            // culture keeps the output the same under any machine locale.
            string buffHex = ((IFormattable)value).ToString("X", NumberFormatInfo.InvariantInfo);

            // Optimize number size
            if (optimizeZero)
            {
                // Rounds the digit count up to even so the literal covers whole bytes: "5" becomes
                // 05 and "123" becomes 0123.
                strLen = (((buffHex.Length % 2) == 0) ? buffHex.Length : (buffHex.Length + 1));
            }

            buffHex = string.Format("0x{0}{1}", buffHex.PadLeft(strLen, '0'), suffix);

            return (buffHex);
        }

        public static string ConvertBoolToHex(bool value)
        {
            // Goes through a byte, so the result is always two hex digits plus u: 0x00u or 0x01u.
            return ConvertToHex<byte>(CyUtils.ConvertBoolToByte(value));
        }

        public static string FormatUuidApi(string uuid)
        {
            // uuid is inserted unchanged between 0x and u, so it must already be the bare hex
            // digits.
            return string.Format("0x{0}u", uuid);
        }


        /// <summary>
        /// Formats one byte as a C character literal cast to uint8. Zero becomes the escape \0, and
        /// the quote, double quote, question mark and backslash get a backslash in front, e.g. 0x27
        /// gives (uint8)'\''. Any other byte is written as the character with the same code,
        /// unescaped.
        /// </summary>
        public static string ToCharStr(byte b)
        {
            char c = Convert.ToChar(b);
            String strRepresentation = b == 0 ? @"\0" : c.ToString();

            // Characters that need a backslash in a C character literal; escaping the question
            // mark also keeps ?? sequences from forming trigraphs.
            List<char> fromCharBreakToChar = new List<char> { '\'', '\"', '?', '\\' };

            if (fromCharBreakToChar.Contains(c))
            {
                strRepresentation = @"\" + strRepresentation;
            }

            return string.Format("(uint8)'{0}'", strRepresentation);
        }


        /*******************************************************************************
         * Generates the enumeration element with customer naming, value and comment.
         *******************************************************************************/
        public static string GenEnumElement(string name, string value, string comment)
        {
            return string.Format("{0}BELMERIX_{1} = {2},       /* {3} */", TAB_1, name, value, comment);
        }

        /*******************************************************************************
        * Produces the pre-processor define using the supplied name and value.
        *******************************************************************************/
        public static string GenDefine(string name, string value)
        {
            // The value is parenthesized so the macro expands as a single operand inside larger
            // expressions.
            return string.Format("#define BELMERIX_{0}   ({1})", name, value);
        }

        public static string GenDefineNoValue(string name)
        {
            return string.Format("#define BELMERIX_{0}", name);
        }

        /// <summary>
        /// Wrap input text by curly brackets from right and left.
        /// </summary>
        /// <param name="text">Input text.</param>
        /// <returns>Input text wrapped by curly brackets.</returns>
        public static string InsertBrackets(string text)
        {
            // Doubled braces in the format string stand for literal braces, e.g. "1, 2" gives "{
            // 1, 2 }".
            return string.Format("{{ {0} }}", text);
        }

        /// <summary>
        /// Wrap input text by curly brackets from right and left.
        /// </summary>
        /// <param name="text">Input text.</param>
        /// <returns>Input text wrapped by curly brackets.</returns>
        public static string InsertBracketsNoSpace(string text)
        {
            // Same as InsertBrackets but without inner spaces: "1, 2" gives "{1, 2}".
            return string.Format("{{{0}}}", text);
        }

        /// <summary>
        /// Generates a structure represented as array of structures in C language.
        /// </summary>
        public static string GenStructList(List<CyApiStruct> apiStructList)
        {
            StringBuilder builder = new StringBuilder();

            if (apiStructList.Count == 0)
            {
                return string.Empty;
            }

            // Must run before formatting: it pads and truncates the Comments lists in place, so
            // the caller's structs keep the aligned text afterwards.
            AlignComments(apiStructList);

            // Type and name come from the first struct only; the count becomes an optimized hex
            // literal, e.g. 3 structs give [0x03u].
            builder.AppendLine(GenArrayHeader(apiStructList[0].StructType, apiStructList[0].StructName, apiStructList.Count));

            for (int i = 0; i < apiStructList.Count; i++)
            {
                builder.Append(TAB_1);
                builder.Append("{ ");

                for (int j = 0; j < apiStructList[i].Items.Count; j++)
                {
                    builder.Append(GenArrayItemWithComment(apiStructList[i].Items[j], apiStructList[i].Comments[j], true));
                }

                // This relies on at least one item having been appended after the opening "{ ".
                builder.Remove(builder.Length - 2, 2); // remove last comma and space

                builder.Append(" },");
                if (!string.IsNullOrEmpty(apiStructList[i].Comment))
                {
                    builder.AppendFormat(" {0}", InsertComment(apiStructList[i].Comment));
                }
                builder.AppendLine();
            }

            builder.Append(GenArrayFooter());

            return builder.ToString();
        }


        /// <summary>
        /// Generates a structure represented as array of structures in C language.
        /// </summary>
        public static string GenStructListMultiLine(List<CyApiStruct> apiStructList)
        {
            // Like GenStructList, but each struct gets its own braced block with one item per
            // line, through GenStructWithoutHeader; comments are not aligned here, and a line
            // break follows the closing "};".
            StringBuilder builder = new StringBuilder();

            if (apiStructList.Count == 0)
            {
                return string.Empty;
            }

            builder.AppendLine(GenArrayHeader(apiStructList[0].StructType, apiStructList[0].StructName, apiStructList.Count));

            for (int i = 0; i < apiStructList.Count; i++)
            {
                builder.AppendLine(GenStructWithoutHeader(apiStructList[i], TAB_1));
            }

            builder.AppendLine(GenArrayFooter());

            return builder.ToString();
        }

        /// <summary>
        /// Produces only the braced list of struct blocks, with no type, name or semicolon, so it
        /// can stand as a nested initializer; tabShift indents the closing brace, and the blocks
        /// sit one level deeper.
        /// </summary>
        public static string GenPartStructListMultiLine(List<CyApiStruct> apiStructList, string tabShift)
        {
            StringBuilder builder = new StringBuilder();

            if (apiStructList.Count == 0)
            {
                return string.Empty;
            }

            builder.AppendLine("{");
            for (int i = 0; i < apiStructList.Count; i++)
            {
                builder.AppendLine(GenStructWithoutHeader(apiStructList[i], TAB_1 + tabShift));
            }
            builder.Append(tabShift + "}");

            return builder.ToString();
        }

        /// <summary>
        /// Renders one struct as a "{ ... }," block at tabShift indentation, with items one level
        /// deeper, one per line. A struct comment gets a blank line and then its own line above the
        /// block. No line break follows the final "},", so callers add it.
        /// </summary>
        public static string GenStructWithoutHeader(CyApiStruct apiStruct, string tabShift)
        {
            StringBuilder builder = new StringBuilder();

            if (!string.IsNullOrEmpty(apiStruct.Comment))
            {
                builder.AppendLine();
                builder.Append(tabShift);
                builder.AppendLine(InsertComment(apiStruct.Comment));
            }

            builder.Append(tabShift);
            builder.Append("{");
            builder.AppendLine();

            for (int j = 0; j < apiStruct.Items.Count; j++)
            {
                builder.Append(tabShift);
                builder.Append(TAB_1);
                builder.AppendLine(GenArrayItemWithComment(apiStruct.Items[j], apiStruct.Comments[j], false));
            }

            builder.Append(tabShift);
            builder.Append("},");

            return builder.ToString();
        }

        /// <summary>
        /// Builds a uint8 array from the first item string of each struct, which holds a
        /// comma-terminated value list. Normally it writes a static array with a counted size; with
        /// isCCCD it writes a nested initializer without a header that repeats the same values
        /// MAX_BONDED_DEVICES times. elemCount holds the counted elements in both modes; an empty
        /// list outside CCCD mode returns an empty string with a count of zero.
        /// </summary>
        public static string GenCharDataArray(List<CyApiStruct> apiStructList, bool isCCCD, out int elemCount)
        {
            if (apiStructList.Count == 0 && !isCCCD)
            {
                elemCount = 0;
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();

            elemCount = 0;
            // Elements are counted by commas, so every value must be followed by one, as
            // GenByteListPartStr and GenCharArrayPartStr produce: "0x01u, 0x02u, " counts 2.
            for (int i = 0; i < apiStructList.Count; i++)
            {
                string item = apiStructList[i].Items[0];

                for (int k = 0; k < item.Length; k++)
                {
                    if (item[k] == ',')
                    {
                        // A comma with single quotes on both sides is the character literal ','
                        // from ToCharStr, not a separator, so it is skipped: "(uint8)',', " counts
                        // 1. The bounds check keeps the three-character Substring inside the
                        // string.
                        if (k > 0 && k < (item.Length - 1) && item.Substring(k - 1, 3) == @"','")
                        {
                            continue;
                        }

                        elemCount++;
                    }
                }
            }

            if (!isCCCD)
            {
                // Only reached with a non-empty list, so the first struct exists; the element type
                // is uint8 whatever StructType holds.
                builder.AppendLine("static " + GenArrayHeader(TYPE_UINT8, apiStructList[0].StructName, elemCount));
            }

            StringBuilder content = new StringBuilder();

            for (int i = 0; i < apiStructList.Count; i++)
            {
                CyApiStruct serviceStruct = apiStructList[i];

                // A commented entry gets its comment line above it and a blank line after it.
                if (!string.IsNullOrEmpty(serviceStruct.Comment))
                {
                    content.Append(TAB_1);
                    content.AppendLine(InsertComment(serviceStruct.Comment));
                }

                content.Append(TAB_1);
                content.AppendLine(serviceStruct.Items[0]);

                if (!string.IsNullOrEmpty(serviceStruct.Comment))
                {
                    content.AppendLine();
                }
            }

            if (isCCCD)
            {
                // An empty list still yields one zero value, so none of the repeated inner groups
                // is empty.
                if (content.Length == 0)
                {
                    content.Append(TAB_1).AppendLine("0x00u");
                }

                // Result has the shape {{values},{values},...}: MAX_BONDED_DEVICES inner groups
                // with commas between them and none after the last, and no type, name or
                // semicolon.
                builder.Append("{");

                for (int i = 0; i < CyApiUtils.MAX_BONDED_DEVICES; i++)
                {
                    builder.AppendLine("{");
                    builder.Append(content);
                    builder.Append("}");

                    if (i < CyApiUtils.MAX_BONDED_DEVICES - 1)
                    {
                        builder.AppendLine(",");
                    }
                }

                builder.Append("}");
            }
            else
            {
                builder.Append(content);
                builder.Append(GenArrayFooter());
            }

            return builder.ToString();
        }

        /// <summary>
        /// Writes a UUID array from the first item of each struct and sets arrayDeclaration to a
        /// matching extern line. With gattDb the definition is a 2D array whose inner size is the
        /// UUID length in bytes; otherwise it is a one-dimensional static array. The list must not
        /// be empty, since the first struct supplies the type and name.
        /// </summary>
        public static string GenUuidArray(List<CyApiStruct> apiStructList, CyEUuidLength uuidLength, out string arrayDeclaration, bool gattDb)
        {
            StringBuilder builder = new StringBuilder();

            // Bytes per UUID: 128-bit gives 16, 32-bit gives 4, and every other length, 16-bit
            // included, gives 2.
            int itemLimit = uuidLength == CyEUuidLength.BIT_128 ? 16 : uuidLength == CyEUuidLength.BIT_32 ? 4 : 2;

            if (gattDb)
            {
                // The byte cast only affects how the number prints; "{2}u" renders e.g. [16u].
                builder.AppendFormat("const {0} {1}[][{2}u] = {{", apiStructList[0].StructType, apiStructList[0].StructName, (byte)itemLimit).AppendLine();
            }
            else
            {
                builder.AppendFormat("static const {0} {1}[] = {{", apiStructList[0].StructType, apiStructList[0].StructName).AppendLine();
            }

            for (int i = 0; i < apiStructList.Count; i++)
            {
                CyApiStruct serviceStruct = apiStructList[i];

                if (!string.IsNullOrEmpty(serviceStruct.Comment))
                {
                    builder.Append(TAB_1);
                    builder.AppendLine(InsertComment(serviceStruct.Comment));
                }

                builder.Append(TAB_1);

                if (uuidLength == CyEUuidLength.BIT_16)
                {
                    // A 16-bit UUID is written as one value per row; longer ones are wrapped in
                    // braces so each forms one inner row.
                    builder.Append(serviceStruct.Items[0]).Append(",").AppendLine();
                }
                else
                {
                    builder.Append(InsertBrackets(serviceStruct.Items[0])).Append(",").AppendLine();
                }
            }

            builder.Append(GenArrayFooter());

            // Always declares uint8 with two sizes, e.g. 3 structs of 128-bit UUIDs give "extern
            // const uint8 name[3u][16u];", even when the definition above took the one-dimensional
            // form.
            arrayDeclaration = string.Format("extern const {0} {1}[{2}u][{3}u];", TYPE_UINT8, apiStructList[0].StructName, (byte)apiStructList.Count, (byte)itemLimit);

            return builder.ToString();
        }

        /// <summary>
        /// Builds a descriptor from the raw bytes and writes one line per descriptor item: its
        /// value bytes as a comma-terminated list, then its name in a comment.
        /// </summary>
        public static string GenHidReport(List<byte> data)
        {
            CyHidReportDescriptor descriptor = new CyHidReportDescriptor(data);
            StringBuilder builder = new StringBuilder();

            builder.AppendLine();

            // calculate max item value length inbytes, used for padding
            int maxValueLen = 0;
            for (int i = 0; i < descriptor.Items.Count; i++)
            {
                if (descriptor.Items[i].Value.Count > maxValueLen)
                {
                    maxValueLen = descriptor.Items[i].Value.Count;
                }
            }

            // Pad width is the largest item byte count times BYTE_ARRAY_ELEM_LENGTH, e.g. 3 bytes
            // give 18 characters.
            int pad = maxValueLen * BYTE_ARRAY_ELEM_LENGTH;

            for (int i = 0; i < descriptor.Items.Count; i++)
            {
                builder.Append(GenByteListPartStr(descriptor.Items[i].Value).PadRight(pad));
                // Inside the comment the item name is padded to 18 characters.
                builder.AppendLine(InsertComment(descriptor.Items[i].Name.ToString().PadRight(18)));
            }

            // Only trailing line breaks are trimmed; the line break appended first stays, so the
            // report begins on a new line.
            return builder.ToString().TrimEnd(new char[] { '\r', '\n' });
        }

        /*******************************************************************************
        * Produces an array header using the specified type, name and element count.
        *******************************************************************************/
        public static string GenArrayHeader(string arrayType, string name, int elementCount)
        {
            // The count is an optimized hex literal: 5 gives "type name[0x05u] = {" and 300 gives
            // [0x012Cu].
            return string.Format("{0} {1}[{2}] = {{", arrayType, name, CyApiUtils.ConvertToHex<uint>((uint)elementCount, true, true));
        }

        /*******************************************************************************
        * Produces an array header using the specified type, name and element count.
        *******************************************************************************/
        public static string GenArrayHeader2D(string arrayType, string name, string elementCount1, string elementCount2)
        {
            // Unlike GenArrayHeader, both sizes are inserted as given text, so macro names or
            // ready-made literals pass through unchanged.
            return string.Format("{0} {1}[{2}][{3}] = {{", arrayType, name, elementCount1, elementCount2);
        }

        /*******************************************************************************
        * Produces an array declaration header using the specified type, name and element count.
        *******************************************************************************/
        public static string GenArrayHeaderDecl(string arrayType, string name, string elementCount)
        {
            // Declaration only, with no initializer; the size is text, such as a define name.
            return string.Format("{0} {1}[{2}];", arrayType, name, elementCount);
        }

        /*******************************************************************************
        * Produces an array declaration header using the specified type, name and element count.
        *******************************************************************************/
        public static string GenArrayHeaderDecl2D(string arrayType, string name, string elementCount1, string elementCount2)
        {
            return string.Format("{0} {1}[{2}][{3}];", arrayType, name, elementCount1, elementCount2);
        }

        /*******************************************************************************
        * Converts an item to the array entry: inserts comma.
        *******************************************************************************/
        public static string GenArrayItem(string item)
        {
            // The trailing comma and space let items be concatenated; list builders either strip
            // the last one or keep it.
            return string.Format("{0}, ", item);
        }

        public static string GenArrayItemWithComment(string item, string comment, bool commaAfterComment)
        {
            // Without a comment, where the comma goes makes no difference, and the plain "item, "
            // form is used.
            if (string.IsNullOrEmpty(comment))
            {
                return GenArrayItem(item);
            }

            // True puts the comment before the comma, for rows on one line; false puts it after,
            // where it ends a line.
            string format = commaAfterComment ? "{0} {1}, " : "{0}, {1} ";

            return string.Format(format, item, InsertComment(comment));
        }

        /*******************************************************************************
        * Produces an array footer with closing curly brace and semicolon.
        *******************************************************************************/
        private static string GenArrayFooter()
        {
            return "};";
        }

        public static string InsertComment(string text)
        {
            return string.Format("/* {0} */", text);
        }

        /*******************************************************************************
        * Generates a single line containing a comma-separated list of 8-bit unsigned values.
        *
        * This function outputs all of the 8-bit values into a single line.
        *
        * Parameters:
        *  byteList:  List of 8-bit unsigned values.
        *
        * Return:
        *  Line of text containing 8-bit values.
        *******************************************************************************/
        public static string GenByteListStr(List<byte> byteList)
        {
            if (byteList.Count == 0)
            {
                return string.Empty;
            }

            // Each byte becomes a suffixed two-digit literal, and the literals are joined by ", ":
            // [1, 255] gives "0x01u, 0xFFu".
            string[] binHex = new string[byteList.Count];

            for (int i = 0; i < byteList.Count; i++)
            {
                binHex[i] = CyApiUtils.ConvertToHex<byte>(byteList[i]);
            }

            string line = string.Join(", ", binHex);

            return line.TrimEnd();
        }

        /// <summary>
        /// Same as GenByteListStr, except that each byte becomes a ToCharStr literal: [65, 0] gives
        /// "(uint8)'A', (uint8)'\0'".
        /// </summary>
        public static string GenCharArrayStr(List<byte> byteList)
        {
            if (byteList.Count == 0)
            {
                return string.Empty;
            }

            string[] binHex = new string[byteList.Count];

            for (int i = 0; i < byteList.Count; i++)
            {
                binHex[i] = CyApiUtils.ToCharStr(byteList[i]);
            }

            string line = string.Join(", ", binHex);

            return line.TrimEnd();
        }


        /*******************************************************************************
        * Outputs array of 8-bit values without whitespaces at the end.
        *
        * This functions returns a list of 8-bit values in the string representation
        * without whitespaces at the end.
        *
        * Parameters:
        *  byteList:  List of 8-bit values.
        *
        * Return:
        *  Returns list of 8-bit values in the string representation without whitespaces
        *  at the end.
        *******************************************************************************/
        public static string GenByteListPartStr(List<byte> byteList)
        {
            // Appends ", " only to a non-empty list, so parts can be joined into one longer list;
            // that trailing comma is what GenCharDataArray counts as an element.
            string value = GenByteListStr(byteList);

            if (!String.IsNullOrEmpty(value))
            {
                value = string.Format("{0}, ", value);
            }

            return value;
        }

        public static string GenCharArrayPartStr(List<byte> byteList)
        {
            // Same trailing-comma rule for the character-literal form.
            string value = GenCharArrayStr(byteList);

            if (!String.IsNullOrEmpty(value))
            {
                value = string.Format("{0}, ", value);
            }

            return value;
        }

        /// <summary>
        /// Replaces the text between the first [ and the first ] with nameToInsert, e.g. "uint8
        /// a[0x05u] = {" with SIZE gives "uint8 a[SIZE] = {". The string comes back unchanged when
        /// it has no [ or when the first ] does not come after it.
        /// </summary>
        public static string ReplaceArraySizeWithDefine(string arrayStr, string nameToInsert)
        {
            int from = arrayStr.IndexOf("[");
            int till = arrayStr.IndexOf("]");

            if (from >= 0 && till > from)
            {
                arrayStr = arrayStr.Remove(from + 1, till - from - 1);
                arrayStr = arrayStr.Insert(from + 1, nameToInsert);
            }

            return arrayStr;
        }

        /// <summary>
        /// Emits a typedef enum whose members get the fixed prefix, with commas between members but
        /// none after the last, closed by the type name and a semicolon.
        /// </summary>
        public static string GenEnum(List<string> items, string enumType)
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("typedef enum");
            builder.AppendLine("{");

            for (int i = 0; i < items.Count; i++)
            {
                builder.AppendFormat("{0}BELMERIX_{1}", TAB_1, items[i]);
                builder.AppendLine((i < items.Count - 1) ? "," : "");
            }

            // There is no space between the closing brace and the type name, e.g. "}BELMERIX_X;" when
            // enumType has no leading space.
            builder.AppendFormat("}}{0};", enumType);

            return builder.ToString();
        }

        /// <summary>
        /// Uses the identifier form of DisplayName, and falls back to Name only when that
        /// conversion gives null or empty.
        /// </summary>
        public static string GetIndentifierName(CyProfileTreeItem item)
        {
            string identifier = CyUtils.ConvertToIdentifier(item.DisplayName);

            if (string.IsNullOrEmpty(identifier))
            {
                identifier = CyUtils.ConvertToIdentifier(item.Name);
            }

            return identifier;
        }

        /// <summary>
        /// Appends _2, _3 and so on until the candidate is not in existingNames: if Foo and Foo_2
        /// are taken, Foo_3 is returned. The list is not updated, so the caller must add the result
        /// for later calls to stay distinct.
        /// </summary>
        public static string GetDistinctIndentifierName(string name, List<string> existingNames)
        {
            string identifier = CyUtils.ConvertToIdentifier(name);
            string candidate = identifier;
            int i = 2;

            while (existingNames.Contains(candidate))
            {
                candidate = identifier + "_" + (i++);
            }

            return candidate;
        }

        /// <summary>
        /// Pads the comments so each column, meaning one comment index across all structs, has the
        /// same width. The width is the longest non-empty comment in that column, capped at
        /// COMMENT_LENGTH; longer comments are cut and empty ones become spaces. E.g. "ab" and
        /// "abcdef" in one column both become 6 characters wide. It changes the Comments lists in
        /// place.
        /// </summary>
        private static void AlignComments(List<CyApiStruct> apiStructList)
        {
            if (apiStructList.Count == 0)
            {
                return;
            }

            // Find max count of comment lines
            int maxColumns = 0;

            for (int i = 0; i < apiStructList.Count; i++)
            {
                maxColumns = Math.Max(maxColumns, apiStructList[i].Comments.Count);
            }

            int[] columnLengths = new int[maxColumns];

            // Find max comment length for each column
            for (int i = 0; i < apiStructList.Count; i++)
            {
                for (int j = 0; j < apiStructList[i].Comments.Count; j++)
                {
                    if (!string.IsNullOrEmpty(apiStructList[i].Comments[j]) &&
                        apiStructList[i].Comments[j].Length > columnLengths[j])
                    {
                        // Once a column reaches the cap, longer comments that come later fail the
                        // comparison and leave it at COMMENT_LENGTH.
                        columnLengths[j] = Math.Min(apiStructList[i].Comments[j].Length, COMMENT_LENGTH);
                    }
                }
            }

            // Pad each comment to make all aligned by columns
            for (int i = 0; i < apiStructList.Count; i++)
            {
                for (int j = 0; j < apiStructList[i].Comments.Count; j++)
                {
                    if (!string.IsNullOrEmpty(apiStructList[i].Comments[j]))
                    {
                        apiStructList[i].Comments[j] = apiStructList[i].Comments[j].PadRight(columnLengths[j]);

                        if (apiStructList[i].Comments[j].Length > columnLengths[j])
                        {
                            // A comment can exceed its column only when the cap applied, and then
                            // it is cut to the column width.
                            apiStructList[i].Comments[j] = apiStructList[i].Comments[j].Remove(columnLengths[j]);
                        }

                        continue;
                    }

                    // pad empty comment
                    apiStructList[i].Comments[j] = "".PadRight(columnLengths[j]);
                }
            }
        }

        /// <summary>
        /// Prefixes indent spaces and breaks at spaces so that lines stay within maxLineLength
        /// where a space allows, with each continuation line starting at the same indent. Each
        /// break replaces the last space at or before the search position. E.g. indent 4 and
        /// maxLineLength 10 turn "aaa bbb ccc" into the lines "    aaa", "    bbb" and "    ccc".
        /// The builder is returned so callers can keep editing it.
        /// </summary>
        public static StringBuilder SplitStringLine(string str, int indent, int maxLineLength)
        {
            int pos = maxLineLength;
            StringBuilder builder = new StringBuilder(str);

            builder.Insert(0, "".PadLeft(indent));

            while (pos < builder.Length)
            {
                // ignore non-space characters
                while (builder[pos] != ' ' && pos > 0)
                {
                    pos--;
                }

                // No space was found before the limit, so the break moves to the first space after
                // it, and if none is left the rest of the text is kept as it is.
                if (pos == 0)
                {
                    // fwd to first space
                    while (pos < builder.Length && builder[pos] != ' ')
                    {
                        pos++;
                    }

                    if (pos == builder.Length)
                    {
                        // End string
                        break;
                    }
                }

                if (pos > 0)
                {
                    // insert new line instead of space
                    builder.Insert(pos + 1, Environment.NewLine + "".PadLeft(indent));
                    builder.Remove(pos, 1);
                    // The next search point is maxLineLength past the break, counting the inserted
                    // newline characters.
                    pos += maxLineLength + Environment.NewLine.Length;
                }
            }

            return builder;
        }

        /// <summary>
        /// Indents every line after the first; the first line keeps whatever indent it already has.
        /// </summary>
        public static string InsertIndent(string str, string indent)
        {
            return str.Replace("\n", "\n" + indent);
        }

        /// <summary>
        /// Concatenates onto an existing entry, or creates one, so repeated calls build up a single
        /// fragment per key.
        /// </summary>
        public static void AppendToParameterDictionary(Dictionary<string, string> codeParameterDict, string paramName, string value)
        {
            if (codeParameterDict.ContainsKey(paramName))
            {
                codeParameterDict[paramName] += value;
            }
            else
            {
                codeParameterDict.Add(paramName, value);
            }
        }

        /// <summary>
        /// The first value wins: later calls with the same key are ignored.
        /// </summary>
        public static void AddToParameterDictionary(Dictionary<string, string> codeParameterDict, string paramName, string value)
        {
            if (!codeParameterDict.ContainsKey(paramName))
            {
                codeParameterDict.Add(paramName, value);
            }
        }

        /// <summary>
        /// Missing keys are ignored.
        /// </summary>
        public static void TrimParameterFromDictionary(Dictionary<string, string> codeParameterDict, string paramName)
        {
            if (codeParameterDict.ContainsKey(paramName))
            {
                codeParameterDict[paramName] = codeParameterDict[paramName].Trim();
            }
        }

        /// <summary>
        /// Numbers attributes in order across every server role and skips client roles. Each
        /// service takes one handle and reserves one more per included service; each characteristic
        /// skips one handle for its declaration before taking its value handle, and each descriptor
        /// takes the next. E.g. a service with one included service and one characteristic with one
        /// descriptor gets 1, the characteristic 4, the descriptor 5, and the next service 6. The
        /// nodes at each level must be of the Ext types, or the casts throw.
        /// </summary>
        public static void GenerateHandles(CyProfileExt profile)
        {
            // handle is 0 for invalid, start from 1
            ushort handle = 1;

            for (int i = 0; i < profile.Nodes.Count; i++)
            {
                CyProfileRoleExt role = (CyProfileRoleExt)profile.Nodes[i];

                if (role.RoleType == CyEGattRole.CLIENT)
                {
                    continue;
                }

                for (int j = 0; j < profile.Nodes[i].Nodes.Count; j++)
                {
                    CyServiceExt service = (CyServiceExt)profile.Nodes[i].Nodes[j];
                    service.GattInfo.Handle = handle++;

                    // Increment Included Services
                    if (service.IncludedServices != null)
                    {
                        // Included-service handles are only reserved; they are not stored on any
                        // object.
                        handle += (ushort)service.IncludedServices.Count;
                    }

                    for (int c = 0; c < service.Nodes.Count; c++)
                    {
                        CyCharacteristicExt characteristic = (CyCharacteristicExt)service.Nodes[c];

                        // For characteristic declaration
                        handle++;

                        characteristic.GattInfo.Handle = handle++;

                        for (int d = 0; d < characteristic.Nodes.Count; d++)
                        {
                            CyDescriptorExt descriptor = (CyDescriptorExt)characteristic.Nodes[d];
                            descriptor.GattInfo.Handle = handle++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Advertising-type constant names; the order of entries decides which name each index
        /// selects.
        /// </summary>
        public static string[] ADV_TYPE_API_CONSTANTS = new string[] { 
            "BELMERIX_GAPP_CONNECTABLE_UNDIRECTED_ADV", 
            "BELMERIX_GAPP_CONNECTABLE_HIGH_DC_DIRECTED_ADV", 
            "BELMERIX_GAPP_SCANNABLE_UNDIRECTED_ADV", 
            "BELMERIX_GAPP_NON_CONNECTABLE_UNDIRECTED_ADV",
            "BELMERIX_GAPP_CONNECTABLE_LOW_DC_DIRECTED_ADV"
        };


        /// <summary>
        /// I/O capability constant names, kept in a fixed order in the same way, so each index maps
        /// to one name.
        /// </summary>
        public static string[] IO_CAPABILITY_API_CONSTANTS = new string[] { 
            "BELMERIX_GAP_IOCAP_DISPLAY_ONLY", 
            "BELMERIX_GAP_IOCAP_DISPLAY_YESNO", 
            "BELMERIX_GAP_IOCAP_KEYBOARD_ONLY", 
            "BELMERIX_GAP_IOCAP_NOINPUT_NOOUTPUT", 
            "BELMERIX_GAP_IOCAP_KEYBOARD_DISPLAY" 
        };
    }
}
