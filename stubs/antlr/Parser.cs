// Stand-in for the ANTLR v2 C# runtime (not served by any registry): tokens, the token stream a lexer
// hands the parser, an LL(k) parser with its lookahead buffer, token sets and the recognition
// exceptions. Only the members the DFB assembler's generated parser and its lexer call.
using System;
using System.Collections.Generic;

namespace antlr
{
    public interface IToken
    {
        int Type { get; set; }
        string getText();
        void setText(string text);
        int getLine();
        int getColumn();
    }

    /// <summary>A token with its type, text and one-based line and column.</summary>
    public class CommonToken : IToken
    {
        private string text;
        private int line;
        private int column;

        public CommonToken(int type, string text, int line, int column)
        {
            Type = type;
            this.text = text;
            this.line = line;
            this.column = column;
        }

        public int Type { get; set; }
        public string getText() { return text; }
        public void setText(string text) { this.text = text; }
        public int getLine() { return line; }
        public int getColumn() { return column; }

        public override string ToString()
        {
            return text ?? string.Empty;
        }
    }

    /// <summary>What a lexer offers the parser: the next token, an EOF token at the end.</summary>
    public interface TokenStream
    {
        IToken nextToken();
    }

    /// <summary>The lookahead buffer over a token stream: LA(i)/LT(i) without consuming.</summary>
    public class TokenBuffer
    {
        private readonly TokenStream input;
        private readonly List<IToken> queue = new List<IToken>();

        public TokenBuffer(TokenStream input)
        {
            this.input = input;
        }

        public IToken LT(int i)
        {
            while (queue.Count < i)
            {
                queue.Add(input.nextToken());
            }
            return queue[i - 1];
        }

        public int LA(int i)
        {
            return LT(i).Type;
        }

        public void consume()
        {
            LT(1);
            queue.RemoveAt(0);
        }
    }

    public class ParserSharedInputState
    {
        public TokenBuffer input;
        public string filename = string.Empty;
    }

    public abstract class Parser
    {
        public const int EOF_TYPE = 1;
        protected ParserSharedInputState inputState;
        protected string[] tokenNames;

        protected Parser(ParserSharedInputState state)
        {
            inputState = state;
        }

        public abstract int LA(int i);
        public abstract IToken LT(int i);
        public abstract void consume();

        public string getFilename()
        {
            return inputState.filename;
        }

        /// <summary>Consumes the expected token, or throws MismatchedTokenException.</summary>
        public void match(int t)
        {
            if (LA(1) != t)
            {
                throw new MismatchedTokenException(tokenNames, LT(1), t, false, getFilename());
            }
            consume();
        }

        public void consumeUntil(int tokenType)
        {
            while (LA(1) != EOF_TYPE && LA(1) != tokenType)
            {
                consume();
            }
        }

        public void consumeUntil(collections.impl.BitSet set)
        {
            while (LA(1) != EOF_TYPE && !set.member(LA(1)))
            {
                consume();
            }
        }

        /// <summary>Error recovery: skips the offending token, then up to one of the set.</summary>
        public void recover(RecognitionException ex, collections.impl.BitSet tokenSet)
        {
            consume();
            consumeUntil(tokenSet);
        }
    }

    /// <summary>A parser with k tokens of lookahead, read through a TokenBuffer.</summary>
    public class LLkParser : Parser
    {
        protected int k;

        public LLkParser(ParserSharedInputState state, int k) : base(state)
        {
            this.k = k;
        }

        public LLkParser(TokenBuffer tokenBuf, int k) : this(new ParserSharedInputState { input = tokenBuf }, k) { }

        public LLkParser(TokenStream lexer, int k) : this(new TokenBuffer(lexer), k) { }

        public override int LA(int i) { return inputState.input.LA(i); }
        public override IToken LT(int i) { return inputState.input.LT(i); }
        public override void consume() { inputState.input.consume(); }
    }
}

namespace antlr.collections.impl
{
    /// <summary>A set of token types, 64 per word.</summary>
    public class BitSet
    {
        private long[] bits;

        public BitSet(long[] bits)
        {
            this.bits = bits;
        }

        public void add(int el)
        {
            int word = el >> 6;
            if (word >= bits.Length)
            {
                Array.Resize(ref bits, word + 1);
            }
            bits[word] |= 1L << (el & 63);
        }

        public bool member(int el)
        {
            int word = el >> 6;
            return el >= 0 && word < bits.Length && (bits[word] & (1L << (el & 63))) != 0;
        }
    }
}
