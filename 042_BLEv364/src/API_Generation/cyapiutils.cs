using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using BLE_v3_64.Profiles;

namespace BLE_v3_64.API_Generation
{
    public static class CyApiUtils
    {
        /// <summary>
        /// Defines type of error values. Should be uint8 because BLE component
        /// has a different type definition of such values.
        /// </summary>
        public const string TYPE_UINT8 = "uint8";
        public const int PACKET_LINE_LENGTH = 60;
        public const int MAX_LINE_LENGTH = 120;
        public const int TAB_LENGTH = 4;
        public const string TAB_1 = "    ";
        public const string TAB_2 = "        ";
        public const string TAB_3 = "            ";
        public const string TAB_4 = "                ";
        /// <summary>
        /// Upper bound on the width of one comment column in AlignComments; longer comments are cut
        /// to this length.
        /// </summary>
        private const int COMMENT_LENGTH = 35;
        /// <summary>
        /// Column width per byte used by GenHidReport; multiplied by the byte count of the longest
        /// descriptor item.
        /// </summary>
        private const int BYTE_ARRAY_ELEM_LENGTH = 6;

        public const string INVALID_ATTR_HANDLE = "BELMERIX_GATT_INVALID_ATTR_HANDLE_VALUE";
        public const string NULL = "NULL";
        public const int MAX_BONDED_DEVICES = 5;

        public static string[] ADV_TYPE_API_CONSTANTS = new string[]
        {
            "BELMERIX_GAPP_CONNECTABLE_UNDIRECTED_ADV",
            "BELMERIX_GAPP_CONNECTABLE_HIGH_DC_DIRECTED_ADV",
            "BELMERIX_GAPP_SCANNABLE_UNDIRECTED_ADV",
            "BELMERIX_GAPP_NON_CONNECTABLE_UNDIRECTED_ADV",
            "BELMERIX_GAPP_CONNECTABLE_LOW_DC_DIRECTED_ADV"
        };

        public static string[] IO_CAPABILITY_API_CONSTANTS = new string[]
        {
            "BELMERIX_GAP_IOCAP_DISPLAY_ONLY",
            "BELMERIX_GAP_IOCAP_DISPLAY_YESNO",
            "BELMERIX_GAP_IOCAP_KEYBOARD_ONLY",
            "BELMERIX_GAP_IOCAP_NOINPUT_NOOUTPUT",
            "BELMERIX_GAP_IOCAP_KEYBOARD_DISPLAY"
        };

        /// <summary>
        /// Uses the suffix and the full width of the type, so ConvertToHex((byte)5) gives "0x05u"
        /// and ConvertToHex((ushort)5) gives "0x0005u".
        /// </summary>
        public static string ConvertToHex<T>(T value)
        {
            return ConvertToHex(value, true, false);
        }

        /// <summary>
        /// With addSuffix, the type name picks the suffix: the unsigned names get "u" and the
        /// signed names get none. Any other type returns "0x00000000" whatever the value. Without
        /// addSuffix the switch is skipped and any type is formatted.
        /// </summary>
        public static string ConvertToHex<T>(T value, bool addSuffix, bool optimizeZero)
        {
            string suffix = "";
            if(addSuffix)
            {
                switch (typeof(T).Name) 
                {
                    case "Byte":
                    case "UInt8":
                    case "UInt16":
                    case "UInt32":
                        suffix = "u";
                        break;

                    case "SByte":
                    case "Int8":                    
                    case "Int16":
                    case "Int32":
                        break;

                    default:
                        return "0x00000000";
                }
            }

            // The full width is two hex digits per byte of the type: 2 for byte, 4 for ushort, 8
            // for uint.
            int numOfDigits = Marshal.SizeOf(typeof(T)) * 2;
            // Gives uppercase hex with no prefix, using invariant culture. A negative signed value
            // prints in two's complement, for example -1 as Int32 gives "FFFFFFFF".
            string hexValueStr = (value as IFormattable).ToString("X",System.Globalization.NumberFormatInfo.InvariantInfo);

            if (optimizeZero)
            {
                // optimizeZero drops the type width and rounds the digit count up to an even
                // number. For uint 0x1A3, "1A3" has 3 digits, so 4 are used and the result is
                // "0x01A3u". Zero gives "0x00u".
                numOfDigits = (hexValueStr.Length % 2 == 0) ? hexValueStr.Length : hexValueStr.Length + 1;
            }

            hexValueStr = "0x" + hexValueStr.PadLeft(numOfDigits, '0') + suffix;

            return hexValueStr;
        }

