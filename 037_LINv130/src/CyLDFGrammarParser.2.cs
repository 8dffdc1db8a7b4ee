/*
 * Parses one node's attribute block with ANTLR and builds its tree. The block is an identifier
 * naming the node, token T__41, any number of keyword attributes in any order, and token T__47.
 * The dfa13 predictor picks each attribute branch. Each branch matches the keyword, its value and
 * its terminator, and records every piece in a rewrite stream; most branches also pass the node
 * name and keyword token to ValidateDupliate. A local dictionary of required-field messages loses
 * an entry as each required attribute appears, and whatever is left is appended to ErrorsList
 * after a successful parse. The streams are then rebuilt into a tree rooted at the node name, with
 * one subtree per attribute in a fixed order.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using IList 	= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using Stack 		= Antlr.Runtime.Collections.StackList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;
using TreeAdaptor = Antlr.Runtime.Tree.ITreeAdaptor;
using CommonTreeAdaptor = Antlr.Runtime.Tree.CommonTreeAdaptor;

using LIN_v1_30;
using NorleNo.Controls;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Services;
using NorleNo.Common.Base.Data.Schematic;
using System.Windows.Forms;
using System.Xml.Schema;
using NorleNo.Common.Base.Ports;
using InstanceTreeRoot;
using NorleNo.Extensions.Gde;
using NorleNo.Common.Base.Data.BlockDefinition;
using NorleNo.Extensions.Gde.Communication;
using System.Collections.Generic;

public partial class CyLDFGrammarParser : Parser
{
    // $ANTLR start "node_attributes"
    public CyLDFGrammarParser.node_attributes_return node_attributes() // throws RecognitionException [1]
    {   
        // The returned object carries the built tree and the token span it covers; it is returned
        // from both the success path and the error path.
        CyLDFGrammarParser.node_attributes_return retval = new CyLDFGrammarParser.node_attributes_return();
        // Start is the first lookahead token. It marks the tree's token span on success and the
        // error node's span on failure.
        retval.Start = input.LT(1);

        // root_0 stays null until the rewrite, so the first assignment to retval.Tree in the
        // rewrite section stores null; the real tree is assigned at the end.
        object root_0 = null;

        // Keyword tokens, one per attribute branch. If a keyword is repeated, its variable keeps
        // only the last matched token; the rewrite relies on the per-keyword token streams
        // instead.
        Antlr.Runtime.IToken LIN_protocol40 = null;
        Antlr.Runtime.IToken configured_NAD43 = null;
        Antlr.Runtime.IToken initial_NAD46 = null;
        Antlr.Runtime.IToken product_id49 = null;
        Antlr.Runtime.IToken response_error52 = null;
        Antlr.Runtime.IToken fault_state_signals55 = null;
        Antlr.Runtime.IToken P2_min59 = null;
        Antlr.Runtime.IToken ST_min63 = null;
        Antlr.Runtime.IToken N_As_timeout67 = null;
        Antlr.Runtime.IToken N_Cr_timeout71 = null;
        // Separator and terminator tokens are added to their streams, but the rewrite reads none
        // of those streams, so they never appear in the output tree.
        Antlr.Runtime.IToken char_literal39 = null;
        Antlr.Runtime.IToken char_literal41 = null;
        Antlr.Runtime.IToken char_literal42 = null;
        Antlr.Runtime.IToken char_literal44 = null;
        Antlr.Runtime.IToken char_literal45 = null;
        Antlr.Runtime.IToken char_literal47 = null;
        Antlr.Runtime.IToken char_literal48 = null;
        Antlr.Runtime.IToken char_literal50 = null;
        Antlr.Runtime.IToken char_literal51 = null;
        Antlr.Runtime.IToken char_literal53 = null;
        Antlr.Runtime.IToken char_literal54 = null;
        Antlr.Runtime.IToken char_literal56 = null;
        Antlr.Runtime.IToken char_literal57 = null;
        Antlr.Runtime.IToken char_literal58 = null;
        Antlr.Runtime.IToken char_literal60 = null;
        Antlr.Runtime.IToken string_literal61 = null;
        Antlr.Runtime.IToken char_literal62 = null;
        Antlr.Runtime.IToken char_literal64 = null;
        Antlr.Runtime.IToken string_literal65 = null;
        Antlr.Runtime.IToken char_literal66 = null;
        Antlr.Runtime.IToken char_literal68 = null;
        Antlr.Runtime.IToken string_literal69 = null;
        Antlr.Runtime.IToken char_literal70 = null;
        Antlr.Runtime.IToken char_literal72 = null;
        Antlr.Runtime.IToken string_literal73 = null;
        Antlr.Runtime.IToken char_literal74 = null;
        Antlr.Runtime.IToken char_literal75 = null;
        // Collects the tree of every signal name that follows fault_state_signals. It is created
        // on first use and never cleared, so repeated fault_state_signals clauses keep appending
        // to it.
        IList<object> list_s4 = null;
        // s holds the node name. Its value is passed to ValidateDupliate in most branches, and its
        // tree becomes the root of the rewritten subtree.
        CyLDFGrammarParser.identifier_return s = default(CyLDFGrammarParser.identifier_return);
        // The labelled results s0 to s8 keep only the last value parsed for their attribute, and
        // each one is wrapped in its own stream for the rewrite.
        CyLDFGrammarParser.real_or_int_or_string_return s0 = default(CyLDFGrammarParser.real_or_int_or_string_return);
        CyLDFGrammarParser.integer_return s1 = default(CyLDFGrammarParser.integer_return);
        CyLDFGrammarParser.integer_return s2 = default(CyLDFGrammarParser.integer_return);
        CyLDFGrammarParser.signal_name_return s3 = default(CyLDFGrammarParser.signal_name_return);
        CyLDFGrammarParser.real_or_integer_return s5 = default(CyLDFGrammarParser.real_or_integer_return);
        CyLDFGrammarParser.real_or_integer_return s6 = default(CyLDFGrammarParser.real_or_integer_return);
        CyLDFGrammarParser.real_or_integer_return s7 = default(CyLDFGrammarParser.real_or_integer_return);
        CyLDFGrammarParser.real_or_integer_return s8 = default(CyLDFGrammarParser.real_or_integer_return);
        // Results of unlabelled sub-rules. Their trees go to the product_id_type and
        // configurable-frames streams, which the rewrite reads directly.
        CyLDFGrammarParser.configurable_frames_21_def_return configurable_frames_21_def35 = default(CyLDFGrammarParser.configurable_frames_21_def_return);
        CyLDFGrammarParser.product_id_type_return product_id_type36 = default(CyLDFGrammarParser.product_id_type_return);
        CyLDFGrammarParser.configurable_frames_20_def_return configurable_frames_20_def37 = default(CyLDFGrammarParser.configurable_frames_20_def_return);
        CyLDFGrammarParser.signal_name_return signal_name38 = default(CyLDFGrammarParser.signal_name_return);

        // One stream per token type; each Match below adds its token here. Only the streams for
        // tokens 69 to 78 are read back by the rewrite, one per attribute keyword.
        RewriteRuleTokenStream stream_78 = new RewriteRuleTokenStream(adaptor,"token 78");
        RewriteRuleTokenStream stream_69 = new RewriteRuleTokenStream(adaptor,"token 69");
        RewriteRuleTokenStream stream_77 = new RewriteRuleTokenStream(adaptor,"token 77");
        RewriteRuleTokenStream stream_45 = new RewriteRuleTokenStream(adaptor,"token 45");
        RewriteRuleTokenStream stream_44 = new RewriteRuleTokenStream(adaptor,"token 44");
        RewriteRuleTokenStream stream_47 = new RewriteRuleTokenStream(adaptor,"token 47");
        RewriteRuleTokenStream stream_35 = new RewriteRuleTokenStream(adaptor,"token 35");
        RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor,"token 33");
        RewriteRuleTokenStream stream_41 = new RewriteRuleTokenStream(adaptor,"token 41");
        RewriteRuleTokenStream stream_70 = new RewriteRuleTokenStream(adaptor,"token 70");
        RewriteRuleTokenStream stream_71 = new RewriteRuleTokenStream(adaptor,"token 71");
        RewriteRuleTokenStream stream_72 = new RewriteRuleTokenStream(adaptor,"token 72");
        RewriteRuleTokenStream stream_73 = new RewriteRuleTokenStream(adaptor,"token 73");
        RewriteRuleTokenStream stream_74 = new RewriteRuleTokenStream(adaptor,"token 74");
        RewriteRuleTokenStream stream_75 = new RewriteRuleTokenStream(adaptor,"token 75");
        RewriteRuleTokenStream stream_76 = new RewriteRuleTokenStream(adaptor,"token 76");
        // Streams per sub-rule. Of these, only product_id_type and the two configurable-frames
        // streams are read by the rewrite; the rest only collect trees.
        RewriteRuleSubtreeStream stream_configurable_frames_20_def = new RewriteRuleSubtreeStream(adaptor,"rule configurable_frames_20_def");
        RewriteRuleSubtreeStream stream_configurable_frames_21_def = new RewriteRuleSubtreeStream(adaptor,"rule configurable_frames_21_def");
        RewriteRuleSubtreeStream stream_real_or_integer = new RewriteRuleSubtreeStream(adaptor,"rule real_or_integer");
        RewriteRuleSubtreeStream stream_real_or_int_or_string = new RewriteRuleSubtreeStream(adaptor,"rule real_or_int_or_string");
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        RewriteRuleSubtreeStream stream_product_id_type = new RewriteRuleSubtreeStream(adaptor,"rule product_id_type");
        RewriteRuleSubtreeStream stream_char_string = new RewriteRuleSubtreeStream(adaptor,"rule char_string");
        RewriteRuleSubtreeStream stream_signal_name = new RewriteRuleSubtreeStream(adaptor,"rule signal_name");
        RewriteRuleSubtreeStream stream_identifier = new RewriteRuleSubtreeStream(adaptor,"rule identifier");

            // Missing-field bookkeeping uses these keys: 0 LIN_protocol, 1 configured_NAD, 2
            // product_id, 3 response_error, 4 configurable_frames. Attributes with no key are
            // never reported as absent by this check.
            string strMissingField = "{0} field is absent";
            Dictionary<int, string> dictionaryAttributes = new Dictionary<int, string>();
            dictionaryAttributes.Add(0, string.Format(strMissingField, "LIN_protocol"));
            dictionaryAttributes.Add(1, string.Format(strMissingField, "configured_NAD"));
            dictionaryAttributes.Add(2, string.Format(strMissingField, "product_id"));
            dictionaryAttributes.Add(3, string.Format(strMissingField, "response_error"));
            dictionaryAttributes.Add(4, string.Format(strMissingField, "configurable_frames"));

        // A RecognitionException anywhere in matching or rewriting jumps to the catch, which skips
        // the missing-field report entirely.
        try 
    	{
            {
            	// PushFollow records the follow set used for error recovery during the call, and
            	// decrementing followingStackPointer afterwards pops it. Every sub-rule call below
            	// uses the same pair.
            	PushFollow(FOLLOW_identifier_in_node_attributes1364);
            	s = identifier();
            	state.followingStackPointer--;

            	stream_identifier.Add(s.Tree);
            	// Token T__41 must come right after the node name, before any attribute.
            	char_literal39=(Antlr.Runtime.IToken)Match(input,T__41,FOLLOW_41_in_node_attributes1368); 
            	stream_41.Add(char_literal39);

            	// Attributes may appear in any order and any number of times; the loop ends when
            	// no attribute alternative is predicted.
            	bool loop13 = true;
            	while (loop13)
            	{
            	int cnt12=13;
            	// The initial 13 is overwritten at once. Predict yields 1 to 12 for an attribute
            	// branch; any other value falls to default and ends the loop.
            	cnt12 = dfa13.Predict(input);
            	switch (cnt12) 
            	{
            		case 1 :
            		    {
            		    	// LIN_protocol takes the form keyword, T__35, a real, integer or
            		    	// string value, then T__33.
            		    	LIN_protocol40=(Antlr.Runtime.IToken)Match(input,T__69,FOLLOW_69_in_node_attributes1379); 
            		    	stream_69.Add(LIN_protocol40);

            		    	char_literal41=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1381); 
            		    	stream_35.Add(char_literal41);

            		    	PushFollow(FOLLOW_char_string_in_node_attributes1387);
            		    	s0 = real_or_int_or_string();
            		    	state.followingStackPointer--;

            		    	stream_real_or_int_or_string.Add(s0.Tree);
            		    	char_literal42=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1389); 
            		    	stream_33.Add(char_literal42);

            		    	  // Passes the node name and keyword token to ValidateDupliate, then
            		    	  // clears key 0. If the keyword repeats, Remove finds no key and
            		    	  // returns false without throwing.
            		    	  ValidateDupliate(s == null ? null : s.value, LIN_protocol40);
            		    	  dictionaryAttributes.Remove(0);
            		    }
            		    break;
            		case 2 :
            		    {
            		    	// configured_NAD takes an integer value. Its branch clears key 1.
            		    	configured_NAD43=(Antlr.Runtime.IToken)Match(input,T__70,FOLLOW_70_in_node_attributes1402); 
            		    	stream_70.Add(configured_NAD43);

            		    	char_literal44=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1404); 
            		    	stream_35.Add(char_literal44);

            		    	PushFollow(FOLLOW_integer_in_node_attributes1410);
            		    	s1 = integer();
            		    	state.followingStackPointer--;

            		    	stream_integer.Add(s1.Tree);
            		    	char_literal45=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1412); 
            		    	stream_33.Add(char_literal45);

            		    	  	ValidateDupliate(s == null ? null : s.value, configured_NAD43);
            		    	  	dictionaryAttributes.Remove(1);
            		    	break;
            		    }
            		case 3 :
            		    {
            		    	// initial_NAD has the same shape as configured_NAD but clears no key,
            		    	// so leaving it out raises no absence message.
            		    	initial_NAD46=(Antlr.Runtime.IToken)Match(input,T__71,FOLLOW_71_in_node_attributes1425); 
            		    	stream_71.Add(initial_NAD46);

            		    	char_literal47=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1427); 
            		    	stream_35.Add(char_literal47);

            		    	PushFollow(FOLLOW_integer_in_node_attributes1433);
            		    	s2 = integer();
            		    	state.followingStackPointer--;

            		    	stream_integer.Add(s2.Tree);
            		    	char_literal48=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1435); 
            		    	stream_33.Add(char_literal48);

            		    	  	ValidateDupliate(s == null ? null : s.value, initial_NAD46);
            		    	break;
            		    }
            		case 4 :
            		    {
            		    	// product_id's value is parsed by product_id_type, whose tree feeds
            		    	// its own stream. The branch clears key 2.
            		    	product_id49=(Antlr.Runtime.IToken)Match(input,T__72,FOLLOW_72_in_node_attributes1448); 
            		    	stream_72.Add(product_id49);

            		    	char_literal50=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1450); 
            		    	stream_35.Add(char_literal50);

            		    	PushFollow(FOLLOW_product_id_type_in_node_attributes1452);
            		    	product_id_type36 = product_id_type();
            		    	state.followingStackPointer--;

            		    	stream_product_id_type.Add(product_id_type36.Tree);
            		    	char_literal51=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1454); 
            		    	stream_33.Add(char_literal51);

            		    	  ValidateDupliate(s == null ? null : s.value, product_id49);
            		    	  dictionaryAttributes.Remove(2);
            		    	break;
            		    }
            		case 5 :
            		    {
            		    	// response_error takes one signal name and clears key 3.
            		    	response_error52=(Antlr.Runtime.IToken)Match(input,T__73,FOLLOW_73_in_node_attributes1468); 
            		    	stream_73.Add(response_error52);

            		    	char_literal53=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1470); 
            		    	stream_35.Add(char_literal53);

            		    	PushFollow(FOLLOW_signal_name_in_node_attributes1476);
            		    	s3 = signal_name();
            		    	state.followingStackPointer--;

            		    	stream_signal_name.Add(s3.Tree);
            		    	char_literal54=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1478); 
            		    	stream_33.Add(char_literal54);

            		    	  ValidateDupliate(s == null ? null : s.value, response_error52);
            		    	  dictionaryAttributes.Remove(3);
            		    	break;
            		    }
            		case 6 :
            		    {
            		    	// fault_state_signals takes one or more signal names separated by
            		    	// T__44. It clears no key, so the attribute is optional.
            		    	fault_state_signals55=(Antlr.Runtime.IToken)Match(input,T__74,FOLLOW_74_in_node_attributes1491); 
            		    	stream_74.Add(fault_state_signals55);

            		    	char_literal56=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1493); 
            		    	stream_35.Add(char_literal56);

            		    	PushFollow(FOLLOW_signal_name_in_node_attributes1499);
            		    	signal_name38 = signal_name();
            		    	state.followingStackPointer--;

            		    	stream_signal_name.Add(signal_name38.Tree);
            		    	// The first signal's tree starts list_s4. Later signals and later
            		    	// clauses append to the same list.
            		    	if ( list_s4 == null ) list_s4 = new List<object>();
            		    	list_s4.Add(signal_name38.Tree);

            		    	// Keeps going while the next token is T__44. For example, keyword,
            		    	// T__35, a, T__44, b, T__44, c, T__33 leaves three trees in list_s4.
            		    	bool loop10 = true;
            		    	while (loop10) 
            		    	{
            		    	    int alt10 = 2;
            		    	    int LA10_0 = input.LA(1);
            		    	    if ( (LA10_0 == T__44) ) 
            		    	    {
            		    	        alt10 = 1;
            		    	    }
            		    	    
            		    		switch (alt10) 
            		    		{
            		    			case 1 :
            		    			    {
            		    			    	char_literal57=(Antlr.Runtime.IToken)Match(input,T__44,FOLLOW_44_in_node_attributes1502); 
            		    			    	stream_44.Add(char_literal57);

            		    			    	PushFollow(FOLLOW_signal_name_in_node_attributes1508);
            		    			    	signal_name38 = signal_name();
            		    			    	state.followingStackPointer--;

            		    			    	stream_signal_name.Add(signal_name38.Tree);
            		    			    	if ( list_s4 == null ) list_s4 = new List<object>();
            		    			    	list_s4.Add(signal_name38.Tree);


            		    			    }
            		    			    break;

            		    			default:
            		    			    loop10 = false;
            		    			    break;
            		    	    }
            		    	}

            		    	// T__33 closes the signal list once a token other than T__44 is seen.
            		    	char_literal58=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1512); 
            		    	stream_33.Add(char_literal58);

            		    	  // This check runs once per clause, after all of its signals have
            		    	  // been read.
            		    	  ValidateDupliate(s == null ? null : s.value, fault_state_signals55);
            		    	break;
            		    }
            		case 7 :
            		    {
            		    	// P2_min takes a real or integer value followed by T__45 and T__33.
            		    	// ST_min, N_As_timeout and N_Cr_timeout below share this shape, and
            		    	// none of them clears a key.
            		    	P2_min59=(Antlr.Runtime.IToken)Match(input,T__75,FOLLOW_75_in_node_attributes1525); 
            		    	stream_75.Add(P2_min59);

            		    	char_literal60=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1527); 
            		    	stream_35.Add(char_literal60);

            		    	PushFollow(FOLLOW_real_or_integer_in_node_attributes1533);
            		    	s5 = real_or_integer();
            		    	state.followingStackPointer--;

            		    	stream_real_or_integer.Add(s5.Tree);
            		    	string_literal61=(Antlr.Runtime.IToken)Match(input,T__45,FOLLOW_45_in_node_attributes1535); 
            		    	stream_45.Add(string_literal61);

            		    	char_literal62=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1537); 
            		    	stream_33.Add(char_literal62);

            		    	  ValidateDupliate(s == null ? null : s.value, P2_min59);
            		    	break;
            		    }
            		case 8 :
            		    {
            		    	ST_min63=(Antlr.Runtime.IToken)Match(input,T__76,FOLLOW_76_in_node_attributes1550); 
            		    	stream_76.Add(ST_min63);

            		    	char_literal64=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1552); 
            		    	stream_35.Add(char_literal64);

            		    	PushFollow(FOLLOW_real_or_integer_in_node_attributes1558);
            		    	s6 = real_or_integer();
            		    	state.followingStackPointer--;

            		    	stream_real_or_integer.Add(s6.Tree);
            		    	string_literal65=(Antlr.Runtime.IToken)Match(input,T__45,FOLLOW_45_in_node_attributes1560); 
            		    	stream_45.Add(string_literal65);

            		    	char_literal66=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1562); 
            		    	stream_33.Add(char_literal66);

            		    	  ValidateDupliate(s == null ? null : s.value, ST_min63);
            		    	break;
            		    }
            		case 9 :
            		    {
            		    	N_As_timeout67=(Antlr.Runtime.IToken)Match(input,T__77,FOLLOW_77_in_node_attributes1575); 
            		    	stream_77.Add(N_As_timeout67);

            		    	char_literal68=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1577); 
            		    	stream_35.Add(char_literal68);

            		    	PushFollow(FOLLOW_real_or_integer_in_node_attributes1583);
            		    	s7 = real_or_integer();
            		    	state.followingStackPointer--;

            		    	stream_real_or_integer.Add(s7.Tree);
            		    	string_literal69=(Antlr.Runtime.IToken)Match(input,T__45,FOLLOW_45_in_node_attributes1585); 
            		    	stream_45.Add(string_literal69);

            		    	char_literal70=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1587); 
            		    	stream_33.Add(char_literal70);

            		    	  ValidateDupliate(s == null ? null : s.value, N_As_timeout67);
            		    	break;
            		    }
            		case 10 :
            		    {
            		    	N_Cr_timeout71=(Antlr.Runtime.IToken)Match(input,T__78,FOLLOW_78_in_node_attributes1600); 
            		    	stream_78.Add(N_Cr_timeout71);

            		    	char_literal72=(Antlr.Runtime.IToken)Match(input,T__35,FOLLOW_35_in_node_attributes1602); 
            		    	stream_35.Add(char_literal72);

            		    	PushFollow(FOLLOW_real_or_integer_in_node_attributes1608);
            		    	s8 = real_or_integer();
            		    	state.followingStackPointer--;

            		    	stream_real_or_integer.Add(s8.Tree);
            		    	string_literal73=(Antlr.Runtime.IToken)Match(input,T__45,FOLLOW_45_in_node_attributes1610); 
            		    	stream_45.Add(string_literal73);

            		    	char_literal74=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_node_attributes1612); 
            		    	stream_33.Add(char_literal74);

            		    	  ValidateDupliate(s == null ? null : s.value, N_Cr_timeout71);
            		    	break;
            		    }
            		case 11 :
            		    {
            		    	// Either configurable-frames form clears key 4, so one of them is
            		    	// enough to suppress the configurable_frames message. Neither branch
            		    	// calls ValidateDupliate.
            		    	PushFollow(FOLLOW_configurable_frames_21_def_in_node_attributes1625);
            		    	configurable_frames_21_def35 = configurable_frames_21_def();
            		    	state.followingStackPointer--;

            		    	stream_configurable_frames_21_def.Add(configurable_frames_21_def35.Tree);

            		    	  dictionaryAttributes.Remove(4);

            		    	break;
            		    }
            		case 12 :
            		    {
            		    	PushFollow(FOLLOW_configurable_frames_20_def_in_node_attributes1634);
            		    	configurable_frames_20_def37 = configurable_frames_20_def();
            		    	state.followingStackPointer--;

            		    	stream_configurable_frames_20_def.Add(configurable_frames_20_def37.Tree);
            		    	  // Clears the same key 4 as the other form.
            		    	  dictionaryAttributes.Remove(4);
            		    	break;
            		    }

            		// Reached when Predict returns a value outside 1 to 12, meaning the next
            		// tokens start no attribute.
            		default:
            		    loop13 = false;
            		    break;
            	}
            	}

            	// The closing T__47 ends the block; the rewrite starts only after it is matched.
            	char_literal75=(Antlr.Runtime.IToken)Match(input,T__47,FOLLOW_47_in_node_attributes1642); 
            	stream_47.Add(char_literal75);



            	// AST REWRITE
            	retval.Tree = root_0;
            	// Wraps each labelled result in its own stream. A null label gives an empty
            	// stream, so its loop below adds nothing.
            	RewriteRuleSubtreeStream stream_s0 = new RewriteRuleSubtreeStream(adaptor, "rule s0", s0!=null ? s0.Tree : null);
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            	RewriteRuleSubtreeStream stream_s2 = new RewriteRuleSubtreeStream(adaptor, "rule s2", s2!=null ? s2.Tree : null);
            	RewriteRuleSubtreeStream stream_s1 = new RewriteRuleSubtreeStream(adaptor, "rule s1", s1!=null ? s1.Tree : null);
            	// Despite its name, this stream wraps the tree of s, the node name.
            	RewriteRuleSubtreeStream stream_nodeName = new RewriteRuleSubtreeStream(adaptor, "rule nodeName", s!=null ? s.Tree : null);
            	RewriteRuleSubtreeStream stream_s7 = new RewriteRuleSubtreeStream(adaptor, "rule s7", s7!=null ? s7.Tree : null);
            	RewriteRuleSubtreeStream stream_s8 = new RewriteRuleSubtreeStream(adaptor, "rule s8", s8!=null ? s8.Tree : null);
            	RewriteRuleSubtreeStream stream_s5 = new RewriteRuleSubtreeStream(adaptor, "rule s5", s5!=null ? s5.Tree : null);
            	RewriteRuleSubtreeStream stream_s6 = new RewriteRuleSubtreeStream(adaptor, "rule s6", s6!=null ? s6.Tree : null);
            	RewriteRuleSubtreeStream stream_s3 = new RewriteRuleSubtreeStream(adaptor, "rule s3", s3!=null ? s3.Tree : null);
            	// Wraps the whole list of fault signal trees, so one fault_state_signals subtree
            	// can hold many children.
            	RewriteRuleSubtreeStream stream_s4 = new RewriteRuleSubtreeStream(adaptor, "token s4", list_s4);
            	// root_0 is a nil node that receives the finished node subtree at the end.
            	root_0 = (object)adaptor.GetNilNode();
            	{
            	    object root_1 = (object)adaptor.GetNilNode();
            	    // The node name becomes the root, and every attribute subtree is added as its
            	    // child.
            	    root_1 = (object)adaptor.BecomeRoot(stream_nodeName.NextNode(), root_1);

            	    // Each pass builds one subtree, with the keyword as root and the value as
            	    // child. Because s0 holds only the last value, and a one-element stream can be
            	    // read again, a repeated LIN_protocol pairs every keyword token with that last
            	    // value.
            	    while ( stream_69.HasNext() || stream_s0.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_69.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s0.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    // Every rewrite loop rewinds its streams when it finishes, as here.
            	    stream_69.Reset();
            	    stream_s0.Reset();

            	    // Subtrees are emitted in this fixed keyword order, not in input order. For
            	    // example, input with P2_min before LIN_protocol still yields the LIN_protocol
            	    // subtree first.
            	    while ( stream_s1.HasNext() || stream_70.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_70.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s1.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_s1.Reset();
            	    stream_70.Reset();

            	    while ( stream_71.HasNext() || stream_s2.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_71.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s2.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_71.Reset();
            	    stream_s2.Reset();

            	    // product_id pairs each T__72 token with a product_id_type tree taken from
            	    // that rule's own stream.
            	    while ( stream_72.HasNext() || stream_product_id_type.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_72.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_product_id_type.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_72.Reset();
            	    stream_product_id_type.Reset();

            	    while ( stream_s3.HasNext() || stream_73.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_73.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s3.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_s3.Reset();
            	    stream_73.Reset();

            	    // Only the keyword stream drives this loop, so it makes one subtree per
            	    // fault_state_signals keyword matched.
            	    while ( stream_74.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_74.NextNode(), root_2);

            	    // Cannot trigger after a successful match, because each clause parses at least
            	    // one signal. The check guards the rewrite rule that requires one or more
            	    // children.
            	    if ( !(stream_s4.HasNext()) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    // Adds every collected signal tree. With two clauses, list_s4 holds the
            	    // signals of both, and the Reset below makes each keyword subtree receive all
            	    // of them.
            	    while ( stream_s4.HasNext() )
            	    {
            	        adaptor.AddChild(root_2, stream_s4.NextTree());

            	    }
            	    stream_s4.Reset();

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_74.Reset();

            	    // The four timing attributes follow the same keyword-and-value pattern, using
            	    // streams s5 to s8.
            	    while ( stream_s5.HasNext() || stream_75.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_75.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s5.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_s5.Reset();
            	    stream_75.Reset();

            	    while ( stream_76.HasNext() || stream_s6.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_76.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s6.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_76.Reset();
            	    stream_s6.Reset();

            	    while ( stream_77.HasNext() || stream_s7.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_77.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s7.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_77.Reset();
            	    stream_s7.Reset();

            	    while ( stream_78.HasNext() || stream_s8.HasNext() )
            	    {
            	    object root_2 = (object)adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot((object)stream_78.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s8.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_78.Reset();
            	    stream_s8.Reset();

            	    // Configurable-frames subtrees are added directly under the node root, with no
            	    // keyword wrapper.
            	    while ( stream_configurable_frames_21_def.HasNext() )
            	    {
            	        adaptor.AddChild(root_1, stream_configurable_frames_21_def.NextTree());

            	    }
            	    stream_configurable_frames_21_def.Reset();

            	    while ( stream_configurable_frames_20_def.HasNext() )
            	    {
            	        adaptor.AddChild(root_1, stream_configurable_frames_20_def.NextTree());

            	    }
            	    stream_configurable_frames_20_def.Reset();

            	    // Attaches the complete node subtree to the nil root_0.
            	    adaptor.AddChild(root_0, root_1);
            	}

            	retval.Tree = root_0;
            }

            // Stop is the last consumed token, which is the closing T__47.
            retval.Tree = root_0;retval.Stop = input.LT(-1);
            // When root_0 is a nil node with exactly one child, RulePostProcessing returns that
            // child, so the result is the subtree rooted at the node name.
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	    // Reports each required attribute that never appeared. For example, a block with only
    	    // LIN_protocol, configured_NAD and product_id leaves keys 3 and 4, giving two errors:
    	    // response_error field is absent and configurable_frames field is absent.
    	    foreach(KeyValuePair<int, string> kvp in dictionaryAttributes)
            {
            // These errors are created without a line position and appended to the parser's shared
            // ErrorsList.
            ErrorsList.Add(LIN_v1_30.CyCreateLINFileError.WithOutLinePosition(kvp.Value.ToString()));
            } 
        }
        catch (RecognitionException re) 
    	{
    		// Reports the exception, then lets Recover skip tokens so parsing can resume after
    		// this rule.
    		ReportError(re);
    		Recover(input,re);
    		// On failure the result holds an error node spanning from Start to the last consumed
    		// token, instead of a partial tree.
    		retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        // Returns the same result object on both the success path and the error path.
        return retval;
    }
}
