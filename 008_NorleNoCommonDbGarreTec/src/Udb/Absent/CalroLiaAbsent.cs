// Written from their callers (absent from the first commit): the register interfaces the UDB
// items push their settings through, the deferred refresh of a counter's shape, and the lexer of
// the Verilog numbers the items' settings are typed in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    /// <summary>A control register's settings: its shape and its dialog take and give them.</summary>
    public interface ICalroLiaControlReg : ICalroLiaCtrlStatReg<CalroLiaControlBit>
    {
    }

    /// <summary>A status register's settings: its shape and its dialog take and give them.</summary>
    public interface ICalroLiaStatusReg : ICalroLiaCtrlStatReg<CalroLiaStatusBit>
    {
    }

    /// <summary>
    /// A method that is called at once, or, while the object is suspended, once when the last
    /// suspension ends (with the last argument given).
    /// </summary>
    public class CySuspendResumeMethod
    {
        private int m_suspended;
        private Action m_deferred;

        public void CallOrDeferMethod<T>(Action<T> method, T arg)
        {
            if (m_suspended > 0)
            {
                m_deferred = () => method(arg);
            }
            else
            {
                method(arg);
            }
        }

        /// <summary>Suspends the calls until the returned object is disposed; the reason names the suspension.</summary>
        public IDisposable Suspend(string reason)
        {
            m_suspended++;
            return new CyResume(this);
        }

        private class CyResume : IDisposable
        {
            private CySuspendResumeMethod m_owner;

            public CyResume(CySuspendResumeMethod owner)
            {
                m_owner = owner;
            }

            public void Dispose()
            {
                if (m_owner != null && --m_owner.m_suspended == 0 && m_owner.m_deferred != null)
                {
                    Action deferred = m_owner.m_deferred;
                    m_owner.m_deferred = null;
                    deferred();
                }
                m_owner = null;
            }
        }
    }

    /// <summary>
    /// The tokens of Verilog text: numbers (a plain integer, or a based number such as 8'hFF or
    /// 'b1010, with underscores), identifiers, and any other character as itself.
    /// </summary>
    public class CalroLiaVerilogLexer
    {
        private readonly TextReader m_reader;
        private string m_text = string.Empty;

        public CalroLiaVerilogLexer(TextReader reader)
        {
            m_reader = reader;
        }

        /// <summary>The text of the last token.</summary>
        public string yytext()
        {
            return m_text;
        }

        /// <summary>The next token; 0 at the end of the text.</summary>
        public yytokentype get_token()
        {
            while (m_reader.Peek() >= 0 && char.IsWhiteSpace((char)m_reader.Peek()))
            {
                m_reader.Read();
            }
            var text = new StringBuilder();
            int c = m_reader.Peek();
            if (c < 0)
            {
                m_text = string.Empty;
                return 0;
            }
            yytokentype tok;
            if (char.IsDigit((char)c) || c == '\'')
            {
                Take(text, ch => char.IsDigit(ch) || ch == '_');
                tok = yytokentype.VL_INTEGER_NUM;
                if (m_reader.Peek() == '\'')
                {
                    text.Append((char)m_reader.Read());
                    Take(text, ch => ch == 's' || ch == 'S');
                    Take(text, ch => "bBoOdDhH".IndexOf(ch) >= 0, 1);
                    Take(text, char.IsWhiteSpace);
                    Take(text, ch => Uri.IsHexDigit(ch) || ch == '_' || "xXzZ?".IndexOf(ch) >= 0);
                    tok = yytokentype.VL_BIT_STRING;
                }
            }
            else if (char.IsLetter((char)c) || c == '_' || c == '$')
            {
                Take(text, ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '$');
                tok = yytokentype.VL_IDENTIFIER;
            }
            else
            {
                text.Append((char)m_reader.Read());
                tok = (yytokentype)c;
            }
            m_text = text.ToString();
            return tok;
        }

        private void Take(StringBuilder text, Func<char, bool> accept, int max = int.MaxValue)
        {
            while (max-- > 0 && m_reader.Peek() >= 0 && accept((char)m_reader.Peek()))
            {
                text.Append((char)m_reader.Read());
            }
        }
    }
}
