/*
 * Parses one bitrate definition from the token stream and builds its AST with ANTLR 3 rewrite
 * streams. The first lookahead token picks one of three alternatives. While matching, each
 * consumed token and each nested real_or_integer result is recorded in a rewrite stream. The
 * rewrite step then drains those streams to build BITRATETYPE and BITRATE subtrees under a nil
 * root, and RulePostProcessing finishes that root. On a RecognitionException the method reports
 * it, resynchronizes and returns an error node.
 */
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using Stack 		= Antlr.Runtime.Collections.StackList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;
public partial class NCFGrammarParser : Parser
{
	#region bitrate_definition
	public NCFGrammarParser.bitrate_definition_return bitrate_definition()
	{   
	    // Start is captured before any token is consumed, so both the normal path and the error
	    // path can mark the rule's full token span.
	    NCFGrammarParser.bitrate_definition_return retval = new NCFGrammarParser.bitrate_definition_return();
	    retval.Start = input.LT(1);

	    object root_0 = null;

	    IToken char_literal33 = null;
	    IToken char_literal34 = null;
	    IToken char_literal35 = null;
	    IToken char_literal36 = null;
	    IToken char_literal37 = null;
	    IToken string_literal38 = null;
	    IToken char_literal39 = null;
	    IToken char_literal40 = null;
	    IToken char_literal41 = null;
	    IToken char_literal42 = null;
	    IToken string_literal43 = null;
	    IToken char_literal44 = null;
	    // Each real_or_integer result stays null until its branch runs, so the subtree streams
	    // built from these later are empty for branches that were not taken; s4 is reassigned on
	    // each repetition of its loop.
	    NCFGrammarParser.real_or_integer_return s = default(NCFGrammarParser.real_or_integer_return);

	    NCFGrammarParser.real_or_integer_return s1 = default(NCFGrammarParser.real_or_integer_return);

	    NCFGrammarParser.real_or_integer_return s3 = default(NCFGrammarParser.real_or_integer_return);

	    NCFGrammarParser.real_or_integer_return s4 = default(NCFGrammarParser.real_or_integer_return);

	    NCFGrammarParser.real_or_integer_return s5 = default(NCFGrammarParser.real_or_integer_return);

	    // Each token stream collects the tokens matched for one token type, so the rewrite can
	    // reuse those tokens as tree nodes.
	    RewriteRuleTokenStream stream_43 = new RewriteRuleTokenStream(adaptor,"token 43");
	    RewriteRuleTokenStream stream_45 = new RewriteRuleTokenStream(adaptor,"token 45");
	    RewriteRuleTokenStream stream_44 = new RewriteRuleTokenStream(adaptor,"token 44");
	    RewriteRuleTokenStream stream_42 = new RewriteRuleTokenStream(adaptor,"token 42");
	    RewriteRuleTokenStream stream_41 = new RewriteRuleTokenStream(adaptor,"token 41");
	    RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
	    RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
	    RewriteRuleTokenStream stream_40 = new RewriteRuleTokenStream(adaptor,"token 40");
	    RewriteRuleSubtreeStream stream_real_or_integer = new RewriteRuleSubtreeStream(adaptor,"rule real_or_integer");
	    try 
    	{
    	    // Prediction looks at a single token: 40 selects the first alternative, 44 the second,
    	    // and 17, 18 or 19 the third, which begins directly with real_or_integer; any other
    	    // token has no viable alternative.
    	    int alt7 = 3;
    	    switch ( input.LA(1) ) 
    	    {
    	    case 40:
    	    	{
    	        alt7 = 1;
    	        }
    	        break;
    	    case 44:
    	    	{
    	        alt7 = 2;
    	        }
    	        break;
    	    case 17:
    	    case 18:
    	    case 19:
    	    	{
    	        alt7 = 3;
    	        }
    	        break;
    		// The exception carries decision 7 and state 0 and is handled by the
    		// RecognitionException catch below.
    		default:
    		    NoViableAltException nvae_d7s0 =
    		        new NoViableAltException("", 7, 0, input);

    		    throw nvae_d7s0;
    	    }

    	    switch (alt7) 
    	    {
    	        case 1 :
    	            {
    	            	char_literal33=(IToken)Match(input,40,FOLLOW_40_in_bitrate_definition647);  
    	            	stream_40.Add(char_literal33);

    	            	// First alternative: after token 40, a value is read only when the next
    	            	// token is 41, then a second value only when the next token is 43; each
    	            	// value is closed by token 42, and either part may be absent.
    	            	int alt5 = 2;
    	            	int LA5_0 = input.LA(1);

    	            	if ( (LA5_0 == 41) )
    	            	{
    	            	    alt5 = 1;
    	            	}
    	            	switch (alt5) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	char_literal34=(IToken)Match(input,41,FOLLOW_41_in_bitrate_definition650);  
    	            	        	stream_41.Add(char_literal34);

    	            	        	// PushFollow records what may follow the nested rule so
    	            	        	// recovery inside it can resynchronize; decrementing
    	            	        	// followingStackPointer pops that entry once the call returns.
    	            	        	PushFollow(FOLLOW_real_or_integer_in_bitrate_definition656);
    	            	        	s = real_or_integer();
    	            	        	state.followingStackPointer--;

    	            	        	stream_real_or_integer.Add(s.Tree);
    	            	        	char_literal35=(IToken)Match(input,42,FOLLOW_42_in_bitrate_definition658);  
    	            	        	stream_42.Add(char_literal35);

    	            	        }
    	            	        break;

    	            	}

    	            	int alt6 = 2;
    	            	int LA6_0 = input.LA(1);

    	            	if ( (LA6_0 == 43) )
    	            	{
    	            	    alt6 = 1;
    	            	}
    	            	switch (alt6) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	char_literal36=(IToken)Match(input,43,FOLLOW_43_in_bitrate_definition663);  
    	            	        	stream_43.Add(char_literal36);

    	            	        	PushFollow(FOLLOW_real_or_integer_in_bitrate_definition669);
    	            	        	s1 = real_or_integer();
    	            	        	state.followingStackPointer--;

    	            	        	stream_real_or_integer.Add(s1.Tree);
    	            	        	char_literal37=(IToken)Match(input,42,FOLLOW_42_in_bitrate_definition671);  
    	            	        	stream_42.Add(char_literal37);

    	            	        }
    	            	        break;

    	            	}
    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// Second alternative: tokens 44 and 31, one value closed by 42, then
    	            	// further values each introduced by 45 and closed by 42, and finally token
    	            	// 32.
    	            	string_literal38=(IToken)Match(input,44,FOLLOW_44_in_bitrate_definition681);  
    	            	stream_44.Add(string_literal38);

