/*
 * Recursive-descent rules of NCFGrammarParser that read an encoding block and a status-management
 * block from the token stream and build trees through the shared adaptor. encode matches a name,
 * token 31, one or more value entries chosen by a lookahead token from 69 to 72, and a closing
 * token 32; each entry is handed to logical_value, physical_range, bcd_value or ascii_value.
 * status_management matches token 73, token 31, any mix of token-74 and token-75 entries (the
 * latter read by arraystring), and token 32. It then rewrites the result into a tree rooted at the
 * token-73 node and records a "response_error" message in ErrorsList when the block parses without
 * a token-74 entry. Each rule records its start and stop tokens and shares the parser's input,
 * adaptor and follow stack. On a RecognitionException, each rule reports it, recovers and returns
 * an error node instead of throwing.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using LIN_v1_30;

public partial class NCFGrammarParser : Parser
{
	// $ANTLR start "encode"
	public NCFGrammarParser.encode_return encode()
	{   
	    // The return scope carries Start, Stop and Tree back to the caller; encode fills them on
	    // both the normal path and the RecognitionException path, so the caller gets a result
	    // object either way.
	    NCFGrammarParser.encode_return retval = new NCFGrammarParser.encode_return();
	    // LT(1) is read before anything is consumed, so Start is the rule's first token; together
	    // with Stop, set later from LT(-1), it bounds the tokens the tree covers.
	    retval.Start = input.LT(1);

	    object root_0 = null;

	    Antlr.Runtime.IToken char_literal7441 = null;
	    Antlr.Runtime.IToken char_literal7447 = null;
	    NCFGrammarParser.encoding_name_return encoding_name7442 = default(NCFGrammarParser.encoding_name_return);

	    NCFGrammarParser.logical_value_return logical_value7445 = default(NCFGrammarParser.logical_value_return);

	    NCFGrammarParser.physical_range_return physical_range7446 = default(NCFGrammarParser.physical_range_return);

	    NCFGrammarParser.bcd_value_return bcd_value7448 = default(NCFGrammarParser.bcd_value_return);

	    NCFGrammarParser.ascii_value_return ascii_value7449 = default(NCFGrammarParser.ascii_value_return);


	    object char_literal7441_tree=null;
	    object char_literal7447_tree=null;

	    try 
	    {
	    	{
	    		// The nil root acts as a flat list: matched tokens and subrule trees are appended
	    		// to it in input order, and RulePostProcessing decides the final shape.
	    		root_0 = (object)adaptor.GetNilNode();

	    		// PushFollow pushes this call site's follow set for recovery inside encoding_name,
	    		// and the decrement of followingStackPointer right after the call pops it; each
	    		// such pair must stay together or later recovery works from the wrong set.
	    		PushFollow(FOLLOW_encoding_name_in_encode1808);
	    		encoding_name7442 = encoding_name();
	    		state.followingStackPointer--;

	    		adaptor.AddChild(root_0, encoding_name7442.Tree);
	    		// Token 31 must follow the name; a mismatch that Match cannot recover from raises
	    		// a RecognitionException handled by the catch below.
	    		char_literal7441=(Antlr.Runtime.IToken)this.Match(input,31,FOLLOW_31_in_encode1813); 
	    			char_literal7441_tree = (object)adaptor.Create(char_literal7441);
	    			adaptor.AddChild(root_0, char_literal7441_tree);

	    		// cnt163 counts passes so that at least one value entry can be required; clearing
	    		// more163 is the only way out of the do-while.
	    		int cnt163 = 0;
	    		bool more163 = true;
	    		do 
	    		{
	    			// alt163 starts at 5, which no case label uses, so any lookahead outside 69 to
	    			// 72 falls into the default branch.
	    			int alt163 = 5;
	    			// One token of lookahead is enough because each of 69, 70, 71 and 72 starts
	    			// exactly one value rule; that rule matches the token itself, so nothing is
	    			// consumed here.
	    			switch ( input.LA(1) ) 
	    			{
	    			case 69:
	    				{
	    				alt163 = 1;
	    				}
	    				break;
	    			case 70:
	    				{
	    				alt163 = 2;
	    				}
	    				break;
	    			case 71:
	    				{
	    				alt163 = 3;
	    				}
	    				break;
	    			case 72:
	    				{
	    				alt163 = 4;
	    				}
	    				break;

	    			}

	    			switch (alt163) 
	    			{
	    			case 1 :
	    				{
	    					PushFollow(FOLLOW_logical_value_in_encode1818);
	    					logical_value7445 = logical_value();
	    					state.followingStackPointer--;

	    					adaptor.AddChild(root_0, logical_value7445.Tree);

	    				}
	    				break;
	    			case 2 :
	    				{
	    					PushFollow(FOLLOW_physical_range_in_encode1822);
	    					physical_range7446 = physical_range();
	    					state.followingStackPointer--;

	    					adaptor.AddChild(root_0, physical_range7446.Tree);

	    				}
	    				break;
	    			case 3 :
	    				{
	    					PushFollow(FOLLOW_bcd_value_in_encode1826);
	    					bcd_value7448 = bcd_value();
	    					state.followingStackPointer--;

	    					adaptor.AddChild(root_0, bcd_value7448.Tree);

	    				}
	    				break;
	    			case 4 :
	    				{
	    					PushFollow(FOLLOW_ascii_value_in_encode1830);
	    					ascii_value7449 = ascii_value();
	    					state.followingStackPointer--;

	    					adaptor.AddChild(root_0, ascii_value7449.Tree);

	    				}
	    				break;

	    			// Reached when the next token is not 69 to 72. After at least one entry this
	    			// ends the loop normally; with none, for example token 32 directly after token
	    			// 31, an EarlyExitException for decision 163 is thrown and lands in the catch.
	    			default:
	    				if (cnt163 >= 1)
	    				{
	    					more163 = false;
	    					break;
	    				}
	    					EarlyExitException eee163 =
	    						new EarlyExitException(163, input);
	    					throw eee163;
	    			}
	    			// The increment also runs on the exiting pass; with two entries cnt163 ends at
	    			// 3, and the value is not read again.
	    			cnt163++;
	    		} while (more163);

	    		// Token 32 closes the block and must be the first token after the last value
	    		// entry.
	    		char_literal7447=(Antlr.Runtime.IToken)this.Match(input,32,FOLLOW_32_in_encode1835); 
	    			char_literal7447_tree = (object)adaptor.Create(char_literal7447);
	    			adaptor.AddChild(root_0, char_literal7447_tree);


	    		}

	        // LT(-1) is the last consumed token, which is the token-32 match on success.
	        retval.Stop = input.LT(-1);

	    		// RulePostProcessing turns the nil-rooted list into the returned tree, and
	    		// SetTokenBoundaries stamps the Start to Stop token span onto it.
	    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	    	}
	    catch (RecognitionException re) 
	    {
	        // ReportError reports the exception, Recover consumes input so parsing can resume, and
	        // an error node spanning Start to the last consumed token replaces the partial tree;
	        // nothing is rethrown, so callers see failure only in the tree.
	        ReportError(re);
	        Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

	    }
	    finally 
	    {
	    }
	    return retval;
	}


	// $ANTLR start "encoding_name"
	public NCFGrammarParser.encoding_name_return encoding_name()
	{   
	    // encoding_name is a single identifier: its tree is the identifier's tree, and its Value
	    // is passed through.
	    NCFGrammarParser.encoding_name_return retval = new NCFGrammarParser.encoding_name_return();
	    retval.Start = input.LT(1);

	    object root_0 = null;

	    NCFGrammarParser.identifier_return identifier7450 = default(NCFGrammarParser.identifier_return);



	    try 
	    {
	    	{
	    		root_0 = (object)adaptor.GetNilNode();

	    		PushFollow(FOLLOW_identifier_in_encoding_name1853);
	    		identifier7450 = identifier();
	    		state.followingStackPointer--;

	    		adaptor.AddChild(root_0, identifier7450.Tree);
	    		// The null-conditional yields null if identifier returned no result; otherwise
	    		// Value is whatever identifier set. encode uses only the tree of this rule, not
	    		// its Value.
	    		retval.Value =  identifier7450?.Value;

	    		}

	        retval.Stop = input.LT(-1);

	    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	    	}
	    catch (RecognitionException re) 
	    {
	        ReportError(re);
	        Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

	    }
	    finally 
	    {
	    }
	    return retval;
	}


	// $ANTLR start "logical_value"
	public NCFGrammarParser.logical_value_return logical_value()
	{   
	    // logical_value matches token 69, token 45, an integer, an optional token 45 plus
	    // char_string, and a closing token 27, keeping every matched token in a flat tree.
	    NCFGrammarParser.logical_value_return retval = new NCFGrammarParser.logical_value_return();
	    retval.Start = input.LT(1);

	    object root_0 = null;

	    Antlr.Runtime.IToken string_literal7451 = null;
	    Antlr.Runtime.IToken char_literal7452 = null;
	    Antlr.Runtime.IToken char_literal7455 = null;
	    Antlr.Runtime.IToken char_literal7457 = null;
	    NCFGrammarParser.integer_return integer7453 = default(NCFGrammarParser.integer_return);

	    NCFGrammarParser.char_string_return char_string7456 = default(NCFGrammarParser.char_string_return);


	    object string_literal7451_tree=null;
	    object char_literal7452_tree=null;
	    object char_literal7455_tree=null;
	    object char_literal7457_tree=null;

	    try 
	    {
	    	{
	    		root_0 = (object)adaptor.GetNilNode();

	    		string_literal7451=(Antlr.Runtime.IToken)this.Match(input,69,FOLLOW_69_in_logical_value1865); 
	    			string_literal7451_tree = (object)adaptor.Create(string_literal7451);
	    			adaptor.AddChild(root_0, string_literal7451_tree);

	    		char_literal7452=(Antlr.Runtime.IToken)this.Match(input,45,FOLLOW_45_in_logical_value1867); 
	    			char_literal7452_tree = (object)adaptor.Create(char_literal7452);
	    			adaptor.AddChild(root_0, char_literal7452_tree);

	    		PushFollow(FOLLOW_integer_in_logical_value1869);
	    		integer7453 = integer();
	    		state.followingStackPointer--;

	    		adaptor.AddChild(root_0, integer7453.Tree);
	    		// alt164 defaults to 2, which has no case, meaning the optional part is skipped.
	    		int alt164 = 2;
	    		int LA164_0 = input.LA(1);

	    		// Only a token 45 right after the integer selects the optional char_string part:
	    		// 69 45 integer 27 skips it, while 69 45 integer 45 char_string 27 takes it. Any
	    		// other token goes straight to the token-27 match.
	    		if ( (LA164_0 == 45) )
	    		{
	    			alt164 = 1;
	    		}
	    		switch (alt164) 
	    		{
	    		    case 1 :
	    		        {
	    		        	char_literal7455=(Antlr.Runtime.IToken)this.Match(input,45,FOLLOW_45_in_logical_value1872); 
	    		        		char_literal7455_tree = (object)adaptor.Create(char_literal7455);
	    		        		adaptor.AddChild(root_0, char_literal7455_tree);

	    		        	PushFollow(FOLLOW_char_string_in_logical_value1874);
	    		        	char_string7456 = char_string();
	    		        	state.followingStackPointer--;

	    		        	adaptor.AddChild(root_0, char_string7456.Tree);

	    		        }
	    		        break;

	    		}

	    		// The closing token 27 is required whether or not the optional part was present.
	    		char_literal7457=(Antlr.Runtime.IToken)this.Match(input,27,FOLLOW_27_in_logical_value1878); 
	    			char_literal7457_tree = (object)adaptor.Create(char_literal7457);
	    			adaptor.AddChild(root_0, char_literal7457_tree);


	    		}

	        retval.Stop = input.LT(-1);

	    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	    	}
	    catch (RecognitionException re) 
	    {
	        ReportError(re);
	        Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

	    }
	    finally 
	    {
	    }
	    return retval;
	}


	// $ANTLR start "physical_range"
	public NCFGrammarParser.physical_range_return physical_range()
	{   
	    // physical_range reads a fixed sequence: token 70, then two integers and two
	    // real_or_integer values, each preceded by token 45. These are followed by an optional
	    // token 45 plus char_string and a closing token 27. The four numbers are told apart only
	    // by position, and nothing here checks their values.
	    NCFGrammarParser.physical_range_return retval = new NCFGrammarParser.physical_range_return();
	    retval.Start = input.LT(1);

	    object root_0 = null;

	    Antlr.Runtime.IToken string_literal7458 = null;
	    Antlr.Runtime.IToken char_literal7459 = null;
	    Antlr.Runtime.IToken char_literal7461 = null;
	    Antlr.Runtime.IToken char_literal7463 = null;
	    Antlr.Runtime.IToken char_literal7465 = null;
	    Antlr.Runtime.IToken char_literal7467 = null;
	    Antlr.Runtime.IToken char_literal7469 = null;
	    NCFGrammarParser.integer_return integer7460 = default(NCFGrammarParser.integer_return);

	    NCFGrammarParser.integer_return integer7462 = default(NCFGrammarParser.integer_return);

	    NCFGrammarParser.real_or_integer_return real_or_integer7464 = default(NCFGrammarParser.real_or_integer_return);

	    NCFGrammarParser.real_or_integer_return real_or_integer7466 = default(NCFGrammarParser.real_or_integer_return);

	    NCFGrammarParser.char_string_return char_string7468 = default(NCFGrammarParser.char_string_return);


	    object string_literal7458_tree=null;
	    object char_literal7459_tree=null;
	    object char_literal7461_tree=null;
	    object char_literal7463_tree=null;
	    object char_literal7465_tree=null;
	    object char_literal7467_tree=null;
	    object char_literal7469_tree=null;

	    try 
	    {
	    	{
	    		root_0 = (object)adaptor.GetNilNode();

	    		string_literal7458=(Antlr.Runtime.IToken)this.Match(input,70,FOLLOW_70_in_physical_range1889); 
	    			string_literal7458_tree = (object)adaptor.Create(string_literal7458);
	    			adaptor.AddChild(root_0, string_literal7458_tree);

	    		char_literal7459=(Antlr.Runtime.IToken)this.Match(input,45,FOLLOW_45_in_physical_range1891); 
	    			char_literal7459_tree = (object)adaptor.Create(char_literal7459);
	    			adaptor.AddChild(root_0, char_literal7459_tree);

	    		PushFollow(FOLLOW_integer_in_physical_range1893);
	    		integer7460 = integer();
	    		state.followingStackPointer--;

	    		adaptor.AddChild(root_0, integer7460.Tree);
	    		char_literal7461=(Antlr.Runtime.IToken)this.Match(input,45,FOLLOW_45_in_physical_range1895); 
	    			char_literal7461_tree = (object)adaptor.Create(char_literal7461);
	    			adaptor.AddChild(root_0, char_literal7461_tree);

	    		PushFollow(FOLLOW_integer_in_physical_range1897);
	    		integer7462 = integer();
	    		state.followingStackPointer--;

	    		adaptor.AddChild(root_0, integer7462.Tree);
	    		char_literal7463=(Antlr.Runtime.IToken)this.Match(input,45,FOLLOW_45_in_physical_range1899); 
	    			char_literal7463_tree = (object)adaptor.Create(char_literal7463);
	    			adaptor.AddChild(root_0, char_literal7463_tree);

	    		PushFollow(FOLLOW_real_or_integer_in_physical_range1901);
	    		real_or_integer7464 = real_or_integer();
	    		state.followingStackPointer--;

	    		adaptor.AddChild(root_0, real_or_integer7464.Tree);
	    		char_literal7465=(Antlr.Runtime.IToken)this.Match(input,45,FOLLOW_45_in_physical_range1903); 
	    			char_literal7465_tree = (object)adaptor.Create(char_literal7465);
	    			adaptor.AddChild(root_0, char_literal7465_tree);

	    		PushFollow(FOLLOW_real_or_integer_in_physical_range1905);
	    		real_or_integer7466 = real_or_integer();
	    		state.followingStackPointer--;

	    		adaptor.AddChild(root_0, real_or_integer7466.Tree);
	    		int alt165 = 2;
	    		int LA165_0 = input.LA(1);

	    		// As in logical_value, a token 45 after the fourth number is what selects the
	    		// optional char_string; without it, token 27 must come next.
	    		if ( (LA165_0 == 45) )
	    		{
	    			alt165 = 1;
	    		}
	    		switch (alt165) 
	    		{
	    		    case 1 :
	    		        {
	    		        	char_literal7467=(Antlr.Runtime.IToken)this.Match(input,45,FOLLOW_45_in_physical_range1908); 
	    		        		char_literal7467_tree = (object)adaptor.Create(char_literal7467);
	    		        		adaptor.AddChild(root_0, char_literal7467_tree);

	    		        	PushFollow(FOLLOW_char_string_in_physical_range1910);
	    		        	char_string7468 = char_string();
	    		        	state.followingStackPointer--;

	    		        	adaptor.AddChild(root_0, char_string7468.Tree);

	    		        }
	    		        break;

	    		}

	    		char_literal7469=(Antlr.Runtime.IToken)this.Match(input,27,FOLLOW_27_in_physical_range1914); 
	    			char_literal7469_tree = (object)adaptor.Create(char_literal7469);
	    			adaptor.AddChild(root_0, char_literal7469_tree);


	    		}

	        retval.Stop = input.LT(-1);

	    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	    	}
	    catch (RecognitionException re) 
	    {
	        ReportError(re);
	        Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

	    }
	    finally 
	    {
	    }
	    return retval;
	}


	// $ANTLR start "bcd_value"
	public NCFGrammarParser.bcd_value_return bcd_value()
	{   
	    // bcd_value is just token 71 followed by token 27, with no operands; encode reaches it
	    // when its lookahead is 71.
	    NCFGrammarParser.bcd_value_return retval = new NCFGrammarParser.bcd_value_return();
	    retval.Start = input.LT(1);

	    object root_0 = null;

	    Antlr.Runtime.IToken string_literal7470 = null;
	    Antlr.Runtime.IToken char_literal7471 = null;

	    object string_literal7470_tree=null;
	    object char_literal7471_tree=null;

	    try 
	    {
	    	{
	    		root_0 = (object)adaptor.GetNilNode();

	    		string_literal7470=(Antlr.Runtime.IToken)this.Match(input,71,FOLLOW_71_in_bcd_value1925); 
	    			string_literal7470_tree = (object)adaptor.Create(string_literal7470);
	    			adaptor.AddChild(root_0, string_literal7470_tree);

	    		char_literal7471=(Antlr.Runtime.IToken)this.Match(input,27,FOLLOW_27_in_bcd_value1927); 
	    			char_literal7471_tree = (object)adaptor.Create(char_literal7471);
	    			adaptor.AddChild(root_0, char_literal7471_tree);


	    		}

	        retval.Stop = input.LT(-1);

	    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	    	}
	    catch (RecognitionException re) 
	    {
	        ReportError(re);
	        Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

	    }
	    finally 
	    {
	    }
	    return retval;
	}


	// $ANTLR start "ascii_value"
	public NCFGrammarParser.ascii_value_return ascii_value()
	{   
	    // ascii_value has the same two-token shape as bcd_value, with token 72 in place of 71.
	    NCFGrammarParser.ascii_value_return retval = new NCFGrammarParser.ascii_value_return();
	    retval.Start = input.LT(1);

	    object root_0 = null;

	    Antlr.Runtime.IToken string_literal7472 = null;
	    Antlr.Runtime.IToken char_literal7473 = null;

	    object string_literal7472_tree=null;
	    object char_literal7473_tree=null;

	    try 
	    {
	    	{
	    		root_0 = (object)adaptor.GetNilNode();

	    		string_literal7472=(Antlr.Runtime.IToken)this.Match(input,72,FOLLOW_72_in_ascii_value1936); 
	    			string_literal7472_tree = (object)adaptor.Create(string_literal7472);
	    			adaptor.AddChild(root_0, string_literal7472_tree);

	    		char_literal7473=(Antlr.Runtime.IToken)this.Match(input,27,FOLLOW_27_in_ascii_value1938); 
	    			char_literal7473_tree = (object)adaptor.Create(char_literal7473);
	    			adaptor.AddChild(root_0, char_literal7473_tree);


	    		}

	        retval.Stop = input.LT(-1);

	    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	    	}
	    catch (RecognitionException re) 
	    {
	        ReportError(re);
	        Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

	    }
	    finally 
	    {
	    }
	    return retval;
	}


	// $ANTLR start "status_management"
	public NCFGrammarParser.status_management_return status_management()
	{   
	    // status_management builds its tree by rewrite. Matched tokens and subtrees are first
	    // collected in rewrite streams and assembled only after the closing token, so root_0 stays
	    // null throughout matching.
	    NCFGrammarParser.status_management_return retval = new NCFGrammarParser.status_management_return();
	    retval.Start = input.LT(1);

	    object root_0 = null;

	    Antlr.Runtime.IToken string_literal7474 = null;
	    Antlr.Runtime.IToken char_literal7475 = null;
	    Antlr.Runtime.IToken string_literal7476 = null;
	    Antlr.Runtime.IToken char_literal7477 = null;
	    Antlr.Runtime.IToken char_literal7479 = null;
	    Antlr.Runtime.IToken string_literal7480 = null;
	    Antlr.Runtime.IToken char_literal7481 = null;
	    Antlr.Runtime.IToken char_literal7483 = null;
	    Antlr.Runtime.IToken char_literal7484 = null;
	    NCFGrammarParser.identifier_return identifier7478 = default(NCFGrammarParser.identifier_return);

	    NCFGrammarParser.arraystring_return arraystring7482 = default(NCFGrammarParser.arraystring_return);


	    object string_literal7474_tree=null;
	    object char_literal7475_tree=null;
	    object string_literal7476_tree=null;
	    object char_literal7477_tree=null;
	    object char_literal7479_tree=null;
	    object string_literal7480_tree=null;
	    object char_literal7481_tree=null;
	    object char_literal7483_tree=null;
	    object char_literal7484_tree=null;
	    // Each rewrite stream gathers the elements of one token type or subrule in input order.
	    // Tokens 27, 29, 31 and 32 are collected but never read by the rewrite, so they do not
	    // appear in the result tree.
	    RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
	    RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
	    RewriteRuleTokenStream stream_73 = new RewriteRuleTokenStream(adaptor,"token 73");
	    RewriteRuleTokenStream stream_74 = new RewriteRuleTokenStream(adaptor,"token 74");
	    RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor,"token 27");
	    RewriteRuleTokenStream stream_75 = new RewriteRuleTokenStream(adaptor,"token 75");
	    RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor,"token 29");
	    RewriteRuleSubtreeStream stream_identifier = new RewriteRuleSubtreeStream(adaptor,"rule identifier");
	    RewriteRuleSubtreeStream stream_arraystring = new RewriteRuleSubtreeStream(adaptor,"rule arraystring");

	    	// Key 0 holds a message built from messageFormat with "response_error". A token-74
	    	// entry removes it, and whatever remains after a parse without exception is added to
	    	// ErrorsList at the end.
	    	var CommentDictionary = new Dictionary<int, string>{
	    	{
	    		0,
	    		string.Format(messageFormat, "response_error")
	    	}};

	    	
	    try 
	    {
	    	{
	    		string_literal7474=(Antlr.Runtime.IToken)this.Match(input,73,FOLLOW_73_in_status_management1967);  
	    			stream_73.Add(string_literal7474);

	    		char_literal7475=(Antlr.Runtime.IToken)this.Match(input,31,FOLLOW_31_in_status_management1972);  
	    			stream_31.Add(char_literal7475);

	    		// Unlike encode's loop there is no counter: zero entries are accepted, and both
	    		// entry kinds may appear in any order and any number of times.
	    		bool more166 = true;
	    		do 
	    		{
	    			int alt166 = 3;
	    			int LA166_0 = input.LA(1);

	    			// One token of lookahead picks the entry kind, 74 for an identifier entry and
	    			// 75 for an arraystring entry. For any other token alt166 stays 3, and the
	    			// default case ends the loop.
	    			if ( (LA166_0 == 74) )
	    			{
	    				alt166 = 1;
	    			}
	    			else if ( (LA166_0 == 75) )
	    			{
	    				alt166 = 2;
	    			}


	    			switch (alt166) 
	    			{
	    			case 1 :
	    				{
	    					string_literal7476=(Antlr.Runtime.IToken)this.Match(input,74,FOLLOW_74_in_status_management1983);  
	    						stream_74.Add(string_literal7476);

	    					char_literal7477=(Antlr.Runtime.IToken)this.Match(input,29,FOLLOW_29_in_status_management1985);  
	    						stream_29.Add(char_literal7477);

	    					PushFollow(FOLLOW_identifier_in_status_management1987);
	    					identifier7478 = identifier();
	    					state.followingStackPointer--;

	    					stream_identifier.Add(identifier7478.Tree);
	    					char_literal7479=(Antlr.Runtime.IToken)this.Match(input,27,FOLLOW_27_in_status_management1989);  
	    						stream_27.Add(char_literal7479);

	    				   // The check runs only after the whole entry, through token 27, has
	    				   // matched. Removing key 0 when it is already gone has no effect, so
	    				   // several token-74 entries cause no failure here.
	    				   ValidateDupliate(curnNodeName, string_literal7476); CommentDictionary.Remove(0); 
	    				}
	    				break;
	    			case 2 :
	    				{
	    					string_literal7480=(Antlr.Runtime.IToken)this.Match(input,75,FOLLOW_75_in_status_management2002);  
	    						stream_75.Add(string_literal7480);

	    					char_literal7481=(Antlr.Runtime.IToken)this.Match(input,29,FOLLOW_29_in_status_management2004);  
	    						stream_29.Add(char_literal7481);

	    					PushFollow(FOLLOW_arraystring_in_status_management2006);
	    					arraystring7482 = arraystring();
	    					state.followingStackPointer--;

	    					stream_arraystring.Add(arraystring7482.Tree);
	    					char_literal7483=(Antlr.Runtime.IToken)this.Match(input,27,FOLLOW_27_in_status_management2008);  
	    						stream_27.Add(char_literal7483);

	    				   // Token-75 entries leave CommentDictionary untouched, so they do not
	    				   // clear the response_error message.
	    				   ValidateDupliate(curnNodeName, string_literal7480);
	    				}
	    				break;

	    			default:
	    				more166 = false;
	    				break;
	    			}
	    		} while (more166);

	    		// Any token other than 74 or 75 ends the loop, and this Match then requires it to
	    		// be token 32.
	    		char_literal7484=(Antlr.Runtime.IToken)this.Match(input,32,FOLLOW_32_in_status_management2016);  
	    			stream_32.Add(char_literal7484);

	    	   // ValidateDupliate is also called for the block's own token 73, after the closing
	    	   // token and with the same curnNodeName used for the entries.
	    	   ValidateDupliate(curnNodeName, string_literal7474);
	    		{
	    				((Antlr.Runtime.RuleReturnScope)retval).Tree = root_0;
	    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? ((Antlr.Runtime.RuleReturnScope)retval).Tree : null);

	    			// The tree is rebuilt from a fresh nil root, using only what the rewrite
	    			// streams collected.
	    			root_0 = (object)adaptor.GetNilNode();
	    			{
	    			object root_1 = (object)adaptor.GetNilNode();
	    			// BecomeRoot makes the node from stream_73 the parent; the rule matches token
	    			// 73 exactly once, so the stream holds one token.
	    			root_1 = (object)adaptor.BecomeRoot(stream_73.NextNode(), root_1);

	    			// Each pass pairs the next token-74 node with the next identifier tree; case 1
	    			// fills both streams together, so their counts match. All token-74 entries
	    			// come out before any token-75 entries, whatever the input order: input
	    			// entries 75, 74, 75 yield children 74, 75, 75.
	    			while ( stream_74.HasNext()||stream_identifier.HasNext() )
	    			{
	    				{
	    				object root_2 = (object)adaptor.GetNilNode();
	    				root_2 = (object)adaptor.BecomeRoot(stream_74.NextNode(), root_2);

	    				adaptor.AddChild(root_2, stream_identifier.NextTree());

	    				adaptor.AddChild(root_1, root_2);
	    				}

	    			}
	    			stream_74.Reset();
	    			stream_identifier.Reset();

	    			// Same pairing for token-75 entries, each node getting its arraystring tree as
	    			// the child.
	    			while ( stream_75.HasNext()||stream_arraystring.HasNext() )
	    			{
	    				{
	    				object root_2 = (object)adaptor.GetNilNode();
	    				root_2 = (object)adaptor.BecomeRoot(stream_75.NextNode(), root_2);

	    				adaptor.AddChild(root_2, stream_arraystring.NextTree());

	    				adaptor.AddChild(root_1, root_2);
	    				}

	    			}
	    			stream_75.Reset();
	    			stream_arraystring.Reset();

	    			// The result is the token-73 node with one child per entry, or the lone
	    			// token-73 node when the block had no entries.
	    			adaptor.AddChild(root_0, root_1);
	    			}

	    			((Antlr.Runtime.RuleReturnScope)retval).Tree = root_0;
	    		}

	    		((Antlr.Runtime.RuleReturnScope)retval).Tree = root_0;

	    		}

	        retval.Stop = input.LT(-1);

	    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	    	// This is reached only when no RecognitionException occurred, so a block that failed
	    	// to parse does not also report response_error. Each remaining message is added as an
	    	// error without a line position.
	    	foreach(var Value in CommentDictionary){ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(Value.Value.ToString()));}
	    	}
	    catch (RecognitionException re) 
	    {
	        ReportError(re);
	        Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

	    }
	    finally 
	    {
	    }
	    return retval;
	}


	// $ANTLR start "arraystring"
	public NCFGrammarParser.arraystring_return arraystring()
	{   
	    // arraystring reads one or more identifiers, each optionally followed by token 45s, and
	    // returns the identifiers as a flat list with the 45s dropped.
	    NCFGrammarParser.arraystring_return retval = new NCFGrammarParser.arraystring_return();
	    retval.Start = input.LT(1);

	    object root_0 = null;

	    Antlr.Runtime.IToken COMMA8487 = null;
	    NCFGrammarParser.identifier_return identifier7485 = default(NCFGrammarParser.identifier_return);


	    object COMMA8487_tree=null;
	    RewriteRuleTokenStream stream_45 = new RewriteRuleTokenStream(adaptor,"token 45");
	    RewriteRuleSubtreeStream stream_identifier = new RewriteRuleSubtreeStream(adaptor,"rule identifier");
	    try 
	    {
	    	{
	    		// cnt167 requires at least one identifier, and more167 controls the exit.
	    		int cnt167 = 0;
	    		bool more167 = true;
	    		do 
	    		{
	    			int alt167 = 2;
	    			int LA167_0 = input.LA(1);

	    			// Only the token type ID starts another identifier; any other token, such as
	    			// the token 27 that closes a status_management entry, ends the list.
	    			if ( (LA167_0 == ID) )
	    			{
	    				alt167 = 1;
	    			}


	    			switch (alt167) 
	    			{
	    			case 1 :
	    				{
	    					PushFollow(FOLLOW_identifier_in_arraystring2053);
	    					identifier7485 = identifier();
	    					state.followingStackPointer--;

	    					stream_identifier.Add(identifier7485.Tree);
	    					// The inner loop consumes zero or more token 45s, so separators are
	    					// optional and may repeat. An identifier, two 45s and another
	    					// identifier give two identifiers, and so do two identifiers with
	    					// nothing between them.
	    					bool more168 = true;
	    					do 
	    					{
	    						int alt168 = 2;
	    						int LA168_0 = input.LA(1);

	    						if ( (LA168_0 == 45) )
	    						{
	    							alt168 = 1;
	    						}


	    						switch (alt168) 
	    						{
	    						case 1 :
	    							{
	    								COMMA8487=(Antlr.Runtime.IToken)this.Match(input,45,FOLLOW_45_in_arraystring2055);  
	    									stream_45.Add(COMMA8487);


	    							}
	    							break;

	    						default:
	    							more168 = false;
	    							break;
	    						}
	    					} while (more168);


	    				}
	    				break;

	    			// When no identifier is present at all, for example token 27 right after token
	    			// 29 in status_management, an EarlyExitException for decision 167 is thrown.
	    			// The catch handles it and returns an error node.
	    			default:
	    				if (cnt167 >= 1)
	    				{
	    					more167 = false;
	    					break;
	    				}
	    					EarlyExitException eee167 =
	    						new EarlyExitException(167, input);
	    					throw eee167;
	    			}
	    			cnt167++;
	    		} while (more167);



	    		retval.Tree = root_0;
	    		RewriteRuleSubtreeStream stream_retval =
	    			new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? (object)retval.Tree : null);

	    		// A new nil root collects the result; root_0 was never assigned during matching,
	    		// so only the identifiers gathered in stream_identifier reach the output.
	    		root_0 = (object)adaptor.GetNilNode();
	    		{
	    			while ( stream_identifier.HasNext() )
	    			{
	    			object root_1 = (object)adaptor.GetNilNode();
	    			// NextNode takes each identifier result as a single node rather than its whole
	    			// subtree, and each becomes a direct child of root_0.
	    			root_1 = (object)adaptor.BecomeRoot(stream_identifier.NextNode(), root_1);

	    			adaptor.AddChild(root_0, root_1);
	    			}
	    			stream_identifier.Reset();

	    		}

	    		((Antlr.Runtime.RuleReturnScope)retval).Tree = root_0;

	    	}

	        retval.Stop = input.LT(-1);

	    		// With several identifiers the nil root is kept as a list; with exactly one,
	    		// RulePostProcessing returns that node itself.
	    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
	    	}
	    catch (RecognitionException re) 
	    {
	        ReportError(re);
	        Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

	    }
	    finally 
	    {
	    }
	    return retval;
	}
}
