// $ANTLR 3.4 NCFGrammar.g 2015-02-23 14:20:32

// The variable 'variable' is assigned but its value is never used.
#pragma warning disable 168, 219
// Unreachable code detected.
#pragma warning disable 162

using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using Antlr.Runtime.Tree;

public partial class NCFGrammarParser : Parser 
{
    // $ANTLR start "nad"
    public NCFGrammarParser.nad_return nad()
    {   
        // Parses one of two shapes, either integer (T__45 integer)* or integer T__56 integer, and
        // returns a flat list of the integer subtrees with the separator tokens dropped; for
        // example INT T__45 INT T__45 HEX yields three sibling integer trees under a nil root.
        NCFGrammarParser.nad_return retval = new NCFGrammarParser.nad_return();
        // The first lookahead token is kept as the start boundary for SetTokenBoundaries and for
        // the error node built in the catch block.
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken char_literal3 = null;
        IToken string_literal5 = null;
        NCFGrammarParser.integer_return integer1 = default(NCFGrammarParser.integer_return);

        NCFGrammarParser.integer_return integer2 = default(NCFGrammarParser.integer_return);

        NCFGrammarParser.integer_return integer4 = default(NCFGrammarParser.integer_return);

        NCFGrammarParser.integer_return integer6 = default(NCFGrammarParser.integer_return);


        // These streams collect matched tokens and subtrees so the rewrite can re-emit them; the
        // token streams are filled but never read by this rule's rewrite, which only rebuilds
        // integer subtrees.
        RewriteRuleTokenStream stream_45 = new RewriteRuleTokenStream(adaptor,"token 45");
        RewriteRuleTokenStream stream_56 = new RewriteRuleTokenStream(adaptor,"token 56");
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        try 
    	{
    	    // Chooses the alternative from two tokens of lookahead, because both alternatives
    	    // begin with an integer and only the token after it tells them apart.
    	    int alt2 = 2;
    	    int LA2_0 = input.LA(1);

    	    // The range test depends on the token type constants from INT to HEX being numbered
    	    // contiguously.
    	    if ( ((LA2_0 >= INT && LA2_0 <= HEX)) )
    	    {
    	        int LA2_1 = input.LA(2);

    	        // When T__27 follows the first integer, alternative 1 is taken and its loop runs
    	        // zero times, so the rule returns a single integer and leaves T__27 for the
    	        // caller.
    	        if ( (LA2_1 == T__45 || LA2_1 == T__27) )
    	        {
    	            alt2 = 1;
    	        }
    	        else if ( (LA2_1 == T__56) )
    	        {
    	            alt2 = 2;
    	        }
    	        else 
    	        {
    	            // Any other second token cannot start either alternative; the exception is
    	            // handled by the catch block below, which reports it and returns an error
    	            // node.
    	            NoViableAltException nvae_d2s1 =
    	                new NoViableAltException("", 10, 1, input);

    	            throw nvae_d2s1;
    	        }
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d2s0 =
    	            new NoViableAltException("", 10, 0, input);

    	        throw nvae_d2s0;
    	    }
    	    switch (alt2) 
    	    {
    	        case 1 :
    	            {
    	            	// PushFollow and the decrement after integer() bracket the call, so the
    	            	// follow set is available for error recovery inside integer() and is
    	            	// popped afterwards.
    	            	PushFollow(FOLLOW_integer_in_nad1112);
    	            	integer1 = integer();
    	            	state.followingStackPointer--;

    	            	stream_integer.Add(integer1.Tree);
    	            	while (true) 
    	            	{
    	            	    // The loop continues only while the next token is T__45; anything else
    	            	    // ends the list and is left unconsumed.
    	            	    int alt1 = 2;
    	            	    int LA1_0 = input.LA(1);

    	            	    if ( (LA1_0 == T__45) )
    	            	    {
    	            	        alt1 = 1;
    	            	    }

    	            	    if ( alt1 != 1 ) break;

    	            	    char_literal3=(IToken)Match(input,T__45,FOLLOW_45_in_nad1115);  
    	            	    stream_45.Add(char_literal3);

    	            	    PushFollow(FOLLOW_integer_in_nad1117);
    	            	    integer2 = integer();
    	            	    state.followingStackPointer--;

    	            	    stream_integer.Add(integer2.Tree);
    	            	}


    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	// Each integer subtree is made the root of an empty nil node, which gives
    	            	// back the subtree itself, and is then added under the nil root_0, so the
    	            	// result is a list of siblings, not a nested tree.
    	            	root_0 = (object)adaptor.GetNilNode();
    	            	{
    	            	    // At least one integer was added above, so on this path the
    	            	    // one-or-more check passes.
    	            	    if ( !(stream_integer.HasNext()) ) {
    	            	        throw new RewriteEarlyExitException();
    	            	    }
    	            	    while ( stream_integer.HasNext() )
    	            	    {
    	            	        object root_1 = (object)adaptor.GetNilNode();
    	            	        root_1 = (object)adaptor.BecomeRoot(stream_integer.NextNode(), root_1);

    	            	        adaptor.AddChild(root_0, root_1);
    	            	    }
    	            	    // Resetting the stream lets it be iterated again, as the rewrite
    	            	    // machinery expects.
    	            	    stream_integer.Reset();
    	            	}

    	            	retval.Tree = root_0;retval.Tree = root_0;
    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// Exactly two integers are collected here; the T__56 token is matched and
    	            	// stored but left out of the rewritten tree.
    	            	PushFollow(FOLLOW_integer_in_nad1136);
    	            	integer4 = integer();
    	            	state.followingStackPointer--;

    	            	stream_integer.Add(integer4.Tree);
    	            	string_literal5=(IToken)Match(input,T__56,FOLLOW_56_in_nad1138);  
    	            	stream_56.Add(string_literal5);

    	            	PushFollow(FOLLOW_integer_in_nad1140);
    	            	integer6 = integer();
    	            	state.followingStackPointer--;

    	            	stream_integer.Add(integer6.Tree);


    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.GetNilNode();
    	            	{
    	            	    if ( !(stream_integer.HasNext()) ) {
    	            	        throw new RewriteEarlyExitException();
    	            	    }
    	            	    while ( stream_integer.HasNext() )
    	            	    {
    	            	        object root_1 = (object)adaptor.GetNilNode();
    	            	        root_1 = (object)adaptor.BecomeRoot(stream_integer.NextNode(), root_1);

    	            	        adaptor.AddChild(root_0, root_1);
    	            	    }
    	            	    stream_integer.Reset();
    	            	}

    	            	retval.Tree = root_0;retval.Tree = root_0;
    	            }
    	            break;
    	    }
    	    // LT(-1) is the last token consumed, which marks the end of the span this rule
    	    // covered.
    	    retval.Stop = input.LT(-1);

    		// RulePostProcessing collapses a nil root that has a single child into that child, so
    		// one integer comes back as a plain subtree rather than a one-element list.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        
    	catch (RecognitionException e)
    	{
    		// After reporting, Recover skips tokens to resynchronise, and the returned tree
    		// becomes an error node spanning from the start token to the last consumed token, so
    		// callers always receive a tree.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
    	}
        return retval;
    }
	// $ANTLR end "nad"
    
    // $ANTLR start "array"
    public NCFGrammarParser.array_return array()
    {   
        // Matches T__31, one or more integers separated by T__45, then T__32, and returns the
        // integers as a flat sibling list without the delimiting tokens; for example T__31 INT
        // T__45 INT T__32 gives two integer subtrees.
        NCFGrammarParser.array_return retval = new NCFGrammarParser.array_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken char_literal7 = null;
        IToken char_literal9 = null;
        IToken char_literal11 = null;
        NCFGrammarParser.integer_return integer8 = default(NCFGrammarParser.integer_return);

        NCFGrammarParser.integer_return integer10 = default(NCFGrammarParser.integer_return);


        RewriteRuleTokenStream stream_45 = new RewriteRuleTokenStream(adaptor,"token 45");
        RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
        RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        try 
    	{
            {
            	char_literal7=(IToken)Match(input,T__31,FOLLOW_31_in_array1157);  
            	stream_31.Add(char_literal7);

            	PushFollow(FOLLOW_integer_in_array1159);
            	integer8 = integer();
            	state.followingStackPointer--;

            	stream_integer.Add(integer8.Tree);
            	while (true) 
            	{
            	    // A lookahead other than T__45 ends the list, after which T__32 must follow or
            	    // Match raises a RecognitionException.
            	    int alt3 = 2;
            	    int LA3_0 = input.LA(1);

            	    if ( (LA3_0 == T__45) )
            	    {
            	        alt3 = 1;
            	    }

            	    if ( alt3 != 1 ) break;

            	    char_literal9=(IToken)Match(input,T__45,FOLLOW_45_in_array1162);  
            	    stream_45.Add(char_literal9);

            	    PushFollow(FOLLOW_integer_in_array1164);
            	    integer10 = integer();
            	    state.followingStackPointer--;

            	    stream_integer.Add(integer10.Tree);
            	}

            	// The closing token is required; if it is missing, the exception skips the rewrite
            	// and the catch block returns an error node.
            	char_literal11=(IToken)Match(input,T__32,FOLLOW_32_in_array1168);  
            	stream_32.Add(char_literal11);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// Same flattening as in nad: each integer subtree is attached directly under a nil
            	// root, so RulePostProcessing returns the lone subtree when only one integer was
            	// parsed.
            	root_0 = (object)adaptor.GetNilNode();
            	{
            	    if ( !(stream_integer.HasNext()) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_integer.HasNext() )
            	    {
            	        object root_1 = (object)adaptor.GetNilNode();
            	        root_1 = (object)adaptor.BecomeRoot(stream_integer.NextNode(), root_1);

            	        adaptor.AddChild(root_0, root_1);
            	    }
            	    stream_integer.Reset();
            	}

            	retval.Tree = root_0;retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        
    	catch (RecognitionException e)
    	{
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
    	}
        return retval;
    }
	// $ANTLR end "array"
    
    // $ANTLR start "frame_definition"
    public NCFGrammarParser.frame_definition_return frame_definition()
    {   
        // Matches T__57, then T__31, one or more single_frame entries, then T__32, and builds a
        // tree rooted at the T__57 token with each single_frame subtree as a child.
        NCFGrammarParser.frame_definition_return retval = new NCFGrammarParser.frame_definition_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken label15 = null;
        IToken char_literal12 = null;
        IToken char_literal14 = null;
        NCFGrammarParser.single_frame_return single_frame13 = default(NCFGrammarParser.single_frame_return);


        RewriteRuleTokenStream stream_57 = new RewriteRuleTokenStream(adaptor,"token 57");
        RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
        RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
        RewriteRuleSubtreeStream stream_single_frame = new RewriteRuleSubtreeStream(adaptor,"rule single_frame");
        try 
    	{
            {
            	// The T__57 token is kept in label15 because it is both passed to ValidateDupliate
            	// and used as the root of the rewritten tree.
            	label15=(IToken)Match(input,T__57,FOLLOW_57_in_frame_definition1192);  
            	stream_57.Add(label15);

            	char_literal12=(IToken)Match(input,T__31,FOLLOW_31_in_frame_definition1196);  
            	stream_31.Add(char_literal12);

            	// cnt4 counts parsed frames so an empty body can be rejected.
            	int cnt4 = 0;
            	while (true) 
            	{
            	    int alt4 = 2;
            	    int LA4_0 = input.LA(1);

            	    // Only token types T__62 through T__63 start a single_frame; this range test
            	    // also relies on those constants being contiguous.
            	    if ( (LA4_0 >= T__62 && LA4_0 <= T__63) )
            	    {
            	        alt4 = 1;
            	    }

            	    if ( alt4 == 1 )
            	    {
            	    	PushFollow(FOLLOW_single_frame_in_frame_definition1201);
            	    	single_frame13 = single_frame();
            	    	state.followingStackPointer--;

            	    	stream_single_frame.Add(single_frame13.Tree);
            	    }
            	    else
            	    {
            	        // With no frames parsed yet, the loop throws EarlyExitException instead of
            	        // breaking, enforcing at least one single_frame.
            	        if ( cnt4 >= 1 ) break;
            	        EarlyExitException eee =
            	            new EarlyExitException(12, input);
            	        throw eee;
            	    }
            	    cnt4++;
            	}

            	char_literal14=(IToken)Match(input,T__32,FOLLOW_32_in_frame_definition1206);  
            	stream_32.Add(char_literal14);

            	// ValidateDupliate runs only after the closing token has matched, so a
            	// RecognitionException earlier in the rule skips it.
            	ValidateDupliate(curnNodeName, label15);


            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.GetNilNode();
            	{
            	    {
            	    object root_1 = (object)adaptor.GetNilNode();
            	    // NextNode creates a fresh tree node from the stored T__57 token, and
            	    // BecomeRoot on an empty nil node makes that node the new root_1.
            	    root_1 = (object)adaptor.BecomeRoot(stream_57.NextNode(), root_1);

            	    if ( !(stream_single_frame.HasNext()) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_single_frame.HasNext() )
            	    {
            	        // NextTree hands over each single_frame subtree in parse order, so the
            	        // children keep the order in which the frames appeared in the input.
            	        adaptor.AddChild(root_1, stream_single_frame.NextTree());

            	    }
            	    stream_single_frame.Reset();

            	    // Only root_1 is added to root_0, so after RulePostProcessing the rule returns
            	    // the T__57-rooted tree itself, not a list.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        
    	catch (RecognitionException e)
    	{
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
    	}
        return retval;
    }
	// $ANTLR end "frame_definition"
}