    	            	char_literal39=(IToken)Match(input,31,FOLLOW_31_in_bitrate_definition683);  
    	            	stream_31.Add(char_literal39);

    	            	PushFollow(FOLLOW_real_or_integer_in_bitrate_definition689);
    	            	s3 = real_or_integer();
    	            	state.followingStackPointer--;

    	            	stream_real_or_integer.Add(s3.Tree);
    	            	char_literal40=(IToken)Match(input,42,FOLLOW_42_in_bitrate_definition691);  
    	            	stream_42.Add(char_literal40);

    	            	// The loop stops as soon as the next token is not 45, so zero repetitions
    	            	// are allowed and token 32 must then follow directly.
    	            	while (true) 
    	            	{
    	            	    int alt8 = 2;
    	            	    int LA8_0 = input.LA(1);

    	            	    if ( (LA8_0 == 45) )
    	            	    {
    	            	        alt8 = 1;
    	            	    }

    	            	    if (alt8 != 1)
    	            	    {
    	            	        break;
    	            	    }

    	            	    char_literal41=(IToken)Match(input,45,FOLLOW_45_in_bitrate_definition694);  
    	            	    stream_45.Add(char_literal41);

    	            	    PushFollow(FOLLOW_real_or_integer_in_bitrate_definition700);
    	            	    s4 = real_or_integer();
    	            	    state.followingStackPointer--;

    	            	    stream_real_or_integer.Add(s4.Tree);
    	            	    char_literal42=(IToken)Match(input,42,FOLLOW_42_in_bitrate_definition702);  
    	            	    stream_42.Add(char_literal42);
    	            	}