        /// <summary>
        /// The bool is turned into a byte first, so the result always has the two-digit byte form
        /// with a "u" suffix.
        /// </summary>
        public static string ConvertBoolToHex(bool value)
        {
            return ConvertToHex(CyUtils.ConvertBoolToByte(value));
        }

        /// <summary>
        /// Puts the given hex digits between "0x" and "u" without checking them; "180D" becomes
        /// "0x180Du".
        /// </summary>
        public static string FormatUuidApi(string uuid)
        {
            return String.Format("0x{0}u", uuid);
        }

        /// <summary>
        /// Builds a C character literal cast to uint8. Byte 65 gives "(uint8)'A'", and byte 0 gives
        /// the escape "\0" instead of a raw NUL.
        /// </summary>
        public static string ToCharStr(byte b)
        {
            char ch = Convert.ToChar(b);
            string result = (b == 0) ? "\\0" : ch.ToString();
            // Single quote, double quote, question mark and backslash get a leading backslash, so
            // 39 gives "(uint8)'\''". A zero byte is not in this list, so "\0" is not escaped
            // twice.
            bool hasBackslash = new List<char>() { '\'', '"', '?', '\\' }.Contains(ch);
            if (hasBackslash)
                result = "\\" + result;

            return String.Format("(uint8)'{0}'", result);
        }

        /// <summary>
        /// Adds the TAB_1 indent, the BELMERIX_ prefix and a trailing comma, so the line can go
        /// inside an enum body; the comment follows the comma.
        /// </summary>
        public static string GenEnumElement(string name, string value, string comment)
        {
            return String.Format("{0}BELMERIX_{1} = {2},       /* {3} */", TAB_1, name, value, comment);
        }

        /// <summary>
        /// The value is put in parentheses so the macro expands safely inside larger expressions.
        /// </summary>
        public static string GenDefine(string name, string value)
        {
            return String.Format("#define BELMERIX_{0}   ({1})", name, value);
        }

        public static string GenDefineNoValue(string name)
        {
            return String.Format("#define BELMERIX_{0}", name);
        }

        public static string InsertBrackets(string text)
        {
            return String.Format("{{ {0} }}", text);
        }

        public static string InsertBracketsNoSpace(string text)
        {
            return String.Format("{{{0}}}", text);
        }

        #region Generate C-structures

        /// <summary>
        /// Prints every struct as one braced row inside a single array. The type and name come from
        /// the first struct, and the size comes from the number of structs. An empty list gives an
        /// empty string.
        /// </summary>
        public static string GenStructList(List<CyApiStruct> apiStructList)
        {
            StringBuilder def = new StringBuilder();

            if (apiStructList.Count == 0)
                return String.Empty;

            // Pads each comment column to the same width across rows so that the comments line up.
            // This changes the Comments lists the caller passed in.
            AlignComments(apiStructList);

            def.AppendLine(GenArrayHeader(apiStructList[0].StructType, apiStructList[0].StructName, apiStructList.Count));

            for (int i = 0; i < apiStructList.Count; i++)
            {
                def.Append(TAB_1);
                def.Append("{ ");

                for (int j = 0; j < apiStructList[i].Items.Count; j++)
                {
                    def.Append(GenArrayItemWithComment(apiStructList[i].Items[j], apiStructList[i].Comments[j], true));
                }
                // Cuts the ", " left after the last item. This expects every struct to have at
                // least one item; with none, the two characters removed are the "{ " that were
                // just added.
                def.Remove(def.Length - 2, 2); // Remove last ", " symbols

                def.Append(" },");
                if (!String.IsNullOrEmpty(apiStructList[i].Comment))
                {
                    def.AppendFormat(" {0}", InsertComment(apiStructList[i].Comment));
                }
                def.AppendLine();
            }
            def.Append(GenArrayFooter());

            return def.ToString();
        }


