/*
 * Holds an unsigned integer as a bit width plus a raw 32-bit value, parses it from Verilog integer
 * literals and prints it back in sized-literal form. CreateFromVlogLiteral runs the lexer over the
 * text and accepts exactly one integer or bit-string token. It splits that token at the apostrophe
 * into width, base and digits, and returns any failure or exception as an error result. Value
 * masks the raw bits down to Width, so changing Width after parsing changes what Value and
 * ToString report. NormalizeVerilogInt chains parsing and printing to rewrite a literal in a
 * chosen base and width.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb {
    [CyTypeMapper]
    [CySerializable]
    [Guid("8344d8b5-64ca-40e2-aa64-984b86771be1")]
    public class CyVerilogInt : ICyWidthRestrictedVerilogInt, ICyPropertyDataSource {
        #region Enums

        /// <summary>
        /// Each member's value is its numeric radix, so (int)format is passed straight to
        /// Convert.ToUInt32 as the base.
        /// </summary>
        public enum CyFormat {
            Hex = 16,
            Dec = 10,
            Oct = 8,
            Bin = 2
        }

        #endregion

        #region Members
        /// <summary>
        /// Number of significant bits; Value and ToString use it to mask and pad the raw value.
        /// </summary>
        uint m_width;
        /// <summary>
        /// May hold bits above m_width, for example after parsing "4'hFF"; only Value and the
        /// formatted output mask them off.
        /// </summary>
        uint m_value;
        private const int MAX_WIDTH = 32;
        private const int DEFAULT_WIDTH = 32;
        const CyFormat DEFAULT_FORMAT = CyFormat.Dec;

        /// <summary>
        /// Maps a base letter case-insensitively. An unknown letter sets err and still returns Dec,
        /// so callers must check err before using the result.
        /// </summary>
        public static CyFormat GetFormat(char format, out CyErr err) {
            err = CyErr.OK;
            switch (format) {
                case 'h':
                case 'H':
                    return CyFormat.Hex;
                case 'd':
                case 'D':
                    return CyFormat.Dec;
                case 'o':
                case 'O':
                    return CyFormat.Oct;
                case 'b':
                case 'B':
                    return CyFormat.Bin;
            }
            err = new CyErr("Invalid base " + format);
            return DEFAULT_FORMAT;
        }

        public static CyRsltOrErr<CyVerilogInt> CreateFromVlogLiteral(string expr) {
            try {
                CyVerilogInt res = null;
                CalroLiaVerilogLexer lexer = new CalroLiaVerilogLexer(new StringReader(expr));
                yytokentype tok;
                
                // A token of 0 marks the end of input.
                while (0 != (tok = lexer.get_token())) {
                    switch (tok) {
                        case yytokentype.VL_INTEGER_NUM:
                        case yytokentype.VL_BIT_STRING:
                            // A second numeric token is rejected, so "8'h1 8'h2" yields an error
                            // instead of keeping either value.
                            if (null != res) {
                                return new CyRsltOrErr<CyVerilogInt>(GetError(expr));
                            }
                            string e = lexer.yytext();
                            // Underscores are digit separators and are dropped before parsing,
                            // e.g. "8'b1100_1010" becomes "8'b11001010".
                            e = e.Replace("_", "");
                            {
                                uint width;
                                CyFormat format;
                                int iformat = e.IndexOf('\'');
                                // No apostrophe means a plain number: 32 bits, decimal, digits
                                // starting at index 0.
                                if (-1 == iformat) { // could be an integer literal
                                    width = DEFAULT_WIDTH;
                                    format = DEFAULT_FORMAT;
                                    iformat = 0;
                                }
                                else if (0 == iformat) { // must be unsized (2.7-style) value
                                    width = DEFAULT_WIDTH;
                                    CyErr ferr;
                                    format = GetFormat(e[iformat + 1], out ferr);
                                    if (ferr.IsNotOK)
                                        return new CyRsltOrErr<CyVerilogInt>(ferr);
                                    iformat += 2;
                                }
                                else {
                                    // Sized form, e.g. "8'b11001010": size "8" gives width 8, base
                                    // 'b', and digits from index 3, parsing to 202. Zero widths
                                    // and widths over 32 are rejected.
                                    string size = e.Remove(iformat);
                                    if (!uint.TryParse(size, out width)
                                        || 0 == width) {
                                        return new CyRsltOrErr<CyVerilogInt>(new CyErr("Invalid width " + size));
                                    }
                                    if (width > MAX_WIDTH) {
                                        return new CyRsltOrErr<CyVerilogInt>(new CyErr("Width must be " + MAX_WIDTH + " or fewer bits"));
                                    }

                                    CyErr ferr;
                                    format = GetFormat(e[iformat + 1], out ferr);
                                    if (ferr.IsNotOK)
                                        return new CyRsltOrErr<CyVerilogInt>(ferr);
                                    iformat += 2;
                                }
                                // Skips blanks between the base letter and the digits, as in "8'h
                                // FF". Reading past the end of the text throws, and the catch
                                // below turns that into an error result.
                                while (char.IsWhiteSpace(e[iformat])) {
                                    ++iformat;
                                }
                                string val = e.Substring(iformat);
                                // Digits are not checked against the width here; "4'hFF" stores a
                                // raw 255, and Value later reads 15.
                                res = new CyVerilogInt(width, Convert.ToUInt32(val, (int)format));
                            }
                            break;
                        default:
                            return new CyRsltOrErr<CyVerilogInt>(GetError(lexer.yytext()));
                    }
                }
                if (null == res) {
                    return new CyRsltOrErr<CyVerilogInt>(new CyErr("No value specified"));
                }
                return new CyRsltOrErr<CyVerilogInt>(res);
            } catch (Exception e) {
                return new CyRsltOrErr<CyVerilogInt>(e);
            }
        }

        /// <summary>
        /// An incoming error is passed on unchanged without parsing.
        /// </summary>
        public static CyRsltOrErr<CyVerilogInt> CreateFromVlogLiteral(CyRsltOrErr<string> expr) {
            if (expr.IsNotOk) {
                return new CyRsltOrErr<CyVerilogInt>(expr.Error);
            }
            return CyVerilogInt.CreateFromVlogLiteral(expr.Value);
        }

        private static CyErr GetError(string val) {
            return new CyErr("Unexpected value: \"" + val + "\". Expected standard decimal or verilog-style integer literal, e.g. 8'b11001010"); ;
        }

        #endregion

        /// <summary>
        /// Width and value stay 0.
        /// </summary>
        public CyVerilogInt(CyArchiver ar)
        {
        }

        public CyVerilogInt(ICyWidthRestrictedVerilogInt src)
        {
            m_width = src.Width;
            m_value = src.RawValue;
        }

        public CyVerilogInt(uint width, uint value)
        {
            m_width = width;
            m_value = value;
        }

        public uint Width {
            get { return m_width; }
            set {m_width = value;}
        }


        public uint Value {
            get
            {
                // Width 32 skips the shift because C# masks a uint shift count to 5 bits.
                // uint.MaxValue << 32 would therefore leave all bits set, and the mask would
                // become 0 instead of all ones. For width 4 the mask is 0xF.
                uint mask = uint.MaxValue;
                if (m_width < MAX_WIDTH)
                {
                    mask = ~(uint.MaxValue << (int)m_width);
                }
                uint val = (RawValue & mask);
                return val;
            }
            // Stores the full value unmasked; masking happens only on read.
            set {m_value = value;}
        }

        public uint RawValue
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// Output is width, base marker and digits, e.g. width 8, value 202 in Bin gives
        /// "8'b11001010". The decimal form has no leading zeros.
        /// </summary>
        public string ToString(CyFormat fmt)
        {
            string width = m_width.ToString(CultureInfo.InvariantCulture);
            string baseSign = "";
            string val = "";
            switch (fmt)
            {
                case CyFormat.Dec:
                    baseSign = "'d";
                    val = Value.ToString("D");
                    break;
                case CyFormat.Oct:
                    string[] radixes = { "0", "1", "2", "3", "4", "5", "6", "7" };
                    baseSign = "'o";
                    uint ovalue = Value;
                    uint owidth = Width;
                    val = "";
                    // Digits are taken from the low end, three bits at a time, and prepended.
                    for (int i = 0; i < owidth; i++)
                    {
                        val = radixes[ovalue & 7] + val;
                        ovalue = ovalue >> 3;
                    }
                    break;
                case CyFormat.Bin:
                    string[] bradixes = { "0", "1" };
                    baseSign = "'b";
                    uint bvalue = Value;
                    uint bwidth = Width;
                    val = "";
                    // Emits exactly Width digits, most significant first, e.g. width 4, value 5
                    // gives "4'b0101".
                    for (int i = 0; i < bwidth; i++)
                    {
                        val = bradixes[bvalue & 1] + val;
                        bvalue = bvalue >> 1;
                    }
                    break;
                case CyFormat.Hex:
                    baseSign = "'h";
                    // Rounds the width up to whole nibbles for zero-padding: width 10, value 0x2A
                    // gives format "X3" and "10'h02A".
                    uint nibbles = (Width + 3) / 4;
                    string format = "X" + nibbles;
                    uint value = Value;
                    val = value.ToString(format);
                    break;
            }

            string res = width + baseSign + val;

            return res;
        }

        /// <summary>
        /// The default text form is hex.
        /// </summary>
        public override string ToString()
        {
            return ToString(CyFormat.Hex);
        }

        /// <summary>
        /// Byte 0 is the least significant. The bits come from the raw value, not from the
        /// width-masked Value.
        /// </summary>
        public ICyWidthRestrictedVerilogInt GetByte(int num)
        {
            int bits = 8 * num;
            uint bval = (m_value >> bits) & (byte)0xFF;
            CyVerilogInt res = new CyVerilogInt(8, bval);

            return res;
        }

        #region ICyPropertyDataSource Members

        /// <summary>
        /// Property displays show the hex form.
        /// </summary>
        object ICyPropertyDataSource.GetValueForProperty()
        {
            return ToString();
        }

        #endregion

        /// <summary>
        /// Forces hex output.
        /// </summary>
        public static string NormalizeVerilogInt(string expr, uint width) {
            return NormalizeVerilogInt(expr, width, CyFormat.Hex);
        }

        public static string NormalizeVerilogInt(string expr, CyFormat fmt)
        {
            // A null width keeps the width parsed from the literal.
            return NormalizeVerilogInt(expr, default(uint?), fmt);
        }

        /// <summary>
        /// Example: ("255", 8, Hex) parses to width 32 with value 255, then narrows to width 8 and
        /// prints "8'hFF". Narrowing can drop bits: "16'h1234" with width 8 gives "8'h34". Text
        /// that fails to parse is returned unchanged.
        /// </summary>
        public static string NormalizeVerilogInt (string expr, uint? width, CyFormat fmt)
        {
            CyRsltOrErr<CyVerilogInt> verzInt = CreateFromVlogLiteral(expr);
            if (verzInt.IsOk) {
                if (width.HasValue) {
                    verzInt.Value.Width = width.Value;
                }
                expr = verzInt.Value.ToString(fmt);
            }
            return expr;
        }
    }
}
