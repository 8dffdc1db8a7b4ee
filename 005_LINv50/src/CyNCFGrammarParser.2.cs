/*
 * Parses a bitrate definition in one of three forms and rebuilds it as a small AST. In the first
 * form, token 44 is followed by optional parts led by token 45 and by token 47. In the second,
 * token 48 is followed by a bracketed list of numbers, opened by token 33, separated by token 49
 * and closed by token 34. The third form is a bare number. Every number may be followed by an
 * optional token 46. The method works in two phases. Recognition matches tokens and calls
 * real_or_integer, storing what it matched in rewrite streams. The rewrite phase then drains those
 * streams into a nil-rooted list of BITRATETYPE and BITRATE nodes.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Debug;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;
using Antlr.Runtime.Tree;

namespace LIN_v5_0;
public partial class CyNCFGrammarParser : Parser
{
	// $ANTLR start "bitrate_definition"
	public CyNCFGrammarParser.bitrate_definition_return bitrate_definition() // throws RecognitionException [1]
	{   
		// Holds the result: Start and Stop mark the token span, and Tree receives the rewritten
		// AST.
		CyNCFGrammarParser.bitrate_definition_return retval = new CyNCFGrammarParser.bitrate_definition_return();
		retval.Start = input.LT(1);
		// Stays null through recognition; the tree is only built in the rewrite phase below, once
		// every token has been matched.
		object root_0 = null;

		IToken string_literal439 = null;
		IToken char_literal440 = null;
		IToken char_literal441 = null;
		IToken string_literal442 = null;
		IToken char_literal443 = null;
		IToken string_literal444 = null;
		IToken char_literal445 = null;
		IToken char_literal446 = null;
		IToken string_literal447 = null;
		IToken char_literal448 = null;
		IToken string_literal449 = null;
		IToken char_literal450 = null;
		// Each number position in the grammar has its own return variable, and each stays null
		// unless its alternative actually runs. The rewrite phase tests these for null to learn
		// which form was parsed.
		CyNCFGrammarParser.real_or_integer_return s = default(CyNCFGrammarParser.real_or_integer_return);

		CyNCFGrammarParser.real_or_integer_return s1 = default(CyNCFGrammarParser.real_or_integer_return);

		CyNCFGrammarParser.real_or_integer_return s3 = default(CyNCFGrammarParser.real_or_integer_return);

		CyNCFGrammarParser.real_or_integer_return s4 = default(CyNCFGrammarParser.real_or_integer_return);

		CyNCFGrammarParser.real_or_integer_return s5 = default(CyNCFGrammarParser.real_or_integer_return);


		object string_literal439_tree=null;
		object char_literal440_tree=null;
		object char_literal441_tree=null;
		object string_literal442_tree=null;
		object char_literal443_tree=null;
		object string_literal444_tree=null;
		object char_literal445_tree=null;
		object char_literal446_tree=null;
		object string_literal447_tree=null;
		object char_literal448_tree=null;
		object string_literal449_tree=null;
		object char_literal450_tree=null;
		// Each stream collects the tokens of one token type as they are matched. The rewrite phase
		// then pulls them back out in order, so a token only appears in the tree if it was added
		// here.
		RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor,"token 33");
		RewriteRuleTokenStream stream_44 = new RewriteRuleTokenStream(adaptor,"token 44");
		RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor,"token 34");
		RewriteRuleTokenStream stream_45 = new RewriteRuleTokenStream(adaptor,"token 45");
		RewriteRuleTokenStream stream_46 = new RewriteRuleTokenStream(adaptor,"token 46");
		RewriteRuleTokenStream stream_47 = new RewriteRuleTokenStream(adaptor,"token 47");
		RewriteRuleTokenStream stream_48 = new RewriteRuleTokenStream(adaptor,"token 48");
		RewriteRuleTokenStream stream_49 = new RewriteRuleTokenStream(adaptor,"token 49");
		RewriteRuleSubtreeStream stream_real_or_integer = new RewriteRuleSubtreeStream(adaptor,"rule real_or_integer");
		try 
    	{
    	    // Chooses the alternative by looking at the next token alone, without consuming it.
    	    // Token 44 selects the first form, token 48 the second, and a token in the range
    	    // starting at INT selects the bare-number form.
    	    int alt140 = 3;
    	    int LA140_0 = input.LA(1);

    	    if ( (LA140_0 == 44) )
    	    {
    	        alt140 = 1;
    	    }
    	    else if ( (LA140_0 == 48) )
    	    {
    	        alt140 = 2;
    	    }
    	    else if ( ((LA140_0 >= INT && LA140_0 <= INT + 2)) )
    	    {
    	        alt140 = 3;
    	    }
    	    else 
    	    {
    	        // Any other lookahead token matches no alternative. The exception thrown here is a
    	        // RecognitionException, so the catch block at the end handles it like any other
    	        // mismatch.
    	        NoViableAltException nvae_d140s0 =
    	            new NoViableAltException("", 14, 0, input);

    	        throw nvae_d140s0;
    	    }
    	    switch (alt140) 
    	    {
    	        case 1 :
    	            {
    	            	// Match consumes the token if it has the expected type and returns it;
    	            	// otherwise it throws and the rest of the rule is skipped.
    	            	string_literal439 = (IToken)Match(input,44,FOLLOW_44_in_bitrate_definition727); 
    	            	stream_44.Add(string_literal439);

    	            	// Optional group led by token 45. It is entered only when that token is
    	            	// next; otherwise nothing is consumed and parsing moves on to the group
    	            	// led by token 47.
    	            	int alt136 = 2;
    	            	int LA136_0 = input.LA(1);

    	            	if ( (LA136_0 == 45) )
    	            	{
    	            	    alt136 = 1;
    	            	}
    	            	switch (alt136) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	char_literal440 = (IToken)Match(input,45,FOLLOW_45_in_bitrate_definition730); 
    	            	        	stream_45.Add(char_literal440);

    	            	        	// Pushes the follow set used for error recovery inside
    	            	        	// real_or_integer. The decrement of _fsp right after the call
    	            	        	// pops it again, and skipping that pop would leave the follow
    	            	        	// stack unbalanced for later rules.
    	            	        	PushFollow(FOLLOW_real_or_integer_in_bitrate_definition736);
    	            	        	s = real_or_integer();
    	            	        	state._fsp--;
    	            	        	stream_real_or_integer.Add(s.Tree);
    	            	        	int alt134 = 2;
    	            	        	int LA134_0 = input.LA(1);

    	            	        	// A trailing token 46 after a number is optional; it is
    	            	        	// consumed here when present, and the rewrite below never
    	            	        	// reads stream_46.
    	            	        	if ( (LA134_0 == 46) )
    	            	        	{
    	            	        	    alt134 = 1;
    	            	        	}
    	            	        	switch (alt134) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	char_literal441 = (IToken)Match(input,46,FOLLOW_46_in_bitrate_definition738); 
    	            	        	        	stream_46.Add(char_literal441);


    	            	        	        }
    	            	        	        break;

    	            	        	}


    	            	        }
    	            	        break;

    	            	}

    	            	// This group is independent of the one before it, so in the first form
    	            	// both groups, either one, or neither may appear after token 44.
    	            	int alt135 = 2;
    	            	int LA135_0 = input.LA(1);

    	            	if ( (LA135_0 == 47) )
    	            	{
    	            	    alt135 = 1;
    	            	}
    	            	switch (alt135) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	string_literal442 = (IToken)Match(input,47,FOLLOW_47_in_bitrate_definition744); 
    	            	        	stream_47.Add(string_literal442);

    	            	        	PushFollow(FOLLOW_real_or_integer_in_bitrate_definition750);
    	            	        	s1 = real_or_integer();
    	            	        	state._fsp--;
    	            	        	stream_real_or_integer.Add(s1.Tree);
    	            	        	int alt133 = 2;
    	            	        	int LA133_0 = input.LA(1);

    	            	        	if ( (LA133_0 == 46) )
    	            	        	{
    	            	        	    alt133 = 1;
    	            	        	}
    	            	        	switch (alt133) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	char_literal443 = (IToken)Match(input,46,FOLLOW_46_in_bitrate_definition752); 
    	            	        	        	stream_46.Add(char_literal443);


    	            	        	        }
    	            	        	        break;

    	            	        	}


    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// Second form: token 48 must be directly followed by token 33 and then at
    	            	// least one number, otherwise Match throws.
    	            	string_literal444 = (IToken)Match(input,48,FOLLOW_48_in_bitrate_definition763); 
    	            	stream_48.Add(string_literal444);

    	            	char_literal445 = (IToken)Match(input,33,FOLLOW_33_in_bitrate_definition765); 
    	            	stream_33.Add(char_literal445);

    	            	PushFollow(FOLLOW_real_or_integer_in_bitrate_definition771);
    	            	s3 = real_or_integer();
    	            	state._fsp--;
    	            	stream_real_or_integer.Add(s3.Tree);
    	            	int alt137 = 2;
    	            	int LA137_0 = input.LA(1);

    	            	if ( (LA137_0 == 46) )
    	            	{
    	            	    alt137 = 1;
    	            	}
    	            	switch (alt137) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	char_literal446 = (IToken)Match(input,46,FOLLOW_46_in_bitrate_definition773); 
    	            	        	stream_46.Add(char_literal446);


    	            	        }
    	            	        break;

    	            	}

    	            	// Loops zero or more times; each pass needs token 49 next and consumes one
    	            	// more number with its optional token 46. The loop stops at the first
    	            	// lookahead that is not 49.
    	            	while (true) 
    	            	{
    	            	    int alt139 = 2;
    	            	    int LA139_0 = input.LA(1);

    	            	    if ( (LA139_0 == 49) )
    	            	    {
    	            	        alt139 = 1;
    	            	    }

    	            	    if ( alt139 != 1 )
    	            	    {
    	            	        break;
    	            	    }

    	            	    string_literal447 = (IToken)Match(input,49,FOLLOW_49_in_bitrate_definition777); 
    	            	    stream_49.Add(string_literal447);

    	            	    PushFollow(FOLLOW_real_or_integer_in_bitrate_definition783);
    	            	    s4 = real_or_integer();
    	            	    state._fsp--;
    	            	    stream_real_or_integer.Add(s4.Tree);
    	            	    int alt141 = 2;
    	            	    int LA141_0 = input.LA(1);

    	            	    if ( (LA141_0 == 46) )
    	            	    {
    	            	        alt141 = 1;
    	            	    }
    	            	    switch (alt141) 
    	            	    {
    	            	        case 1 :
    	            	            {
    	            	            	char_literal448 = (IToken)Match(input,46,FOLLOW_46_in_bitrate_definition785); 
    	            	            	stream_46.Add(char_literal448);


    	            	            }
    	            	            break;

    	            	    }
    	            	}

    	            	// The list must be closed by token 34; if any other token follows the last
    	            	// number, Match throws and the catch block takes over.
    	            	string_literal449 = (IToken)Match(input,34,FOLLOW_34_in_bitrate_definition790); 
    	            	stream_34.Add(string_literal449);


    	            }
    	            break;
    	        case 3 :
    	            {
    	            	// Third form: a single number with an optional token 46 and no leading
    	            	// keyword token.
    	            	PushFollow(FOLLOW_real_or_integer_in_bitrate_definition802);
    	            	s5 = real_or_integer();
    	            	state._fsp--;
    	            	stream_real_or_integer.Add(s5.Tree);
    	            	int alt150 = 2;
    	            	int LA150_0 = input.LA(1);

    	            	if ( (LA150_0 == 46) )
    	            	{
    	            	    alt150 = 1;
    	            	}
    	            	switch (alt150) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	char_literal450 = (IToken)Match(input,46,FOLLOW_46_in_bitrate_definition804); 
    	            	        	stream_46.Add(char_literal450);


    	            	        }
    	            	        break;

    	            	}


    	            }
    	            break;

    	    }

    	    // AST REWRITE
    	    retval.Tree = root_0;
    	    // Each stream is seeded from one saved return value. For an alternative that did not
    	    // run, the value is null and the stream is empty, so its HasNext is false and the
    	    // matching rewrite block below is skipped.
    	    RewriteRuleSubtreeStream stream_s3 = new RewriteRuleSubtreeStream(adaptor, "rule s3", s3!=null ? s3.Tree : null);
    	    RewriteRuleSubtreeStream stream_s4 = new RewriteRuleSubtreeStream(adaptor, "rule s4", s4!=null ? s4.Tree : null);
    	    RewriteRuleSubtreeStream stream_s5 = new RewriteRuleSubtreeStream(adaptor, "rule s5", s5!=null ? s5.Tree : null);
    	    RewriteRuleSubtreeStream stream_s = new RewriteRuleSubtreeStream(adaptor, "rule s", s!=null ? s.Tree : null);
    	    RewriteRuleSubtreeStream stream_s1 = new RewriteRuleSubtreeStream(adaptor, "rule s1", s1!=null ? s1.Tree : null);
    	    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    // The nil root gathers sibling subtrees, so the result is a list, not one rooted node.
    	    // For example, input "44 45 n1 47 n2" yields the siblings BITRATETYPE(44), 45(n1) and
    	    // 47(n2).
    	    root_0 = (object)adaptor.Nil();
    	    // Runs only when token 44 was matched, which happens only in the first form; that
    	    // token becomes the child of an imaginary BITRATETYPE node.
    	    while ( stream_44.HasNext )
    	    {
    	        object root_1 = (object)adaptor.Nil();
    	        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATETYPE, "BITRATETYPE"), root_1);

    	        adaptor.AddChild(root_1, stream_44.NextNode());

    	        adaptor.AddChild(root_0, root_1);

    	        // The 45 subtree is built as a sibling of BITRATETYPE under root_0, not as its
    	        // child, with token 45 as root and the first number beneath it.
    	        if ( stream_s.HasNext||stream_45.HasNext )
    	        {
    	            object root_2 = (object)adaptor.Nil();
    	            root_2 = (object)adaptor.BecomeRoot(stream_45.NextNode(), root_2);

    	            adaptor.AddChild(root_2, stream_s.NextTree());

    	            adaptor.AddChild(root_0, root_2);
    	        }
    	        // Rewinds the streams so that a following pass of the outer loop starts reading
    	        // them from the beginning again.
    	        stream_s.Reset();
    	        stream_45.Reset();

    	        if ( stream_47.HasNext||stream_s1.HasNext )
    	        {
    	            object root_2 = (object)adaptor.Nil();
    	            root_2 = (object)adaptor.BecomeRoot(stream_47.NextNode(), root_2);

    	            adaptor.AddChild(root_2, stream_s1.NextTree());

    	            adaptor.AddChild(root_0, root_2);
    	        }
    	        stream_47.Reset();
    	        stream_s1.Reset();
    	    }
    	    stream_44.Reset();

    	    // Runs only for the second form: BITRATETYPE gets token 48 as its child, and a sibling
    	    // BITRATE node gets the first number plus what stream_s4 holds.
    	    while ( stream_s3.HasNext||stream_48.HasNext )
    	    {
    	        object root_1 = (object)adaptor.Nil();
    	        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATETYPE, "BITRATETYPE"), root_1);

    	        adaptor.AddChild(root_1, stream_48.NextNode());

    	        adaptor.AddChild(root_0, root_1);

    	        object root_2 = (object)adaptor.Nil();
    	        root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATE, "BITRATE"), root_2);

    	        adaptor.AddChild(root_2, stream_s3.NextTree());
    	        while ( stream_s4.HasNext )
    	        {
    	            adaptor.AddChild(root_2, stream_s4.NextTree());

    	        }
    	        stream_s4.Reset();

    	        adaptor.AddChild(root_0, root_2);
    	    }
    	    stream_s3.Reset();
    	    stream_48.Reset();

    	    // Runs only for the bare-number form. For example, input "n 46" yields
    	    // BITRATETYPE(NONE) followed by BITRATE(n).
    	    while ( stream_s5.HasNext )
    	    {
    	        object root_1 = (object)adaptor.Nil();
    	        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATETYPE, "BITRATETYPE"), root_1);

    	        // No keyword token exists in this form, so an imaginary NONE node fills the
    	        // BITRATETYPE slot.
    	        adaptor.AddChild(root_1, adaptor.Create(NONE, "NONE"));

    	        adaptor.AddChild(root_0, root_1);

    	        object root_2 = (object)adaptor.Nil();
    	        root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(BITRATE, "BITRATE"), root_2);

    	        adaptor.AddChild(root_2, stream_s5.NextTree());

    	        adaptor.AddChild(root_0, root_2);
    	    }
    	    stream_s5.Reset();

    	    retval.Tree = root_0;retval.Tree = root_0;
    	    // LT(-1) is the last token consumed, which closes the span that began at Start.
    	    retval.Stop = input.LT(-1);

    		// Hands the nil-rooted list to the adaptor for final processing. The token boundaries
    		// are then stamped on the resulting tree so it can be traced back to its source
    		// tokens.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
    	catch (RecognitionException re) 
    	{
    	    // Reports the error and lets Recover skip input to resynchronise. Tree then becomes an
    	    // error node covering the tokens from Start to the last consumed one, so callers still
    	    // receive a non-null result.
    	    ReportError(re);
    	    Recover(input, re);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
    	}
    	finally 
    	{
        }
        // Returned both on success and after recovery; callers read Tree, Start and Stop from it.
        return retval;
    }
    // $ANTLR end "bitrate_definition"
}