        /// <summary>
        /// Like GenStructList, but each struct becomes its own multi-line block. Comments are not
        /// aligned, and a newline follows the closing "};".
        /// </summary>
        public static string GenStructListMultiLine(List<CyApiStruct> apiStructList)
        {
            StringBuilder def = new StringBuilder();

            if (apiStructList.Count == 0)
                return String.Empty;

            def.AppendLine(GenArrayHeader(apiStructList[0].StructType, apiStructList[0].StructName, apiStructList.Count));

            for (int i = 0; i < apiStructList.Count; i++)
            {
                def.AppendLine(GenStructWithoutHeader(apiStructList[i], TAB_1));
            }
            def.AppendLine(GenArrayFooter());

            return def.ToString();
        }

        /// <summary>
        /// Prints only the braced list of struct blocks, without a declaration, so it can be nested
        /// inside another initializer. Inner blocks get one more tab than tabShift, and the closing
        /// brace has no trailing comma or newline.
        /// </summary>
        public static string GenPartStructListMultiLine(List<CyApiStruct> apiStructList, string tabShift)
        {
            StringBuilder def = new StringBuilder();

            if (apiStructList.Count == 0)
                return String.Empty;

            def.AppendLine("{");

            for (int i = 0; i < apiStructList.Count; i++)
            {
                def.AppendLine(GenStructWithoutHeader(apiStructList[i], TAB_1 + tabShift));
            }

            def.Append(tabShift + "}");

            return def.ToString();
        }

        /// <summary>
        /// When there is a struct comment, it goes on its own line after a blank line. Each item is
        /// on its own line with the comma before its comment. The block ends with "}," and no
        /// newline, so callers choose the line ending.
        /// </summary>
        public static string GenStructWithoutHeader(CyApiStruct apiStruct, string tabShift)
        {
            StringBuilder def = new StringBuilder();

            if (!String.IsNullOrEmpty(apiStruct.Comment))
            {
                def.AppendLine(); def.Append(tabShift); def.AppendLine(InsertComment(apiStruct.Comment));
            }

            def.Append(tabShift); def.Append("{"); def.AppendLine();
            for (int i = 0; i < apiStruct.Items.Count; i++)
            {
                def.Append(tabShift);
                def.Append(TAB_1);
                def.AppendLine(GenArrayItemWithComment(apiStruct.Items[i], apiStruct.Comments[i], false));
            }
            def.Append(tabShift); def.Append("},");

            return def.ToString();
        }


        /// <summary>
        /// Counts the array elements by counting commas in each struct's Items[0]. This expects
        /// every element to end with a comma, as the *PartStr helpers produce. For example, "0x01u,
        /// 0x02u, " counts as 2.
        /// </summary>
        public static string GenCharDataArray(List<CyApiStruct> apiStructList, bool isCCCD, out int elemCount)
        {
            // A CCCD array is still printed when the list is empty; a plain array is not.
            if (apiStructList.Count == 0 && !isCCCD)
            {
                elemCount = 0;
                return String.Empty;
            }

            StringBuilder def = new StringBuilder();

            elemCount = 0;
            for (int i = 0; i < apiStructList.Count; i++)
            {
                string tmp = apiStructList[i].Items[0];
                for (int j = 0; j < tmp.Length; j++)
                {
                    if (tmp[j] == ',')
                    {
                        // A comma with a quote on both sides is the character literal ',' and is
                        // not counted. So "(uint8)',', " counts 1, not 2.
                        if (!(j > 0 && j < tmp.Length - 1 && tmp.Substring(j - 1, 3) == "','")) // escape "','"
                        {
                            elemCount++;
                        }
                    }
                }
            }

            if (!isCCCD)
            {
                // Only the plain array gets a declaration. It is a static uint8 array sized by the
                // comma count in hex.
                def.AppendLine("static " + GenArrayHeader(CyApiUtils.TYPE_UINT8, apiStructList[0].StructName, elemCount));
            }

            // The item text is built once. In the CCCD case it is copied into every bonded-device
            // row.
            StringBuilder items = new StringBuilder();
            for (int i = 0; i < apiStructList.Count; i++)
            {
                CyApiStruct apiStruct = apiStructList[i];

                if (!String.IsNullOrEmpty(apiStruct.Comment)) 
                { 
                    items.Append(CyApiUtils.TAB_1); items.AppendLine(CyApiUtils.InsertComment(apiStruct.Comment));
                }

                items.Append(CyApiUtils.TAB_1); items.AppendLine(apiStruct.Items[0]);

                if (!String.IsNullOrEmpty(apiStruct.Comment))
                {
                    // A blank line follows a struct that has a comment, which separates the
                    // commented groups.
                    items.AppendLine();
                }
            }

            if (isCCCD)
            {
                // An empty CCCD list gets one "0x00u" element so that each inner initializer is
                // not empty. elemCount stays 0 in that case.
                if (items.Length == 0) { items.Append(CyApiUtils.TAB_1).AppendLine("0x00u"); }
                // Prints a brace-wrapped list of MAX_BONDED_DEVICES (5) identical rows with commas
                // between them, and no type or name, so the caller supplies the declaration.
                def.Append("{");
                for (int i = 0; i < CyApiUtils.MAX_BONDED_DEVICES; i++)
                {
                    def.AppendLine("{");
                    def.Append(items);
                    def.Append("}");
                    if (i < CyApiUtils.MAX_BONDED_DEVICES - 1) { def.AppendLine(","); }
                }
                def.Append("}");
            }
            else
            {
                def.Append(items);
                def.Append(GenArrayFooter());
            }           

            return def.ToString();
        }

