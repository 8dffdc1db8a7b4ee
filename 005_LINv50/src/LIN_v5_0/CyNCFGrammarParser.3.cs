/*
 * Parses one diagnostic block: a leading token of type 50, a token 33, any number of attribute
 * entries in any order, and a closing token 34. The result is an AST whose root is the leading
 * token. Each attribute keyword becomes a child subtree holding its parsed value. While parsing,
 * each matched keyword goes to ValidateDupliate with the shared curnNodeName. Messages for
 * required attributes that never appeared are added to ErrorsList only when the block parses
 * without a RecognitionException. The method relies on fields the other partial parts of
 * CyNCFGrammarParser share: input, adaptor, state, messageFormat, curnNodeName and ErrorsList.
 */
namespace  LIN_v5_0 
{
using System.Collections.Generic;
using System.Windows.Forms;
using LIN_v5_0;

using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using Antlr.Runtime.Tree;

public partial class CyNCFGrammarParser : Parser
{
    // $ANTLR start "diagnostic_definition"
    public CyNCFGrammarParser.diagnostic_definition_return diagnostic_definition()
    {   
        // retval carries the rule's result out to the caller: its first and last tokens and the
        // finished tree.
        CyNCFGrammarParser.diagnostic_definition_return retval = new CyNCFGrammarParser.diagnostic_definition_return();
        // LT(1) peeks at the first token of the rule without consuming it, so the tree's token
        // span can later start here.
        retval.Start = input.LT(1);
        
        // root_0 stays null until the rewrite step, so a failure before then leaves retval.Tree
        // unset until the catch block supplies an error node.
        object root_0 = null;

        IToken d=null;
        IToken string_literal36=null;
        IToken string_literal39=null;
        IToken string_literal45=null;
        IToken string_literal53=null;
        IToken string_literal61=null;
        IToken string_literal67=null;
        IToken string_literal73=null;
        IToken Identifier73=null;
        IToken char_literal35=null;
        IToken char_literal37=null;
        IToken char_literal38=null;
        IToken char_literal41=null;
        IToken char_literal42=null;
        IToken char_literal47=null;
        IToken char_literal49=null;
        IToken char_literal50=null;
        IToken char_literal55=null;
        IToken char_literal57=null;
        IToken char_literal58=null;
        IToken char_literal63=null;
        IToken char_literal65=null;
        IToken char_literal66=null;
        IToken char_literal69=null;
        IToken char_literal71=null;
        IToken char_literal72=null;
        IToken char_literal75=null;
        IToken char_literal74=null;
        IToken char_literal76=null;
        IToken char_literal77=null;
        // Each value sub-rule result keeps only the latest call, so if a keyword repeats, only the
        // last value's tree is held here.
        CyNCFGrammarParser.nad_return v0 = default(CyNCFGrammarParser.nad_return);

        CyNCFGrammarParser.integer_return v1 = default(CyNCFGrammarParser.integer_return);

        CyNCFGrammarParser.real_or_integer_return v2 = default(CyNCFGrammarParser.real_or_integer_return);

        CyNCFGrammarParser.real_or_integer_return v3 = default(CyNCFGrammarParser.real_or_integer_return);

        CyNCFGrammarParser.real_or_integer_return v4 = default(CyNCFGrammarParser.real_or_integer_return);

        CyNCFGrammarParser.real_or_integer_return v5 = default(CyNCFGrammarParser.real_or_integer_return);

        CyNCFGrammarParser.array_return v6 = default(CyNCFGrammarParser.array_return);

        CyNCFGrammarParser.integer_return v7 = default(CyNCFGrammarParser.integer_return);


        object d_tree=null;
        object string_literal36_tree=null;
        object string_literal39_tree=null;
        object string_literal45_tree=null;
        object string_literal53_tree=null;
        object string_literal61_tree=null;
        object string_literal67_tree=null;
        object string_literal73_tree=null;
        object Identifier73_tree=null;
        object char_literal35_tree=null;
        object char_literal37_tree=null;
        object char_literal38_tree=null;
        object char_literal41_tree=null;
        object char_literal42_tree=null;
        object char_literal47_tree=null;
        object char_literal49_tree=null;
        object char_literal50_tree=null;
        object char_literal55_tree=null;
        object char_literal57_tree=null;
        object char_literal58_tree=null;
        object char_literal63_tree=null;
        object char_literal65_tree=null;
        object char_literal66_tree=null;
        object char_literal69_tree=null;
        object char_literal71_tree=null;
        object char_literal72_tree=null;
        object char_literal75_tree=null;
        object char_literal74_tree=null;
        object char_literal76_tree=null;
        object char_literal77_tree=null;
        // These streams collect matched tokens, in the order matched, so the rewrite step can
        // replay them as tree nodes.
        RewriteRuleTokenStream stream_50 = new RewriteRuleTokenStream(adaptor,"token 50");
        RewriteRuleTokenStream stream_55 = new RewriteRuleTokenStream(adaptor,"token 55");
        RewriteRuleTokenStream stream_56 = new RewriteRuleTokenStream(adaptor,"token 56");
        RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor,"token 34");
        RewriteRuleTokenStream stream_58 = new RewriteRuleTokenStream(adaptor,"token 58");
        RewriteRuleTokenStream stream_57 = new RewriteRuleTokenStream(adaptor,"token 57");
        RewriteRuleTokenStream stream_59 = new RewriteRuleTokenStream(adaptor,"token 59");
        RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor,"token 27");
        RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor,"token 29");
        RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor,"token 33");
        RewriteRuleTokenStream stream_51 = new RewriteRuleTokenStream(adaptor,"token 51");
        RewriteRuleTokenStream stream_52 = new RewriteRuleTokenStream(adaptor,"token 52");
        RewriteRuleTokenStream stream_53 = new RewriteRuleTokenStream(adaptor,"token 53");
        RewriteRuleTokenStream stream_54 = new RewriteRuleTokenStream(adaptor,"token 54");
        // Subtree streams for the value sub-rules collect every parsed value tree, whichever
        // keyword it followed.
        RewriteRuleSubtreeStream stream_nad = new RewriteRuleSubtreeStream(adaptor,"rule nad");
        RewriteRuleSubtreeStream stream_real_or_integer = new RewriteRuleSubtreeStream(adaptor,"rule real_or_integer");
        RewriteRuleSubtreeStream stream_array = new RewriteRuleSubtreeStream(adaptor,"rule array");
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        // Messages for attributes that are still absent, keyed by attribute index
        System.Collections.Generic.Dictionary<int, string> id = new Dictionary<int, string>();
        // The dictionary starts with one entry, under index 0, for the NAD attribute.
        id.Add(0, string.Format(messageFormat, "NAD"));

        try 
    	{
            {
            	// Match consumes the next token only if it has the given type; on a mismatch the
            	// runtime either recovers in place or throws a RecognitionException that the catch
            	// block handles. The FOLLOW set argument guides that recovery.
            	d=(IToken)Match(input,50,FOLLOW_50_in_diagnostic_definition907);  
            	stream_50.Add(d);

            	// Token 33 must directly follow the leading token before any attribute may appear.
            	char_literal35=(IToken)Match(input,33,FOLLOW_33_in_diagnostic_definition912);  
            	stream_33.Add(char_literal35);

            	// The loop runs until the lookahead is not one of the attribute keywords, so zero
            	// attributes are accepted: 50, 33, 34 is a complete block.
            	bool more8 = true;
            	do 
            	{
            	    // 9 is the "no attribute" choice, kept whenever the lookahead token matches
            	    // none of the cases below.
            	    int alt8 = 9;
            	    // One token of lookahead picks the alternative. Token 54 is not a case here
            	    // because it only ever follows a value.
            	    switch ( input.LA(1) ) 
            	    {
            	    case 51:
            	    	{
            	        alt8 = 1;
            	        }
            	        break;
            	    case 52:
            	    	{
            	        alt8 = 2;
            	        }
            	        break;
            	    case 53:
            	    	{
            	        alt8 = 3;
            	        }
            	        break;
            	    case 55:
            	    	{
            	        alt8 = 4;
            	        }
            	        break;
            	    case 56:
            	    	{
            	        alt8 = 5;
            	        }
            	        break;
            	    case 57:
            	    	{
            	        alt8 = 6;
            	        }
            	        break;
            	    case 58:
            	    	{
            	        alt8 = 7;
            	        }
            	        break;
            	    case 59:
            	    	{
            	        alt8 = 8;
            	        }
            	        break;
            	    
            	    }

            	    // Each case matches one attribute entry in full and then returns to the
            	    // lookahead switch, so attributes may come in any order and may repeat.
            	    switch (alt8) 
            		{
            			case 1 :
            			    {
            			    	// Keyword 51 is followed by token 29, a nad value and the
            			    	// terminator token 27.
            			    	string_literal36=(IToken)Match(input,51,FOLLOW_51_in_diagnostic_definition923);  
            			    	stream_51.Add(string_literal36);

            			    	char_literal37=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition925);  
            			    	stream_29.Add(char_literal37);

            			    	// PushFollow records where parsing may resume if the nad sub-rule
            			    	// fails. The decrement of state._fsp after the call pops that
            			    	// entry again. Without it the follow stack would keep growing.
            			    	PushFollow(FOLLOW_nad_in_diagnostic_definition931);
            			    	v0 = nad();
            			    	state._fsp--;

            			    	stream_nad.Add(v0.Tree);

            			    	char_literal38=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition934);  
            			    	stream_27.Add(char_literal38);

            			    	// The keyword token, not its value, is passed on with
            			    	// curnNodeName.
            			    	ValidateDupliate(curnNodeName, string_literal36);
            			    	// Removing key 0 drops the NAD message, so the missing-attribute
            			    	// report after the loop skips it. Removing a key that is already
            			    	// gone does nothing, so a repeated NAD entry is harmless here.
            			    	id.Remove(0);
            			    }
            			    break;
            			case 2 :
            			    {
            			    	// Keyword 52 has the same shape as 51, but its value is parsed by
            			    	// the integer rule.
            			    	string_literal39=(IToken)Match(input,52,FOLLOW_52_in_diagnostic_definition947);  
            			    	stream_52.Add(string_literal39);

            			    	char_literal41=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition949);  
            			    	stream_29.Add(char_literal41);

            			    	PushFollow(FOLLOW_integer_in_diagnostic_definition955);
            			    	v1 = integer();
            			    	state._fsp--;

            			    	stream_integer.Add(v1.Tree);

            			    	char_literal42=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition957);  
            			    	stream_27.Add(char_literal42);

            			    	ValidateDupliate(curnNodeName, string_literal39);
            			    	id.Remove(1);
            			    }
            			    break;
            			case 3 :
            			    {
            			    	// Keywords 53, 55, 56 and 57 share one shape: token 29, a
            			    	// real_or_integer value, token 54, then 27.
            			    	string_literal45=(IToken)Match(input,53,FOLLOW_53_in_diagnostic_definition970);  
            			    	stream_53.Add(string_literal45);

            			    	char_literal47=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition972);  
            			    	stream_29.Add(char_literal47);

            			    	PushFollow(FOLLOW_real_or_integer_in_diagnostic_definition979);
            			    	v2 = real_or_integer();
            			    	state._fsp--;

            			    	stream_real_or_integer.Add(v2.Tree);

            			    	// Token 54 is required after the number in these four entries.
            			    	// Leaving it out sends the mismatch into error handling.
            			    	char_literal49=(IToken)Match(input,54,FOLLOW_54_in_diagnostic_definition981);  
            			    	stream_54.Add(char_literal49);

            			    	char_literal50=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition983);  
            			    	stream_27.Add(char_literal50);

            			    	ValidateDupliate(curnNodeName, string_literal45);
            			    }
            			    break;
            			case 4 :
            			    {
            			    	// Same shape as keyword 53. The value is added to the same
            			    	// stream_real_or_integer, but it is kept separately in v3 for the
            			    	// rewrite.
            			    	string_literal53=(IToken)Match(input,55,FOLLOW_55_in_diagnostic_definition996);  
            			    	stream_55.Add(string_literal53);

            			    	char_literal55=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition998);  
            			    	stream_29.Add(char_literal55);

            			    	PushFollow(FOLLOW_real_or_integer_in_diagnostic_definition1004);
            			    	v3 = real_or_integer();
            			    	state._fsp--;

            			    	stream_real_or_integer.Add(v3.Tree);

            			    	char_literal57=(IToken)Match(input,54,FOLLOW_54_in_diagnostic_definition1006);  
            			    	stream_54.Add(char_literal57);

            			    	char_literal58=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition1008);  
            			    	stream_27.Add(char_literal58);

            			    	ValidateDupliate(curnNodeName, string_literal53);
            			    }
            			    break;
            			case 5 :
            			    {
            			    	// Same shape as keyword 53, with the value kept in v4.
            			    	string_literal61=(IToken)Match(input,56,FOLLOW_56_in_diagnostic_definition1021);  
            			    	stream_56.Add(string_literal61);

            			    	char_literal63=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition1023);  
            			    	stream_29.Add(char_literal63);

            			    	PushFollow(FOLLOW_real_or_integer_in_diagnostic_definition1029);
            			    	v4 = real_or_integer();
            			    	state._fsp--;

            			    	stream_real_or_integer.Add(v4.Tree);

            			    	char_literal65=(IToken)Match(input,54,FOLLOW_54_in_diagnostic_definition1031);  
            			    	stream_54.Add(char_literal65);

            			    	char_literal66=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition1033);  
            			    	stream_27.Add(char_literal66);

            			    	ValidateDupliate(curnNodeName, string_literal61);
            			    }
            			    break;
            			case 6 :
            			    {
            			    	// Same shape as keyword 53, with the value kept in v5.
            			    	string_literal67=(IToken)Match(input,57,FOLLOW_57_in_diagnostic_definition1046);  
            			    	stream_57.Add(string_literal67);

            			    	char_literal69=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition1048);  
            			    	stream_29.Add(char_literal69);

            			    	PushFollow(FOLLOW_real_or_integer_in_diagnostic_definition1054);
            			    	v5 = real_or_integer();
            			    	state._fsp--;

            			    	stream_real_or_integer.Add(v5.Tree);

            			    	char_literal71=(IToken)Match(input,54,FOLLOW_54_in_diagnostic_definition1056);  
            			    	stream_54.Add(char_literal71);

            			    	char_literal72=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition1058);  
            			    	stream_27.Add(char_literal72);

            			    	ValidateDupliate(curnNodeName, string_literal67);
            			    }
            			    break;
            			case 7 :
            			    {
            			    	// Keyword 58 is followed directly by an array value, with no token
            			    	// 29 in between.
            			    	string_literal73=(IToken)Match(input,58,FOLLOW_58_in_diagnostic_definition1071);  
            			    	stream_58.Add(string_literal73);

            			    	PushFollow(FOLLOW_array_in_diagnostic_definition1077);
            			    	v6 = array();
            			    	state._fsp--;

            			    	stream_array.Add(v6.Tree);

            			    	char_literal75=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition1079);  
            			    	stream_27.Add(char_literal75);

            			    	ValidateDupliate(curnNodeName, string_literal73);
            			    }
            			    break;
            			case 8 :
            			    {
            			    	// Token 59 takes token 29 and an integer, like keyword 52, but its
            			    	// value is kept in v7.
            			    	Identifier73=(IToken)Match(input,59,FOLLOW_59_in_diagnostic_definition1092);  
            			    	stream_59.Add(Identifier73);

            			    	char_literal74=(IToken)Match(input,29,FOLLOW_29_in_diagnostic_definition1094);  
            			    	stream_29.Add(char_literal74);

            			    	PushFollow(FOLLOW_integer_in_diagnostic_definition1101);
            			    	v7 = integer();
            			    	state._fsp--;

            			    	stream_integer.Add(v7.Tree);

            			    	char_literal76=(IToken)Match(input,27,FOLLOW_27_in_diagnostic_definition1103);  
            			    	stream_27.Add(char_literal76);

            			    	ValidateDupliate(curnNodeName, Identifier73);
            			    }
            			    break;

            			// Any other lookahead ends the attribute list. The closing token must then
            			// come next.
            			default:
            			    more8 = false;
            			    break;
            	    }
            	} while (more8);

            	// The closing token 34 must follow the last attribute. Any other token here is a
            	// recognition error.
            	char_literal77=(IToken)Match(input,34,FOLLOW_34_in_diagnostic_definition1111);  
            	stream_34.Add(char_literal77);

            	// The leading token is passed on last, after all the attribute keywords.
            	ValidateDupliate(curnNodeName, d);



            	// AST REWRITE
            	// elements:          v6, v7, v3, v0, v4, v1, v5, v2, retval
            	// token labels:      
            	// rule labels:       retval, v1, v2, v4, v3, v7, v6, v0, v5
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	// Each labelled value is wrapped in its own single-element stream; a null label,
            	// meaning that keyword never appeared, gives an empty stream.
            	RewriteRuleSubtreeStream stream_v6 = new RewriteRuleSubtreeStream(adaptor, "rule v6", v6!=null ? v6.Tree : null);
            	RewriteRuleSubtreeStream stream_v7 = new RewriteRuleSubtreeStream(adaptor, "rule v7", v7!=null ? v7.Tree : null);
            	RewriteRuleSubtreeStream stream_v3 = new RewriteRuleSubtreeStream(adaptor, "rule v3", v3!=null ? v3.Tree : null);
            	RewriteRuleSubtreeStream stream_v0 = new RewriteRuleSubtreeStream(adaptor, "rule v0", v0!=null ? v0.Tree : null);
            	RewriteRuleSubtreeStream stream_v4 = new RewriteRuleSubtreeStream(adaptor, "rule v4", v4!=null ? v4.Tree : null);
            	RewriteRuleSubtreeStream stream_v1 = new RewriteRuleSubtreeStream(adaptor, "rule v1", v1!=null ? v1.Tree : null);
            	RewriteRuleSubtreeStream stream_v5 = new RewriteRuleSubtreeStream(adaptor, "rule v5", v5!=null ? v5.Tree : null);
            	RewriteRuleSubtreeStream stream_v2 = new RewriteRuleSubtreeStream(adaptor, "rule v2", v2!=null ? v2.Tree : null);
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// The rewrite builds a new tree, so the trees gathered above are only used through
            	// these streams.
            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The leading token 50 becomes the root that every attribute subtree hangs
            	    // under.
            	    root_1 = (object)adaptor.BecomeRoot(stream_50.NextNode(), root_1);

            	    // Each loop pairs the keyword tokens of one kind with that kind's value
            	    // stream. A kind that never appeared has both streams empty, so its loop body
            	    // never runs.
            	    while ( stream_51.HasNext||stream_v0.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_51.NextNode(), root_2);

            	        // Each keyword node receives its value tree as its only child, giving one
            	        // subtree per occurrence.
            	        adaptor.AddChild(root_2, stream_v0.NextTree());

            	        adaptor.AddChild(root_1, root_2);

            	        }

            	    }
            	    // Resetting the streams after each loop rewinds them in case they are read
            	    // again.
            	    stream_51.Reset();
            	    stream_v0.Reset();

            	    // Children are added in a fixed order of keyword kind, not source order. An
            	    // input with 58 then 51 yields the 51 subtree first, then the 58 subtree.
            	    while ( stream_52.HasNext||stream_v1.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_52.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v1.NextTree());

            	        adaptor.AddChild(root_1, root_2);

            	        }

            	    }
            	    stream_52.Reset();
            	    stream_v1.Reset();

            	    // Keyword 53 subtrees come after all 51 and 52 subtrees, whatever their place
            	    // in the input.
            	    while ( stream_53.HasNext||stream_v2.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_53.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v2.NextTree());

            	        adaptor.AddChild(root_1, root_2);

            	        }

            	    }
            	    stream_53.Reset();
            	    stream_v2.Reset();

            	    // The loops for 55 and 57 test the value stream first, but each builds the
            	    // same keyword-over-value shape.
            	    while ( stream_v3.HasNext||stream_55.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_55.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v3.NextTree());

            	        adaptor.AddChild(root_1, root_2);

            	        }

            	    }
            	    stream_v3.Reset();
            	    stream_55.Reset();

            	    while ( stream_56.HasNext||stream_v4.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_56.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v4.NextTree());

            	        adaptor.AddChild(root_1, root_2);

            	        }

            	    }
            	    stream_56.Reset();
            	    stream_v4.Reset();

            	    while ( stream_v5.HasNext||stream_57.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_57.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v5.NextTree());

            	        adaptor.AddChild(root_1, root_2);

            	        }

            	    }
            	    stream_v5.Reset();
            	    stream_57.Reset();

            	    // Keyword 58 subtrees carry the array value as their child.
            	    while ( stream_58.HasNext||stream_v6.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_58.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v6.NextTree());

            	        adaptor.AddChild(root_1, root_2);

            	        }

            	    }
            	    stream_58.Reset();
            	    stream_v6.Reset();

            	    // Token 59 subtrees come last among the attribute children.
            	    while ( stream_v7.HasNext||stream_59.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_59.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v7.NextTree());

            	        adaptor.AddChild(root_1, root_2);

            	        }

            	    }
            	    stream_v7.Reset();
            	    stream_59.Reset();
            	    // root_0 is a nil node, so its single child root_1 becomes the rule's real
            	    // root after post-processing.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Tree = root_0;
            }

            // LT(-1) is the last token consumed, the closing 34 on a normal path, so Start and
            // Stop bound the whole block.
            retval.Stop = input.LT(-1);

            	// Post-processing lets the nil root collapse to its single child before the token
            	// span is attached.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	// Any message left in id names a required attribute that was never seen. Each is
            	// wrapped by CyCreateLINFileError.WithOutLinePosition and appended to ErrorsList.
            	// This runs only after a successful parse.
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);foreach (var item in id)
    { ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(item.Value.ToString()));
    }
    }
    
        catch (RecognitionException re) 
    	{
    		// The error is reported first, then Recover skips input tokens so that parsing can
    		// continue after this rule.
    		ReportError(re);
    		Recover(input,re);
    		// An error node spanning from the rule's first token to the last one consumed is
    		// returned, so the caller still gets a tree. Missing-attribute messages are not added
    		// on this path.
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        // retval is returned on both paths, holding either the rewritten tree or the error node.
        return retval;
    }
}
}
