/*
 * Parses one node's attribute block into an AST and reports which mandatory attributes never
 * appeared. The parser reads a node identifier and token type 44. It then lets dfa15 choose one of
 * thirteen attribute forms, again and again, until no form matches, and requires token type 52 to
 * close the block. While matching, each keyword token and value subtree goes into its own rewrite
 * stream, and a local dictionary of missing-field messages shrinks as attributes are seen; some
 * protocol values remove several entries at once. After the closing token the streams are drained
 * in a fixed order to build a tree rooted at the node name, and each message left in the
 * dictionary is added to ErrorsList; a recognition error is instead reported, recovered from and
 * turned into an error node.
 */
#pragma warning disable 168, 219
#pragma warning disable 162


using System;
using System.Windows.Forms;
using LIN_v5_0;

using System.Collections;
using System.Collections.Generic;


using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Hashtable = System.Collections.Hashtable;
using ConditionalAttribute = System.Diagnostics.ConditionalAttribute;

namespace LIN_v5_0;
public partial class CyLDFGrammarParser : Parser {
	// $ANTLR start "node_attributes"
	public CyLDFGrammarParser.node_attributes_return node_attributes() // throws RecognitionException [1]
	{   
		// The returned object gets the rule's first token now, and its last token and built tree
		// once parsing ends; it is returned even when parsing fails.
		CyLDFGrammarParser.node_attributes_return retval = new CyLDFGrammarParser.node_attributes_return();
		retval.Start = input.LT(1);
		// root_0 stays null until the rewrite step builds the real tree, so the first assignment
		// of retval.Tree below only holds this placeholder.
		object root_0 = null;

		// Holders for each matched keyword and punctuation token; each is also pushed into a
		// rewrite stream, and only the keyword tokens are read again, as arguments to
		// ValidateDupliate.
		IToken char_literal278 = null;
		IToken string_literal279 = null;
		IToken char_literal280 = null;
		IToken char_literal282 = null;
		IToken string_literal283 = null;
		IToken char_literal285 = null;
		IToken char_literal287 = null;
		IToken string_literal288 = null;
		IToken char_literal290 = null;
		IToken char_literal292 = null;
		IToken string_literal293 = null;
		IToken char_literal295 = null;
		IToken char_literal297 = null;
		IToken string_literal298 = null;
		IToken char_literal300 = null;
		IToken char_literal302 = null;
		IToken string_literal303 = null;
		IToken char_literal305 = null;
		IToken char_literal306 = null;
		IToken char_literal307 = null;
		IToken string_literal314 = null;
		IToken string_literal317 = null;
		IToken char_literal319 = null;
		IToken char_literal320 = null;
		IToken char_literal321 = null;
		IToken char_literal323 = null;
		IToken char_literal324 = null;
		IToken char_literal325 = null;
		IToken string_literal326 = null;
		IToken char_literal327 = null;
		IToken char_literal329 = null;
		IToken char_literal331 = null;
		IToken string_literal332 = null;
		IToken char_literal333 = null;
		IToken char_literal335 = null;
		IToken char_literal336 = null;
		IToken string_literal337 = null;
		IToken char_literal338 = null;
		IToken char_literal341 = null;
		IToken char_literal342 = null;
		IToken char_literal343 = null;
		// Collects the tree of every signal name from each list of form 6, across all its
		// occurrences, for the rewrite step.
		IList list_s4 = null;
		// Each subrule result has its own variable because the rewrite step builds separate
		// streams from several of them; for a form that appears more than once, only its last
		// result survives here.
		CyLDFGrammarParser.identifier_return identifier277 = default(CyLDFGrammarParser.identifier_return);

		CyLDFGrammarParser.real_or_int_or_string_return real_or_int_or_string281 = default(CyLDFGrammarParser.real_or_int_or_string_return);

		CyLDFGrammarParser.integer_return integer284 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer289 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.signal_name_return signal_name299 = default(CyLDFGrammarParser.signal_name_return);

		CyLDFGrammarParser.real_or_integer_return real_or_integer315 = default(CyLDFGrammarParser.real_or_integer_return);

		CyLDFGrammarParser.real_or_integer_return real_or_integer322 = default(CyLDFGrammarParser.real_or_integer_return);

		CyLDFGrammarParser.real_or_integer_return real_or_integer328 = default(CyLDFGrammarParser.real_or_integer_return);

		CyLDFGrammarParser.real_or_integer_return real_or_integer334 = default(CyLDFGrammarParser.real_or_integer_return);

		CyLDFGrammarParser.configurable_frames_21_def_return configurable_frames_21_def316 = default(CyLDFGrammarParser.configurable_frames_21_def_return);

		CyLDFGrammarParser.product_id_type_return product_id_type294 = default(CyLDFGrammarParser.product_id_type_return);

		CyLDFGrammarParser.configurable_frames_20_def_return configurable_frames_20_def318 = default(CyLDFGrammarParser.configurable_frames_20_def_return);

		CyLDFGrammarParser.real_or_integer_return real_or_integer340 = default(CyLDFGrammarParser.real_or_integer_return);

		// Reused for every signal in the form 6 list, so after the loop it holds only the last
		// one, while list_s4 keeps all of them.
		CyLDFGrammarParser.signal_name_return signal_name309 = null;
		// Rewrite streams gather, in input order, every token of one type or every subtree of one
		// subrule matched below; the AST rewrite later pulls nodes from them.
		RewriteRuleTokenStream stream_79 = new RewriteRuleTokenStream(adaptor,"token 79");
		RewriteRuleTokenStream stream_78 = new RewriteRuleTokenStream(adaptor,"token 78");
		RewriteRuleTokenStream stream_77 = new RewriteRuleTokenStream(adaptor,"token 77");
		RewriteRuleTokenStream stream_76 = new RewriteRuleTokenStream(adaptor,"token 76");
		RewriteRuleTokenStream stream_75 = new RewriteRuleTokenStream(adaptor,"token 75");
		RewriteRuleTokenStream stream_74 = new RewriteRuleTokenStream(adaptor,"token 74");
		RewriteRuleTokenStream stream_50 = new RewriteRuleTokenStream(adaptor,"token 50");
		RewriteRuleTokenStream stream_52 = new RewriteRuleTokenStream(adaptor,"token 52");
		RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor,"token 34");
		RewriteRuleTokenStream stream_36 = new RewriteRuleTokenStream(adaptor,"token 36");
		RewriteRuleTokenStream stream_44 = new RewriteRuleTokenStream(adaptor,"token 44");
		RewriteRuleTokenStream stream_80 = new RewriteRuleTokenStream(adaptor,"token 80");
		RewriteRuleTokenStream stream_47 = new RewriteRuleTokenStream(adaptor,"token 47");
		RewriteRuleTokenStream stream_48 = new RewriteRuleTokenStream(adaptor,"token 48");
		RewriteRuleTokenStream stream_81 = new RewriteRuleTokenStream(adaptor,"token 81");
		RewriteRuleTokenStream stream_82 = new RewriteRuleTokenStream(adaptor,"token 82");
		RewriteRuleTokenStream stream_83 = new RewriteRuleTokenStream(adaptor,"token 83");
		RewriteRuleTokenStream stream_84 = new RewriteRuleTokenStream(adaptor,"token 84");
		RewriteRuleSubtreeStream stream_configurable_frames_20_def = new RewriteRuleSubtreeStream(adaptor,"rule configurable_frames_20_def");
		RewriteRuleSubtreeStream stream_real_or_int_or_string = new RewriteRuleSubtreeStream(adaptor,"rule real_or_int_or_string");
		RewriteRuleSubtreeStream stream_product_id_type = new RewriteRuleSubtreeStream(adaptor,"rule product_id_type");
		RewriteRuleSubtreeStream stream_configurable_frames_21_def = new RewriteRuleSubtreeStream(adaptor,"rule configurable_frames_21_def");
		RewriteRuleSubtreeStream stream_identifier = new RewriteRuleSubtreeStream(adaptor,"rule identifier");
		RewriteRuleSubtreeStream stream_real_or_integer = new RewriteRuleSubtreeStream(adaptor,"rule real_or_integer");
		RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
		RewriteRuleSubtreeStream stream_signal_name = new RewriteRuleSubtreeStream(adaptor,"rule signal_name");
        // With this format each entry reads like product_id field is absent.
        string mandatoryFieldErrorMessage = "{0} field is absent";
        // Keys 0 to 4 mark fields still missing; parsed attributes remove their key, and whatever
        // is left after the block is reported. Dictionary.Remove on a key that is already gone
        // only returns false, so repeated attributes raise nothing here.
        Dictionary<int, string> mandatoryFields = new Dictionary<int, string>();
        mandatoryFields.Add(0, string.Format(mandatoryFieldErrorMessage, "LIN_protocol"));
        mandatoryFields.Add(1, string.Format(mandatoryFieldErrorMessage, "configured_NAD"));
        mandatoryFields.Add(2, string.Format(mandatoryFieldErrorMessage, "product_id"));
        mandatoryFields.Add(3, string.Format(mandatoryFieldErrorMessage, "response_error"));
        mandatoryFields.Add(4, string.Format(mandatoryFieldErrorMessage, "configurable_frames"));
		