    	            	string_literal43=(IToken)Match(input,32,FOLLOW_32_in_bitrate_definition706);  
    	            	stream_32.Add(string_literal43);
    	            }
    	            break;
    	        case 3 :
    	            {
    	            	// Third alternative: a bare value closed by token 42, with no leading type
    	            	// token.
    	            	PushFollow(FOLLOW_real_or_integer_in_bitrate_definition718);
    	            	s5 = real_or_integer();
    	            	state.followingStackPointer--;

    	            	stream_real_or_integer.Add(s5.Tree);
    	            	char_literal44=(IToken)Match(input,42,FOLLOW_42_in_bitrate_definition720);  
    	            	stream_42.Add(char_literal44);
    	            }
    	            break;

    	    }

    	    // AST REWRITE
    	    retval.Tree = root_0;
    	    // Each of these streams wraps at most one tree; a branch not taken leaves its variable
    	    // null, its stream empty and HasNext false, which is how the rewrite below detects
    	    // which alternative ran.
    	    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
    	    RewriteRuleSubtreeStream stream_s1 = new RewriteRuleSubtreeStream(adaptor, "rule s1", s1!=null ? s1.Tree : null);
    	    RewriteRuleSubtreeStream stream_s = new RewriteRuleSubtreeStream(adaptor, "rule s", s!=null ? s.Tree : null);
    	    RewriteRuleSubtreeStream stream_s5 = new RewriteRuleSubtreeStream(adaptor, "rule s5", s5!=null ? s5.Tree : null);
    	    RewriteRuleSubtreeStream stream_s3 = new RewriteRuleSubtreeStream(adaptor, "rule s3", s3!=null ? s3.Tree : null);
    	    RewriteRuleSubtreeStream stream_s4 = new RewriteRuleSubtreeStream(adaptor, "rule s4", s4!=null ? s4.Tree : null);

    	    // The rewrite adds sibling subtrees to a nil root; for example, tokens 44 31 X 42 45 Y
    	    // 42 32, where X and Y are real_or_integer trees, yield BITRATETYPE over token 44
    	    // followed by BITRATE over X and Y.
    	    root_0 = (object)adaptor.GetNilNode();
    	    {
    	        // stream_40 only ever holds the single token matched in the first alternative, so
    	        // this loop runs at most once and builds BITRATETYPE over that token.
    	        while ( stream_40.HasNext() )
    	        {
    	            {
    	            object root_1 = (object)adaptor.GetNilNode();
    	            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATETYPE, "BITRATETYPE"), root_1);

    	            adaptor.AddChild(root_1, stream_40.NextNode());

    	            adaptor.AddChild(root_0, root_1);
    	            }
    	            // Token 41 becomes the root of its value; for input 40 41 X 42 the result is
    	            // BITRATETYPE(40) followed by 41(X), with no 43 subtree because s1 stayed
    	            // null.
    	            if ( stream_41.HasNext() || stream_s.HasNext() )
    	            {
    	            object root_1 = (object)adaptor.GetNilNode();
    	            root_1 = (object)adaptor.BecomeRoot(stream_41.NextNode(), root_1);

    	            adaptor.AddChild(root_1, stream_s.NextTree());

    	            adaptor.AddChild(root_0, root_1);
    	            }
    	            // The cursors are reset after each optional part so that its elements are
    	            // reread from the start if the outer loop repeats.
    	            stream_41.Reset();
    	            stream_s.Reset();
    	            if ( stream_43.HasNext() || stream_s1.HasNext() )
    	            {
    	            object root_1 = (object)adaptor.GetNilNode();
    	            root_1 = (object)adaptor.BecomeRoot(stream_43.NextNode(), root_1);

    	            adaptor.AddChild(root_1, stream_s1.NextTree());

    	            adaptor.AddChild(root_0, root_1);
    	            }
    	            stream_43.Reset();
    	            stream_s1.Reset();
    	        }
    	        stream_40.Reset();

    	        // Only the second alternative fills stream_44 and stream_s3, so this loop also
    	        // runs at most once.
    	        while ( stream_s3.HasNext() || stream_44.HasNext() )
    	        {
    	            {
    	            object root_1 = (object)adaptor.GetNilNode();
    	            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATETYPE, "BITRATETYPE"), root_1);

    	            adaptor.AddChild(root_1, stream_44.NextNode());

    	            adaptor.AddChild(root_0, root_1);
    	            }
    	            {
    	            object root_1 = (object)adaptor.GetNilNode();
    	            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATE, "BITRATE"), root_1);

    	            adaptor.AddChild(root_1, stream_s3.NextTree());

    	            // Any s4 value is added after s3 under the same BITRATE node.
    	            while ( stream_s4.HasNext() )
    	            {
    	                adaptor.AddChild(root_1, stream_s4.NextTree());

    	            }
    	            stream_s4.Reset();

    	            adaptor.AddChild(root_0, root_1);
    	            }
    	        }
    	        stream_s3.Reset();
    	        stream_44.Reset();

    	        // In the third alternative there is no type token, so an imaginary NONE node is
    	        // created as the BITRATETYPE child, followed by BITRATE over the bare value.
    	        while ( stream_s5.HasNext() )
    	        {
    	            {
    	            object root_1 = (object)adaptor.GetNilNode();
    	            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATETYPE, "BITRATETYPE"), root_1);

    	            adaptor.AddChild(root_1, (object)adaptor.Create(NONE, "NONE"));

    	            adaptor.AddChild(root_0, root_1);
    	            }
    	            {
    	            object root_1 = (object)adaptor.GetNilNode();
    	            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATE, "BITRATE"), root_1);

    	            adaptor.AddChild(root_1, stream_s5.NextTree());

    	            adaptor.AddChild(root_0, root_1);
    	            }
    	        }
    	        stream_s5.Reset();

    	    }

    	    retval.Tree = root_0;retval.Tree = root_0;
            // Stop is read with LT(-1) after all matching, so it is the last token the rule
            // consumed.
            retval.Stop = input.LT(-1);

    	    	// Every branch leaves at least two children on the nil root, so RulePostProcessing
    	    	// keeps it as a list of siblings rather than collapsing it to one child;
    	    	// SetTokenBoundaries then stores the Start to Stop span on that tree.
    	    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	}
        catch (RecognitionException e)
    	{
            // ReportError emits the message, and Recover skips tokens to resynchronize the input.
            ReportError(e);
            Recover(input,e);
            // The error node spans from Start to the last consumed token, so the caller still
            // receives a tree.
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
    	}
        finally 
    	{
        }
        // The result is returned on both paths; after an error, Tree holds the error node instead
        // of a rewritten subtree.
        return retval;
    }
    #endregion

}