        /// <summary>
        /// Needs at least one struct, because the type and name are read from element 0. Each
        /// struct's Items[0] holds one UUID.
        /// </summary>
        public static string GenUuidArray(List<CyApiStruct> apiStructList, CyEUuidLength uuidLength, out string arrayDeclaration, bool gattDb)
        {
            StringBuilder def = new StringBuilder();

            // UUID width in bytes: 16 for 128-bit, 4 for 32-bit, 2 for everything else.
            byte UUIDLength = (uuidLength == CyEUuidLength.BIT_128) ? (byte)16 :
                    (uuidLength == CyEUuidLength.BIT_32) ? (byte)4 : (byte)2;

            if (gattDb)
            {
                // The GATT database form is a non-static 2-D array whose inner size is the UUID
                // byte width. The other form is a static 1-D array.
                def.AppendFormat("const {0} {1}[][{2}u] = {{", 
                        apiStructList[0].StructType, 
                        apiStructList[0].StructName, 
                        UUIDLength).AppendLine();  
            }
            else
            {
                def.AppendFormat("static const {0} {1}[] = {{", 
                        apiStructList[0].StructType, 
                        apiStructList[0].StructName).AppendLine();       
            }
            

            for (int i = 0; i < apiStructList.Count; i++)
            {
                CyApiStruct apiStruct = apiStructList[i];

                if (!String.IsNullOrEmpty(apiStruct.Comment))
                {
                    def.Append(CyApiUtils.TAB_1);
                    def.AppendLine(CyApiUtils.InsertComment(apiStruct.Comment));
                }

                def.Append(CyApiUtils.TAB_1); 
                
                //for 16-bit UUID we need to use only 16-bit without curly brackets.
                if (uuidLength == CyEUuidLength.BIT_16)
                {
                    def.Append(apiStruct.Items[0]).Append(",").AppendLine();
                }
                else
                {
                    // UUIDs longer than 16 bits are byte lists, so each one is wrapped in its own
                    // braces as a row of the 2-D array.
                    def.Append(CyApiUtils.InsertBrackets(apiStruct.Items[0])).Append(",").AppendLine();    
                }
            }

            def.Append(GenArrayFooter());

            // The extern declaration always uses uint8 as the type, whatever StructType is. Both
            // sizes are cast to byte, so a count of 256 would print as 0.
            arrayDeclaration = String.Format("extern const {0} {1}[{2}u][{3}u];", 
                                                    CyApiUtils.TYPE_UINT8, 
                                                    apiStructList[0].StructName, 
                                                    (byte)apiStructList.Count, 
                                                    (byte)UUIDLength);
            
            return def.ToString();
        }


        /// <summary>
        /// Parses the raw bytes into descriptor items and prints one item per line: its bytes as
        /// hex with a trailing comma, then its name in a comment.
        /// </summary>
        public static string GenHidReport(List<byte> data)
        {
            CyHidReportDescriptor descriptor = new CyHidReportDescriptor(data);
            StringBuilder result = new StringBuilder();
            result.AppendLine();

            int maxElementLength = 0;
            for (int i = 0; i < descriptor.Items.Count; i++)
            {
                if (descriptor.Items[i].Value.Count > maxElementLength)
                    maxElementLength = descriptor.Items[i].Value.Count;
            }


            // Every byte column is padded to the same width, so the comments line up. If the
            // longest item has 3 bytes, the width is 18 characters.
            int elementLength = maxElementLength * BYTE_ARRAY_ELEM_LENGTH;
            for (int i = 0; i < descriptor.Items.Count; i++)
            {
                result.Append(GenByteListPartStr(descriptor.Items[i].Value).PadRight(elementLength));
                result.AppendLine(InsertComment(descriptor.Items[i].Name.ToString().PadRight(18)));
            }

            // The output starts with a newline but has its trailing line breaks removed, so the
            // caller controls what follows the last item.
            return result.ToString().TrimEnd(new char[] { '\r', '\n' });
        }

