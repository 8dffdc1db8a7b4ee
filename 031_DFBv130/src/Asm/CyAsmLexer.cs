/*
 * Turns a text reader into tokens, one per call to nextToken. Each call peeks at one character to
 * choose the token kind, then consumes that token's characters through Next, which keeps the
 * column, or through NewLine, which keeps the line. The keyword table is built once from the
 * parser's token names and is shared by every lexer instance. Nothing is buffered beyond the
 * reader's own peek, so tokens come strictly in input order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using antlr;

namespace DFB_v1_30.Asm
{
    /// <summary>
    /// Lexer of the filter-block assembly language, feeding CyAsmParser. Blanks are skipped; a line
    /// end is NL and a "//" comment, with its line end, is SL_COMMENT. A name followed by ':' is a
    /// LABEL (text without the colon); other names are keywords when they spell one of the parser's
    /// lowercase token names, else WORD. "0x..." is HEX (text with the prefix), digits with an
    /// optional '-' are INT. Lines and columns count from 1.
    /// </summary>
    public class CyAsmLexer : TokenStream
    {
        private static readonly Dictionary<string, int> literals = BuildLiterals();

        private readonly TextReader m_input;
        private int m_line = 1;
        private int m_column = 1;

        public CyAsmLexer(TextReader input)
        {
            m_input = input;
        }

        /// <summary>Keywords are the parser's token names that are plain lowercase words.</summary>
        private static Dictionary<string, int> BuildLiterals()
        {
            Dictionary<string, int> table = new Dictionary<string, int>();
            // A token type is its index in the parser's name table, so a keyword maps straight to
            // the type the parser expects. A later duplicate name overwrites an earlier one.
            for (int type = 0; type < CyAsmParser.tokenNames_.Length; type++)
            {
                // Surrounding quotes are stripped, so a quoted literal name such as "\"abc1\""
                // becomes abc1 and qualifies. A name like LPAREN fails the lowercase test at its
                // first character.
                string name = CyAsmParser.tokenNames_[type].Trim('"');
                bool word = name.Length > 0 && Char.IsLower(name[0]);
                foreach (char c in name)
                {
                    word = word && (Char.IsLower(c) || Char.IsDigit(c) || c == '_');
                }
                if (word)
                {
                    table[name] = type;
                }
            }
            return table;
        }

        private char Next()
        {
            // The column advances for every character consumed, tabs included, which count as one
            // column each.
            char c = (char)m_input.Read();
            m_column++;
            return c;
        }

        /// <summary>Reads "\n", "\r\n" or "\r" and moves to the next line.</summary>
        private void NewLine()
        {
            // A "\r\n" pair counts as one line end, and so does a lone "\r", so line numbers stay
            // right whichever convention the file uses.
            if (Next() == '\r' && m_input.Peek() == '\n')
            {
                Next();
            }
            m_line++;
            m_column = 1;
        }

        private static bool IsWordChar(int c)
        {
            return c == '_' || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9');
        }

        public IToken nextToken()
        {
            for (;;)
            {
                int c = m_input.Peek();
                // The position is captured before anything is consumed, so each token reports
                // where its first character sits.
                int line = m_line, column = m_column;
                if (c == -1)
                {
                    return new CommonToken(CyAsmParser.EOF, "EOF", line, column);
                }
                if (c == ' ' || c == '\t' || c == '\f')
                {
                    Next();
                    continue;
                }
                if (c == '\n' || c == '\r')
                {
                    // The line end is consumed and counted before the NL token is returned. The
                    // token's position still belongs to the previous line.
                    NewLine();
                    return new CommonToken(CyAsmParser.NL, "\\n", line, column);
                }
                StringBuilder text = new StringBuilder();
                text.Append(Next());
                // The append above has already consumed the character, so each punctuation case
                // only returns its token.
                switch (c)
                {
                    case '(': return new CommonToken(CyAsmParser.LPAREN, "(", line, column);
                    case ')': return new CommonToken(CyAsmParser.RPAREN, ")", line, column);
                    case ',': return new CommonToken(CyAsmParser.COMMA, ",", line, column);
                    case '=': return new CommonToken(CyAsmParser.EQUALS, "=", line, column);
                    case ':': return new CommonToken(CyAsmParser.COLON, ":", line, column);
                    case '.': return new CommonToken(CyAsmParser.DOT, ".", line, column);
                    case ';': return new CommonToken(CyAsmParser.SEMI, ";", line, column);
                }
                // A lone '/' not followed by another falls through every test below and ends in
                // the exception.
                if (c == '/' && m_input.Peek() == '/')
                {
                    while (m_input.Peek() != -1 && m_input.Peek() != '\n' && m_input.Peek() != '\r')
                    {
                        text.Append(Next());
                    }
                    // The comment's own line end is consumed here, so no separate NL token follows
                    // a comment.
                    if (m_input.Peek() != -1)
                    {
                        NewLine();
                    }
                    return new CommonToken(CyAsmParser.SL_COMMENT, text.ToString(), line, column);
                }
                if (c == '0' && (m_input.Peek() == 'x' || m_input.Peek() == 'X'))
                {
                    text.Append(Next());
                    while (CyHexUtil.IsHexChar((char)m_input.Peek()) && m_input.Peek() != -1)
                    {
                        text.Append(Next());
                    }
                    return new CommonToken(CyAsmParser.HEX, text.ToString(), line, column);
                }
                // The '-' is already in text, so "-12" continues with the digits and yields INT
                // "-12". A '-' not followed by a digit is an error.
                if (Char.IsDigit((char)c) || (c == '-' && Char.IsDigit((char)m_input.Peek())))
                {
                    while (m_input.Peek() != -1 && Char.IsDigit((char)m_input.Peek()))
                    {
                        text.Append(Next());
                    }
                    return new CommonToken(CyAsmParser.INT, text.ToString(), line, column);
                }
                if (c == '_' || Char.IsLetter((char)c))
                {
                    while (IsWordChar(m_input.Peek()))
                    {
                        text.Append(Next());
                    }
                    string name = text.ToString();
                    // The colon must follow the name directly: "loop:" gives LABEL "loop", while
                    // "loop :" gives WORD and then COLON.
                    if (m_input.Peek() == ':')
                    {
                        Next();
                        return new CommonToken(CyAsmParser.LABEL, name, line, column);
                    }
                    // The lookup is case-sensitive, so an uppercase spelling of a keyword comes
                    // out as WORD.
                    int type;
                    return new CommonToken(literals.TryGetValue(name, out type) ? type : CyAsmParser.WORD, name, line, column);
                }
                // Any other character, such as '+', is reported with its position, after it has
                // already been consumed.
                throw new TokenStreamRecognitionException(
                    new RecognitionException("unexpected char: '" + (char)c + "'", "", line, column));
            }
        }
    }
}
