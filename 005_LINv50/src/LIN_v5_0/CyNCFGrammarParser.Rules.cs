/*
 * Recursive-descent rules of the NCF parser that build an ANTLR tree while they match tokens. Each
 * rule records its start token and builds its tree either under a nil root or under its leading
 * keyword, which Keyword makes the root. Sub adds each sub-rule's tree and pushes that sub-rule's
 * follow set around the call. Done then sets the stop token, collapses the root and records the
 * token boundaries. Most punctuation, such as braces, '=', ';' and commas, is matched and dropped,
 * so mainly keywords and values reach the tree. A RecognitionException in a rule is reported,
 * recovered from and turned into an error node by Failed, so the rules return a result rather than
 * throw.
 */
using System;
using Antlr.Runtime;

namespace LIN_v5_0
{
    /// <summary>
    /// The NCF grammar rules that none of the parser's pieces holds, written from the grammar's
    /// FOLLOW sets (CyNCFGrammarParser.4.cs) and the tree CyNCFFileParser walks: a section is a
    /// tree rooted at its keyword, values are its children.
    /// </summary>
    public partial class CyNCFGrammarParser
    {
        private IToken MatchToken(int type, BitSet follow)
        {
            // Match consumes the expected token and returns it, and on a mismatch it uses follow
            // to recover or throws.
            return (IToken)Match(input, type, follow);
        }

        private object Sub(Func<IAstRuleReturnScope> rule, BitSet follow)
        {
            // The pushed set tells recovery inside the sub-rule what may come after it. The
            // decrement must come after the call, which returns normally even on error because
            // every rule catches its own RecognitionException, so the follow stack stays balanced.
            PushFollow(follow);
            IAstRuleReturnScope result = rule();
            state._fsp--;
            // Only the tree is passed up, and a sub-rule's Value is not.
            return result.Tree;
        }

        private object Keyword(int type, BitSet follow)
        {
            // BecomeRoot over an empty nil tree makes the keyword token a root with no children,
            // and later AddChild calls hang values under it.
            return adaptor.BecomeRoot(adaptor.Create(MatchToken(type, follow)), adaptor.Nil());
        }

        private object Done(ParserRuleReturnScope<IToken> retval, object root)
        {
            // LT(-1) is the last token the rule consumed.
            retval.Stop = input.LT(-1);
            // RulePostProcessing turns a nil root with one child into that child, so integer
            // returns the bare INT node. A nil root with several children stays a list, and
            // AddChild splices its children into the caller's tree.
            object tree = adaptor.RulePostProcessing(root);
            adaptor.SetTokenBoundaries(tree, retval.Start, retval.Stop);
            return tree;
        }

        private object Failed(ParserRuleReturnScope<IToken> retval, RecognitionException re)
        {
            ReportError(re);
            // Recover skips tokens until one in the follow sets, and reading LT(-1) afterwards
            // makes the error node span every skipped token.
            Recover(input, re);
            return adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }

        /// <summary>One token of the given types.</summary>
        private IToken OneOf(params int[] types)
        {
            if (Array.IndexOf(types, input.LA(1)) < 0)
                throw new MismatchedSetException(null, input);
            IToken token = input.LT(1);
            input.Consume();
            // Clearing errorRecovery, as a successful Match does, lets the next error be reported
            // rather than suppressed.
            state.errorRecovery = false;
            return token;
        }

        /// <summary>The grammar has no cyclic decisions, so there is no DFA table to build.</summary>
        private void InitializeCyclicDFAs()
        {
        }