		try 
    	{
    		{
    			// PushFollow records the follow set used for error recovery inside identifier();
    			// the state._fsp-- after each subrule call pops it, and every such call must keep
    			// this pair balanced.
    			PushFollow(FOLLOW_identifier_in_node_attributes1506);
    			identifier277 = identifier();
    			state._fsp--;

    			stream_identifier.Add(identifier277.Tree);
    			// The block must open with the node identifier followed by token type 44;
    			// otherwise Match raises a RecognitionException, which the catch at the end
    			// handles.
    			char_literal278 = (IToken)Match(input,44,FOLLOW_44_in_node_attributes1510); 
    			stream_44.Add(char_literal278);

    			// Attribute forms may come in any order and any number, including none; the DFA
    			// prediction alone decides when the list ends.
    			bool more15 = true;
    			do 
    			{
    				int alt15 = 15;
    				// The initial 15 is overwritten at once; any prediction other than 1 to 13
    				// falls to the default branch and ends the loop.
    				alt15 = dfa15.Predict(input);
    				switch (alt15) 
    				{
    				    case 1 :
    				        {
    				        	// Form 1 is keyword token 74, token 36, a real, integer or string
    				        	// value, and token 34.
    				        	string_literal279 = (IToken)Match(input,74,FOLLOW_74_in_node_attributes1521); 
    				        	stream_74.Add(string_literal279);

    				        	char_literal280 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1523); 
    				        	stream_36.Add(char_literal280);

    				        	PushFollow(FOLLOW_real_or_int_or_string_in_node_attributes1529);
    				        	// The value subtree goes into the general rule stream, and
    				        	// real_or_int_or_string281 later also seeds stream_s0, which the
    				        	// rewrite pairs with keyword 74.
    				        	real_or_int_or_string281 = real_or_int_or_string();
    				        	state._fsp--;

    				        	stream_real_or_int_or_string.Add(real_or_int_or_string281.Tree);
    				        	char_literal282 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1531); 
    				        	stream_34.Add(char_literal282);

    				        	
    				        	                  // Forms 1 to 10 each pass the node name and their
    				        	                  // own keyword token to ValidateDupliate right after
    				        	                  // their last token is matched.
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal279);
    				        	                  // Seeing form 1 clears key 0, the LIN_protocol
    				        	                  // entry.
    				        	                  mandatoryFields.Remove(0);
    				        	                  // A value equal to 1.3, quoted or not, or one
    				        	                  // containing J2602_1_1 also clears product_id,
    				        	                  // response_error and configurable_frames, which
    				        	                  // leaves only configured_NAD still required. A value
    				        	                  // of 2.1, for example, clears only key 0, so the
    				        	                  // other four attributes must still appear.
    				        	                  if ((real_or_int_or_string281 != null ? real_or_int_or_string281.Value : null) == "\"1.3\"" || (real_or_int_or_string281 != null ? real_or_int_or_string281.Value : null) == "1.3" || (real_or_int_or_string281 != null ? real_or_int_or_string281.Value : null).Contains("J2602_1_1"))
    				        	                  {
    				        	                  	mandatoryFields.Remove(2);
    				        	                  	mandatoryFields.Remove(3);
    				        	                  	mandatoryFields.Remove(4);
    				        	                  }
    				        }
    				        break;
    				    case 2 :
    				        {
    				        	// Form 2 is keyword token 75, token 36, an integer and token 34;
    				        	// it clears key 1, the configured_NAD entry.
    				        	string_literal283 = (IToken)Match(input,75,FOLLOW_75_in_node_attributes1544); 
    				        	stream_75.Add(string_literal283);

    				        	char_literal285 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1546); 
    				        	stream_36.Add(char_literal285);

    				        	PushFollow(FOLLOW_integer_in_node_attributes1552);
    				        	integer284 = integer();
    				        	state._fsp--;

    				        	stream_integer.Add(integer284.Tree);
    				        	char_literal287 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1554); 
    				        	stream_34.Add(char_literal287);

    				        	
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal283);
    				        	                  mandatoryFields.Remove(1);
    				        }
    				        break;
    				    case 3 :
    				        {
    				        	// Form 3 has the same shape as form 2 with keyword token 76, but
    				        	// it clears no mandatory key.
    				        	string_literal288 = (IToken)Match(input,76,FOLLOW_76_in_node_attributes1567); 
    				        	stream_76.Add(string_literal288);

    				        	char_literal290 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1569); 
    				        	stream_36.Add(char_literal290);

    				        	PushFollow(FOLLOW_integer_in_node_attributes1575);
    				        	integer289 = integer();
    				        	state._fsp--;

    				        	stream_integer.Add(integer289.Tree);
    				        	char_literal292 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1577); 
    				        	stream_34.Add(char_literal292);

    				        	
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal288);
    				        }
    				        break;
    				    case 4 :
    				        {
    				        	// Form 4 takes a product_id_type value between tokens 36 and 34
    				        	// and clears key 2, the product_id entry.
    				        	string_literal293 = (IToken)Match(input,77,FOLLOW_77_in_node_attributes1590); 
    				        	stream_77.Add(string_literal293);

    				        	char_literal295 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1592); 
    				        	stream_36.Add(char_literal295);

    				        	PushFollow(FOLLOW_product_id_type_in_node_attributes1594);
    				        	product_id_type294 = product_id_type();
    				        	state._fsp--;

    				        	stream_product_id_type.Add(product_id_type294.Tree);
    				        	char_literal297 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1596); 
    				        	stream_34.Add(char_literal297);

    				        	
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal293);
    				        	                  mandatoryFields.Remove(2);
    				        }
    				        break;
    				    case 5 :
    				        {
    				        	// Form 5 takes a single signal name and clears key 3, the
    				        	// response_error entry.
    				        	string_literal298 = (IToken)Match(input,78,FOLLOW_78_in_node_attributes1610); 
    				        	stream_78.Add(string_literal298);

    				        	char_literal300 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1612); 
    				        	stream_36.Add(char_literal300);

    				        	PushFollow(FOLLOW_signal_name_in_node_attributes1618);
    				        	signal_name299 = signal_name();
    				        	state._fsp--;

    				        	stream_signal_name.Add(signal_name299.Tree);
    				        	char_literal302 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1620); 
    				        	stream_34.Add(char_literal302);

    				        	
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal298);
    				        	                  mandatoryFields.Remove(3);
    				        }
    				        break;
    				    case 6 :
    				        {
    				        	// Form 6 takes a list of one or more signal names separated by
    				        	// token type 47.
    				        	string_literal303 = (IToken)Match(input,79,FOLLOW_79_in_node_attributes1633); 
    				        	stream_79.Add(string_literal303);

    				        	char_literal305 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1635); 
    				        	stream_36.Add(char_literal305);

    				        	PushFollow(FOLLOW_signal_name_in_node_attributes1641);
    				        	signal_name309 = signal_name();
    				        	state._fsp--;

    				        	stream_signal_name.Add(signal_name309.Tree);
    				        	// The list is created on first use and never cleared, so signals
    				        	// from a second occurrence of form 6 are appended to those of the
    				        	// first.
    				        	list_s4 = list_s4 != null ? list_s4 : new ArrayList(); list_s4.Add(signal_name309.Tree);
    				        	while (true) 
    				        	{
    				        	    int alt14 = 2;
    				        	    // One token of lookahead: token type 47 means another signal
    				        	    // follows, and anything else ends the list, which must then be
    				        	    // token 34. For input a 47 b 47 c 34, list_s4 ends as a, b, c.
    				        	    int LA14_0 = input.LA(1);

    				        	    if ( (LA14_0 == 47) )
    				        	    {
    				        	        alt14 = 1;
    				        	    }


    				        	    if ( alt14 != 1 ) break;

    				        	    char_literal306 = (IToken)Match(input,47,FOLLOW_47_in_node_attributes1644); 
    				        	    stream_47.Add(char_literal306);

    				        	    PushFollow(FOLLOW_signal_name_in_node_attributes1650);
    				        	    signal_name309 = signal_name();
    				        	    state._fsp--;

    				        	    stream_signal_name.Add(signal_name309.Tree);
    				        	    list_s4 = list_s4 != null ? list_s4 : new ArrayList(); list_s4.Add(signal_name309.Tree);
    				        	}

    				        	char_literal307 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1654); 
    				        	stream_34.Add(char_literal307);

    				        	
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal303);
    				        }
    				        break;
    				    case 11 :
    				        {
    				        	// Forms 11 and 12 hand off to configurable_frames_21_def and
    				        	// configurable_frames_20_def; either one clears key 4, the
    				        	// configurable_frames entry, and neither calls ValidateDupliate.
    				        	PushFollow(FOLLOW_configurable_frames_21_def_in_node_attributes1767);
    				        	configurable_frames_21_def316 = configurable_frames_21_def();
    				        	state._fsp--;

    				        	stream_configurable_frames_21_def.Add(configurable_frames_21_def316.Tree);
    				        	 mandatoryFields.Remove(4); 
    				        }
    				        break;
    				    case 12 :
    				        {
    				        	PushFollow(FOLLOW_configurable_frames_20_def_in_node_attributes1776);
    				        	configurable_frames_20_def318 = configurable_frames_20_def();
    				        	state._fsp--;

    				        	stream_configurable_frames_20_def.Add(configurable_frames_20_def318.Tree);
    				        	 mandatoryFields.Remove(4); 
    				        }
    				        break;
    				    case 7 :
    				        {
    				        	// Forms 7 to 10 share one shape: keyword token 80, 81, 82 or 83,
    				        	// token 36, a real or integer, token 48, then token 34. None of
    				        	// them changes the mandatory list.
    				        	string_literal314 = (IToken)Match(input,80,FOLLOW_80_in_node_attributes1667); 
    				        	stream_80.Add(string_literal314);

    				        	char_literal319 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1669); 
    				        	stream_36.Add(char_literal319);

    				        	PushFollow(FOLLOW_real_or_integer_in_node_attributes1675);
    				        	real_or_integer315 = real_or_integer();
    				        	state._fsp--;

    				        	// Each of forms 7 to 10 keeps its number in its own variable, so
    				        	// the rewrite can pair it with its own keyword through streams s5
    				        	// to s8.
    				        	stream_real_or_integer.Add(real_or_integer315.Tree);
    				        	char_literal321 = (IToken)Match(input,48,FOLLOW_48_in_node_attributes1677); 
    				        	stream_48.Add(char_literal321);

    				        	char_literal323 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1679); 
    				        	stream_34.Add(char_literal323);

    				        	
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal314);
    				        }
    				        break;
    				    case 8 :
    				        {
    				        	string_literal317 = (IToken)Match(input,81,FOLLOW_81_in_node_attributes1692); 
    				        	stream_81.Add(string_literal317);

    				        	char_literal320 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1694); 
    				        	stream_36.Add(char_literal320);

    				        	PushFollow(FOLLOW_real_or_integer_in_node_attributes1700);
    				        	real_or_integer322 = real_or_integer();
    				        	state._fsp--;

    				        	stream_real_or_integer.Add(real_or_integer322.Tree);
    				        	char_literal324 = (IToken)Match(input,48,FOLLOW_48_in_node_attributes1702); 
    				        	stream_48.Add(char_literal324);

    				        	char_literal325 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1704); 
    				        	stream_34.Add(char_literal325);

    				        	
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal317);
    				        }
    				        break;
    				    case 9 :
    				        {
    				        	string_literal326 = (IToken)Match(input,82,FOLLOW_82_in_node_attributes1717); 
    				        	stream_82.Add(string_literal326);

    				        	char_literal327 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1719); 
    				        	stream_36.Add(char_literal327);

    				        	PushFollow(FOLLOW_real_or_integer_in_node_attributes1725);
    				        	real_or_integer328 = real_or_integer();
    				        	state._fsp--;

    				        	stream_real_or_integer.Add(real_or_integer328.Tree);
    				        	char_literal329 = (IToken)Match(input,48,FOLLOW_48_in_node_attributes1727); 
    				        	stream_48.Add(char_literal329);

    				        	char_literal331 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1729); 
    				        	stream_34.Add(char_literal331);

    				        	
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal326);
    				        }
    				        break;
    				    case 10 :
    				        {
    				        	string_literal332 = (IToken)Match(input,83,FOLLOW_83_in_node_attributes1742); 
    				        	stream_83.Add(string_literal332);

    				        	char_literal333 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1744); 
    				        	stream_36.Add(char_literal333);

    				        	PushFollow(FOLLOW_real_or_integer_in_node_attributes1750);
    				        	real_or_integer334 = real_or_integer();
    				        	state._fsp--;

    				        	stream_real_or_integer.Add(real_or_integer334.Tree);
    				        	char_literal335 = (IToken)Match(input,48,FOLLOW_48_in_node_attributes1752); 
    				        	stream_48.Add(char_literal335);

    				        	char_literal336 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1754); 
    				        	stream_34.Add(char_literal336);

    				        	
    				        	                  ValidateDupliate(identifier277 != null ? identifier277.value : null, string_literal332);
    				        }
    				        break;
    				    case 13 :
    				        {
    				        	// Form 13 follows the same pattern as forms 7 to 10, with keyword
    				        	// token 84 and token 50 after the number; it calls no
    				        	// ValidateDupliate and clears no mandatory key.
    				        	string_literal337 = (IToken)Match(input,84,FOLLOW_84_in_node_attributes1785); 
    				        	stream_84.Add(string_literal337);

    				        	char_literal338 = (IToken)Match(input,36,FOLLOW_36_in_node_attributes1787); 
    				        	stream_36.Add(char_literal338);

    				        	PushFollow(FOLLOW_real_or_integer_in_node_attributes1789);
    				        	real_or_integer340 = real_or_integer();
    				        	state._fsp--;

    				        	stream_real_or_integer.Add(real_or_integer340.Tree);
    				        	char_literal341 = (IToken)Match(input,50,FOLLOW_50_in_node_attributes1791); 
    				        	stream_50.Add(char_literal341);

    				        	char_literal342 = (IToken)Match(input,34,FOLLOW_34_in_node_attributes1793); 
    				        	stream_34.Add(char_literal342);
    				        }
    				        break;

    				    default:
    				        // Ends the attribute loop; the closing token must come next.
    				        more15 = false;
    				        break;
    				}
    			} while (more15);

    			// Token type 52 must close the block; if it is absent, Match raises a
    			// RecognitionException.
    			char_literal343 = (IToken)Match(input,52,FOLLOW_52_in_node_attributes1799); 
    			stream_52.Add(char_literal343);



    			// AST REWRITE
    			retval.Tree = root_0;
    			// Streams for single values are built from the last result of each subrule, so
    			// each holds at most one tree; stream_s4 instead wraps the whole list of signal
    			// trees.
    			RewriteRuleSubtreeStream stream_nodeName = new RewriteRuleSubtreeStream(adaptor, "rule nodeName", identifier277!=null ? (object)identifier277.Tree : null);
    			RewriteRuleSubtreeStream stream_s3 = new RewriteRuleSubtreeStream(adaptor, "rule s3", signal_name299!=null ? (object)signal_name299.Tree : null);
    			RewriteRuleSubtreeStream stream_s5 = new RewriteRuleSubtreeStream(adaptor, "rule s5", real_or_integer315!=null ? (object)real_or_integer315.Tree : null);
    			RewriteRuleSubtreeStream stream_s6 = new RewriteRuleSubtreeStream(adaptor, "rule s6", real_or_integer322!=null ? (object)real_or_integer322.Tree : null);
    			RewriteRuleSubtreeStream stream_s7 = new RewriteRuleSubtreeStream(adaptor, "rule s7", real_or_integer328!=null ? (object)real_or_integer328.Tree : null);
    			RewriteRuleSubtreeStream stream_s8 = new RewriteRuleSubtreeStream(adaptor, "rule s8", real_or_integer334!=null ? (object)real_or_integer334.Tree : null);
    			RewriteRuleSubtreeStream stream_s0 = new RewriteRuleSubtreeStream(adaptor, "rule s0", real_or_int_or_string281!=null ? (object)real_or_int_or_string281.Tree : null);
    			RewriteRuleSubtreeStream stream_s1 = new RewriteRuleSubtreeStream(adaptor, "rule s1", integer284!=null ? (object)integer284.Tree : null);
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", retval!=null ? (object)retval.Tree : null );
    			RewriteRuleSubtreeStream stream_s2 = new RewriteRuleSubtreeStream(adaptor, "rule s2", integer289!=null ? (object)integer289.Tree : null);
    			RewriteRuleSubtreeStream stream_s4 = new RewriteRuleSubtreeStream(adaptor, "token s4", list_s4);

    			// Builds a tree rooted at the node name with one child per attribute. Children
    			// follow this fixed order (keywords 74, 75, 76, 77, 78, 79, 80 to 83, then frame
    			// definitions 21 and 20), not the order of the input.
    			root_0 = (object)adaptor.Nil();
    			{
    			    object root_1 = (object)adaptor.Nil();
    			    root_1 = (object)adaptor.BecomeRoot(stream_nodeName.NextNode(), root_1);

    			    // Each pass makes the next keyword token a root and hangs the paired value
    			    // subtree under it; the loop runs while either stream still has elements.
    			    while ( stream_74.HasNext || stream_s0.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_74.NextNode(), root_2);
    			        adaptor.AddChild(root_2, stream_s0.NextTree());
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    // Reset rewinds each stream once the rewrite has read it.
    			    stream_74.Reset();
    			    stream_s0.Reset();

    			    while ( stream_75.HasNext || stream_s1.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_75.NextNode(), root_2);
    			        adaptor.AddChild(root_2, stream_s1.NextTree());
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    stream_75.Reset();
    			    stream_s1.Reset();

    			    while ( stream_76.HasNext || stream_s2.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_76.NextNode(), root_2);
    			        adaptor.AddChild(root_2, stream_s2.NextTree());
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    stream_76.Reset();
    			    stream_s2.Reset();

    			    while ( stream_77.HasNext || stream_product_id_type.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_77.NextNode(), root_2);
    			        adaptor.AddChild(root_2, stream_product_id_type.NextTree());
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    stream_77.Reset();
    			    stream_product_id_type.Reset();

    			    // Form 5 pairs keyword 78 with stream_s3, which holds only the tree of the
    			    // last signal_name299.
    			    while ( stream_s3.HasNext || stream_78.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_78.NextNode(), root_2);
    			        adaptor.AddChild(root_2, stream_s3.NextTree());
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    stream_s3.Reset();
    			    stream_78.Reset();

    			    // Each form 6 keyword gets every collected signal as children: the inner loop
    			    // drains stream_s4, and the Reset right after rewinds it for the next keyword
    			    // token.
    			    while ( stream_79.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_79.NextNode(), root_2);
    			        // The parse path of form 6 always adds at least one signal, so this
    			        // exception only enforces the rewrite rule's need for one or more.
    			        if ( !(stream_s4.HasNext) )
    			        {
    			            throw new RewriteEarlyExitException();
    			        }
    			        while ( stream_s4.HasNext )
    			        {
    			            adaptor.AddChild(root_2, stream_s4.NextTree());
    			        }
    			        stream_s4.Reset();
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    stream_79.Reset();

    			    while ( stream_s5.HasNext || stream_80.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_80.NextNode(), root_2);
    			        adaptor.AddChild(root_2, stream_s5.NextTree());
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    stream_s5.Reset();
    			    stream_80.Reset();

    			    while ( stream_s6.HasNext || stream_81.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_81.NextNode(), root_2);
    			        adaptor.AddChild(root_2, stream_s6.NextTree());
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    stream_s6.Reset();
    			    stream_81.Reset();

    			    while ( stream_82.HasNext || stream_s7.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_82.NextNode(), root_2);
    			        adaptor.AddChild(root_2, stream_s7.NextTree());
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    stream_82.Reset();
    			    stream_s7.Reset();

    			    while ( stream_s8.HasNext || stream_83.HasNext )
    			    {
    			        object root_2 = (object)adaptor.Nil();
    			        root_2 = (object)adaptor.BecomeRoot(stream_83.NextNode(), root_2);
    			        adaptor.AddChild(root_2, stream_s8.NextTree());
    			        adaptor.AddChild(root_1, root_2);
    			    }
    			    stream_s8.Reset();
    			    stream_83.Reset();

    			    // Frame definition subtrees are added directly under the node, with no keyword
    			    // root above them.
    			    while ( stream_configurable_frames_21_def.HasNext )
    			    {
    			        adaptor.AddChild(root_1, stream_configurable_frames_21_def.NextTree());
    			    }
    			    stream_configurable_frames_21_def.Reset();

    			    while ( stream_configurable_frames_20_def.HasNext )
    			    {
    			        adaptor.AddChild(root_1, stream_configurable_frames_20_def.NextTree());
    			    }
    			    stream_configurable_frames_20_def.Reset();

    			    // root_1 is attached to the nil root_0, which RulePostProcessing later
    			    // collapses so that root_1 becomes the returned tree.
    			    adaptor.AddChild(root_0, root_1);
    			}

    			retval.Tree = root_0;retval.Tree = root_0;
    			
    		    // LT(-1) is the last token consumed, here the closing token 52.
    		    retval.Stop = (IToken)input.LT(-1);

    			retval.Tree = (object)adaptor.RulePostProcessing( root_0 );
    			// Token boundaries tie the tree to the source span from Start to Stop.
    			adaptor.SetTokenBoundaries( retval.Tree, (IToken) retval.Start, (IToken) retval.Stop );
            // Runs only when the whole block parsed; each key still present yields one error
            // without a line position. With LIN_protocol 2.1 and no configurable frames, for
            // example, the message configurable_frames field is absent is added.
            foreach (KeyValuePair<int, string> mandatoryFieldsError in mandatoryFields)
            {              
                 ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(mandatoryFieldsError.Value.ToString()));
            }

    	    }
    	}
    	
   		catch (RecognitionException re) 
    	{
    		// On a syntax error the mandatory-field check is skipped; the error is reported, input
    		// is resynchronised, and the tree becomes an error node spanning from the rule's first
    		// token to the last token consumed.
    		ReportError(re);
    		Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

      }
    	finally 
    	{
        }
        // retval is returned on both paths, carrying either the rewritten tree or the error node.
        return retval;
    }
}