        #endregion

        #region Methods for generating code

        public static string GenArrayHeader(string arrayType, string name, int elementCount)
        {
            // The element count is printed as uint hex with zero optimization, so 5 gives
            // "name[0x05u]" and 300 gives "name[0x012Cu]".
            return String.Format("{0} {1}[{2}] = {{", arrayType, name, CyApiUtils.ConvertToHex((uint)elementCount, true, true));
        }

        public static string GenArrayHeader2D(string arrayType, string name, string elementCount1, string elementCount2)
        {
            return String.Format("{0} {1}[{2}][{3}] = {{", arrayType, name, elementCount1, elementCount2);
        }

        public static string GenArrayHeaderDecl(string arrayType, string name, string elementCount)
        {
            return String.Format("{0} {1}[{2}];", arrayType, name, elementCount);
        }

        public static string GenArrayHeaderDecl2D(string arrayType, string name, string elementCount1, string elementCount2)
        {
            return String.Format("{0} {1}[{2}][{3}];", arrayType, name, elementCount1, elementCount2);
        }

        public static string GenArrayItem(string item)
        {
            return String.Format("{0}, ", item);
        }

        public static string GenArrayItemWithComment(string item, string comment, bool commaAfterComment)
        {
            if (String.IsNullOrEmpty(comment))
            {
                return GenArrayItem(item);
            }

            return (commaAfterComment) ?
                    String.Format("{0} {1}, ", item, InsertComment(comment)) :
                    String.Format("{0}, {1} ", item, InsertComment(comment));
        }

        private static string GenArrayFooter()
        {
            return "};";
        }

        public static string InsertComment(string text)
        {
            return String.Format("/* {0} */", text);
        }

        /// <summary>
        /// Gives "0x01u, 0x02u" with no trailing comma. An empty list gives an empty string.
        /// </summary>
        public static string GenByteListStr(List<byte> byteList)
        {
            if (byteList.Count == 0)
                return String.Empty;

            string[] hexList = new string[byteList.Count];
            for (int i = 0; i < byteList.Count; i++)
            {
                hexList[i] = ConvertToHex(byteList[i]);                
            }
            string list = String.Join(", ", hexList).TrimEnd(new char[] { });

            return list;
        }

        public static string GenCharArrayStr(List<byte> byteList)
        {
            if (byteList.Count == 0)
                return String.Empty;

            string[] charList = new string[byteList.Count];
            for (int i = 0; i < byteList.Count; i++)
            {
                charList[i] = CyApiUtils.ToCharStr(byteList[i]);
            }
            string list = String.Join(", ", charList).TrimEnd(new char[] { });

            return list;
        }

        /// <summary>
        /// Adds a trailing ", " so several parts can be joined one after another; an empty list
        /// stays empty, so no stray comma appears.
        /// </summary>
        public static string GenByteListPartStr(List<byte> byteList)
        {
            string str = GenByteListStr(byteList);

            if (!String.IsNullOrEmpty(str))
            {
                str = String.Format("{0}, ", str);
            }

            return str;
        }

        public static string GenCharArrayPartStr(List<byte> byteList)
        {
            string str = GenCharArrayStr(byteList);

            if(!String.IsNullOrEmpty(str))
            {
                str = String.Format("{0}, ", str);
            }
            return str;
        }

        /// <summary>
        /// Replaces the text between the first '[' and the first ']'. "uint8 a[0x05u] = {" with
        /// "SIZE" becomes "uint8 a[SIZE] = {". Without a bracket pair the string is returned
        /// unchanged.
        /// </summary>
        public static string ReplaceArraySizeWithDefine(string arrayStr, string nameToInsert)
        {
            int start = arrayStr.IndexOf("[");
            int end = arrayStr.IndexOf("]");
            if (start >= 0 && end > start)
            {
                arrayStr = arrayStr.Remove(start + 1, end - start - 1);
                arrayStr = arrayStr.Insert(start + 1, nameToInsert);
            }
            return arrayStr;
        }

