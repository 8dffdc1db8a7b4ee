/*
 * Tracks the indentation and detail level for writing text reports to a TextWriter, and writes
 * console lines where status lines overwrite each other. A CyPrintStyle holds an indent in
 * characters, a CyPrintStyleLevel and CyPrintStyleOption flags. IncrIndent, DecrIndent, MoreDetail
 * and LessDetail change these one step at a time, and PrintIndent and PrintHeader read them when
 * writing. The static Cout helpers share one counter holding the length of the last console text,
 * so a shorter line can blank out the rest of a longer one.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Indentation and detail level for text reports, plus console status lines that overwrite each
    /// other.
    /// </summary>
    /// <summary>The layout choices of a print style.</summary>
    [Flags]
    public enum CyPrintStyleOption
    {
        /// <summary>
        /// No layout options; this is what every constructor except the options one and the copy
        /// one leaves set.
        /// </summary>
        NONE = 0,
        /// <summary>The lines of a list item are indented under the item.</summary>
        INDENT_IN_LIST_ITEM = 1,
    }

    [DebuggerDisplay("Indent={Indent} Level={Level}")]
    [CySerializable(Version = 1)]
    public class CyPrintStyle
    {
        #region

        /// <summary>
        /// Example: from 0, two IncrIndent calls give 8, and one DecrIndent brings it back to 4.
        /// </summary>
        public const int INDENTLEN = 4; // # spaces per indent level

        #endregion

        #region Constructor

        /// <summary>
        /// Sets nothing itself: indent is 0, options NONE and level the enum's zero value until
        /// something assigns them.
        /// </summary>
        protected CyPrintStyle(CyArchiver ar) { }

        public CyPrintStyle()
            : this(0, CyPrintStyleLevel.EVERYTHING)
        {
        }

        public CyPrintStyle(int initialIndent)
            : this(initialIndent, CyPrintStyleLevel.EVERYTHING)
        {
        }

        public CyPrintStyle(int intialIndent, CyPrintStyleLevel level)
        {
            m_indent = intialIndent;
            m_level = level;
        }

        /// <summary>
        /// Copies indent, level and options, so later changes to the copy leave style unchanged.
        /// </summary>
        public CyPrintStyle(CyPrintStyle style)
            : this(style.m_indent, style.m_level)
        {
            m_options = style.m_options;
        }

        public CyPrintStyle(CyPrintStyleOption options, CyPrintStyleLevel level)
            : this(0, level)
        {
            m_options = options;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// The # of characters to indent to
        /// </summary>
        public int Indent
        {
            get { return m_indent; }
            set { m_indent = value; }
        }

        /// <summary>
        /// Increment the indent by the standard amount 
        /// </summary>
        public void IncrIndent()
        {
            m_indent += INDENTLEN;
        }

        /// <summary>
        /// Decrement the indent by the standard amount 
        /// </summary>
        public void DecrIndent()
        {
            // No lower bound: at 0 it gives -4, for which PrintIndent writes no spaces.
            m_indent -= INDENTLEN;
        }

        /// <summary>
        /// Steps one level toward BOTTOMLINE, from MORETHANTHAT to EVERYTHING to DETAILS to
        /// SUMMARIES to BOTTOMLINE; at BOTTOMLINE, or any level not listed, it does nothing.
        /// </summary>
        public void LessDetail()
        {
            switch (m_level)
            {
                case CyPrintStyleLevel.MORETHANTHAT:
                    m_level = CyPrintStyleLevel.EVERYTHING;
                    break;

                case CyPrintStyleLevel.EVERYTHING:
                    m_level = CyPrintStyleLevel.DETAILS;
                    break;

                case CyPrintStyleLevel.DETAILS:
                    m_level = CyPrintStyleLevel.SUMMARIES;
                    break;

                case CyPrintStyleLevel.SUMMARIES:
                    m_level = CyPrintStyleLevel.BOTTOMLINE;
                    break;
            }
        }

        /// <summary>
        /// Reverse of LessDetail, one step toward MORETHANTHAT; that level, like any level not
        /// listed, stays unchanged.
        /// </summary>
        public void MoreDetail()
        {
            switch (m_level)
            {
                case CyPrintStyleLevel.EVERYTHING:
                    m_level = CyPrintStyleLevel.MORETHANTHAT;
                    break;

                case CyPrintStyleLevel.DETAILS:
                    m_level = CyPrintStyleLevel.EVERYTHING;
                    break;

                case CyPrintStyleLevel.SUMMARIES:
                    m_level = CyPrintStyleLevel.DETAILS;
                    break;

                case CyPrintStyleLevel.BOTTOMLINE:
                    m_level = CyPrintStyleLevel.SUMMARIES;
                    break;
            }
        }

        /// <summary>How lists are laid out (an item's own lines indented under it, or not).</summary>
        public CyPrintStyleOption Options
        {
            get { return m_options; }
        }

        public CyPrintStyleLevel Level
        {
            get { return m_level; }
            set { m_level = value; }
        }

        /// <summary>
        /// String of spaces for the current indent level
        /// </summary>
        public string IndentText
        {
            // A string of Indent spaces, e.g. Indent 4 gives four spaces.
            get { return "".PadLeft(Indent, ' '); }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Output indent spaces based on m_Indent
        /// </summary>
        public void PrintIndent(TextWriter dst)
        {
            PrintIndent(dst, Indent);
        }

        /// <summary>
        /// Output indent spaces based on the 'style'
        /// </summary>
        public static void PrintIndent(TextWriter dst, CyPrintStyle style)
        {
            PrintIndent(dst, style.Indent);
        }

        /// <summary>
        /// Writes indent single spaces; zero or a negative indent writes nothing.
        /// </summary>
        public static void PrintIndent(TextWriter dst, int indent)
        {
            for (int i = 0; i < indent; ++i)
                dst.Write(" ");
        }

        /// <summary>
        /// BOTTOMLINE prints no header and SUMMARIES only a blank line; every other level prints a
        /// blank line and then bar, header and bar, each indented by the style's indent.
        /// </summary>
        public static void PrintHeader(TextWriter dst, CyPrintStyle style, string header)
        {
            switch (style.Level)
            {
                case CyPrintStyleLevel.BOTTOMLINE:
                    break;

                case CyPrintStyleLevel.SUMMARIES:
                    dst.WriteLine();
                    break;

                default:
                    string bar = "------------------------------------------------------------";
                    dst.WriteLine();
                    CyPrintStyle.PrintIndent(dst, style);
                    dst.WriteLine(bar);
                    CyPrintStyle.PrintIndent(dst, style);
                    dst.WriteLine(header);
                    CyPrintStyle.PrintIndent(dst, style);
                    dst.WriteLine(bar);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Ends with a carriage return, so the next Cout call writes over the same console line.
        /// </summary>
        public static void CoutStatus(string str) {
            CyPrintStyle.Cout(str, '\r');
        }
        public static void CoutStatus(string format, params object[] args) {
            CyPrintStyle.Cout(string.Format(format, args), '\r');
        }
        /// <summary>
        /// Ends with a newline, so the message stays on screen.
        /// </summary>
        public static void CoutMessage(string str) {
            CyPrintStyle.Cout(str, '\n');
        }
        public static void CoutMessage(string format, params object[] args) {
            CyPrintStyle.Cout(string.Format(format, args), '\n');
        }
        
        #region private stuff

        /// <summary>
        /// Pads with spaces up to the length of the previous Cout text, e.g. after a 12-character
        /// status a 4-character one adds 8 spaces to hide the old characters.
        /// </summary>
        protected static void Cout(string str, char eol) {
            // Null prints as empty text, which still pads over the previous text.
            if (str == null) str = "";
            int len = str.Length;
            Console.Write(str);
            for (int i = len; i < lastCoutLen; i++) {
                Console.Write(' ');
            }
            Console.Write(eol);
            // Recorded for messages as well as statuses; the next call pads up to this length.
            lastCoutLen = len;
        }
        /// <summary>
        /// Static, so one value is shared by every caller of the Cout helpers.
        /// </summary>
        static int lastCoutLen = 0;

        CyPrintStyleLevel m_level;
        CyPrintStyleOption m_options;
        int m_indent;
        #endregion
    }
}
