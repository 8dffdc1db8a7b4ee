/*
 * Recognises one diagnostic block: an opening token 46 and token 31, any number of field entries
 * each introduced by one of tokens 47, 48, 49, 51, 52, 53, 54 or 55, and a closing token 32. It
 * then rewrites the matched tokens into a tree rooted at the token 46 node. Each field entry calls
 * the nad, integer, real_or_integer or array rule for its value. Each entry's keyword token is
 * passed to ValidateDupliate together with curnNodeName, which is parser state shared with the
 * rest of the class. A local dictionary holds one pending error message for the token 47 entry and
 * one for the token 48 entry; seeing an entry removes its message, and any message left after the
 * block is appended to ErrorsList. On a RecognitionException the rule reports the error,
 * resynchronises and returns an error node instead of the rewritten tree.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using IList = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;

using Antlr.Runtime.Tree;
using ITree = Antlr.Runtime.Tree.ITree;

using LIN_v1_30;

public partial class NCFGrammarParser : Parser {

    // $ANTLR start "diagnostic_definition"
    public NCFGrammarParser.diagnostic_definition_return diagnostic_definition()
    {   
        // The return object carries Start, Stop and Tree. Start is the first lookahead token,
        // taken before anything is consumed, so the token boundaries and any error node cover the
        // whole block.
        NCFGrammarParser.diagnostic_definition_return retval = new NCFGrammarParser.diagnostic_definition_return();
        retval.Start = input.LT(1);

        // root_0 stays null until the rewrite section builds the real tree. During the parse
        // phase, tokens and subtrees go into the rewrite streams below rather than straight into a
        // tree.
        object root_0 = null;

        IToken string_literal103 = null;
        IToken char_literal104 = null;
        IToken string_literal105 = null;
        IToken char_literal106 = null;
        IToken char_literal108 = null;
        IToken string_literal109 = null;
        IToken char_literal110 = null;
        IToken char_literal112 = null;
        IToken string_literal115 = null;
        IToken char_literal116 = null;
        IToken char_literal118 = null;
        IToken char_literal120 = null;
        IToken string_literal121 = null;
        IToken char_literal122 = null;
        IToken char_literal124 = null;
        IToken char_literal126 = null;
        IToken string_literal127 = null;
        IToken char_literal128 = null;
        IToken char_literal130 = null;
        IToken char_literal132 = null;
        IToken string_literal133 = null;
        IToken char_literal134 = null;
        IToken char_literal136 = null;
        IToken char_literal138 = null;
        IToken string_literal139 = null;
        IToken char_literal143 = null;
        IToken string_literal144 = null;
        IToken char_literal145 = null;
        IToken char_literal147 = null;
        IToken char_literal150 = null;
        // v0 to v7 each hold the result of the most recent value subrule call for one field kind.
        // A later entry of the same kind overwrites the earlier result, and a field that never
        // appears leaves its variable null.
        NCFGrammarParser.nad_return v0 = null;

        NCFGrammarParser.integer_return v1 = null;

        NCFGrammarParser.real_or_integer_return v2 = null;

        NCFGrammarParser.real_or_integer_return v3 = null;

        NCFGrammarParser.real_or_integer_return v4 = null;

        NCFGrammarParser.real_or_integer_return v5 = null;

        NCFGrammarParser.array_return v6 = null;

        NCFGrammarParser.integer_return v7 = null;

        // There is one token stream for each token type this rule matches. Each matched token is
        // added to its stream so the rewrite can pull the tokens out again.
        RewriteRuleTokenStream stream_49 = new RewriteRuleTokenStream(adaptor,"token 49");
        RewriteRuleTokenStream stream_48 = new RewriteRuleTokenStream(adaptor,"token 48");
        RewriteRuleTokenStream stream_47 = new RewriteRuleTokenStream(adaptor,"token 47");
        RewriteRuleTokenStream stream_55 = new RewriteRuleTokenStream(adaptor,"token 55");
        RewriteRuleTokenStream stream_46 = new RewriteRuleTokenStream(adaptor,"token 46");
        RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor,"token 27");
        RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor,"token 29");
        RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
        RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
        RewriteRuleTokenStream stream_51 = new RewriteRuleTokenStream(adaptor,"token 51");
        RewriteRuleTokenStream stream_52 = new RewriteRuleTokenStream(adaptor,"token 52");
        RewriteRuleTokenStream stream_53 = new RewriteRuleTokenStream(adaptor,"token 53");
        RewriteRuleTokenStream stream_54 = new RewriteRuleTokenStream(adaptor,"token 54");
        RewriteRuleTokenStream stream_50 = new RewriteRuleTokenStream(adaptor,"token 50");
        // These subtree streams are keyed by subrule and receive each value tree as soon as it is
        // parsed.
        RewriteRuleSubtreeStream stream_real_or_integer = new RewriteRuleSubtreeStream(adaptor,"rule real_or_integer");
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        RewriteRuleSubtreeStream stream_nad = new RewriteRuleSubtreeStream(adaptor,"rule nad");
        RewriteRuleSubtreeStream stream_array = new RewriteRuleSubtreeStream(adaptor,"rule array");
        try
        {
        	// Pending errors are keyed 0 and 1: key 0 is cleared by a token 47 entry and key 1 by
        	// a token 48 entry. Remove on a key that is already gone does nothing, so repeating
        	// either entry does no harm to this dictionary.
        	Dictionary<int, string> fieldsErrorList = new Dictionary<int, string>();
        	fieldsErrorList.Add(0, string.Format(NCFGrammarParser.messageFormat, "NAD"));
        	fieldsErrorList.Add(1, string.Format(NCFGrammarParser.messageFormat, "diagnostic_class"));
            // The block must start with token 46 followed by token 31. Match throws a
            // RecognitionException on any other token, which skips the loop and lands in the
            // catch.
            string_literal103=(IToken)Match(input,46,FOLLOW_46_in_diagnostic_definition822);  
            stream_46.Add(string_literal103);

            char_literal104=(IToken)Match(input,31,FOLLOW_31_in_diagnostic_definition827);  
            stream_31.Add(char_literal104);

            // Field entries may come in any order and in any number, including none. Each pass
            // looks at one lookahead token to choose the entry kind.
            do 
            {
                // alt6 starts at 9, meaning no entry. Only tokens 47, 48, 49 and 51 to 55 select
                // an alternative, so token 50, token 32 or anything else leaves it at 9. For
                // example, a lookahead of 52 gives alt6 = 5.
                int alt6 = 9;
                switch ( input.LA(1) ) 
                {
                case 47:
                	{
                    alt6 = 1;
                    }
                    break;
                case 48:
                	{
                    alt6 = 2;
                    }
                    break;
                case 49:
                	{
                    alt6 = 3;
                    }
                    break;
                case 51:
                	{
                    alt6 = 4;
                    }
                    break;
                case 52:
                	{
                    alt6 = 5;
                    }
                    break;
                case 53:
                	{
                    alt6 = 6;
                    }
                    break;
                case 54:
                	{
                    alt6 = 7;
                    }
                    break;
                case 55:
                	{
                    alt6 = 8;
                    }
                    break;

                }

                // Leaving the loop passes control to the Match for token 32 below, which throws if
                // the stray token is not the closing one.
                if (alt6 == 9) break;

                switch (alt6) 
            	{
            	    case 1 :
            	        {
            	        	string_literal105=(IToken)Match(input,47,FOLLOW_47_in_diagnostic_definition838);  
            	        	stream_47.Add(string_literal105);

            	        	char_literal106=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition840);  
            	        	stream_29.Add(char_literal106);

            	        	// PushFollow records the follow set used for error recovery inside the
            	        	// subrule. Decrementing followingStackPointer after the call pops it
            	        	// again, which keeps the stack balanced.
            	        	PushFollow(FOLLOW_nad_in_diagnostic_definition846);
            	        	v0 = nad();
            	        	state.followingStackPointer--;

            	        	// The value subtree is collected for the rewrite, and v0 is kept so
            	        	// that stream_v0 can later be built from it.
            	        	stream_nad.Add(v0.Tree);
            	        	char_literal108=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition849);  
            	        	stream_27.Add(char_literal108);

            	        	 
            	        	// The keyword token goes to ValidateDupliate with curnNodeName only
            	        	// after the entry has been fully matched. An entry that throws partway
            	        	// never reaches this call.
            	        	ValidateDupliate(curnNodeName, string_literal105);
            	        	// A token 47 entry clears pending error key 0, the NAD message.
            	        	fieldsErrorList.Remove(0);
            	        	
            	        }
            	        break;
            	    case 2 :
            	        {
            	        	string_literal109=(IToken)Match(input,48,FOLLOW_48_in_diagnostic_definition862);  
            	        	stream_48.Add(string_literal109);

            	        	char_literal110=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition864);  
            	        	stream_29.Add(char_literal110);

            	        	PushFollow(FOLLOW_integer_in_diagnostic_definition870);
            	        	v1 = integer();
            	        	state.followingStackPointer--;

            	        	stream_integer.Add(v1.Tree);
            	        	char_literal112=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition872);  
            	        	stream_27.Add(char_literal112);

            	        	 
            	        	ValidateDupliate(curnNodeName, string_literal109);
            	        	// A token 48 entry clears pending error key 1, the diagnostic_class
            	        	// message.
            	        	fieldsErrorList.Remove(1);
            	        	
            	        }
            	        break;
            	    case 3 :
            	        {
            	        	string_literal115=(IToken)Match(input,49,FOLLOW_49_in_diagnostic_definition885);  
            	        	stream_49.Add(string_literal115);

            	        	char_literal116=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition887);  
            	        	stream_29.Add(char_literal116);

            	        	PushFollow(FOLLOW_real_or_integer_in_diagnostic_definition894);
            	        	v2 = real_or_integer();
            	        	state.followingStackPointer--;

            	        	stream_real_or_integer.Add(v2.Tree);
            	        	// Entries of kinds 3 to 6 need token 50 after the value and before
            	        	// token 27. These four kinds differ only in their keyword token and in
            	        	// which of v2 to v5 they fill.
            	        	char_literal118=(IToken)Match(input,50,FOLLOW_50_in_diagnostic_definition896);  
            	        	stream_50.Add(char_literal118);

            	        	char_literal120=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition898);  
            	        	stream_27.Add(char_literal120);

            	        	 
            	        	// No pending error is tied to this kind, so its absence produces no
            	        	// message.
            	        	ValidateDupliate(curnNodeName, string_literal115);
            	        	
            	        }
            	        break;
            	    case 4 :
            	        {
            	        	string_literal121=(IToken)Match(input,51,FOLLOW_51_in_diagnostic_definition911);  
            	        	stream_51.Add(string_literal121);

            	        	char_literal122=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition913);  
            	        	stream_29.Add(char_literal122);

            	        	PushFollow(FOLLOW_real_or_integer_in_diagnostic_definition919);
            	        	v3 = real_or_integer();
            	        	state.followingStackPointer--;

            	        	stream_real_or_integer.Add(v3.Tree);
            	        	char_literal124=(IToken)Match(input,50,FOLLOW_50_in_diagnostic_definition921);  
            	        	stream_50.Add(char_literal124);

            	        	char_literal126=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition923);  
            	        	stream_27.Add(char_literal126);

            	        	 
            	        	ValidateDupliate(curnNodeName, string_literal121);
            	        	
            	        }
            	        break;
            	    case 5 :
            	        {
            	        	string_literal127=(IToken)Match(input,52,FOLLOW_52_in_diagnostic_definition936);  
            	        	stream_52.Add(string_literal127);

            	        	char_literal128=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition938);  
            	        	stream_29.Add(char_literal128);

            	        	PushFollow(FOLLOW_real_or_integer_in_diagnostic_definition944);
            	        	v4 = real_or_integer();
            	        	state.followingStackPointer--;

            	        	stream_real_or_integer.Add(v4.Tree);
            	        	char_literal130=(IToken)Match(input,50,FOLLOW_50_in_diagnostic_definition946);  
            	        	stream_50.Add(char_literal130);

            	        	char_literal132=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition948);  
            	        	stream_27.Add(char_literal132);

            	        	 
            	        	ValidateDupliate(curnNodeName, string_literal127);
            	        	
            	        }
            	        break;
            	    case 6 :
            	        {
            	        	string_literal133=(IToken)Match(input,53,FOLLOW_53_in_diagnostic_definition961);  
            	        	stream_53.Add(string_literal133);

            	        	char_literal134=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition963);  
            	        	stream_29.Add(char_literal134);

            	        	PushFollow(FOLLOW_real_or_integer_in_diagnostic_definition969);
            	        	v5 = real_or_integer();
            	        	state.followingStackPointer--;

            	        	stream_real_or_integer.Add(v5.Tree);
            	        	char_literal136=(IToken)Match(input,50,FOLLOW_50_in_diagnostic_definition971);  
            	        	stream_50.Add(char_literal136);

            	        	char_literal138=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition973);  
            	        	stream_27.Add(char_literal138);

            	        	 
            	        	ValidateDupliate(curnNodeName, string_literal133);
            	        	
            	        }
            	        break;
            	    case 7 :
            	        {
            	        	// Unlike the other kinds, this entry has no token 29 between the
            	        	// keyword and the array value.
            	        	string_literal139=(IToken)Match(input,54,FOLLOW_54_in_diagnostic_definition986);  
            	        	stream_54.Add(string_literal139);

            	        	PushFollow(FOLLOW_array_in_diagnostic_definition992);
            	        	v6 = array();
            	        	state.followingStackPointer--;

            	        	stream_array.Add(v6.Tree);
            	        	char_literal143=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition994);  
            	        	stream_27.Add(char_literal143);

            	        	 
            	        	ValidateDupliate(curnNodeName, string_literal139);
            	        	
            	        }
            	        break;
            	    case 8 :
            	        {
            	        	// This entry has the same shape as the token 48 entry, but it stores
            	        	// into v7 and clears no pending error.
            	        	string_literal144=(IToken)Match(input,55,FOLLOW_55_in_diagnostic_definition1007);  
            	        	stream_55.Add(string_literal144);

            	        	char_literal145=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition1009);  
            	        	stream_29.Add(char_literal145);

            	        	PushFollow(FOLLOW_integer_in_diagnostic_definition1016);
            	        	v7 = integer();
            	        	state.followingStackPointer--;

            	        	stream_integer.Add(v7.Tree);
            	        	char_literal147=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition1018);  
            	        	stream_27.Add(char_literal147);

            	        	 
            	        	ValidateDupliate(curnNodeName, string_literal144);
            	        	
            	        }
            	        break;
                }
            } while (true);

            // The closing token 32 must come straight after the last entry.
            char_literal150=(IToken)Match(input,32,FOLLOW_32_in_diagnostic_definition1026);  
            stream_32.Add(char_literal150);

            // The opening token 46 goes through the same check as the field keywords, but only
            // after the whole block has been matched.
            ValidateDupliate(curnNodeName, string_literal103);

            retval.Tree = root_0;
            // Each of these streams wraps just the last value tree for its field, or nothing if
            // that field never appeared. The rewrite therefore pairs each keyword token with that
            // latest value.
            RewriteRuleSubtreeStream stream_v1 = new RewriteRuleSubtreeStream(adaptor, "rule v1", v1!=null ? v1.Tree : null);
            RewriteRuleSubtreeStream stream_v0 = new RewriteRuleSubtreeStream(adaptor, "rule v0", v0!=null ? v0.Tree : null);
            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            RewriteRuleSubtreeStream stream_v5 = new RewriteRuleSubtreeStream(adaptor, "rule v5", v5!=null ? v5.Tree : null);
            RewriteRuleSubtreeStream stream_v7 = new RewriteRuleSubtreeStream(adaptor, "rule v7", v7!=null ? v7.Tree : null);
            RewriteRuleSubtreeStream stream_v6 = new RewriteRuleSubtreeStream(adaptor, "rule v6", v6!=null ? v6.Tree : null);
            RewriteRuleSubtreeStream stream_v4 = new RewriteRuleSubtreeStream(adaptor, "rule v4", v4!=null ? v4.Tree : null);
            RewriteRuleSubtreeStream stream_v3 = new RewriteRuleSubtreeStream(adaptor, "rule v3", v3!=null ? v3.Tree : null);
            RewriteRuleSubtreeStream stream_v2 = new RewriteRuleSubtreeStream(adaptor, "rule v2", v2!=null ? v2.Tree : null);
            // root_0 is a nil node whose single child is root_1, the token 46 node. Each field
            // becomes a child subtree of root_1, with the keyword as its root and the value as its
            // child.
            root_0 = (object)adaptor.GetNilNode();
            {
                {
                object root_1 = (object)adaptor.GetNilNode();

                // Because the old root is a nil node, BecomeRoot makes the token 46 node itself
                // the root of root_1.
                root_1 = (object)adaptor.BecomeRoot(stream_46.NextNode(), root_1);

                // The loop runs while either the keyword stream or its value stream still has
                // elements, building one keyword-rooted subtree per pass. Example: one token 47
                // entry adds a subtree with token 47 as root and the nad tree as its child.
                while ( stream_47.HasNext() || stream_v0.HasNext() )
                {
                object root_2 = (object)adaptor.GetNilNode();

                root_2 = (object)adaptor.BecomeRoot(stream_47.NextNode(), root_2);

                adaptor.AddChild(root_2, stream_v0.NextTree());

                adaptor.AddChild(root_1, root_2);
                }
                // Each field kind's streams are reset right after its loop, before the next kind
                // is processed.
                stream_47.Reset();
                stream_v0.Reset();

                while ( stream_48.HasNext() || stream_v1.HasNext() )
                {
                object root_2 = (object)adaptor.GetNilNode();

                root_2 = (object)adaptor.BecomeRoot(stream_48.NextNode(), root_2);

                adaptor.AddChild(root_2, stream_v1.NextTree());

                adaptor.AddChild(root_1, root_2);
                }
                stream_48.Reset();
                stream_v1.Reset();

                // Field kinds are appended in the fixed order 47, 48, 49, 51, 52, 53, 54, 55. The
                // children of the token 46 node follow that order, not the order in which the
                // entries appeared in the input.
                while ( stream_v2.HasNext() || stream_49.HasNext() )
                {
                object root_2 = (object)adaptor.GetNilNode();

                root_2 = (object)adaptor.BecomeRoot(stream_49.NextNode(), root_2);

                adaptor.AddChild(root_2, stream_v2.NextTree());

                adaptor.AddChild(root_1, root_2);
                }
                stream_v2.Reset();
                stream_49.Reset();

                while ( stream_51.HasNext() || stream_v3.HasNext() )
                {
                object root_2 = (object)adaptor.GetNilNode();

                root_2 = (object)adaptor.BecomeRoot(stream_51.NextNode(), root_2);

                adaptor.AddChild(root_2, stream_v3.NextTree());

                adaptor.AddChild(root_1, root_2);
                }
                stream_51.Reset();
                stream_v3.Reset();

                while ( stream_v4.HasNext() || stream_52.HasNext() )
                {
                object root_2 = (object)adaptor.GetNilNode();

                root_2 = (object)adaptor.BecomeRoot(stream_52.NextNode(), root_2);

                adaptor.AddChild(root_2, stream_v4.NextTree());

                adaptor.AddChild(root_1, root_2);
                }
                stream_v4.Reset();
                stream_52.Reset();

                while ( stream_v5.HasNext() || stream_53.HasNext() )
                {
                object root_2 = (object)adaptor.GetNilNode();

                root_2 = (object)adaptor.BecomeRoot(stream_53.NextNode(), root_2);

                adaptor.AddChild(root_2, stream_v5.NextTree());

                adaptor.AddChild(root_1, root_2);
                }
                stream_v5.Reset();
                stream_53.Reset();

                // The array entry is rebuilt like the others: the token 54 node becomes the root
                // and the latest array tree becomes its child.
                while ( stream_v6.HasNext() || stream_54.HasNext() )
                {
                object root_2 = (object)adaptor.GetNilNode();

                root_2 = (object)adaptor.BecomeRoot(stream_54.NextNode(), root_2);

                adaptor.AddChild(root_2, stream_v6.NextTree());

                adaptor.AddChild(root_1, root_2);
                }
                stream_v6.Reset();
                stream_54.Reset();

                while ( stream_v7.HasNext() || stream_55.HasNext() )
                {
                object root_2 = (object)adaptor.GetNilNode();

                root_2 = (object)adaptor.BecomeRoot(stream_55.NextNode(), root_2);

                adaptor.AddChild(root_2, stream_v7.NextTree());

                adaptor.AddChild(root_1, root_2);
                }
                stream_v7.Reset();
                stream_55.Reset();

                // root_1, with all its field subtrees, becomes the only child of root_0.
                adaptor.AddChild(root_0, root_1);
                }

            }

            retval.Tree = root_0;retval.Tree = root_0;

            // Stop is the last consumed token, which is the closing token 32 when the parse
            // succeeds.
            retval.Stop = input.LT(-1);

            // RulePostProcessing lets the adaptor normalise the nil-rooted tree. The tree's token
            // range is then set from Start to Stop.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            // Each message still in the dictionary is reported without a line position. Example: a
            // block with a token 48 entry but no token 47 entry leaves key 0, so one error built
            // from messageFormat and "NAD" is added. This runs only after a successful parse, so
            // missing-field errors are not reported when the catch is taken.
            foreach(KeyValuePair<int, string> error in fieldsErrorList)
            	ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(error.Value.ToString()));
            
        }

        catch (RecognitionException re) 
        {
        	  // The error is reported first, then Recover consumes tokens to resynchronise the
        	  // input so parsing can go on.
        	  ReportError(re);
              Recover(input,re);
    	// The returned tree becomes an error node spanning from the block's first token to the
    	// last consumed token, replacing any partial rewrite.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        // The caller always receives retval, holding either the rewritten tree or the error node.
        return retval;
    }
    // $ANTLR end "diagnostic_definition"
}