        /// <summary>integer (',' integer)* | integer 'to' integer</summary>
        public nad_return nad()
        {
            nad_return retval = new nad_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.Nil();
                adaptor.AddChild(root, Sub(integer, FOLLOW_integer_in_nad1197));
                // The 'to' token picks the form and is kept in the tree, so readers can tell a
                // range from a list: 1 to 4 gives children 1, to, 4, while 1, 2, 3 gives 1, 2, 3
                // with the commas dropped.
                if (input.LA(1) == T__60)
                {
                    adaptor.AddChild(root, adaptor.Create(MatchToken(T__60, FOLLOW_60_in_nad1223)));
                    adaptor.AddChild(root, Sub(integer, FOLLOW_integer_in_nad1225));
                }
                else
                {
                    // With neither 'to' nor a comma, the single integer is the only child and
                    // collapses to that node.
                    while (input.LA(1) == T__49)
                    {
                        MatchToken(T__49, FOLLOW_49_in_nad1200);
                        adaptor.AddChild(root, Sub(integer, FOLLOW_integer_in_nad1202));
                    }
                }
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'{' integer (',' integer)* '}'</summary>
        public array_return array()
        {
            array_return retval = new array_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.Nil();
                // The braces are dropped, so { 1, 2 } gives the children 1 and 2 with nothing to
                // mark them as an array.
                MatchToken(T__33, FOLLOW_33_in_array1242);
                adaptor.AddChild(root, Sub(integer, FOLLOW_integer_in_array1244));
                while (input.LA(1) == T__49)
                {
                    MatchToken(T__49, FOLLOW_49_in_array1247);
                    adaptor.AddChild(root, Sub(integer, FOLLOW_integer_in_array1249));
                }
                MatchToken(T__34, FOLLOW_34_in_array1253);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'frames' '{' single_frame* '}'</summary>
        public frame_definition_return frame_definition()
        {
            frame_definition_return retval = new frame_definition_return { Start = input.LT(1) };
            try
            {
                object root = Keyword(T__61, FOLLOW_61_in_frame_definition1277);
                MatchToken(T__33, FOLLOW_33_in_frame_definition1281);
                // Only T__67 and T__68 start a single_frame here, and any other token ends the
                // loop and must be '}'. An empty { } gives the keyword node with no children.
                while (input.LA(1) == T__67 || input.LA(1) == T__68)
                    adaptor.AddChild(root, Sub(single_frame, FOLLOW_single_frame_in_frame_definition1286));
                MatchToken(T__34, FOLLOW_34_in_frame_definition1291);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'ascii_value' ';'</summary>
        public ascii_value_return ascii_value()
        {
            ascii_value_return retval = new ascii_value_return { Start = input.LT(1) };
            try
            {
                // Gives a keyword node with no children, since the ';' is dropped.
                object root = Keyword(T__77, FOLLOW_77_in_ascii_value2061);
                MatchToken(T__27, FOLLOW_27_in_ascii_value2063);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>
        /// 'status_management' '{' (response_error_def | error_response_def)?
        /// ('fault_state_signals' '=' arraystring ';')? '}'
        /// </summary>
        public status_management_return status_management()
        {
            status_management_return retval = new status_management_return { Start = input.LT(1) };
            try
            {
                object root = Keyword(T__78, FOLLOW_78_in_status_management2092);
                MatchToken(T__33, FOLLOW_33_in_status_management2097);
                // At most one of the two error definitions is taken, chosen by one token of
                // lookahead, and it must come before fault_state_signals.
                if (input.LA(1) == T__80)
                    adaptor.AddChild(root, Sub(response_error_def, FOLLOW_response_error_def_in_status_management2116));
                else if (input.LA(1) == T__81)
                    adaptor.AddChild(root, Sub(error_response_def, FOLLOW_error_response_def_in_status_management2124));
                if (input.LA(1) == T__79)
                {
                    // The signal list gets its own keyword root with the identifiers as its
                    // children, and this whole subtree is then added under status_management.
                    object faults = Keyword(T__79, FOLLOW_79_in_status_management2141);
                    MatchToken(T__29, FOLLOW_29_in_status_management2143);
                    adaptor.AddChild(faults, Sub(arraystring, FOLLOW_arraystring_in_status_management2145));
                    MatchToken(T__27, FOLLOW_27_in_status_management2147);
                    adaptor.AddChild(root, faults);
                }
                // If the parts come in another order, this match fails and Failed builds an error
                // node.
                MatchToken(T__34, FOLLOW_34_in_status_management2159);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'response_error' '=' identifier ';'</summary>
        public response_error_def_return response_error_def()
        {
            response_error_def_return retval = new response_error_def_return { Start = input.LT(1) };
            try
            {
                object root = Keyword(T__80, FOLLOW_80_in_response_error_def2197);
                MatchToken(T__29, FOLLOW_29_in_response_error_def2199);
                // The tree is the keyword with one ID child, and the '=' and ';' are dropped.
                adaptor.AddChild(root, Sub(identifier, FOLLOW_identifier_in_response_error_def2201));
                MatchToken(T__27, FOLLOW_27_in_response_error_def2203);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'error_response' '=' identifier ';' (LIN 2.0)</summary>
        public error_response_def_return error_response_def()
        {
            error_response_def_return retval = new error_response_def_return { Start = input.LT(1) };
            try
            {
                object root = Keyword(T__81, FOLLOW_81_in_error_response_def2224);
                MatchToken(T__29, FOLLOW_29_in_error_response_def2226);
                // Builds the same shape as response_error_def, and only the root keyword differs.
                adaptor.AddChild(root, Sub(identifier, FOLLOW_identifier_in_error_response_def2228));
                MatchToken(T__27, FOLLOW_27_in_error_response_def2230);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>identifier (',' identifier)*</summary>
        public arraystring_return arraystring()
        {
            arraystring_return retval = new arraystring_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.Nil();
                adaptor.AddChild(root, Sub(identifier, FOLLOW_identifier_in_arraystring2254));
                // The commas are consumed, so a, b, c gives three flat ID nodes.
                while (input.LA(1) == T__49)
                {
                    MatchToken(T__49, FOLLOW_49_in_arraystring2256);
                    adaptor.AddChild(root, Sub(identifier, FOLLOW_identifier_in_arraystring2254));
                }
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'free_text' '{' char_string '}'</summary>
        public free_text_definition_return free_text_definition()
        {
            free_text_definition_return retval = new free_text_definition_return { Start = input.LT(1) };
            try
            {
                object root = Keyword(T__82, FOLLOW_82_in_free_text_definition2306);
                MatchToken(T__33, FOLLOW_33_in_free_text_definition2310);
                // The STRING node is the only child and keeps its quotes.
                adaptor.AddChild(root, Sub(char_string, FOLLOW_char_string_in_free_text_definition2315));
                MatchToken(T__34, FOLLOW_34_in_free_text_definition2319);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>INT | HEX</summary>
        public integer_return integer()
        {
            integer_return retval = new integer_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.Nil();
                // No follow set is pushed because OneOf never recovers, so a token that is neither
                // INT nor HEX throws and goes to Failed. In NCF a negative number arrives as one
                // INT, since the lexer folds the sign into it.
                adaptor.AddChild(root, adaptor.Create(OneOf(INT, HEX)));
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>integer | FLOAT</summary>
        public real_or_integer_return real_or_integer()
        {
            real_or_integer_return retval = new real_or_integer_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.Nil();
                // FLOAT is picked by one token of lookahead, and any other token goes to integer,
                // so a mismatch is reported from inside integer.
                adaptor.AddChild(root, input.LA(1) == FLOAT ? adaptor.Create(MatchToken(FLOAT, FOLLOW_FLOAT_in_real_or_integer2368)) : Sub(integer, FOLLOW_integer_in_real_or_integer2364));
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>STRING; Value is its text, quotes included.</summary>
        public char_string_return char_string()
        {
            char_string_return retval = new char_string_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.Nil();
                IToken token = MatchToken(STRING, FOLLOW_STRING_in_char_string2382);
                adaptor.AddChild(root, adaptor.Create(token));
                // Value is set only after a successful match and stays unassigned on failure.
                retval.Value = token.Text;
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>ID; Value is its text.</summary>
        public identifier_return identifier()
        {
            identifier_return retval = new identifier_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.Nil();
                IToken token = MatchToken(ID, FOLLOW_ID_in_identifier2397);
                adaptor.AddChild(root, adaptor.Create(token));
                // The text comes straight from the lexer, so it is exactly the word as written.
                retval.Value = token.Text;
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>INT | FLOAT | STRING; Value is its text.</summary>
        public real_or_int_or_string_return real_or_int_or_string()
        {
            real_or_int_or_string_return retval = new real_or_int_or_string_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.Nil();
                // Unlike integer, this rule does not accept HEX.
                IToken token = OneOf(INT, FLOAT, STRING);
                adaptor.AddChild(root, adaptor.Create(token));
                retval.Value = token.Text;
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }
    }
}
