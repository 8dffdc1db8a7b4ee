/*
 * Turns the results part of a GDB/MI record into a tree of named values and lets callers read
 * typed fields from it. Parse clears the items and runs a recursive descent. ParseResults reads
 * comma-separated name=value pairs, ParseValue dispatches on the first character to a C string, a
 * tuple or a list, and ParseCString unescapes quoted text through CyDebugUtil. Malformed input
 * throws FormatException inside the parser, and Parse turns that into a CyErr; text left over
 * after the last pair is also an error. Lookups return the first item with a given name, and the
 * typed accessors parse the string form each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using NorleNo.Common.Base;

namespace NorleNo.Common.Debugger.GDB.MI
{
    /// <summary>
    /// One value of a GDB/MI result: a C string, a tuple of results ({...}) or a list ([...]) of
    /// values or of results.
    /// </summary>
    public class CyGdbValue
    {
        /// <summary>
        /// Each constructor sets one of the three properties and leaves the other two null; the
        /// IsString, IsResult and IsList checks on CyGdbResult tell the kinds apart by that null.
        /// </summary>
        public CyGdbValue(string str) { String = str; }
        public CyGdbValue(CyGdbResult result) { Result = result; }
        public CyGdbValue(List<CyGdbValue> list) { List = list; }

        /// <summary>The text of a const value (unescaped), else null.</summary>
        public string String { get; private set; }
        /// <summary>A tuple, or a "name=value" item of a list, else null.</summary>
        public CyGdbResult Result { get; private set; }
        /// <summary>A list, else null.</summary>
        public List<CyGdbValue> List { get; private set; }

        public bool IsInteger
        {
            // A null String gives false rather than an exception. NumberStyles.Integer allows
            // surrounding white space and a leading sign, so "-1" is true but "0x1f" is false.
            get { int i; return String != null && int.TryParse(String, NumberStyles.Integer, CultureInfo.InvariantCulture, out i); }
        }

        public int Integer
        {
            // This throws on text that is not a plain integer, including null, so callers test
            // IsInteger first.
            get { return int.Parse(String, NumberStyles.Integer, CultureInfo.InvariantCulture); }
        }

        public bool IsHexUlong
        {
            // This is true for plain decimal text too, because TryHex falls back to decimal.
            get { ulong v; return TryHex(String, out v); }
        }

        /// <summary>"0x1f" (or decimal text) as a number.</summary>
        public ulong HexUlong
        {
            get
            {
                ulong v;
                if (!TryHex(String, out v))
                {
                    throw new FormatException(String);
                }
                return v;
            }
        }

        /// <summary>
        /// The "0x" prefix is matched without regard to case and the rest is read as hex: "0x1f"
        /// gives 31 and "31" gives 31. Without the prefix, NumberStyles.None accepts only digits,
        /// so "-1", " 31" and "" give false. A bare "0x" leaves an empty string and also gives
        /// false, as does any value above ulong.MaxValue.
        /// </summary>
        internal static bool TryHex(string text, out ulong value)
        {
            value = 0;
            if (text == null)
            {
                return false;
            }
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return ulong.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
            }
            return ulong.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
        }

        public override string ToString()
        {
            if (String != null)
            {
                // Only backslash and quote are escaped again, so other characters the unescaping
                // produced (such as a newline) appear raw in this text.
                return "\"" + String.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            }
            if (Result != null)
            {
                return "{" + Result + "}";
            }
            // When neither String nor Result is set, the value is treated as a list.
            return "[" + string.Join(",", List) + "]";
        }
    }

    /// <summary>
    /// The results of a GDB/MI record ("name=value,name=value", the part after the result class),
    /// as the public GDB/MI output grammar gives them.
    /// </summary>
    public class CyGdbResult
    {
        /// <summary>
        /// The list keeps GDB's order and any repeated names; Find only ever sees the first of a
        /// repeated name.
        /// </summary>
        private readonly List<CyPair<string, CyGdbValue>> m_items = new List<CyPair<string, CyGdbValue>>();

        public IEnumerable<CyPair<string, CyGdbValue>> Items { get { return m_items; } }

        /// <summary>Parses the text; an empty text is an empty result.</summary>
        public CyErr Parse(string text)
        {
            // The list is cleared so that a second Parse on the same instance does not append to
            // the first parse's items.
            m_items.Clear();
            int pos = 0;
            try
            {
                // Null or empty text skips the parser, leaves pos at 0, passes the length check
                // below and so parses as an empty result.
                if (!string.IsNullOrEmpty(text))
                {
                    // '\0' as the closing character lets the loop run to the end of the text. It
                    // still stops early at any pair that is not followed by a comma.
                    ParseResults(text, ref pos, '\0', m_items);
                }
                // Trailing text is caught here. For example, in a="1"x the pair ends at x, pos is
                // 6 but the length is 7, so an error is returned instead of silently dropping the
                // x.
                if (pos != (text ?? string.Empty).Length)
                {
                    return new CyErr("Unexpected text in GDB/MI output at {0}: {1}", pos, text);
                }
                return CyErr.Ok;
            }
            catch (FormatException e)
            {
                // Only FormatException is converted; any other exception from the parser
                // propagates to the caller.
                return new CyErr("Malformed GDB/MI output: {0} ({1})", text, e.Message);
            }
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        public bool IsString(string name)
        {
            CyGdbValue v = Find(name);
            return v != null && v.String != null;
        }

        public bool IsInteger(string name)
        {
            CyGdbValue v = Find(name);
            return v != null && v.IsInteger;
        }

        public bool IsHexUlong(string name)
        {
            CyGdbValue v = Find(name);
            return v != null && v.IsHexUlong;
        }

        public bool IsResult(string name)
        {
            CyGdbValue v = Find(name);
            return v != null && v.Result != null;
        }

        public bool IsList(string name)
        {
            CyGdbValue v = Find(name);
            return v != null && v.List != null;
        }

        /// <summary>The first value of that name; a missing name throws.</summary>
        public CyGdbValue this[string name]
        {
            get
            {
                CyGdbValue v = Find(name);
                if (v == null)
                {
                    // A missing name throws KeyNotFoundException. CyGdbCommand.ParseResult catches
                    // it and turns it into an error report.
                    throw new KeyNotFoundException(name);
                }
                return v;
            }
        }

        /// <summary>
        /// This is a linear scan with case-sensitive ordinal string equality.
        /// </summary>
        private CyGdbValue Find(string name)
        {
            foreach (CyPair<string, CyGdbValue> item in m_items)
            {
                if (item.First == name)
                {
                    return item.Second;
                }
            }
            return null;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CyPair<string, CyGdbValue> item in m_items)
            {
                if (sb.Length > 0)
                {
                    sb.Append(',');
                }
                // Append(object) calls the value's ToString, so nested tuples and lists come out
                // in their MI form.
                sb.Append(item.First).Append('=').Append(item.Second);
            }
            return sb.ToString();
        }

        /// <summary>result ( "," result )* up to the closing character (or the end).</summary>
        private static void ParseResults(string text, ref int pos, char close, List<CyPair<string, CyGdbValue>> items)
        {
            // An opening '}' or ']' at pos ends the loop at once, so empty tuples like "{}"
            // produce no items.
            while (pos < text.Length && text[pos] != close)
            {
                int eq = text.IndexOf('=', pos);
                if (eq < 0)
                {
                    throw new FormatException("'=' expected");
                }
                // The name is the raw text between pos and the next '=', with no trimming.
                string name = text.Substring(pos, eq - pos);
                pos = eq + 1;
                items.Add(new CyPair<string, CyGdbValue>(name, ParseValue(text, ref pos)));
                // A comma means another pair follows. Anything else stops the loop and leaves pos
                // on that character for the caller's Expect.
                if (pos < text.Length && text[pos] == ',')
                {
                    pos++;
                }
                else
                {
                    break;
                }
            }
        }

        private static CyGdbValue ParseValue(string text, ref int pos)
        {
            // Reaching the end where a value should begin is malformed input.
            if (pos >= text.Length)
            {
                throw new FormatException("value expected");
            }
            switch (text[pos])
            {
                case '"':
                    return new CyGdbValue(ParseCString(text, ref pos));
                case '{':
                    {
                        pos++;
                        CyGdbResult tuple = new CyGdbResult();
                        // The tuple's private list is filled directly, which is allowed within the
                        // same class.
                        ParseResults(text, ref pos, '}', tuple.m_items);
                        Expect(text, ref pos, '}');
                        return new CyGdbValue(tuple);
                    }
                case '[':
                    {
                        pos++;
                        List<CyGdbValue> list = new List<CyGdbValue>();
                        // Elements may be bare values or name=value results, and the two kinds can
                        // be mixed.
                        while (pos < text.Length && text[pos] != ']')
                        {
                            char c = text[pos];
                            if (c == '"' || c == '{' || c == '[')
                            {
                                list.Add(ParseValue(text, ref pos));
                            }
                            else
                            {
                                // A result inside a list ("frame={...}") becomes a one-item tuple.
                                int eq = text.IndexOf('=', pos);
                                // For example, [frame={level="0"},frame={level="1"}] gives two
                                // values, each a CyGdbResult holding one "frame" item.
                                if (eq < 0)
                                {
                                    throw new FormatException("'=' expected in list");
                                }
                                CyGdbResult item = new CyGdbResult();
                                string name = text.Substring(pos, eq - pos);
                                pos = eq + 1;
                                item.m_items.Add(new CyPair<string, CyGdbValue>(name, ParseValue(text, ref pos)));
                                list.Add(new CyGdbValue(item));
                            }
                            if (pos < text.Length && text[pos] == ',')
                            {
                                pos++;
                            }
                        }
                        // A list that runs to the end of the text without a ']' throws here.
                        Expect(text, ref pos, ']');
                        return new CyGdbValue(list);
                    }
                default:
                    // A bare unquoted word in value position is rejected.
                    throw new FormatException("'\"', '{' or '[' expected");
            }
        }

        /// <summary>
        /// Expect consumes the expected character or throws; both end-of-text and a wrong character
        /// fail.
        /// </summary>
        private static void Expect(string text, ref int pos, char c)
        {
            if (pos >= text.Length || text[pos] != c)
            {
                throw new FormatException("'" + c + "' expected");
            }
            pos++;
        }

        /// <summary>A quoted C string, unescaped; pos ends after the closing quote.</summary>
        internal static string ParseCString(string text, ref int pos)
        {
            // start points at the opening quote, so the substring handed to UnescapeCString
            // includes both quotes.
            int start = pos;
            Expect(text, ref pos, '"');
            while (pos < text.Length && text[pos] != '"')
            {
                // A backslash skips the character after it so that \" does not end the string. A
                // lone backslash at the very end moves pos past the text, and the closing Expect
                // then throws.
                pos += text[pos] == '\\' ? 2 : 1;
            }
            Expect(text, ref pos, '"');
            return CyDebugUtil.UnescapeCString(text.Substring(start, pos - start));
        }
    }
}
