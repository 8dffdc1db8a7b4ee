/*
 * Models a datapath configuration as eight dynamic and five static registers, each an ordered list
 * of bit fields that convert between text constants (N'hXX, N'bX, `NAME, # or free text), enum
 * display names and byte values. GetTextView takes the fields' constants in register order and
 * merges runs of numeric constants near the end. It writes them over the old constants in the
 * comma-separated m_textView and fills comment placeholders with comments built from each
 * register's m_comment. Static helpers strip, extract, find and rewrite register comments by their
 * labels. CyInitRegValue keeps a 4 by 4 grid of init-register values read from and written as
 * .name(value) text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace NorleNo.Common.Tools.RalriNex
{
    [Serializable]
    public class CyDatapathConfiguration
    {
        /// <summary>
        /// Marker that RemoveComments(…, true) leaves where each comment stood; GetTextView later
        /// swaps each occurrence, in text order, for a generated comment, and its first character
        /// '*' also ends a constant token.
        /// </summary>
        public const string COMMENT_FLAG = "*$*";

        /// <summary>
        /// Dynamic registers, labelled CFGRAM0 to CFGRAM7 in generated comments; the static ones
        /// below are labelled CFG9, CFG11-10, CFG13-12, CFG15-14 and CFG17-16 by index.
        /// </summary>
        public CyConfigReg[] m_dReg;
        public CyConfigReg[] m_sReg;
        public CyBitfield m_errorLocation;
        public bool m_customDPConfig;
        public string m_displayName = string.Empty;
        public string m_name = string.Empty;
        /// <summary>
        /// Comma-separated text of the field constants with comments; GetTextView reads it as a
        /// template and returns a rebuilt copy without changing this field.
        /// </summary>
        public string m_textView;

        public CyDatapathConfiguration()
        {
            m_displayName = string.Empty;
            m_name = string.Empty;
            m_errorLocation = CyBitfield.NONE;

            m_dReg = new CyConfigReg[8];
            for (int i = 0; i < m_dReg.Length; i++)
            {
                m_dReg[i] = new CyConfigReg();
            }
            m_sReg = new CyConfigReg[5];
            for (int i = 0; i < m_sReg.Length; i++)
            {
                m_sReg[i] = new CyConfigReg();
            }
        }

        public override string ToString()
        {
            return m_name;
        }

        /// <summary>
        /// True when the name contains "$d" and its last '$' starts "$d": "a$b$d0" gives true (last
        /// '$' at index 3), "x$d1$e" gives false because the last '$' starts "$e". Null or empty
        /// names give false before Substring runs.
        /// </summary>
        public bool IsDatapath()
        {
            bool result = false;
            if ((!String.IsNullOrEmpty(m_name)) &&
                (m_name.Contains("$d")) &&
                (m_name.Substring(m_name.LastIndexOf("$"), "$d".Length) == "$d"))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns false at the first field, dynamic registers first, whose IsCorrect is false;
        /// registers with no fields add nothing, so a fresh configuration counts as validated.
        /// </summary>
        public bool BitFieldsValidated()
        {
            for (int i = 0; i < m_dReg.Length; i++)
            {
                for (int j = 0; j < m_dReg[i].m_bitFileds.Count; j++)
                {
                    if (!m_dReg[i].m_bitFileds[j].IsCorrect)
                    {
                        return false;
                    }
                }
            }
            for (int i = 0; i < m_sReg.Length; i++)
            {
                for (int j = 0; j < m_sReg[i].m_bitFileds.Count; j++)
                {
                    if (!m_sReg[i].m_bitFileds[j].IsCorrect)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Uses m_textView as a template: each comma-separated piece keeps its layout but gets its
        /// leading constant replaced by the current field constant, and comments are regenerated
        /// from the registers' m_comment values.
        /// </summary>
        public string GetTextView()
        {
            string resultStr = m_textView;

            // Constants in register order, all CFGRAM fields then all static fields, so index k
            // pairs with the k-th comma piece of the text.
            List<string> bitStringList = new List<string>();
            int DsCnt = 0;
            for (int i = 0; i < m_dReg.Length; i++)
            {
                for (int j = 0; j < m_dReg[i].m_bitFileds.Count; j++)
                {
                    bitStringList.Add(m_dReg[i].m_bitFileds[j].GetConstant());
                    DsCnt++;
                }
            }
            for (int i = 0; i < m_sReg.Length; i++)
            {
                for (int j = 0; j < m_sReg[i].m_bitFileds.Count; j++)
                {
                    bitStringList.Add(m_sReg[i].m_bitFileds[j].GetConstant());
                    DsCnt++;
                }
            }
            // Only the last 13 entries, where the static registers' fields end up, are scanned for
            // merges; removals shrink Count, which the bound re-reads each pass.
            for (int i = bitStringList.Count - 13;
                i < bitStringList.Count - 1; i++)
            {
                string str1 = bitStringList[i];
                string str2 = bitStringList[i + 1];

                // A run of constants starting with digits (numeric or disabled fields) collapses
                // into one: widths add and the earlier value shifts left past the later one's
                // bits. Example: "1'b1","2'h2" gives width 3 and (1<<2)+2 = 6, so "3'h06"; a
                // following "1'b0" then gives "4'h0C".
                while (Char.IsDigit(str1[0]) &&
                       Char.IsDigit(str2[0]) &&
                       (i < bitStringList.Count - 1))
                {
                    byte bitCount1, bitCount2;
                    byte bitConstant1 = CyBitField.ParseHexConstant(str1, out bitCount1);
                    byte bitConstant2 = CyBitField.ParseHexConstant(str2, out bitCount2);
                    string newStr = (bitCount1 + bitCount2).ToString() +
                        "'h" + ((bitConstant1 << bitCount2) + bitConstant2).ToString("X2");
                    bitStringList[i] = newStr;
                    bitStringList.RemoveAt(i + 1);
                    str1 = bitStringList[i];
                    str2 = bitStringList[i + 1];
                }
            }

            // The extracted comments are used only for their count, to decide whether placeholders
            // must be added; their text does not reach the output.
            string[] comments = ExtractComments(resultStr);
            List<string> defaultCommentsList = new List<string>();
            for (int i = 0; i < m_dReg.Length; i++)
            {
                defaultCommentsList.Add(GetDefaultCommentString(true, i, m_dReg[i].m_comment));
            }
            for (int i = 0; i < m_sReg.Length; i++)
            {
                defaultCommentsList.Add(GetDefaultCommentString(false, i, m_sReg[i].m_comment));
            }

            // Comments become placeholders rather than vanishing, so after the comma split each
            // one stays in the piece it sat in.
            resultStr = RemoveComments(resultStr, true);
            string[] commentFreeStrings = resultStr.Split(',');

            //Make sure that all strings have comments, otherwise add *$* strings
            if (comments.Length < m_dReg.Length + m_sReg.Length)
            {
                int gap = 0;
                for (int i = 0; i < m_dReg.Length; i++)
                {
                    // gap is a running piece index, advanced by CyfrmMain.DGV_COLUMNS_TABLE[0, 2]
                    // per dynamic register; the flag goes at the start of that piece, just after
                    // the preceding comma.
                    gap += CyfrmMain.DGV_COLUMNS_TABLE[0, 2];
                    if (!commentFreeStrings[gap].Contains(COMMENT_FLAG))
                    {
                        commentFreeStrings[gap] = commentFreeStrings[gap].Insert(0, " " + COMMENT_FLAG);
                    }
                }
                for (int i = 0; i < m_sReg.Length; i++)
                {
                    switch (i)
                    {
                        // The last static register has no comma after it, so its flag goes at the
                        // end of the last piece, before a trailing CRLF if present: "8'h0" plus
                        // CRLF becomes "8'h0 *$*" plus CRLF.
                        case 4:
                            gap = commentFreeStrings.Length - 1;
                            if (!commentFreeStrings[gap].Contains(COMMENT_FLAG))
                            {
                                int endingChars = commentFreeStrings[gap].LastIndexOf("\r\n");
                                int gap1 = endingChars < 0 ? commentFreeStrings[gap].Length : endingChars;
                                commentFreeStrings[gap] = commentFreeStrings[gap].Insert(gap1, " " + COMMENT_FLAG);
                            }
                            break;
                        default:
                            gap += m_sReg[i].m_bitFileds.Count;
                            if (!commentFreeStrings[gap].Contains(COMMENT_FLAG))
                            {
                                commentFreeStrings[gap] = commentFreeStrings[gap].Insert(0, " " + COMMENT_FLAG);
                            }
                            break;
                    }
                }
            }

            // Pieces and constants pair by index; if there are more pieces than constants, the
            // extra pieces are dropped by the join below, and surplus constants are emitted bare.
            for (int i = 0; i < Math.Min(commentFreeStrings.Length, bitStringList.Count); i++)
            {
                int number_start = 0;
                // Skips whitespace and placeholder characters ('*', '$') to the first letter,
                // digit or backtick, where the old constant or parameter name begins; each piece
                // must contain such a character.
                for (; (!Char.IsLetterOrDigit(commentFreeStrings[i][number_start])) && 
                        commentFreeStrings[i][number_start] != '`'
                    ; number_start++) ;
                char[] semicolon = new char[]{' ','\r', '\n', COMMENT_FLAG[0]}; //defines where string ends in resultStr
                // The token ends at a space, CR, LF or '*', or at the end of the piece; in CRLF
                // plus "   8'h00 *$*" only "8'h00" is swapped and the rest is kept.
                int number_end = commentFreeStrings[i].IndexOfAny(semicolon, number_start); //we don't wonna modify '\r'
                if (number_end == -1)
                {
                    number_end = commentFreeStrings[i].Length;
                }
                //remove old constant (whether it is digital or constant name) and add new one
                commentFreeStrings[i] = commentFreeStrings[i].Remove(number_start, number_end - number_start);
                bitStringList[i] = commentFreeStrings[i].Insert(number_start, bitStringList[i]);
            }
            resultStr = String.Join(",", bitStringList.ToArray());
            //now (without any '*$*' strings) we are able to insert comments to resultStr
            for (int i = 0; i < defaultCommentsList.Count; i++)
            {
                int next_flagIndex = resultStr.IndexOf(COMMENT_FLAG);

                if (next_flagIndex != -1)
                {
                    resultStr = resultStr.Remove(next_flagIndex, COMMENT_FLAG.Length);
                    resultStr = resultStr.Insert(next_flagIndex, defaultCommentsList[i]);
                }
            }
            return resultStr;
        }

        private static string GetDefaultCommentString(bool isDyn, int num, string val)
        {
            string commentFormat = "/*{0}: {1}*/";
            string fieldName = string.Empty;

            if (isDyn)
            {
                fieldName = "CFGRAM" + num;
            }
            else
            {
                string fieldStr = string.Empty;
                switch (num)
                {
                    case 0:
                        fieldStr = "9";
                        break;
                    case 1:
                        fieldStr = "11-10";
                        break;
                    case 2:
                        fieldStr = "13-12";
                        break;
                    case 3:
                        fieldStr = "15-14";
                        break;
                    case 4:
                        fieldStr = "17-16";
                        break;
                    default:
                        fieldStr = "";
                        break;
                }
                fieldName = "CFG" + fieldStr;
            }

            return String.Format(commentFormat, fieldName, val);
        }

        public static string RemoveConfigOtherSymbols(string str)
        {
            str = RemoveComments(str, false);
            // remove whitespace characters (space, tab, new line, etc.)
            str = Regex.Replace(str, @"[\s]+", string.Empty);
            return str;
        }

        public static string RemoveComments(string str, bool flag)
        {
            string newValue = flag ? COMMENT_FLAG : string.Empty;
            str = Regex.Replace(str, @"(//[^\r\n]*)|(/\*([^*]|[\r\n]|(\*+([^*/]|[\r\n])))*\*+/)", newValue);
            return str;
        }

        public static string[] ExtractComments(string str)
        {
            List<string> foundComments = new List<string>();
            MatchCollection MC = Regex.Matches(str, @"(//[^\r\n]*)|(/\*([^*]|[\r\n]|(\*+([^*/]|[\r\n])))*\*+/)");
            for (int i = 0; i < MC.Count; i++)
            {
                Match m = MC[i];
                if (!string.IsNullOrEmpty(m.Groups[1].Value))
                {
                    foundComments.Add(m.Groups[1].Value);
                }
                if (!string.IsNullOrEmpty(m.Groups[2].Value))
                {
                    foundComments.Add(m.Groups[2].Value);
                }
            }
            return foundComments.ToArray();
        }

        /// <summary>
        /// Index of the first comment containing either label, CS_REGn or CFGRAMn for dynamic,
        /// SC_REGn or the CFG bit-range label for static, else -1; matching is by substring.
        /// </summary>
        private static int FindRegCommentIndex(string[] commentsArray, bool isDyn, int num)
        {
            int i;
            string fieldName = String.Empty;
            string fieldName2 = String.Empty;

            if (isDyn)
            {
                fieldName = "CS_REG" + num;
                fieldName2 = "CFGRAM" + num;
            }
            else
            {
                fieldName = "SC_REG" + num;
                string fieldStr = string.Empty;
                switch (num)
                {
                    case 0:
                        fieldStr = "9";
                        break;
                    case 1:
                        fieldStr = "11-10";
                        break;
                    case 2:
                        fieldStr = "13-12";
                        break;
                    case 3:
                        fieldStr = "15-14";
                        break;
                    case 4:
                        fieldStr = "17-16";
                        break;
                    default:
                        fieldStr = "";
                        break;
                }
                fieldName2 = "CFG" + fieldStr;
            }

            bool found = false;
            for (i = 0; i < commentsArray.Length; i++)
            {
                if (commentsArray[i].Contains(fieldName) || commentsArray[i].Contains(fieldName2))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                i = -1;
            }
            return i;
        }

        public static string FindRegComment(string[] commentsArray, bool isDyn, int num)
        {
            string result = string.Empty;
            int i = FindRegCommentIndex(commentsArray, isDyn, num);
            if (i < 0)
            {
                // Without a labelled match, falls back to position only when the comment count
                // equals a size derived from CyfrmMain.DGV_COLUMNS_TABLE: dynamic register n is
                // comment n, static register n is comment n + DGV_COLUMNS_TABLE[0, 3].
                int newCommentsArrayIndex = isDyn ? num : num + CyfrmMain.DGV_COLUMNS_TABLE[0, 3];
                if (commentsArray.Length == CyfrmMain.DGV_COLUMNS_TABLE.GetLength(0) - 1 + CyfrmMain.DGV_COLUMNS_TABLE[0, 3])
                {
                    i = newCommentsArrayIndex;
                }
            }
            if (i >= 0)
            {
                int ind = commentsArray[i].IndexOf(":");
                if (ind >= 0 && commentsArray[i].Length > ind)
                {
                    result = commentsArray[i].Substring(ind + 1);
                }
                else
                {
                    result = commentsArray[i];
                    if (result.StartsWith("/*") || result.StartsWith("//"))
                    {
                        result = result.Remove(0, 2);
                    }
                }
            }
            result = result.Replace("*/", string.Empty);
            return result;
        }

        public static string ReplaceRegComment(string[] commentsArray, bool isDyn, int num, string newValue)
        {
            string result = string.Empty;
            string result2 = string.Empty;
            int i = FindRegCommentIndex(commentsArray, isDyn, num);

            int ind = -1;
            if (i >= 0)
            {
                ind = commentsArray[i].IndexOf(":");
                if (ind >= 0 && commentsArray[i].Length > ind)
                {
                    result = commentsArray[i].Substring(ind + 1);
                }
                else
                {
                    result2 = commentsArray[i];
                    if (result2.StartsWith("/*") || result2.StartsWith("//"))
                    {
                        result2 = result2.Remove(0, 2);
                    }
                }
            }
            else
            {
                result2 = GetDefaultCommentString(isDyn, num, newValue);
            }
            result = result.Replace("*/", string.Empty);
            if (i < commentsArray.Length && ind >= 0)
            {
                result2 = commentsArray[i].Remove(ind + 1, result.Length);
                result2 = result2.Insert(ind + 1, newValue);
            }
            return result2;
        }

        /// <summary>
        /// Deep-copies dynamic registers always and static ones only when dynamic is false; name,
        /// text view and flags stay unchanged, and a null source does nothing.
        /// </summary>
        public void CloneDataFrom(CyDatapathConfiguration dpConf, bool dynamic)
        {
            if (dpConf != null)
            {
                for (int i = 0; i < m_dReg.Length; i++)
                {
                    m_dReg[i] = (CyConfigReg)dpConf.m_dReg[i].Clone();
                }
                if (!dynamic)
                {
                    for (int i = 0; i < m_sReg.Length; i++)
                    {
                        m_sReg[i] = (CyConfigReg)dpConf.m_sReg[i].Clone();
                    }
                }
            }
        }

        public object Clone()
        {
            CyDatapathConfiguration newCyDPConfig = new CyDatapathConfiguration();
            newCyDPConfig.m_displayName = m_displayName;
            newCyDPConfig.m_name = m_name;
            newCyDPConfig.m_errorLocation = m_errorLocation;
            newCyDPConfig.m_customDPConfig = m_customDPConfig;
            newCyDPConfig.m_textView = m_textView;
            for (int i = 0; i < m_dReg.Length; i++)
            {
                newCyDPConfig.m_dReg[i] = (CyConfigReg)m_dReg[i].Clone();
            }
            for (int i = 0; i < m_sReg.Length; i++)
            {
                newCyDPConfig.m_sReg[i] = (CyConfigReg)m_sReg[i].Clone();
            }
            return newCyDPConfig;
        }
    }

    /// <summary>
    /// One register field: a numeric N'h/N'b constant, a backtick name from the
    /// &lt;BitType&gt;_CONSTANTS enum, a disabled "#" field, or free-text parameter kept in
    /// m_default.
    /// </summary>
    [Serializable]
    public class CyBitField : ICloneable
    {
        public const string DISABLED_STR = "#";
        private byte m_bitvalue;
        /// <summary>
        /// Gets or Sets the bit value
        /// </summary>
        public byte Bitvalue
        {
            set { m_bitvalue = value; }
            get { return m_bitvalue; }
        }
        private CyBitfield m_bittype;
        /// <summary>
        /// Gets or Sets the bit type
        /// </summary>
        public CyBitfield BitType
        {
            get { return m_bittype; }
            set { m_bittype = value; }
        }
        private Type m_constantType;
        private Type m_displayType;
        private string m_default;
        /// <summary>
        /// Gets or Sets the default text
        /// </summary>
        public string Default
        {
            set { m_default = value; }
            get { return m_default; }
        }
        /// <summary>
        /// Width in bits of a numeric field, set by the instance ParseHexConstant or forced to 8
        /// for untyped parameters.
        /// </summary>
        private byte m_digitpos;
        private bool m_iscorrect = true;
        /// <summary>
        /// Gets or Sets whether or not this bitfield is correct
        /// </summary>
        public bool IsCorrect
        {
            set { m_iscorrect = value; }
            get { return m_iscorrect; }
        }

        private bool m_isParameter;
        private bool m_isDisabled;
        private CyBitKind m_kind;
        /// <summary>
        /// Gets the bit kind
        /// </summary>
        public CyBitKind Kind
        {
            get { return m_kind; }
        }
        /// <summary>
        /// Gets or Sets whether this bitfield contains a text parameter or not
        /// </summary>
        public bool IsParameter
        {
            set { m_isParameter = value; }
            get { return m_isParameter; }
        }
        /// <summary>
        /// Gets or Sets whether this bitfield is disabled or not
        /// </summary>
        public bool IsDisabled
        {
            set { m_isDisabled = value; }
            get { return m_isDisabled; }
        }

        public CyBitField()
        {
        }

        /// <summary>
        /// Classifies by the first character, which must exist: digit means numeric, backtick means
        /// named constant, "#" means disabled, anything else is a parameter kept verbatim.
        /// </summary>
        public CyBitField(CyBitfield bitType, string bitConstant)
        {
            m_bittype = bitType;

            if (Char.IsDigit(bitConstant[0]))
            {
                m_kind = CyBitKind.DIGIT;
                m_bitvalue = (byte)ParseHexConstant(bitConstant);

                m_constantType = null;
                m_displayType = null;
            }
            else if (bitConstant[0] == '`')
            {
                m_kind = CyBitKind.CONSTANT;

                string ns = this.GetType().Namespace;
                // The enums are found only if named after the CyBitfield value in this namespace;
                // otherwise the fields stay null.
                m_constantType = Type.GetType(ns + "." + m_bittype.ToString() + "_CONSTANTS");
                m_displayType = Type.GetType(ns + "." + m_bittype.ToString() + "_DISPLAY");

                int value = GetValueFromConstant(bitConstant.Replace("`", string.Empty));
                if (value >= 0)
                {
                    m_bitvalue = (byte)value;
                }
                else
                {
                    throw new Exception();
                }                
            }
            else
            {
                m_bitvalue = 0;
                if (bitConstant == DISABLED_STR)
                {
                    this.IsDisabled = true;
                }
                else
                {
                    m_default = bitConstant;
                    this.IsParameter = true;
                }

                // Untyped fields act as 8-bit numeric fields; typed ones become constants so
                // SetValueFromDisplay can later pick a value from the display enum.
                if (m_bittype == CyBitfield.NONE)
                {
                    m_kind = CyBitKind.DIGIT;
                    m_digitpos = 8;

                    m_constantType = null;
                    m_displayType = null;
                }
                else
                {
                    m_kind = CyBitKind.CONSTANT;

                    string ns = this.GetType().Namespace;
                    m_constantType = Type.GetType(ns + "." + m_bittype.ToString() + "_CONSTANTS");
                    m_displayType = Type.GetType(ns + "." + m_bittype.ToString() + "_DISPLAY");
                }
                
            }
        }

        /// <summary>
        /// Returns the name's position in Enum.GetNames, or -1 if absent or numeric; GetConstant
        /// maps back by numeric value, so both agree when members are numbered 0, 1, 2 and so on.
        /// </summary>
        public int GetValueFromConstant(string constant)
        {
            int constValue = -1;

            if (m_kind == CyBitKind.CONSTANT)
            {
                List<string> names = new List<string>(Enum.GetNames(m_constantType));
                constValue = names.IndexOf(constant);
            }

            return constValue;
        }

        /// <summary>
        /// Looks the name up by position in the display enum; an unknown name makes the field a
        /// parameter with value 0, and disabled fields or fields without a display enum are left
        /// alone.
        /// </summary>
        public void SetValueFromDisplay(string display)
        {
            int displayValue = -1;

            if (m_displayType != null && !IsDisabled)
            {
                List<string> names = new List<string>(Enum.GetNames(m_displayType));
                displayValue = names.IndexOf(display);
                if (displayValue >= 0)
                {
                    this.Bitvalue = (byte)displayValue;
                    m_kind = CyBitKind.CONSTANT;
                    this.IsParameter = false;
                }
                else
                {
                    this.Bitvalue = 0;
                    this.IsParameter = true; //open editor
                }
            }
        }

        /// <summary>
        /// Checked in order: disabled, parameter, named constant, numeric. Example: an 8-bit field
        /// holding 10 gives "8'h0A", a 1-bit field holding 1 gives "1'b1".
        /// </summary>
        public string GetConstant()
        {
            string bitfieldConstant = string.Empty;
            if (IsDisabled)
            {
                bitfieldConstant = GetBitCount() + "'h0";
            }
            else if (IsParameter)
            {
                bitfieldConstant = m_default;
            }
            else if (m_kind == CyBitKind.CONSTANT)
            {
                bitfieldConstant = "`" + Enum.GetName(m_constantType, m_bitvalue);
            }
            else if (m_kind == CyBitKind.DIGIT)
            {
                string st = "h";
                int nDigits = 2;
                if (m_digitpos == 1)
                {
                    st = "b";
                    nDigits = 1;
                }
                bitfieldConstant = String.Format("{0}'{1}{2}", m_digitpos, st, m_bitvalue.ToString("X" + nDigits));
            }

            return bitfieldConstant;
        }

        /// <summary>
        /// Empty when disabled or numeric, raw text for parameters, else the display-enum name at
        /// the current value.
        /// </summary>
        public string GetDisplay()
        {
            string bitfieldDisplay = string.Empty;
            if (IsDisabled)
            {
                bitfieldDisplay = String.Empty;
            }
            else if (IsParameter)
            {
                bitfieldDisplay = m_default;
            }
            else if (m_kind == CyBitKind.CONSTANT)
            {
                bitfieldDisplay = Enum.GetName(m_displayType, m_bitvalue);
            }
            
            return bitfieldDisplay;
        }

        /// <summary>
        /// Parses "N'hXX" or "N'bXX". N sets the field width and XX is hex or binary. Values
        /// above FF throw.
        /// </summary>
        public byte ParseHexConstant(string constant)
        {
            // Also stores the width in m_digitpos, so parsing changes the field's reported width;
            // the static overload leaves instances untouched.
            byte value = 0;

            //bit count
            m_digitpos = Convert.ToByte(constant.Substring(0, constant.IndexOf("'")));
                        
            // 'h' is searched before 'b', so "8'hB1" parses as hex 177, while "4'b1011" has no 'h'
            // and gives 11; neither letter gives 0.
            int sharp = constant.IndexOf("h");
            if (sharp > 0)
            {
                value = Convert.ToByte(constant.Substring(sharp + 1), 16);
            }
            else if ((sharp = constant.IndexOf("b")) > 0)
            {
                value = Convert.ToByte(constant.Substring(sharp + 1), 2);
            }

            return value;
        }

        public static byte ParseHexConstant(string constant, out byte bitcount)
        {
            byte value = 0;

            //bit count
            bitcount = Convert.ToByte(constant.Substring(0, constant.IndexOf("'")));

            int sharp = constant.IndexOf("h");
            if (sharp > 0)
            {
                value = Convert.ToByte(constant.Substring(sharp + 1), 16);
            }
            else if ((sharp = constant.IndexOf("b")) > 0)
            {
                value = Convert.ToByte(constant.Substring(sharp + 1), 2);
            }

            return value;
        }

        /// <summary>
        /// Gets the number of bits this bit field will occupy
        /// </summary>
        public byte GetBitCount()
        {
            // Named constants need enough bits to number every enum member, numeric fields report
            // their parsed width, and any other kind counts as one bit.
            byte bitcount = 0;

            if (m_kind == CyBitKind.CONSTANT)
            {
                List<string> names = new List<string>(Enum.GetNames(m_constantType));
                // ceil(log2(count)): 5 names give 3 bits, 4 give 2, one member gives 0.
                bitcount = (byte)(Math.Ceiling(Math.Log(names.Count, 2)));
            }
            else if (m_kind == CyBitKind.DIGIT)
            {
                return m_digitpos;
            }
            else
            {
                bitcount = 1;
            }

            return bitcount;
        }

        public string GetHexString()
        {
            return m_bitvalue.ToString("X2");
        }

        #region "Cloning"
        public object Clone()
        {
            CyBitField cy = new CyBitField();
            cy.m_bitvalue = this.Bitvalue;
            cy.m_bittype = this.m_bittype;
            cy.m_displayType = this.m_displayType;
            cy.m_constantType = this.m_constantType;
            cy.m_default = this.m_default;
            cy.m_digitpos = this.m_digitpos;
            cy.m_iscorrect = this.m_iscorrect;
            cy.IsParameter = this.IsParameter;
            cy.IsDisabled = this.IsDisabled;
            cy.m_kind = this.m_kind;
            return cy;
        }
        #endregion
    }

    /// <summary>
    /// One register: its fields in layout order, first field leftmost in GetBinaryString, plus the
    /// text used in generated comments.
    /// </summary>
    [Serializable]
    public class CyConfigReg : ICloneable
    {
        /// <summary>
        /// Gets or Sets the bit field for this datapath or status CFG register
        /// </summary>
        public List<CyBitField> m_bitFileds;
        /// <summary>
        /// Gets or Sets the comment field for this datapath or status CFG register
        /// </summary>
        public string m_comment;

        public CyConfigReg()
        {
            m_bitFileds = new List<CyBitField>();
            m_comment = string.Empty;
        }

        /// <summary>
        /// Concatenates each field's value in binary padded to its width, parameters as runs of
        /// '?', then inserts "  |  " after the 8th character. Example: fields 3 bits = 5 and 5 bits
        /// = 1 give "10100001  |  ". The string must reach 8 characters for the Insert to succeed.
        /// </summary>
        public string GetBinaryString()
        {
            string binaryStr = string.Empty;

            for (int i = 0; i < m_bitFileds.Count; i++)
            {
                if (m_bitFileds[i].IsParameter)
                {
                    binaryStr += string.Empty.PadLeft(m_bitFileds[i].GetBitCount(), '?');
                }
                else
                {
                    binaryStr += Convert.ToString(m_bitFileds[i].Bitvalue, 2).PadLeft(m_bitFileds[i].GetBitCount(), '0'); //append patted binary representation of the bitfield
                }
                
            }
            //now 16 or 8 + 8 bit-chars

            binaryStr = binaryStr.Insert(8, "  |  ");

            return binaryStr;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones the configuration register
        /// </summary>
        public object Clone()
        {
            CyConfigReg cyConfigReg = new CyConfigReg();
            cyConfigReg.m_comment = this.m_comment;
            for (int i = 0; i < m_bitFileds.Count; i++)
            {
                cyConfigReg.m_bitFileds.Add((CyBitField)m_bitFileds[i].Clone());
            }
            return cyConfigReg;
        }

        #endregion
    }

    /// <summary>
    /// Init-register values for one datapath, indexed like REG_STR; null means no value, and dpSize
    /// 1 uses names without the _a suffix.
    /// </summary>
    public class CyInitRegValue : ICloneable
    {
        public string[,] m_regValues;
        public string m_dpName;
        public byte m_dpSize;

        public const int REG_LEN_0 = 4;
        public const int REG_LEN_1 = 4;

        /// <summary>
        /// Rows are init slots a to d, columns registers a0, a1, d0, d1; these names are matched
        /// against input text and written back by ToString.
        /// </summary>
        private static readonly string[,] REG_STR = new string[REG_LEN_0, REG_LEN_1] 
        {
            {"a0_init_a", "a1_init_a", "d0_init_a", "d1_init_a"},
            {"a0_init_b", "a1_init_b", "d0_init_b", "d1_init_b"},
            {"a0_init_c", "a1_init_c", "d0_init_c", "d1_init_c"},
            {"a0_init_d", "a1_init_d", "d0_init_d", "d1_init_d"},
        };

        public CyInitRegValue()
        {
            m_regValues = new string[REG_LEN_0, REG_LEN_1];
            for (int i = 0; i < REG_LEN_0; i++)
            {
                for (int j = 0; j < REG_LEN_1; j++)
                {
                    m_regValues[i, j] = null;
                }
            }
        }

        public CyInitRegValue(String dpName, byte dpSize) : this()
        {
            m_dpName = dpName;
            m_dpSize = dpSize;
        }

        /// <summary>
        /// Copies values only when the source is 4 by 4; any other shape leaves every cell null.
        /// </summary>
        public CyInitRegValue(string[,] regValues, string dpName, byte dpSize) : this(dpName, dpSize)
        {
            // copy the array
            if ((m_regValues.GetLength(0) == regValues.GetLength(0)) &&
                (m_regValues.GetLength(1) == regValues.GetLength(1)))
            {
                for (int i = 0; i < REG_LEN_0; i++)
                {
                    for (int j = 0; j < REG_LEN_1; j++)
                    {
                        m_regValues[i, j] = regValues[i, j];
                    }
                }
            }
        }

        /// <summary>
        /// Parses entries like ".d1_init_b(8'hFF)": the text between the first '(' and first ')'
        /// goes to the cell whose name the entry contains, here [1, 3] = "8'hFF".
        /// </summary>
        public CyInitRegValue(System.Collections.ArrayList regValues, string dpName, byte dpSize) : this(dpName, dpSize)
        {
            for (int k = 0; k < regValues.Count; k++)
            {
                string hex = regValues[k].ToString();

                for (int i = 0; i < REG_LEN_0; i++)
                {
                    for (int j = 0; j < REG_LEN_1; j++)
                    {
                        try
                        {
                            string str = REG_STR[i, j];
                            // "a0_init_a" becomes "a0_init"; rows b to d contain no "_a" and stay
                            // unchanged.
                            if (dpSize == 1)
                            {
                                str = str.Replace("_a", ""); //truncated vals
                            }
                            if (regValues[k].ToString().Contains(str))
                            {
                                int tmpIndex1 = hex.IndexOf("(");
                                int tmpIndex2 = hex.IndexOf(")");

                                if (tmpIndex1 >= 0 && tmpIndex2 >= 0 && tmpIndex1 < tmpIndex2)
                                {
                                    m_regValues[i, j] = hex.Substring(hex.IndexOf("(") + 1, tmpIndex2 - tmpIndex1 - 1);
                                }
                                // Ends only the column loop, so later rows are still tested for
                                // the same entry; exceptions for a cell are swallowed.
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns indication if does this object have some data
        /// </summary>
        public bool HasData()
        {
            bool result = false;
            for (int i = 0; i < REG_LEN_0; i++)
            {
                for (int j = 0; j < REG_LEN_1; j++)
                {
                    if (m_regValues[i, j] != null)
                    {
                        result = true;
                        break;
                    }
                }
                
            }
            return result;
            
        }

        public string GetTitle()
        {
            string title = "Datapath " + m_dpName;
            if (m_dpSize > 1)
            {
                title += " (" + m_dpSize + ")";
            }
            return title;
        }

        /// <summary>
        /// Writes set cells in row-major order as ".name(value), ", a new line after every third,
        /// ending with CRLF; for size 1 the last two characters of every name are dropped.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            int inline = 0;
            for (int i = 0; i < m_regValues.GetLength(0); i++)
            {
                for (int j = 0; j < m_regValues.GetLength(1); j++)
                {
                    if (m_regValues[i, j] != null)
                    {
                        string rname = REG_STR[i, j];
                        if (m_dpSize == 1)
                        {
                            rname = rname.Remove(rname.Length - 2); //remove '_a'
                        }
                        str.Append(String.Concat(".", rname, "(", m_regValues[i, j], "), "));
                        inline++;
                        if (inline == 3)
                        {
                            str.Append("\r\n");
                            inline = 0;
                        }
                    }
                }
            }
            str.Append("\r\n");
            return str.ToString();
        }

        #region ICloneable Members

        public object Clone()
        {
            CyInitRegValue retv = new CyInitRegValue(m_regValues, this.m_dpName, this.m_dpSize);
            return retv;
        }

        #endregion
    }
}
