/*
 * Parses a "[general]" section. It matches the header token and '{', then keeps choosing one of
 * seven "keyword = value ;" entries by the next token's type until it meets a token outside 36–42,
 * and finally matches '}'. Every entry except wakeup_time goes to ValidateDupliate with
 * curnNodeName, and each of the five required entries strikes its message from a local dictionary
 * whose leftover messages go to ErrorsList once the block parses. The LIN_protocol_version entry
 * also sets the shared isLIN13 flag. The tree is rebuilt with '[general]' as root and one
 * keyword-headed child per entry, and a RecognitionException is reported, recovered from and
 * turned into an error node.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System;

using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace LIN_v5_0 {

#region Parser

public partial class CyNCFGrammarParser : Parser {

    
    // $ANTLR start "general_definition"
    // D:\\work\\grammar\\NCFGrammar.g:113:1: general_definition : '[general]' '{' ( 'LIN_protocol_version' '=' real_or_int_or_string ';' | 'supplier' '=' integer ';' | 'function' '=' integer ';' | 'variant' '=' integer ';' | 'bitrate' '=' bitrate_definition ';' | 'return_to_sleep_supported' '=' char_string ';' | 'wakeup_time' '=' real_or_integer 'ms' ';' )+ '}'
    public CyNCFGrammarParser.general_definition_return general_definition() // throws RecognitionException [1]
    {   
        // retval carries the start and stop tokens and the final tree, and it is returned on both
        // the success path and the error path.
        CyNCFGrammarParser.general_definition_return retval = new CyNCFGrammarParser.general_definition_return();
        // The first lookahead token is recorded before anything is consumed, so both
        // SetTokenBoundaries and ErrorNode can span the rule starting at its header token.
        retval.Start = input.LT(1);

        // root_0 stays null until the rewrite replaces it with a nil list, so the early assignment
        // to retval.Tree stores null.
        object root_0 = null;

        IToken string_literal12 = null;
        IToken char_literal13 = null;
        IToken string_literal14 = null;
        IToken char_literal15 = null;
        IToken char_literal17 = null;
        IToken string_literal18 = null;
        IToken char_literal19 = null;
        IToken char_literal21 = null;
        IToken string_literal22 = null;
        IToken char_literal23 = null;
        IToken char_literal25 = null;
        IToken string_literal26 = null;
        IToken char_literal27 = null;
        IToken char_literal29 = null;
        IToken string_literal30 = null;
        IToken char_literal31 = null;
        IToken char_literal33 = null;
        IToken string_literal34 = null;
        IToken char_literal35 = null;
        IToken string_literal36 = null;
        IToken char_literal37 = null;
        IToken char_literal39 = null;
        IToken string_literal40 = null;
        IToken char_literal41 = null;
        IToken char_literal43 = null;
        IToken string_literal43 = null;
        IToken char_literal44 = null;
        IToken string_literal44 = null;
        IToken char_literal45 = null;
        IToken char_literal47 = null;
        IToken string_literal48 = null;
        IToken char_literal49 = null;
        IToken char_literal51 = null;
        IToken string_literal52 = null;
        IToken string_literal53 = null;
        IToken char_literal54 = null;
        IToken char_literal58 = null;
        // Each subrule result starts as default (null) and holds only the most recent value of its
        // kind, so when an entry appears twice only the last value reaches the rewrite; when it
        // never appears, the rewrite streams built from it are empty.
        CyNCFGrammarParser.real_or_int_or_string_return real_or_int_or_string16 = default(CyNCFGrammarParser.real_or_int_or_string_return);

        CyNCFGrammarParser.integer_return integer20 = default(CyNCFGrammarParser.integer_return);

        CyNCFGrammarParser.integer_return integer24 = default(CyNCFGrammarParser.integer_return);

        CyNCFGrammarParser.integer_return integer28 = default(CyNCFGrammarParser.integer_return);

        CyNCFGrammarParser.bitrate_definition_return bitrate_definition32 = default(CyNCFGrammarParser.bitrate_definition_return);

        CyNCFGrammarParser.char_string_return char_string38 = default(CyNCFGrammarParser.char_string_return);

        CyNCFGrammarParser.real_or_integer_return real_or_integer42 = default(CyNCFGrammarParser.real_or_integer_return);

        object string_literal12_tree = null;
        object char_literal13_tree = null;
        object string_literal14_tree = null;
        object char_literal15_tree = null;
        object char_literal17_tree = null;
        object string_literal18_tree = null;
        object char_literal19_tree = null;
        object char_literal21_tree = null;
        object string_literal22_tree = null;
        object char_literal23_tree = null;
        object char_literal25_tree = null;
        object string_literal26_tree = null;
        object char_literal27_tree = null;
        object char_literal29_tree = null;
        object string_literal30_tree = null;
        object char_literal31_tree = null;
        object char_literal33_tree = null;
        object string_literal34_tree = null;
        object char_literal35_tree = null;
        object string_literal36_tree = null;
        object char_literal37_tree = null;
        object char_literal39_tree = null;
        object string_literal40_tree = null;
        object char_literal41_tree = null;
        object char_literal43_tree = null;
        object string_literal44_tree = null;
        object char_literal45_tree = null;
        object char_literal47_tree = null;
        object string_literal48_tree = null;
        object char_literal49_tree = null;
        object char_literal51_tree = null;
        object string_literal52_tree = null;
        object string_literal53_tree = null;
        object char_literal54_tree = null;
        object char_literal58_tree = null;
        // Each token stream collects, in input order, every token of one type (the number in the
        // name) matched in this rule, for use when the tree is rebuilt: 27 is ';', 29 '=', 33 '{',
        // 34 '}', 35 '[general]', and 36–43 are the entry keywords and 'ms'.
        RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor,"token 33");
        RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor,"token 34");
        RewriteRuleTokenStream stream_35 = new RewriteRuleTokenStream(adaptor,"token 35");
        RewriteRuleTokenStream stream_36 = new RewriteRuleTokenStream(adaptor,"token 36");
        RewriteRuleTokenStream stream_37 = new RewriteRuleTokenStream(adaptor,"token 37");
        RewriteRuleTokenStream stream_38 = new RewriteRuleTokenStream(adaptor,"token 38");
        RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor,"token 27");
        RewriteRuleTokenStream stream_39 = new RewriteRuleTokenStream(adaptor,"token 39");
        RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor,"token 29");
        RewriteRuleTokenStream stream_40 = new RewriteRuleTokenStream(adaptor,"token 40");
        RewriteRuleTokenStream stream_41 = new RewriteRuleTokenStream(adaptor,"token 41");
        RewriteRuleTokenStream stream_42 = new RewriteRuleTokenStream(adaptor,"token 42");
        RewriteRuleTokenStream stream_43 = new RewriteRuleTokenStream(adaptor,"token 43");
        // These subtree streams collect the trees returned by the value subrules in the order they
        // were parsed.
        RewriteRuleSubtreeStream stream_real_or_integer = new RewriteRuleSubtreeStream(adaptor,"rule real_or_integer");
        RewriteRuleSubtreeStream stream_char_string = new RewriteRuleSubtreeStream(adaptor,"rule char_string");
        RewriteRuleSubtreeStream stream_real_or_int_or_string = new RewriteRuleSubtreeStream(adaptor,"rule real_or_int_or_string");
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        RewriteRuleSubtreeStream stream_bitrate_definition = new RewriteRuleSubtreeStream(adaptor,"rule bitrate_definition");

         
            // Keys 0–4 stand for LIN_protocol_version, supplier, function, variant and bitrate,
            // and each value is messageFormat filled with the field name. Parsing an entry removes
            // its key, so whatever remains after the closing brace names a missing required field.
            // For example, a block without bitrate leaves key 4 and gives one error built from
            // "bitrate".
            Dictionary<int, string> requiredFieldsErrors = new Dictionary<int, string>();
            requiredFieldsErrors.Add(0, string.Format(messageFormat, "LIN_protocol_version"));
            requiredFieldsErrors.Add(1, string.Format(messageFormat, "supplier"));
            requiredFieldsErrors.Add(2, string.Format(messageFormat, "function"));
            requiredFieldsErrors.Add(3, string.Format(messageFormat, "variant"));
            requiredFieldsErrors.Add(4, string.Format(messageFormat, "bitrate")); 

        // Any RecognitionException raised while matching goes to the catch, which skips the
        // missing-field report below.
        try 
    	    {
            // D:\\work\\grammar\\NCFGrammar.g:114:5: '[general]' '{' ( 'LIN_protocol_version' '=' real_or_int_or_string ';' | 'supplier' '=' integer ';' | 'function' '=' integer ';' | 'variant' '=' integer ';' | 'bitrate' '=' bitrate_definition ';' | 'return_to_sleep_supported' '=' char_string ';' | 'wakeup_time' '=' real_or_integer 'ms' ';' )+ '}'
            {
            	// Match consumes the next token only if its type is 35 ('[general]'); otherwise
            	// ANTLR's mismatch handling runs, which can end in the catch. The token is kept
            	// both for the rewrite and for the final duplicate check.
            	string_literal12=(IToken)Match(input,35,FOLLOW_35_in_general_definition485);  
            	stream_35.Add(string_literal12);

            	// The opening brace (33) must follow the header directly.
            	char_literal13=(IToken)Match(input,33,FOLLOW_33_in_general_definition490);  
            	stream_33.Add(char_literal13);

            	// D:\\work\\grammar\\NCFGrammar.g:115:5: ( 'LIN_protocol_version' '=' real_or_int_or_string ';' | 'supplier' '=' integer ';' | 'function' '=' integer ';' | 'variant' '=' integer ';' | 'bitrate' '=' bitrate_definition ';' | 'return_to_sleep_supported' '=' char_string ';' | 'wakeup_time' '=' real_or_integer 'ms' ';' )+
            	int alt10;
            	// Each pass handles one entry, and the grammar's ( ... )+ becomes a do-while, so
            	// the body runs before the exit test.
            	do 
            	{
            	    // The value 8 means that no entry starts here. It stays 8 for any token type
            	    // the switch does not list, such as '}' (34), and that ends the loop.
            	    alt10 = 8;
            	    // Only the type of the single lookahead token decides the alternative: types
            	    // 36 (LIN_protocol_version) through 42 (wakeup_time) map to alternatives 1–7
            	    // in grammar order.
            	    switch ( input.LA(1) ) 
            	    {
            	    case 36:
            			{
            	        alt10 = 1;
            	        }
            	        break;
            	    case 37:
            			{
            	        alt10 = 2;
            	        }
            	        break;
            	    case 38:
            			{
            	        alt10 = 3;
            	        }
            	        break;
            	    case 39:
            			{
            	        alt10 = 4;
            	        }
            	        break;
            	    case 40:
            			{
            	        alt10 = 5;
            	        }
            	        break;
            	    case 41:
            			{
            	        alt10 = 6;
            	        }
            	        break;
            	    case 42:
            			{
            	        alt10 = 7;
            	        }
            	        break;
            	
            	    }

            	    // Each case matches the keyword, '=' (29), the value subrule and ';' (27) in
            	    // that fixed order, and runs its semantic checks only after the whole entry
            	    // has matched.
            	    switch (alt10) 
            		{
            			case 1 :
            			    // D:\\work\\grammar\\NCFGrammar.g:115:7: 'LIN_protocol_version' '=' real_or_int_or_string ';'
            			    {
            			    	string_literal14=(IToken)Match(input,36,FOLLOW_36_in_general_definition502);  
            			    	stream_36.Add(string_literal14);

            			    	char_literal15=(IToken)Match(input,29,FOLLOW_29_in_general_definition504);  
            			    	stream_29.Add(char_literal15);

            			    	// The follow set is pushed so that error recovery inside the
            			    	// subrule knows which tokens may come next here; the matching
            			    	// state._fsp-- pops it once the subrule returns.
            			    	PushFollow(FOLLOW_real_or_int_or_string_in_general_definition510);
            			    	real_or_int_or_string16 = real_or_int_or_string();
            			    	state._fsp--;

            			    	stream_real_or_int_or_string.Add(real_or_int_or_string16.Tree);
            			    	char_literal17=(IToken)Match(input,27,FOLLOW_27_in_general_definition512);  
            			    	stream_27.Add(char_literal17);

            			    	
            			    	                // The keyword token supplies the text and position
            			    	                // for the duplicate check. Removing key 0 again on a
            			    	                // repeated entry does no harm, because
            			    	                // Dictionary.Remove just returns false.
            			    	                ValidateDupliate(curnNodeName, string_literal14);
            			    	                requiredFieldsErrors.Remove(0);
            			    	                // isLIN13 becomes true for the quoted string "1.3",
            			    	                // the bare number 1.3, or any value containing
            			    	                // J2602_1_1; a value such as "2.1" leaves it false.
            			    	                // Each LIN_protocol_version entry overwrites the
            			    	                // flag, so the last one wins.
            			    	                isLIN13 = (real_or_int_or_string16!=null?real_or_int_or_string16.Value:null)=="\"1.3\"" || (real_or_int_or_string16!=null?real_or_int_or_string16.Value:null)=="1.3" || (real_or_int_or_string16!=null?real_or_int_or_string16.Value:null).Contains("J2602_1_1");
            			    	            
            			    }
            			    break;
            			case 2 :
            			    // D:\\work\\grammar\\NCFGrammar.g:123:7: 'supplier' '=' integer ';'
            			    {
            			    	string_literal18=(IToken)Match(input,37,FOLLOW_37_in_general_definition525);  
            			    	stream_37.Add(string_literal18);

            			    	char_literal19=(IToken)Match(input,29,FOLLOW_29_in_general_definition527);  
            			    	stream_29.Add(char_literal19);

            			    	PushFollow(FOLLOW_integer_in_general_definition533);
            			    	integer20 = integer();
            			    	state._fsp--;

            			    	stream_integer.Add(integer20.Tree);
            			    	char_literal21=(IToken)Match(input,27,FOLLOW_27_in_general_definition535);  
            			    	stream_27.Add(char_literal21);

            			    	
            			    	                // supplier, function and variant share the integer
            			    	                // subrule and differ only in their keyword token and
            			    	                // in the key they clear (1, 2 and 3).
            			    	                ValidateDupliate(curnNodeName, string_literal18);
            			    	                requiredFieldsErrors.Remove(1);
            			    	            
            			    }
            			    break;
            			case 3 :
            			    // D:\\work\\grammar\\NCFGrammar.g:127:7: 'function' '=' integer ';'
            			    {
            			    	string_literal22=(IToken)Match(input,38,FOLLOW_38_in_general_definition548);  
            			    	stream_38.Add(string_literal22);

            			    	char_literal23=(IToken)Match(input,29,FOLLOW_29_in_general_definition550);  
            			    	stream_29.Add(char_literal23);

            			    	PushFollow(FOLLOW_integer_in_general_definition556);
            			    	integer24 = integer();
            			    	state._fsp--;

            			    	stream_integer.Add(integer24.Tree);
            			    	char_literal25=(IToken)Match(input,27,FOLLOW_27_in_general_definition558);  
            			    	stream_27.Add(char_literal25);

            			    	
            			    	                ValidateDupliate(curnNodeName, string_literal22);
            			    	                requiredFieldsErrors.Remove(2);
            			    	            
            			    }
            			    break;
            			case 4 :
            			    // D:\\work\\grammar\\NCFGrammar.g:131:7: 'variant' '=' integer ';'
            			    {
            			    	string_literal26=(IToken)Match(input,39,FOLLOW_39_in_general_definition571);  
            			    	stream_39.Add(string_literal26);

            			    	char_literal27=(IToken)Match(input,29,FOLLOW_29_in_general_definition573);  
            			    	stream_29.Add(char_literal27);

            			    	PushFollow(FOLLOW_integer_in_general_definition579);
            			    	integer28 = integer();
            			    	state._fsp--;

            			    	stream_integer.Add(integer28.Tree);
            			    	char_literal29=(IToken)Match(input,27,FOLLOW_27_in_general_definition581);  
            			    	stream_27.Add(char_literal29);

            			    	
            			    	                ValidateDupliate(curnNodeName, string_literal26);
            			    	                requiredFieldsErrors.Remove(3);
            			    	            
            			    }
            			    break;
            			case 5 :
            			    // D:\\work\\grammar\\NCFGrammar.g:135:7: 'bitrate' '=' bitrate_definition ';'
            			    {
            			    	string_literal30=(IToken)Match(input,40,FOLLOW_40_in_general_definition594);  
            			    	stream_40.Add(string_literal30);

            			    	char_literal31=(IToken)Match(input,29,FOLLOW_29_in_general_definition596);  
            			    	stream_29.Add(char_literal31);

            			    	// The bitrate value goes through bitrate_definition rather than a
            			    	// plain number, and key 4 is cleared only once the whole entry has
            			    	// matched.
            			    	PushFollow(FOLLOW_bitrate_definition_in_general_definition602);
            			    	bitrate_definition32 = bitrate_definition();
            			    	state._fsp--;

            			    	stream_bitrate_definition.Add(bitrate_definition32.Tree);
            			    	char_literal33=(IToken)Match(input,27,FOLLOW_27_in_general_definition604);  
            			    	stream_27.Add(char_literal33);

            			    	
            			    	                ValidateDupliate(curnNodeName, string_literal30);
            			    	                requiredFieldsErrors.Remove(4);
            			    	            
            			    }
            			    break;
            			case 6 :
            			    // D:\\work\\grammar\\NCFGrammar.g:139:7: 'return_to_sleep_supported' '=' char_string ';'
            			    {
            			    	string_literal34=(IToken)Match(input,41,FOLLOW_41_in_general_definition616);  
            			    	stream_41.Add(string_literal34);

            			    	char_literal35=(IToken)Match(input,29,FOLLOW_29_in_general_definition618);  
            			    	stream_29.Add(char_literal35);

            			    	PushFollow(FOLLOW_char_string_in_general_definition624);
            			    	char_string38 = char_string();
            			    	state._fsp--;

            			    	stream_char_string.Add(char_string38.Tree);
            			    	char_literal39=(IToken)Match(input,27,FOLLOW_27_in_general_definition626);  
            			    	stream_27.Add(char_literal39);

            			    	
            			    	                // The comparison includes the quote characters, so
            			    	                // the value must be written as the quoted string
            			    	                // "yes" or "no". An entry such as
            			    	                // return_to_sleep_supported = "true"; adds an error
            			    	                // at the keyword's line and column but still stays
            			    	                // in the tree.
            			    	                if((char_string38!=null?char_string38.Value:null) != "\"yes\"" && (char_string38!=null?char_string38.Value:null) != "\"no\"")
            			    	                    ErrorsList.Add(CyCreateLINFileError.WithLinePosition(string_literal34.Line, string_literal34.CharPositionInLine,
            			    	                                                                      string_literal34.Text + " must be equal to \"yes\" or \"no\""));
            			    	                ValidateDupliate(curnNodeName, string_literal34);
            			    	                // Key 5 is never added to requiredFieldsErrors, so
            			    	                // this removal changes nothing, and an absent
            			    	                // return_to_sleep_supported produces no error.
            			    	                requiredFieldsErrors.Remove(5);
            			    	            
            			    }
            			    break;
            			case 7 :
            			    // D:\\work\\grammar\\NCFGrammar.g:146:7: 'wakeup_time' '=' real_or_integer 'ms' ';'
            			    {
            			    	// wakeup_time runs no duplicate check and clears no required key;
            			    	// its value must be followed by the 'ms' token (43) before ';'.
            			    	string_literal40=(IToken)Match(input,42,FOLLOW_42_in_general_definition641);  
            			    	stream_42.Add(string_literal40);

            			    	char_literal41=(IToken)Match(input,29,FOLLOW_29_in_general_definition643);  
            			    	stream_29.Add(char_literal41);

            			    	PushFollow(FOLLOW_real_or_integer_in_general_definition645);
            			    	real_or_integer42 = real_or_integer();
            			    	state._fsp--;

            			    	stream_real_or_integer.Add(real_or_integer42.Tree);
            			    	string_literal43=(IToken)Match(input,43,FOLLOW_43_in_general_definition647);  
            			    	stream_43.Add(string_literal43);

            			    	char_literal44=(IToken)Match(input,27,FOLLOW_27_in_general_definition649);  
            			    	stream_27.Add(char_literal44);

            			    }
            			    break;
            	    }
            	} while (alt10 != 8);

            	// This is reached only after the loop sees a token that starts no entry; if that
            	// token is not '}', the mismatch handling applies here.
            	char_literal45=(IToken)Match(input,34,FOLLOW_34_in_general_definition656);  
            	stream_34.Add(char_literal45);

            	// The header token gets the same duplicate check as the entry keywords, but only
            	// after the whole block has matched, so a block that fails to parse never reaches
            	// it.
            	ValidateDupliate(curnNodeName, string_literal12);


            	// AST REWRITE
            	// rule labels:       retval
            	retval.Tree = root_0;
            	// Each of these streams wraps only the last subtree of its kind, or nothing if
            	// that entry never appeared: v0 is the protocol version, v1–v3 are supplier,
            	// function and variant, v4 is bitrate and v5 is return_to_sleep_supported.
            	RewriteRuleSubtreeStream stream_v0 = new RewriteRuleSubtreeStream(adaptor, "rule v0", real_or_int_or_string16!=null ? real_or_int_or_string16.Tree : null);
            	RewriteRuleSubtreeStream stream_v1 = new RewriteRuleSubtreeStream(adaptor, "rule v1", integer20!=null ? integer20.Tree : null);
            	RewriteRuleSubtreeStream stream_v2 = new RewriteRuleSubtreeStream(adaptor, "rule v2", integer24!=null ? integer24.Tree : null);
            	RewriteRuleSubtreeStream stream_v3 = new RewriteRuleSubtreeStream(adaptor, "rule v3", integer28!=null ? integer28.Tree : null);
            	RewriteRuleSubtreeStream stream_v4 = new RewriteRuleSubtreeStream(adaptor, "rule v4", bitrate_definition32!=null ? bitrate_definition32.Tree : null);
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            	RewriteRuleSubtreeStream stream_v5 = new RewriteRuleSubtreeStream(adaptor, "rule v5", char_string38!=null ? char_string38.Tree : null);

            	// root_0 becomes a nil list that will hold the single '[general]' subtree.
            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The first '[general]' token becomes the root of the section tree, which
            	    // gives the shape ('[general]' (keyword value) (keyword value) ...).
            	    root_1 = (object)adaptor.BecomeRoot(stream_35.NextNode(), root_1);

            	    // Each matched keyword token yields one child, with the keyword as a node and
            	    // the value subtree as its child. If the entry never appeared, both streams
            	    // are empty and the loop is skipped. Children follow the order of these loops
            	    // (version, supplier, function, variant, bitrate, sleep flag), not their order
            	    // in the input.
            	    while ( stream_36.HasNext || stream_v0.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_36.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v0.NextTree());

            	        adaptor.AddChild(root_1, root_2);
            	        }

            	    }
            	    // Resetting rewinds the cursors so the streams can be read again from their
            	    // first element.
            	    stream_36.Reset();
            	    stream_v0.Reset();
            	    while ( stream_37.HasNext || stream_v1.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_37.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v1.NextTree());

            	        adaptor.AddChild(root_1, root_2);
            	        }

            	    }
            	    stream_37.Reset();
            	    stream_v1.Reset();
            	    while ( stream_38.HasNext || stream_v2.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_38.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v2.NextTree());

            	        adaptor.AddChild(root_1, root_2);
            	        }

            	    }
            	    stream_38.Reset();
            	    stream_v2.Reset();
            	    while ( stream_39.HasNext || stream_v3.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_39.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v3.NextTree());

            	        adaptor.AddChild(root_1, root_2);
            	        }

            	    }
            	    stream_39.Reset();
            	    stream_v3.Reset();
            	    while ( stream_40.HasNext || stream_v4.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_40.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v4.NextTree());

            	        adaptor.AddChild(root_1, root_2);
            	        }

            	    }
            	    stream_40.Reset();
            	    stream_v4.Reset();
            	    // This follows the same pattern with the two conditions swapped; a
            	    // return_to_sleep_supported entry adds ('return_to_sleep_supported' value)
            	    // under the root.
            	    while ( stream_v5.HasNext || stream_41.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot(stream_41.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_v5.NextTree());

            	        adaptor.AddChild(root_1, root_2);
            	        }

            	    }
            	    stream_v5.Reset();
            	    stream_41.Reset();

            	    // The finished section tree is attached to the nil list, and
            	    // RulePostProcessing later unwraps it.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Tree = root_0;

            }


            // LT(-1) is the last consumed token, which is the closing '}' on a successful parse.
            retval.Stop = input.LT(-1);

            // A nil root with one child is replaced by that child, so retval.Tree becomes the
            // '[general]' subtree itself, and the token boundaries then span from the header token
            // to '}'.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            	                    // This runs only when parsing succeeded. Each remaining
            	                    // message is added without a position, since a missing field
            	                    // has no token to point at. A block holding only supplier and
            	                    // bitrate yields three errors, for LIN_protocol_version,
            	                    // function and variant.
            	                    foreach(var test in requiredFieldsErrors)
            	                    {
            	                       ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(test.Value.ToString())); 
            	                    }
        }
        catch (RecognitionException re) 
    	{
            // ReportError reports the problem, Recover skips tokens to resynchronise, and the tree
            // becomes an error node covering the tokens from the header to the last one consumed;
            // no required-field messages are added on this path.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        // The caller always gets retval, which holds either the rebuilt section tree or the error
        // node.
        return retval;
    }
}

#endregion Parser


} // namespace LIN_v5_0
