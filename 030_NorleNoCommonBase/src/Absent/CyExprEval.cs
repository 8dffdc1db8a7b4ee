// Written from its callers (008's parameters, symbols and annotations): the expression
// evaluator. It parses C-like expressions and computes them with CyExprItem's operators; names
// and functions come from the context chain. Interpolate replaces each `=expr` in a text with the
// expression's value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Parse failures never leave Evaluate(string, ...) as this class's own exceptions. The parser
    /// throws CyExprException internally, and that method turns it into an item of the error type
    /// holding the message.
    /// </summary>
    public class CyExprEval : ICyExprEval
    {
        private readonly CyExprTypeMgr m_typeMgr;
        private readonly CyExprEvalPredefined m_predefined;

        private CyExprEval(CyExprTypeMgr typeMgr)
        {
            m_typeMgr = typeMgr;
            // Predefined names are consulted before any context, so they take precedence over the
            // same names held by a context.
            m_predefined = new CyExprEvalPredefined(typeMgr);
        }

        /// <summary>
        /// The constructor is private, so this factory is the only way to get an evaluator.
        /// </summary>
        public static ICyExprEval Create(CyExprTypeMgr typeMgr)
        {
            return new CyExprEval(typeMgr);
        }

        public CyExprTypeMgr TypeMgr
        {
            get { return m_typeMgr; }
        }

        #region Interpolation
        /// <summary>The text with each `=expr` replaced by the expression's value as text.</summary>
        public string Interpolate(string value, ICyExprContext ctx, out CyErr err)
        {
            // err starts as OK and is overwritten by each failing expression, so after the loop it
            // holds the last error met. The text of a failing expression is dropped while the rest
            // of the string is still copied.
            err = CyErr.OK;
            if (value == null)
            {
                return null;
            }
            var sb = new StringBuilder();
            int pos = 0;
            while (pos < value.Length)
            {
                // An opening `= with no closing backtick ends the scan, and the rest, `= included,
                // is copied as it is. Example: "f=`=2*3` Hz" copies "f=", evaluates "2*3", appends
                // its value, then copies " Hz".
                int start = value.IndexOf("`=", pos, StringComparison.Ordinal);
                int end = start < 0 ? -1 : value.IndexOf('`', start + 2);
                if (start < 0 || end < 0)
                {
                    sb.Append(value, pos, value.Length - pos);
                    break;
                }
                sb.Append(value, pos, start - pos);
                // Only the text between `= and the closing backtick is evaluated; each expression
                // is parsed on its own, so one failure does not stop the others.
                CyExprItem item = Evaluate(value.Substring(start + 2, end - start - 2), ctx);
                if (item.ValueType.IsErrorType)
                {
                    err = item.GetValueAsError();
                }
                else
                {
                    sb.Append(item.GetValueAsString());
                }
                // Scanning resumes just past the closing backtick, so a backtick inside an
                // expression is never supported: the first one after `= closes it.
                pos = end + 1;
            }
            return sb.ToString();
        }

        /// <summary>
        /// The error is discarded here; failing expressions simply leave gaps in the returned text.
        /// </summary>
        public string Interpolate(string value, ICyExprContext ctx)
        {
            CyErr err;
            return Interpolate(value, ctx, out err);
        }
        #endregion

        #region Evaluation
        public CyExprItem Evaluate(CyExprType type, string expr, ICyExprContext ctx)
        {
            CyExprItem item = new CyExprItem(type, expr);
            Evaluate(item, ctx);
            return item;
        }

        public CyExprItem Evaluate(string expr, ICyExprContext ctx)
        {
            try
            {
                // A new parser is made for each call and holds the cursor, so the evaluator itself
                // keeps no per-call state between evaluations.
                var parser = new Parser(this, expr, ctx);
                CyExprItem result = parser.ParseAll();
                return result;
            }
            catch (CyExprException e)
            {
                // Only the parser's own exception type becomes an error item; any other exception
                // raised while parsing, such as from number conversion, reaches the caller.
                return ErrorItem(expr, e.Message);
            }
        }

        /// <summary>Gives the item the value of its expression (an interpolated text when the item says so), as its type.</summary>
        public void Evaluate(CyExprItem item, ICyExprContext ctx)
        {
            // With interpolation the item's whole expression is a text with `= parts, and a
            // failure stores the CyErr itself as the value.
            if (item.UseInterpolation)
            {
                CyErr err;
                string text = Interpolate(item.Expression, ctx, out err);
                // The cast to object gives both branches of the conditional one type, so either a
                // string or a CyErr can be stored.
                item.SetValue(err.IsOK ? (object)text : err);
                return;
            }
            CyExprItem result = Evaluate(item.Expression, ctx);
            // An error result is copied into the item as is instead of being converted to the
            // item's type.
            if (result.ValueType.IsErrorType)
            {
                item.SetValue(result.GetValueAsError());
                return;
            }
            try
            {
                item.SetValue(result.GetValueAsObject());
            }
            catch (Exception e)
            {
                // When SetValue throws, the value becomes an error naming the expression, the
                // item's declared type and the reason.
                item.SetValue(new CyErr("The value of '{0}' is not of type {1}: {2}", item.Expression, item.ExprType.Name, e.Message));
            }
        }

        private CyExprItem ErrorItem(string expr, string message)
        {
            // The item carries the error type so that callers can test ValueType.IsErrorType
            // instead of catching exceptions.
            var item = new CyExprItem(m_typeMgr.ErrorType, expr);
            item.SetValue(new CyErr(message));
            return item;
        }

        private CyExprItem Literal(CyExprType type, string text, object value)
        {
            var item = new CyExprItem(type, text);
            item.SetValue(value);
            return item;
        }
        #endregion

        /// <summary>
        /// Used only to unwind the recursive parser from any depth back to Evaluate(string, ...).
        /// </summary>
        private class CyExprException : Exception
        {
            public CyExprException(string message) : base(message)
            {
            }
        }

        /// <summary>A recursive-descent parser that computes as it parses.</summary>
        private class Parser
        {
            private readonly CyExprEval m_eval;
            private readonly string m_text;
            private readonly ICyExprContext m_ctx;
            /// <summary>
            /// The cursor is shared by all parse methods; each one leaves it just past the text it
            /// consumed.
            /// </summary>
            private int m_pos;

            public Parser(CyExprEval eval, string text, ICyExprContext ctx)
            {
                m_eval = eval;
                // A null expression parses as empty text, which ParsePrimary reports as ending too
                // early.
                m_text = text ?? string.Empty;
                m_ctx = ctx;
            }

            private CyExprTypeMgr Mgr
            {
                get { return m_eval.m_typeMgr; }
            }

            /// <summary>
            /// The whole text must be consumed; for "1 2" the first number is parsed and the
            /// leftover '2' is reported as unexpected.
            /// </summary>
            public CyExprItem ParseAll()
            {
                CyExprItem item = ParseConditional();
                SkipSpace();
                if (m_pos < m_text.Length)
                {
                    throw new CyExprException(string.Format("Unexpected '{0}' in expression '{1}'.", m_text[m_pos], m_text));
                }
                return item;
            }

            private void SkipSpace()
            {
                while (m_pos < m_text.Length && char.IsWhiteSpace(m_text[m_pos]))
                {
                    m_pos++;
                }
            }

            /// <summary>
            /// The operator must match at the cursor after spaces, as a prefix, so callers must try
            /// longer operators first; "&lt;=" is tried before "&lt;", and Peek keeps "&lt;" from
            /// taking the first half of "&lt;&lt;".
            /// </summary>
            private bool Accept(string op)
            {
                SkipSpace();
                if (string.CompareOrdinal(m_text, m_pos, op, 0, op.Length) == 0)
                {
                    m_pos += op.Length;
                    return true;
                }
                return false;
            }

            private void Expect(string op)
            {
                if (!Accept(op))
                {
                    throw new CyExprException(string.Format("'{0}' expected in expression '{1}'.", op, m_text));
                }
            }

            /// <summary>
            /// Precedence rises from here through ||, &amp;&amp;, equality, relational, shift,
            /// additive and multiplicative to unary and primary. Both branches call
            /// ParseConditional again, so a ? b : c ? d : e groups to the right.
            /// </summary>
            private CyExprItem ParseConditional()
            {
                CyExprItem cond = ParseOr();
                if (Accept("?"))
                {
                    // Both branches are parsed and computed before QMarkColon picks one, so an
                    // unknown name or function in the branch not taken still fails the whole
                    // expression.
                    CyExprItem whenTrue = ParseConditional();
                    Expect(":");
                    CyExprItem whenFalse = ParseConditional();
                    // Each operator method is called on its left item, which is then returned, so
                    // the result is left in that item.
                    cond.QMarkColon(whenTrue, whenFalse);
                }
                return cond;
            }

            private CyExprItem ParseOr()
            {
                CyExprItem left = ParseAnd();
                while (Accept("||"))
                {
                    // Operands are parsed and computed left to right; a || b || c folds into the
                    // first item step by step.
                    left.LogicalOr(ParseAnd());
                }
                return left;
            }

            private CyExprItem ParseAnd()
            {
                CyExprItem left = ParseEquality();
                while (Accept("&&"))
                {
                    left.LogicalAnd(ParseEquality());
                }
                return left;
            }

            /// <summary>
            /// Text comparison is used only when both sides are strings; "a" == 1 goes to the
            /// numeric comparison.
            /// </summary>
            private static bool IsText(CyExprItem a, CyExprItem b)
            {
                return a.ValueType.IsStringType && b.ValueType.IsStringType;
            }

            private CyExprItem ParseEquality()
            {
                CyExprItem left = ParseRelational();
                while (true)
                {
                    if (Accept("=="))
                    {
                        CyExprItem right = ParseRelational();
                        if (IsText(left, right)) left.StringEq(right); else left.NumericEq(right);
                    }
                    else if (Accept("!="))
                    {
                        CyExprItem right = ParseRelational();
                        if (IsText(left, right)) left.StringNe(right); else left.NumericNe(right);
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            private CyExprItem ParseRelational()
            {
                CyExprItem left = ParseShift();
                while (true)
                {
                    SkipSpace();
                    if (Accept("<="))
                    {
                        CyExprItem right = ParseShift();
                        if (IsText(left, right)) left.StringLe(right); else left.NumericLe(right);
                    }
                    else if (Accept(">="))
                    {
                        CyExprItem right = ParseShift();
                        if (IsText(left, right)) left.StringGe(right); else left.NumericGe(right);
                    }
                    else if (!Peek("<<") && Accept("<"))
                    {
                        CyExprItem right = ParseShift();
                        if (IsText(left, right)) left.StringLt(right); else left.NumericLt(right);
                    }
                    else if (!Peek(">>") && Accept(">"))
                    {
                        CyExprItem right = ParseShift();
                        if (IsText(left, right)) left.StringGt(right); else left.NumericGt(right);
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            private bool Peek(string op)
            {
                SkipSpace();
                return string.CompareOrdinal(m_text, m_pos, op, 0, op.Length) == 0;
            }

            private CyExprItem ParseShift()
            {
                CyExprItem left = ParseAdditive();
                while (true)
                {
                    if (Accept("<<"))
                    {
                        left.LeftShift(ParseAdditive());
                    }
                    else if (Accept(">>"))
                    {
                        left.RightShift(ParseAdditive());
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            private CyExprItem ParseAdditive()
            {
                CyExprItem left = ParseMultiplicative();
                while (true)
                {
                    if (Accept("+"))
                    {
                        CyExprItem right = ParseMultiplicative();
                        // Either side being a string makes + concatenate; since + groups to the
                        // left, 1 + 2 + "Hz" adds 1 and 2 first, then concatenates the sum with
                        // "Hz".
                        if (left.ValueType.IsStringType || right.ValueType.IsStringType) left.StringConcat(right); else left.ArithAdd(right);
                    }
                    else if (Accept("-"))
                    {
                        // Minus has no text form and is always arithmetic.
                        left.ArithSub(ParseMultiplicative());
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            private CyExprItem ParseMultiplicative()
            {
                CyExprItem left = ParseUnary();
                while (true)
                {
                    if (Accept("*"))
                    {
                        left.ArithMult(ParseUnary());
                    }
                    else if (Accept("/"))
                    {
                        left.ArithDiv(ParseUnary());
                    }
                    else if (Accept("%"))
                    {
                        left.ArithMod(ParseUnary());
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            private CyExprItem ParseUnary()
            {
                // Unary minus recurses, so "--1" negates twice; it is tried before '!', and both
                // bind tighter than any binary operator.
                if (Accept("-"))
                {
                    CyExprItem item = ParseUnary();
                    item.ArithNeg();
                    return item;
                }
                // The guard keeps "!=" out of unary position, so it falls to ParsePrimary and is
                // reported as unexpected.
                if (!Peek("!=") && Accept("!"))
                {
                    CyExprItem item = ParseUnary();
                    item.LogicalNot();
                    return item;
                }
                return ParsePrimary();
            }

            private CyExprItem ParsePrimary()
            {
                SkipSpace();
                if (m_pos >= m_text.Length)
                {
                    throw new CyExprException(string.Format("The expression '{0}' ends too early.", m_text));
                }
                char c = m_text[m_pos];
                if (Accept("("))
                {
                    CyExprItem inner = ParseConditional();
                    Expect(")");
                    return inner;
                }
                if (c == '"')
                {
                    return ParseString();
                }
                // A number may start with a digit or with a dot followed by a digit, so ".5" is
                // read as a number while a lone "." is not.
                if (char.IsDigit(c) || (c == '.' && m_pos + 1 < m_text.Length && char.IsDigit(m_text[m_pos + 1])))
                {
                    return ParseNumber();
                }
                // A parameter is named with its '$', as the contexts (the parameter links) look it up.
                string prefix = string.Empty;
                if (c == '$')
                {
                    m_pos++;
                    prefix = "$";
                }
                // Spaces after '$' are skipped, so "$ name" reads the same as "$name"; a '$' with
                // no name after it is reported as unexpected.
                SkipSpace();
                if (m_pos < m_text.Length && (char.IsLetter(m_text[m_pos]) || m_text[m_pos] == '_'))
                {
                    return ParseName(prefix);
                }
                throw new CyExprException(string.Format("Unexpected '{0}' in expression '{1}'.", c, m_text));
            }

            private CyExprItem ParseString()
            {
                var sb = new StringBuilder();
                int start = m_pos;
                m_pos++;
                while (m_pos < m_text.Length && m_text[m_pos] != '"')
                {
                    // A backslash makes the next character literal, so "a\"b" gives a"b and "\n"
                    // gives the letter n, not a newline.
                    if (m_text[m_pos] == '\\' && m_pos + 1 < m_text.Length)
                    {
                        m_pos++;
                    }
                    sb.Append(m_text[m_pos]);
                    m_pos++;
                }
                // An unterminated string fails here because the closing quote is missing.
                Expect("\"");
                // The literal's expression keeps the quotes and backslashes as written, while its
                // value is the unescaped text.
                return m_eval.Literal(Mgr.StringType, m_text.Substring(start, m_pos - start), sb.ToString());
            }

            private CyExprItem ParseNumber()
            {
                int start = m_pos;
                if (m_text[m_pos] == '0' && m_pos + 1 < m_text.Length && (m_text[m_pos + 1] == 'x' || m_text[m_pos + 1] == 'X'))
                {
                    m_pos += 2;
                    while (m_pos < m_text.Length && Uri.IsHexDigit(m_text[m_pos]))
                    {
                        m_pos++;
                    }
                    string hex = m_text.Substring(start, m_pos - start);
                    SkipSuffix();
                    // The hex digits are read as a uint and cast to int, so "0xFF" gives 255 and
                    // "0xFFFFFFFF" gives -1 when arithmetic is unchecked.
                    return m_eval.Literal(Mgr.IntType, hex, (int)Convert.ToUInt32(hex.Substring(2), 16));
                }
                bool isFloat = false;
                // 'e' counts only after the first character, and a sign right after it is taken
                // along, so "1.5e-3" is one float literal with value 0.0015. "12" has no dot or e
                // and becomes an int.
                while (m_pos < m_text.Length && (char.IsDigit(m_text[m_pos]) || m_text[m_pos] == '.' ||
                    ((m_text[m_pos] == 'e' || m_text[m_pos] == 'E') && m_pos > start)))
                {
                    if (m_text[m_pos] == '.' || m_text[m_pos] == 'e' || m_text[m_pos] == 'E')
                    {
                        isFloat = true;
                        if ((m_text[m_pos] == 'e' || m_text[m_pos] == 'E') && m_pos + 1 < m_text.Length &&
                            (m_text[m_pos + 1] == '-' || m_text[m_pos + 1] == '+'))
                        {
                            m_pos++;
                        }
                    }
                    m_pos++;
                }
                string text = m_text.Substring(start, m_pos - start);
                // Suffixes are skipped after the digits are taken, so "10u" and "10UL" both give
                // the int 10.
                SkipSuffix();
                if (isFloat)
                {
                    return m_eval.Literal(Mgr.FloatType, text, double.Parse(text, CultureInfo.InvariantCulture));
                }
                return m_eval.Literal(Mgr.IntType, text, int.Parse(text, CultureInfo.InvariantCulture));
            }

            /// <summary>Integer suffixes (u, l) say nothing more here.</summary>
            private void SkipSuffix()
            {
                while (m_pos < m_text.Length && "uUlL".IndexOf(m_text[m_pos]) >= 0)
                {
                    m_pos++;
                }
            }

            private CyExprItem ParseName(string prefix)
            {
                int start = m_pos;
                // Digits, underscores and dots may follow the first letter, so "a.b2" is looked up
                // as a single name.
                while (m_pos < m_text.Length && (char.IsLetterOrDigit(m_text[m_pos]) || m_text[m_pos] == '_' || m_text[m_pos] == '.'))
                {
                    m_pos++;
                }
                string name = m_text.Substring(start, m_pos - start);
                // A name directly followed by '(' is a function call; "f()" passes no arguments,
                // and each argument is a full conditional expression separated by commas.
                if (Accept("("))
                {
                    var args = new List<CyExprItem>();
                    if (!Accept(")"))
                    {
                        do
                        {
                            args.Add(ParseConditional());
                        }
                        while (Accept(","));
                        Expect(")");
                    }
                    // With no context every call fails as unknown; a context also signals an
                    // unknown function by returning null.
                    CyExprItem result = m_ctx == null ? null : m_ctx.CallFunction(name, Mgr, args.ToArray());
                    if (result == null)
                    {
                        throw new CyExprException(string.Format("Unknown function '{0}'.", name));
                    }
                    return result;
                }
                // The '$' is put back so that a parameter is looked up as "$name".
                return Lookup(prefix + name);
            }

            /// <summary>The value of a name: true and false, else what the context holds, evaluated in the context that holds it.</summary>
            private CyExprItem Lookup(string name)
            {
                ICyExprContext holder;
                CyExprItem item = m_eval.m_predefined.Lookup(name, Mgr, out holder);
                if (item == null && m_ctx != null)
                {
                    item = m_ctx.Lookup(name, Mgr, out holder);
                }
                if (item == null)
                {
                    throw new CyExprException(string.Format("Unknown name '{0}'.", name));
                }
                // An unevaluated item is evaluated in place in the context that holds it, or in
                // the parsing context when no holder is given, so its names resolve where it was
                // defined.
                if (!item.IsEvaluated)
                {
                    m_eval.Evaluate(item, holder ?? m_ctx);
                }
                // A copy is returned because operators leave their results in their left item;
                // without it, "x + 1" would overwrite the stored value of x. Morph keeps the
                // value's actual type, which may differ from the declared type.
                var copy = new CyExprItem(item.ExprType, item.Expression);
                if (item.ValueType.IsErrorType)
                {
                    copy.SetValue(item.GetValueAsError());
                }
                else
                {
                    copy.Morph(item.ValueType, item.GetValueAsObject());
                }
                return copy;
            }
        }
    }
}
