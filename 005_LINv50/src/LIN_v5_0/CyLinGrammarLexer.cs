/*
 * Turns the characters of an LDF or NCF file into tokens for the matching parser, one token for
 * each mTokens call. The base constructor splits the parser's token-name table into literal texts
 * and named tokens. mTokens then picks each token type by looking at most three characters ahead,
 * with checks in a fixed order: white space, the two comment forms, strings, hex, decimal numbers,
 * words and finally single characters. The two subclasses differ only in which parser's table they
 * pass.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;

namespace LIN_v5_0
{
    /// <summary>
    /// Lexer for the LDF and NCF grammars, whose generated lexers are absent. Token types come
    /// from the parser's tokenNames: a quoted name is a literal (keyword or punctuation), the
    /// others are the named tokens STRING, INT, HEX, FLOAT, MINUS, ID, SPECIALSYMBOL, WS, CMT1
    /// (line comment) and CMT2 (block comment); white space and comments go to the hidden channel.
    /// </summary>
    public abstract class CyLinGrammarLexerBase : Lexer
    {
        /// <summary>
        /// Maps a literal's text, without its quotes, to its token type, which is the entry's index
        /// in tokenNames.
        /// </summary>
        private readonly Dictionary<string, int> m_literals = new Dictionary<string, int>();
        private readonly Dictionary<string, int> m_named = new Dictionary<string, int>();

        protected CyLinGrammarLexerBase(ICharStream input, string[] tokenNames)
            : base(input)
        {
            for (int i = 0; i < tokenNames.Length; i++)
            {
                string name = tokenNames[i];
                // A length above 2 means at least one character sits between the quotes.
                if (name.Length > 2 && name[0] == '\'')
                    m_literals[name.Substring(1, name.Length - 2)] = i;
                else
                    m_named[name] = i;
            }
        }

        private int Named(string name)
        {
            int type;
            // A name the grammar lacks, such as MINUS in NCF, falls back to the SPECIALSYMBOL
            // type.
            return m_named.TryGetValue(name, out type) ? type : m_named["SPECIALSYMBOL"];
        }

        private int LA(int i) { return input.LA(i); }

        public override void mTokens()
        {
            int c = LA(1);
            if (char.IsWhiteSpace((char)c))
            {
                while (LA(1) != CharStreamConstants.EndOfFile && char.IsWhiteSpace((char)LA(1))) input.Consume();
                Hide("WS");
            }
            else if (c == '/' && LA(2) == '/')
            {
                while (LA(1) != CharStreamConstants.EndOfFile && LA(1) != '\n') input.Consume();
                // The loop stops before the '\n', so the newline starts the following WS token.
                Hide("CMT1");
            }
            else if (c == '/' && LA(2) == '*')
            {
                input.Consume(); input.Consume();
                while (LA(1) != CharStreamConstants.EndOfFile && !(LA(1) == '*' && LA(2) == '/')) input.Consume();
                if (LA(1) != CharStreamConstants.EndOfFile) { input.Consume(); input.Consume(); }
                Hide("CMT2");
            }
            else if (c == '"')
            {
                input.Consume();
                while (LA(1) != CharStreamConstants.EndOfFile && LA(1) != '"') input.Consume();
                // Escapes are not read, so the first '"' after the opening one ends the string,
                // and reaching end of file throws instead.
                if (LA(1) == CharStreamConstants.EndOfFile)
                    throw new MismatchedTokenException('"', input);
                input.Consume();
                // The token text keeps both quotes.
                state.type = Named("STRING");
            }
            else if (c == '0' && (LA(2) == 'x' || LA(2) == 'X') && Uri.IsHexDigit((char)LA(3)))
            {
                // The third-character check means a 0x with no hex digit after it falls through:
                // the 0 becomes INT and the rest an ID.
                input.Consume(); input.Consume();
                while (Uri.IsHexDigit((char)LA(1))) input.Consume();
                state.type = Named("HEX");
            }
            else if (char.IsDigit((char)c) || (c == '-' && !m_named.ContainsKey("MINUS") && char.IsDigit((char)LA(2))))
            {
                // A grammar without a MINUS token (NCF) takes the sign as part of the number.
                input.Consume();
                while (char.IsDigit((char)LA(1))) input.Consume();
                state.type = Named("INT");
                // A dot joins the number only when a digit follows, so 12. gives INT 12 and a
                // separate dot token, while 12.5e-3 takes 12, the dot and 5, then e and the sign,
                // then 3, and becomes FLOAT.
                if (LA(1) == '.' && char.IsDigit((char)LA(2)))
                {
                    input.Consume();
                    while (char.IsDigit((char)LA(1))) input.Consume();
                    // An exponent is read only after a fraction, so 1e5 lexes as INT 1 followed by
                    // ID e5.
                    if ((LA(1) == 'e' || LA(1) == 'E') && (char.IsDigit((char)LA(2)) || ((LA(2) == '-' || LA(2) == '+') && char.IsDigit((char)LA(3)))))
                    {
                        // Consumes the e and either the sign or the first exponent digit.
                        input.Consume(); input.Consume();
                        while (char.IsDigit((char)LA(1))) input.Consume();
                    }
                    state.type = Named("FLOAT");
                }
            }
            else if (char.IsLetter((char)c) || c == '_')
            {
                while (char.IsLetterOrDigit((char)LA(1)) || LA(1) == '_') input.Consume();
                int literal;
                // Text spans from the token start to the current position, and the literal lookup
                // is exact and case sensitive, so any word that matches no literal becomes ID.
                state.type = m_literals.TryGetValue(Text, out literal) ? literal : Named("ID");
            }
            else
            {
                input.Consume();
                int literal;
                string text = ((char)c).ToString();
                // In NCF, a lone '-' that is not before a digit gets SPECIALSYMBOL through Named's
                // fallback unless '-' is itself a literal.
                state.type = m_literals.TryGetValue(text, out literal) ? literal : (c == '-' ? Named("MINUS") : Named("SPECIALSYMBOL"));
            }
        }

        private void Hide(string name)
        {
            state.type = Named(name);
            // A hidden-channel token stays in the token stream, but the parser's lookahead passes
            // over it.
            state.channel = TokenChannels.Hidden;
        }
    }

    public class CyLDFGrammarLexer : CyLinGrammarLexerBase
    {
        public CyLDFGrammarLexer(ICharStream input) : base(input, CyLDFGrammarParser.tokenNames) { }
    }

    public class CyNCFGrammarLexer : CyLinGrammarLexerBase
    {
        public CyNCFGrammarLexer(ICharStream input) : base(input, CyNCFGrammarParser.tokenNames) { }
    }
}