        /// <summary>
        /// Every item except the last gets a comma. The closing line is written as "}Type;", with
        /// no space after the brace.
        /// </summary>
        public static string GenEnum(List<string> items, string enumType)
        {
            StringBuilder result = new StringBuilder();

            result.AppendLine("typedef enum");
            result.AppendLine("{");
            for (int i = 0; i < items.Count; i++)
            {
                result.AppendFormat("{0}BELMERIX_{1}", TAB_1, items[i]);
                result.AppendLine((i < items.Count - 1) ? "," : "");
            }
            result.AppendFormat("}}{0};", enumType);

            return result.ToString();
        }

        /// <summary>
        /// Uses the display name if it gives a non-empty identifier, and otherwise falls back to
        /// the node's Name.
        /// </summary>
        public static string GetIndentifierName(CyProfileTreeItem item)
        {
            string result = CyUtils.ConvertToIdentifier(item.DisplayName);

            if (string.IsNullOrEmpty(result))
            {
                result = CyUtils.ConvertToIdentifier(item.Name);
            }

            return result;
        }

        /// <summary>
        /// Adds _2, _3 and so on until the name is free. With Battery and Battery_2 already taken,
        /// "Battery" becomes Battery_3. The result is not added to existingNames; the caller must
        /// add it.
        /// </summary>
        public static string GetDistinctIndentifierName(string name, List<string> existingNames)
        {
            string baseName = CyUtils.ConvertToIdentifier(name);
            string newName = baseName;
            int suffixNum = 2;

            while (existingNames.Contains(newName))
            {
                newName = baseName + "_" + suffixNum++;
            }

            return newName;
        }

        #endregion Methods for generating code
        #region Others

        /// <summary>
        /// For each column index, finds the longest non-empty comment, capped at COMMENT_LENGTH.
        /// Every comment in that column is then padded or cut to that width. For column lengths 10
        /// and 50 the width is 35: the first is padded to 35 and the second is cut to 35.
        /// </summary>
        private static void AlignComments(List<CyApiStruct> apiStructList)
        {
            if (apiStructList.Count == 0)
                return;

            // Calculate comment with maximum lenth.
            int maximumCommentCount = 0;
            for (int i = 0; i < apiStructList.Count; i++)
            {
                maximumCommentCount = Math.Max(maximumCommentCount, apiStructList[i].Comments.Count);
            }
            int[] maximumCommentLengths = new int[maximumCommentCount];

            for (int i = 0; i < apiStructList.Count; i++)
            {
                for (int j = 0; j < apiStructList[i].Comments.Count; j++)
                {
                    if (!string.IsNullOrEmpty(apiStructList[i].Comments[j]) && apiStructList[i].Comments[j].Length > maximumCommentLengths[j])
                    {
                        maximumCommentLengths[j] = Math.Min(apiStructList[i].Comments[j].Length, COMMENT_LENGTH);
                    }
                }
            }

            for (int i = 0; i < apiStructList.Count; i++)
            {
                for (int j = 0; j < apiStructList[i].Comments.Count; j++)
                {
                    if (!string.IsNullOrEmpty(apiStructList[i].Comments[j]))
                    {
                        apiStructList[i].Comments[j] = apiStructList[i].Comments[j].PadRight(maximumCommentLengths[j]);
                        if (apiStructList[i].Comments[j].Length > maximumCommentLengths[j])
                        {
                            apiStructList[i].Comments[j] = apiStructList[i].Comments[j].Remove(maximumCommentLengths[j]);
                        }
                    }
                    else
                    {
                        // A missing comment becomes spaces of the column width. Once the width is
                        // above zero, the string is no longer empty, so GenArrayItemWithComment
                        // prints a blank comment that keeps the columns lined up.
                        apiStructList[i].Comments[j] = "".PadRight(maximumCommentLengths[j]);
                    }
                }
            }
        }


