// Stand-in for the ANTLR v2 C# runtime's exceptions (see Parser.cs).
using System;

namespace antlr
{
    /// <summary>
    /// Exceptions a parser and lexer throw; recognition errors carry a file name and one-based line
    /// and column, which are -1 when not given.
    /// </summary>
    public class ANTLRException : Exception
    {
        public ANTLRException() { }
        public ANTLRException(string s) : base(s) { }
    }

    /// <summary>A parse error at a place in the input (one-based line and column).</summary>
    public class RecognitionException : ANTLRException
    {
        public string fileName;
        public int line = -1;
        public int column = -1;

        public RecognitionException() : base("parsing error") { }
        public RecognitionException(string s) : base(s) { }

        public RecognitionException(string s, string fileName, int line, int column) : base(s)
        {
            this.fileName = fileName;
            this.line = line;
            this.column = column;
        }

        public int getLine() { return line; }
        public int getColumn() { return column; }
        public string getFilename() { return fileName; }
    }

    public class SemanticException : RecognitionException
    {
        public SemanticException(string s) : base(s) { }
        public SemanticException(string s, string fileName, int line, int column) : base(s, fileName, line, column) { }
    }

    /// <summary>No alternative of a rule starts with this token.</summary>
    public class NoViableAltException : RecognitionException
    {
        public IToken token;

        public NoViableAltException(IToken t, string fileName)
            : base("unexpected token: " + t.getText(), fileName, t.getLine(), t.getColumn())
        {
            token = t;
        }
    }

    /// <summary>match() found another token than the one it expected.</summary>
    public class MismatchedTokenException : RecognitionException
    {
        public IToken token;
        public int expecting;

        /// <summary>
        /// This stub ignores matchNot and always says "expecting" the token, while ANTLR's class
        /// words a NOT match as expecting anything but it.
        /// </summary>
        public MismatchedTokenException(string[] tokenNames, IToken token, int expecting, bool matchNot, string fileName)
            : base("expecting " + TokenName(tokenNames, expecting) + ", found '" + token.getText() + "'", fileName, token.getLine(), token.getColumn())
        {
            this.token = token;
            this.expecting = expecting;
        }

        private static string TokenName(string[] tokenNames, int type)
        {
            return tokenNames != null && type >= 0 && type < tokenNames.Length ? tokenNames[type] : "<" + type + ">";
        }
    }

    public class TokenStreamException : ANTLRException
    {
        public TokenStreamException(string s) : base(s) { }
    }

    /// <summary>A lexer's recognition error, carried out of nextToken().</summary>
    public class TokenStreamRecognitionException : TokenStreamException
    {
        public RecognitionException recog;

        public TokenStreamRecognitionException(RecognitionException re) : base(re.Message)
        {
            recog = re;
        }
    }
}
