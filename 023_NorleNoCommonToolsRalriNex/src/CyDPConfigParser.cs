/*
 * Builds default datapath instance text and holds the column names, tooltips, text templates and
 * regular expression patterns used to read and write that text. GetDatapathText fills the one-line
 * instance skeleton by plain string replacement: type name, instance name, indented port list,
 * then one or more configuration blocks. AddTabs handles indentation, and GetEnumString maps the
 * instance type to its text. The regex constants are plain strings; some contain $-prefixed
 * placeholders that must be replaced before use, and ExecRegExp runs a finished pattern and
 * collects one group from each match.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections;

namespace NorleNo.Common.Tools.RalriNex
{
    /// <summary>
    /// This class contains all the templates and definitions required for parsing and generating signals text.
    /// </summary>
    public static class CyDPConfigParser
    {
        /// <summary>
        /// Six header groups. Groups 0, 3 and 4 have the same count and order as the fields in the
        /// matching section of DPCONFIGBODY_TEMPLATE: ten per CFGRAM entry, ten for CFG13-12 and
        /// twelve for CFG15-14. Groups 1 and 2 are empty.
        /// </summary>
        public static readonly string[][] CellHeaders = new string[6][] {
            new string[]{
                "FUNC",
                "SRCA",
                "SRCB",
                "SHIFT",
                "A0 WR SRC",
                "A1 WR SRC",
                "CFB EN",
                "CI SEL",
                "SI SEL",
                "CMP SEL"
            },
            new string[]{},
            new string[]{},
            new string[]{
                "CMP SELB",
                "CMP SELA",
                "CI SELB",
                "CI SELA",
                "CMASK1 EN",
                "CMASK0 EN",
                "A MSK EN",
                "DEF SI",
                "SI SELB",
                "SI SELA"
            },
            new string[]{
                "PI SEL",
                "SHIFT SEL",
                "PI DYN",
                "MSB SI",
                "F1 INSEL",
                "F0 INSEL",
                "MSB EN",
                "MSB SEL",
                "CHAIN CMSB",
                "CHAIN FB",
                "CHAIN 1",
                "CHAIN 0"
            },
            new string[]{
                "Unused [15:13]",
                "ADD SYNC",
                "Unused [11:10]",
                "F1 DYN",
                "F0 DYN",
                "F1 CK INV",
                "F0 CK INV",
                "FIFO FAST",
                "FIFO CAP",
                "FIFO EDGE",
                "FIFO ASYNC",
                "EXT CRCPRS",
                "WRK16 CONCAT"
            }
        };

        /// <summary>
        /// Grouped the same way as CellHeaders. Groups 3, 4 and 5 have one tooltip per header in
        /// the same position, so both arrays must be edited together. The empty strings in group 5
        /// sit at the two "Unused" headers, and groups 0 to 2 have no tooltips.
        /// </summary>
        public static readonly string[][] ColumnToolTips = new string[6][] {
            new string[]{},
            new string[]{},
            new string[]{},
            new string[]{
                "Compare Configuration B Definition", 
                "Compare Configuration A Definition", 
                "Carry in Configuration B Definition", 
                "Carry in Configuration A Definition",
                "C1 Mask Enable Definition", 
                "C0 Mask Enable Definition", 
                "A Mask Enable Definition",
                "Default Shift In Definition",
                "Shift In Configuration B Definition",
                "Shift In Configuration A Definition"
            },
            new string[]{
                "Define Source of A0 as Parallel input or Accumulator", 
                "Shift Direction Definition", 
                "Parallel In Mux Selection", 
                "Supports arithmetic shift right operation",
                "FIFO1 Input Selection", 
                "FIFO0 Input Selection", 
                "MSB Enable Definition",
                "MSB Value Definition",
                "MSB Carry Chain Selection", 
                "Feedback Carry Chain Selection", 
                "Compare 1 Carry Chain Selection. When this bit is set, all the condition 1 generation (ce1, cl1, z1, ff1) is chained from the previous Datapath block in the chain.", 
                "Compare 0 Carry Chain Selection. When this bit is set, all the condition 1 generation (ce0, cl0, z0, ff0) is chained from the previous Datapath block in the chain."
            },
            new string[]{
                "", 
                "Additional Sync Selection", 
                "", 
                "FIFO1 Direction Selection",
                "FIFO0 Direction Selection",
                "Polarity of FIFO1 clocking",
                "Polarity of FIFO0 clocking",
                "FIFO Clock Selection",
                "FIFO Capture Selection: AX Captures AX directly, FX Captures to FX on AX read", 
                "FIFO Edge Selection",
                "FIFO Asynchronous Capture Selection", 
                "External CRC/PRS Mode Selection", 
                "16-Bit Working Register Concatenation Mode"
            }
        };

        /* Templates */
        private const string DP_TEMPLATE = "INSTANCE_TYPE #(DPCONFIGS) INSTANCE_NAME(SIGNALS);\r\n";

        public const string DPCONFIGBODY_TEMPLATE =
            "\r\n" +
            "    `CS_ALU_OP_PASS, `CS_SRCA_A0, `CS_SRCB_D0,\r\n" +
            "    `CS_SHFT_OP_PASS, `CS_A0_SRC_NONE, `CS_A1_SRC_NONE,\r\n" +
            "    `CS_FEEDBACK_DSBL, `CS_CI_SEL_CFGA, `CS_SI_SEL_CFGA,\r\n" +
            "    `CS_CMP_SEL_CFGA, /*CFGRAM0 Comment:*/\r\n" +
            "    `CS_ALU_OP_PASS, `CS_SRCA_A0, `CS_SRCB_D0,\r\n" +
            "    `CS_SHFT_OP_PASS, `CS_A0_SRC_NONE, `CS_A1_SRC_NONE,\r\n" +
            "    `CS_FEEDBACK_DSBL, `CS_CI_SEL_CFGA, `CS_SI_SEL_CFGA,\r\n" +
            "    `CS_CMP_SEL_CFGA, /*CFGRAM1 Comment:*/\r\n" +
            "    `CS_ALU_OP_PASS, `CS_SRCA_A0, `CS_SRCB_D0,\r\n" +
            "    `CS_SHFT_OP_PASS, `CS_A0_SRC_NONE, `CS_A1_SRC_NONE,\r\n" +
            "    `CS_FEEDBACK_DSBL, `CS_CI_SEL_CFGA, `CS_SI_SEL_CFGA,\r\n" +
            "    `CS_CMP_SEL_CFGA, /*CFGRAM2 Comment:*/\r\n" +
            "    `CS_ALU_OP_PASS, `CS_SRCA_A0, `CS_SRCB_D0,\r\n" +
            "    `CS_SHFT_OP_PASS, `CS_A0_SRC_NONE, `CS_A1_SRC_NONE,\r\n" +
            "    `CS_FEEDBACK_DSBL, `CS_CI_SEL_CFGA, `CS_SI_SEL_CFGA,\r\n" +
            "    `CS_CMP_SEL_CFGA, /*CFGRAM3 Comment:*/\r\n" +
            "    `CS_ALU_OP_PASS, `CS_SRCA_A0, `CS_SRCB_D0,\r\n" +
            "    `CS_SHFT_OP_PASS, `CS_A0_SRC_NONE, `CS_A1_SRC_NONE,\r\n" +
            "    `CS_FEEDBACK_DSBL, `CS_CI_SEL_CFGA, `CS_SI_SEL_CFGA,\r\n" +
            "    `CS_CMP_SEL_CFGA, /*CFGRAM4 Comment:*/\r\n" +
            "    `CS_ALU_OP_PASS, `CS_SRCA_A0, `CS_SRCB_D0,\r\n" +
            "    `CS_SHFT_OP_PASS, `CS_A0_SRC_NONE, `CS_A1_SRC_NONE,\r\n" +
            "    `CS_FEEDBACK_DSBL, `CS_CI_SEL_CFGA, `CS_SI_SEL_CFGA,\r\n" +
            "    `CS_CMP_SEL_CFGA, /*CFGRAM5 Comment:*/\r\n" +
            "    `CS_ALU_OP_PASS, `CS_SRCA_A0, `CS_SRCB_D0,\r\n" +
            "    `CS_SHFT_OP_PASS, `CS_A0_SRC_NONE, `CS_A1_SRC_NONE,\r\n" +
            "    `CS_FEEDBACK_DSBL, `CS_CI_SEL_CFGA, `CS_SI_SEL_CFGA,\r\n" +
            "    `CS_CMP_SEL_CFGA, /*CFGRAM6 Comment:*/\r\n" +
            "    `CS_ALU_OP_PASS, `CS_SRCA_A0, `CS_SRCB_D0,\r\n" +
            "    `CS_SHFT_OP_PASS, `CS_A0_SRC_NONE, `CS_A1_SRC_NONE,\r\n" +
            "    `CS_FEEDBACK_DSBL, `CS_CI_SEL_CFGA, `CS_SI_SEL_CFGA,\r\n" +
            "    `CS_CMP_SEL_CFGA, /*CFGRAM7 Comment:*/\r\n" +
            "    8'hFF, 8'h00,  /*CFG9 Comment:*/\r\n" +
            "    8'hFF, 8'hFF,  /*CFG11-10 Comment:*/\r\n" +
            "    `SC_CMPB_A1_D1, `SC_CMPA_A1_D1, `SC_CI_B_ARITH,\r\n" +
            "    `SC_CI_A_ARITH, `SC_C1_MASK_DSBL, `SC_C0_MASK_DSBL,\r\n" +
            "    `SC_A_MASK_DSBL, `SC_DEF_SI_0, `SC_SI_B_DEFSI,\r\n" +
            "    `SC_SI_A_DEFSI, /*CFG13-12 Comment:*/\r\n" +
            "    `SC_A0_SRC_ACC, `SC_SHIFT_SL, 1'b0,\r\n" +
            "    1'b0, `SC_FIFO1_BUS, `SC_FIFO0_BUS,\r\n" +
            "    `SC_MSB_DSBL, `SC_MSB_BIT0, `SC_MSB_NOCHN,\r\n" +
            "    `SC_FB_NOCHN, `SC_CMP1_NOCHN,\r\n" +
            "    `SC_CMP0_NOCHN, /*CFG15-14 Comment:*/\r\n" +
            "    10'h0, `SC_FIFO_CLK__DP,`SC_FIFO_CAP_AX,\r\n" +
            "    `SC_FIFO_LEVEL,`SC_FIFO__SYNC,`SC_EXTCRC_DSBL,\r\n" +
            "    `SC_WRK16CAT_DSBL /*CFG17-16 Comment:*/\r\n";
        
        /// <summary>
        /// Wraps the body in braces inside a .cy_dpconfig_CHAR( ... ) call. GetDatapathText either
        /// replaces CHAR with a suffix letter or removes "_CHAR" entirely.
        /// </summary>
        private const string DPCONFIG_TEMPLATE =
        ".cy_dpconfig_CHAR(\r\n" +
        "{" + DPCONFIGBODY_TEMPLATE +
        "}\r\n)";

        /// <summary>
        /// Port list for the 8-bit datapath: every input tied to a zero constant and every output
        /// left unconnected. The last entry has no trailing comma, so any list appended after it
        /// needs one inserted first. The leading line break lets AddTabs indent the first port too.
        /// </summary>
        private const string DP8SIGNALS_TEMPLATE =
        "\r\n" +    // for tab
        "/*  input                   */  .reset(1'b0),\r\n" +
        "/*  input                   */  .clk(1'b0),\r\n" +
        "/*  input   [02:00]         */  .cs_addr(3'b0),\r\n" +
        "/*  input                   */  .route_si(1'b0),\r\n" +
        "/*  input                   */  .route_ci(1'b0),\r\n" +
        "/*  input                   */  .f0_load(1'b0),\r\n" +
        "/*  input                   */  .f1_load(1'b0),\r\n" +
        "/*  input                   */  .d0_load(1'b0),\r\n" +
        "/*  input                   */  .d1_load(1'b0),\r\n" +
        "/*  output                  */  .ce0(),\r\n" +
        "/*  output                  */  .cl0(),\r\n" +
        "/*  output                  */  .z0(),\r\n" +
        "/*  output                  */  .ff0(),\r\n" +
        "/*  output                  */  .ce1(),\r\n" +
        "/*  output                  */  .cl1(),\r\n" +
        "/*  output                  */  .z1(),\r\n" +
        "/*  output                  */  .ff1(),\r\n" +
        "/*  output                  */  .ov_msb(),\r\n" +
        "/*  output                  */  .co_msb(),\r\n" +
        "/*  output                  */  .cmsb(),\r\n" +
        "/*  output                  */  .so(),\r\n" +
        "/*  output                  */  .f0_bus_stat(),\r\n" +
        "/*  output                  */  .f0_blk_stat(),\r\n" +
        "/*  output                  */  .f1_bus_stat(),\r\n" +
        "/*  output                  */  .f1_blk_stat()\r\n";

        /// <summary>
        /// Carry, shift, compare, capture, CRC and parallel-data chaining ports that
        /// GetDatapathText appends after the 8-bit list only for the plain CY_PSOC3_DP type. Like
        /// that list, it starts with a line break and its final entry has no comma.
        /// </summary>
        private const string DPSIGNALS_TEMPLATE =
        "\r\n" +    // for tab
        "/* input                    */  .ci(1'b0),     // Carry in from previous stage\r\n" +
        "/* output                   */  .co(),         // Carry out to next stage\r\n" +
        "/* input                    */  .sir(1'b0),    // Shift in from right side\r\n" +
        "/* output                   */  .sor(),        // Shift out to right side\r\n" +
        "/* input                    */  .sil(1'b0),    // Shift in from left side\r\n" +
        "/* output                   */  .sol(),        // Shift out to left side\r\n" +
        "/* input                    */  .msbi(1'b0),   // MSB chain in\r\n" +
        "/* output                   */  .msbo(),       // MSB chain out\r\n" +
        "/* input [01:00]            */  .cei(2'b0),    // Compare equal in from prev stage\r\n" +
        "/* output [01:00]           */  .ceo(),        // Compare equal out to next stage\r\n" +
        "/* input [01:00]            */  .cli(2'b0),    // Compare less than in from prv stage\r\n" +
        "/* output [01:00]           */  .clo(),        // Compare less than out to next stage\r\n" +
        "/* input [01:00]            */  .zi(2'b0),     // Zero detect in from previous stage\r\n" +
        "/* output [01:00]           */  .zo(),         // Zero detect out to next stage\r\n" +
        "/* input [01:00]            */  .fi(2'b0),     // 0xFF detect in from previous stage\r\n" +
        "/* output [01:00]           */  .fo(),         // 0xFF detect out to next stage\r\n" +
        "/* input [01:00]            */  .capi(2'b0),   // Software capture from previous stage\r\n" +
        "/* output [01:00]           */  .capo(),       // Software capture to next stage\r\n" +
        "/* input                    */  .cfbi(1'b0),   // CRC Feedback in from previous stage\r\n" +
        "/* output                   */  .cfbo(),       // CRC Feedback out to next stage\r\n" +
        "/* input [07:00]            */  .pi(8'b0),     // Parallel data port\r\n" +
        "/* output [07:00]           */  .po()          // Parallel data port\r\n";

        /// <summary>
        /// Bus width marker; the "?" is replaced by a digit, so "1" gives "[01:00]", "2" gives
        /// "[02:00]" and "3" gives "[03:00]".
        /// </summary>
        public const string SIGNAL_BIT_LEN	=	"[0?:00]";

        /* Regular Expressions */
        // General Pattern
        public const string PATTERN_COMMENTS        = @"(//[^\r\n]*)|(/\*([^*]|[\r\n]|(\*+([^*/]|[\r\n])))*\*+/)";

        // Param Patterns
        public const string PARAM_SEARCH_STRING     = @"[\t ]+([a-zA-Z0-9_]+)[\t ]*=\s*\{([^\}]+)}";
        /// <summary>
        /// Matches a run of one or more whitespace-led words separated by commas and ending in a
        /// semicolon, with no "= {...}" value. PARAM_SEARCH_STRING above captures the name in group
        /// 1 and the brace contents in group 2.
        /// </summary>
        public const string PARAM_EMPTY_SEARCH_STRING = @"[\s]+[\w]+[\s]*(,[\s]*[\w]+[\s]*)*\;";

        // DP search string
        public const string DP_SEARCH_STRING = @"(.*cy_psoc3_dp(\d*)[\s]*\#\([^;]+)";
        /// <summary>
        /// Like DP_SEARCH_STRING, but for an instance with no "#(" parameter list: a word followed
        /// by "(" and everything up to the next semicolon. Group 1 is the whole text and group 2
        /// the optional digits after cy_psoc3_dp.
        /// </summary>
        public const string DP_EMPTY_SEARCH_STRING = @"(.*cy_psoc3_dp(\d*)[\s]*[\w]+[\s]*\([^;]*)";

        // Search string for in-param Name
        public const string INSIDE_PARAM_NAME_SEARCH_STRING = @".cy_dpconfig[\w]*[\s]*\([\s]*([\w]+)";

        // Search string for in-dpName
        public const string INSIDE_DPNAME_SEARCH_STRING = @"\)[\s]*\)[\s]*([\w]+)";

        // This regex relies on order ParamName=>DPType=>DPName to get the value
        // SYNTAX: ParamName = {....
        public const string NAMED_PARAM_SEARCH_STRING = @"(?<=[\t ]+$s[\t ]*=\s*\{)([^\}]+)(?=})";
        
        /* Main Regex String for named dp */
        // SYNTAX: .cy_psoc3_dp(8)Name(
        //                                   {
        //      defparam PARAMNAME = {...}   PARAMNAME
        //                                  }
        //     ).cy_dpconfig_[a/b/c](
        //                                   {
        //      defparam PARAMNAME = {...}   PARAMNAME
        //                                  }
        //           ))
        // or   .cy_psoc3_dp(8)Name(
        //                                  {   a,
        //      .cy_dpconfig_(               {...}))
        public const string NAMED_SIZED_DP_SEARCH_STRING =
            @"(.*$dpNum[\s]*\#\([^;]*[\s]*(\.cy_dpconfig[\w]*\s*\([\s]*\{([^\}]+)\}([\s]*\)){1,2}[\s]*,?[\s]*){1,}" +
            @"[^;]*\)[\s]*$dpName[^;]*\;)";

        // All these string contain the regex to search for dp config contents
        public const string INSIDE_SIZED_CONFIG_SEARCH_STRING = @"(?<=cy_dpconfig$s[\s]*\([\s]*\{)[^\}]+(?=\})";
        /// <summary>
        /// Captures the block contents in group 1. The sized variant above uses lookarounds
        /// instead, so there the whole match is the contents and no group is needed.
        /// </summary>
        public const string INSIDE_SUFFIXED_CONFIG_SEARCH_STRING = @".cy_dpconfig_$s[\s]*\([\s]*\{([^\}]+)\}";
        
        // Regex Symbols to suffice
        public const string REGEX_SUFFIX_SYMBOL = "$s";
        /// <summary>
        /// Placeholder in NAMED_SIZED_DP_SEARCH_STRING for the instance name that must follow the
        /// parameter list.
        /// </summary>
        public const string REGEX_DPNAME_SYMBOL = "$dpName";
        /// <summary>
        /// Placeholder in NAMED_SIZED_DP_SEARCH_STRING for the text that leads into the parameter
        /// list ("#(").
        /// </summary>
        public const string REGEX_DPNUM_SYMBOL  = "$dpNum";

        public const string START_SYMBOL = "$dpStart";
        public const string END_SYMBOL   = "$dpEnd";

        /// <summary>
        /// Converts the enum to its description
        /// </summary>
        /// <param name="value">Enum to convert</param>
        /// <returns>Description attribute if exists, else to string</returns>
        public static string GetEnumString(object value)
        {
            // The argument must be a defined member of an enum type; otherwise the name lookup or
            // the field lookup below throws.
            System.Type type = value.GetType();
            // Reflection reaches the declared field of the enum member so its attributes can be
            // read.
            System.Reflection.FieldInfo fieldInfo = type.GetField(System.Enum.GetName(type, value));
            System.ComponentModel.DescriptionAttribute attrib =
                (System.ComponentModel.DescriptionAttribute)System.Attribute.GetCustomAttribute(fieldInfo, typeof(System.ComponentModel.DescriptionAttribute));
            // Members with a Description attribute use that text, which lets GetDatapathText emit
            // a type name different from the C# identifier.
            if (attrib != null)
                return attrib.Description;

            // Without the attribute the member name itself is returned.
            return value.ToString();
        }

        /// <summary>
        /// Generates the default datapath instance text
        /// </summary>
        /// <param name="instName">Instance name</param>
        /// <param name="instType">Instance type</param>
        /// <returns>Generated text</returns>
        public static string GetDatapathText(string instName, CyInstanceType instType)
        {
            /* Start with the skeleton */
            string rtnStr = DP_TEMPLATE;

            /* First take care of the instance type */
            rtnStr = rtnStr.Replace("INSTANCE_TYPE", GetEnumString(instType));

            /* Replace the instance name */
            rtnStr = rtnStr.Replace("INSTANCE_NAME", instName);

            /* Structure the signals */
            string signalStr = string.Empty;
            // Any type not listed here leaves signalStr empty, so the instance gets an empty port
            // list.
            switch (instType)
            {
                case CyInstanceType.CY_PSOC3_DP:
                    // The comma goes in just before the final line break, right after
                    // ".f1_blk_stat()", so the appended chaining list continues the port list.
                    // Because DP8SIGNALS_TEMPLATE ends with a line break and DPSIGNALS_TEMPLATE
                    // starts with one, an empty line separates the two lists.
                    signalStr = DP8SIGNALS_TEMPLATE.Insert(DP8SIGNALS_TEMPLATE.LastIndexOf("\r\n"), ",") + DPSIGNALS_TEMPLATE;
                    break;
                case CyInstanceType.CY_PSOC3_DP8:    // For DP <= 8 bits
                    signalStr = DP8SIGNALS_TEMPLATE;
                    break;
                case CyInstanceType.CY_PSOC3_DP16:    // For DP == 16 bits
                    signalStr = DP8SIGNALS_TEMPLATE.Replace("output", "output  " + SIGNAL_BIT_LEN.Replace("?", "1"));
                    break;
                case CyInstanceType.CY_PSOC3_DP24:    // For DP == 24 bits
                    signalStr = DP8SIGNALS_TEMPLATE.Replace("output", "output  " + SIGNAL_BIT_LEN.Replace("?", "2"));
                    break;
                case CyInstanceType.CY_PSOC3_DP32:    // For DP == 32 bits
                    signalStr = DP8SIGNALS_TEMPLATE.Replace("output", "output  " + SIGNAL_BIT_LEN.Replace("?", "3"));
                    break;
            }
            // Indents every port line by eight spaces. Since the list ends with a line break and
            // the trailing spaces are trimmed, the closing ");" of DP_TEMPLATE starts at column
            // zero.
            signalStr = AddTabs(signalStr, 2);
            rtnStr = rtnStr.Replace("SIGNALS", signalStr);

            /* Now configure the dp config */
            byte nDpNum = (byte)instType;
            // The config count comes from the enum's numeric value.
            if (nDpNum == 0) nDpNum = 1;

            List<string> dpConfigs = new List<string>();
            // A zero value produces one unsuffixed block: ".cy_dpconfig(". Any other value
            // produces that many blocks suffixed a, b, c…; for example, a value of 3 gives
            // cy_dpconfig_a, cy_dpconfig_b and cy_dpconfig_c.
            if ((int)instType == 0)
            {
                // CHAR sits right after the underscore in ".cy_dpconfig_CHAR(".
                int startIndex = DPCONFIG_TEMPLATE.IndexOf("CHAR");
                // Removes five characters starting at the underscore, i.e. "_CHAR", so the block
                // name becomes ".cy_dpconfig(".
                string dpConfig = DPCONFIG_TEMPLATE.Remove(startIndex - 1, 5);
                dpConfigs.Add(dpConfig);
            }
            else
            {
                // The suffix letter is 'a' plus the block index.
                for (int dpNum = 0; dpNum < nDpNum; dpNum++)
                    dpConfigs.Add(DPCONFIG_TEMPLATE.Replace("CHAR", ((char)('a' + dpNum)).ToString()));
            }

            // merge dpconfigs
            rtnStr = rtnStr.Replace("DPCONFIGS", string.Join(", ", dpConfigs.ToArray()));

            return rtnStr;
        }

        /// <summary>
        /// Indents text by replacing each CRLF with CRLF plus nTabs × 4 spaces; lines not preceded
        /// by CRLF, such as the very first, are not indented.
        /// </summary>
        private static string AddTabs(string str, int nTabs)
        {
            string rtnStr = str;
            // With nTabs = 2, "\r\n.reset" becomes "\r\n        .reset" (eight spaces).
            rtnStr = rtnStr.Replace("\r\n", "\r\n" + string.Empty.PadLeft(nTabs * 4, ' '));
            // Drops the indentation added after a final line break so no spaces trail the text;
            // spaces that ended the input are dropped too.
            rtnStr = rtnStr.TrimEnd(' ');
            return rtnStr;
        }

        /// <summary>
        /// Returns, in match order, the Value of the requested group from each match of pattern in
        /// txt. No match gives an empty list.
        /// </summary>
        public static ArrayList ExecRegExp(string pattern, string txt, int group)
        {
            ArrayList Strings = new ArrayList();
            // The pattern must already have its $-placeholders replaced; this runs it with default
            // regex options.
            MatchCollection mc = Regex.Matches(txt, pattern);

            // A group number the pattern doesn't define yields an empty string for that match
            // rather than an exception.
            for (int j = 0; j < mc.Count; j++)
                Strings.Add(mc[j].Groups[group].Value);

            return Strings;
        }
    }
}