        /// <summary>
        /// Wraps text at spaces into lines of at most maxLineLength characters. Each line,
        /// including the first, starts with indent spaces, and the indent counts toward the length.
        /// </summary>
        public static StringBuilder SplitStringLine(string str, int indent, int maxLineLength)
        {
            int linePos = maxLineLength;
            StringBuilder strBuilder = new StringBuilder(str);
            strBuilder.Insert(0, "".PadLeft(indent));

            // linePos starts at the limit and moves back to the nearest space. If there is no
            // earlier space, it moves forward to the next one; if there is none at all, the rest
            // stays on one line.
            while(linePos < strBuilder.Length)
            {
                //find nearest space char
                while(strBuilder[linePos] != ' ' && linePos > 0)
                    linePos--;

                if(linePos == 0)
                {
                    while(linePos < strBuilder.Length && strBuilder[linePos] != ' ')
                        linePos++;

                    if(linePos == strBuilder.Length)
                        break;
                }

                if(linePos > 0)
                {
                    // A space between two quotes is the character literal ' ', so the line is not
                    // broken there; the search moves one back and tries again.
                    if (strBuilder[linePos - 1] == '\'' && strBuilder.Length > linePos + 1 && strBuilder[linePos + 1] == '\'')
                    {
                        linePos--;
                    }
                    else
                    {
                        // Replaces the chosen space with a newline plus the indent. The next limit
                        // is measured maxLineLength characters from the start of the new line.
                        strBuilder.Insert(linePos + 1, Environment.NewLine + "".PadLeft(indent));
                        strBuilder.Remove(linePos, 1);
                        linePos += maxLineLength + Environment.NewLine.Length;
                    }
                }
            }

            return strBuilder;
        }

        public static string InsertIndent(string str, string indent)
        {
            // Only lines after the first are indented. CRLF text also works, because "\n" comes
            // after "\r".
            return str.Replace("\n", "\n" + indent);
        }

        public static void AppendToParameterDictionary(Dictionary<string, string> codeParameterDict, string paramName, string value)
        {
            if (codeParameterDict.ContainsKey(paramName))
            {
                // Adds the new text to the end of any existing value for that key, so repeated
                // calls build up one code block.
                codeParameterDict[paramName] += value;
            }
            else
            {
                codeParameterDict.Add(paramName, value);
            }
        }

        public static void AddToParameterDictionary(Dictionary<string, string> codeParameterDict, string paramName, string value)
        {
            // The first value stored for a key is kept, and later calls are ignored.
            if (!codeParameterDict.ContainsKey(paramName))
            {
                codeParameterDict.Add(paramName, value);
            }
        }

        public static void TrimParameterFromDictionary(Dictionary<string, string> codeParameterDict, string paramName)
        {
            if (codeParameterDict.ContainsKey(paramName))
            {
                codeParameterDict[paramName] = codeParameterDict[paramName].Trim();
            }
        }

        /// <summary>
        /// Numbers the attribute handles from 1 in tree order. Every node at the role, service,
        /// characteristic and descriptor levels must have the matching Ext type, or the cast
        /// throws.
        /// </summary>
        public static void GenerateHandles(CyProfileExt profile)
        {
            ushort handleValue = 0x0001;
            for (int i = 0; i < profile.Nodes.Count; i++)
            {
                // Client role subtrees get no handles and use up no numbers.
                if (((CyProfileRoleExt) profile.Nodes[i]).RoleType == CyEGattRole.CLIENT)
                    continue;
                
                for (int j = 0; j < profile.Nodes[i].Nodes.Count; j++)
                {
                    CyServiceExt service = (CyServiceExt)profile.Nodes[i].Nodes[j];
                    service.GattInfo.Handle = handleValue++;
                    if (service.IncludedServices != null)
                    {
                        // One handle is kept for each included service, right after the service's
                        // own handle.
                        handleValue += (ushort)service.IncludedServices.Count;
                    }
                    
                    for (int k = 0; k < service.Nodes.Count; k++)
                    {
                        CyCharacteristicExt characterisitc = (CyCharacteristicExt)service.Nodes[k];
                        // The number skipped here belongs to the characteristic declaration, and
                        // the value gets the next one. For a service with one included service and
                        // one characteristic with one descriptor, the handles are: service 1,
                        // include 2, declaration 3, value 4, descriptor 5.
                        handleValue++;
                        characterisitc.GattInfo.Handle = handleValue++;
                        
                        for (int l = 0; l < characterisitc.Nodes.Count; l++)
                        {
                            ((CyDescriptorExt) characterisitc.Nodes[l]).GattInfo.Handle = handleValue++;
                        }
                    }
                    
                }
            }
        }
        #endregion
    }
}
