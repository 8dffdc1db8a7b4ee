/*
 * Parses a `general_parameters { ... }` block of an NCF file into an ANTLR AST, checks it, and
 * returns the tree in a `general_definition_return`. Each loop pass reads one `name = value ;`
 * entry and passes its keyword token to `ValidateDupliate` together with `curnNodeName`. It also
 * removes that field's key from a local dictionary of "missing" messages. After the closing brace,
 * the matched tokens and value subtrees collected in rewrite streams are rebuilt into a
 * `general_parameters` root with one child per field kind, in a fixed order. Any dictionary
 * entries still left become position-less errors in `ErrorsList`. A `RecognitionException` is
 * reported and recovered from, and the result's tree becomes an error node.
 */
namespace LIN_v1_30 {
	using System.Collections.Generic;

	using Antlr.Runtime;
	using Antlr.Runtime.Tree;
	using Hashtable = System.Collections.Hashtable;
	using ArrayList = System.Collections.ArrayList;
	using IList = System.Collections.IList;
	using Stack = Antlr.Runtime.Collections.StackList;

	using ITreeAdaptor = Antlr.Runtime.Tree.ITreeAdaptor;
	using TreeAdaptor = Antlr.Runtime.Tree.TreeAdaptor;
	using ITree = Antlr.Runtime.Tree.ITree;

	public partial class NCFGrammarParser : Parser {

	// $ANTLR start "general_definition"
	// NCF.g:117:1: general_definition :
	// 'general_parameters' '{' ( 'LIN_protocol_version' '=' c1= real_or_int_or_string ';' -> ^( 'LIN_protocol_version' $c1) |
	// 'supplier' '=' c2= integer ';' -> ^( 'supplier' $c2) |
	// 'function' '=' c3= integer ';' -> ^( 'function' $c3) |
	// 'variant' '=' c4= integer ';' -> ^( 'variant' $c4) |
	// 'bitrate' '=' c5= bitrate_definition ';' -> ^( 'bitrate' $c5) |
	// 'sends_wake_up_signal' '=' c6= char_string ';' -> ^( 'sends_wake_up_signal' $c6) )+ '}' -> ^( 'general_parameters' ( 'LIN_protocol_version' ^( 'LIN_protocol_version' $c1) )* ( 'supplier' ^( 'supplier' $c2) )* ( 'function' ^( 'function' $c3) )* ( 'variant' ^( 'variant' $c4) )* ( 'bitrate' ^( 'bitrate' $c5) )* ( 'sends_wake_up_signal' ^( 'sends_wake_up_signal' $c6) )* ) ;
	public NCFGrammarParser.general_definition_return general_definition() // throws RecognitionException // [194]
	{   
	    // The return object carries the rule's start token, its stop token and its tree. `Start`
	    // is taken from the first lookahead token before anything is consumed, so the token range
	    // later spans the whole block.
	    NCFGrammarParser.general_definition_return retval = new NCFGrammarParser.general_definition_return();
	    retval.Start = input.LT(1);

		// `root_0` stays null through matching, because this rule builds its tree only in the
		// rewrite section after the closing brace.
		object root_0 = null;

		IToken d=null;
		IToken char_literal11=null;
		IToken string_literal12=null;
		IToken string_literal13=null;
		IToken char_literal15=null;
		IToken string_literal20=null;
		IToken string_literal21=null;
		IToken char_literal23=null;
		IToken string_literal24=null;
		IToken string_literal25=null;
		IToken char_literal27=null;
		IToken string_literal28=null;
		IToken string_literal29=null;
		IToken char_literal31=null;
		IToken string_literal32=null;
		IToken string_literal33=null;
		IToken char_literal35=null;
		IToken string_literal36=null;
		IToken string_literal37=null;
		IToken char_literal39=null;
		IToken char_literal40=null;
		// Each value label keeps only the result of the most recent parse for its field. If a
		// field is written twice, the earlier result survives only in the matching rule stream
		// (`stream_integer`, `stream_char_string`, and so on).
		NCFGrammarParser.real_or_int_or_string_return c1 = default(NCFGrammarParser.real_or_int_or_string_return);
		NCFGrammarParser.integer_return c2 = default(NCFGrammarParser.integer_return);
		NCFGrammarParser.integer_return c3 = default(NCFGrammarParser.integer_return);
		NCFGrammarParser.integer_return c4 = default(NCFGrammarParser.integer_return);
		NCFGrammarParser.bitrate_definition_return c5 = default(NCFGrammarParser.bitrate_definition_return);
		NCFGrammarParser.char_string_return c6 = default(NCFGrammarParser.char_string_return);

		// Every matched literal token is added to its numbered stream so the rewrite step can
		// reuse the same token objects as tree nodes. Stream 29 collects every `=` and stream 27
		// every `;`, but the rewrite reads only the keyword streams.
		RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor,"token 29");
		RewriteRuleTokenStream stream_35 = new RewriteRuleTokenStream(adaptor,"token 35");
		RewriteRuleTokenStream stream_36 = new RewriteRuleTokenStream(adaptor,"token 36");
		RewriteRuleTokenStream stream_38 = new RewriteRuleTokenStream(adaptor,"token 38");
		RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor,"token 33");
		RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
		RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
		RewriteRuleTokenStream stream_39 = new RewriteRuleTokenStream(adaptor,"token 39");
		RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor,"token 27");
		RewriteRuleTokenStream stream_37 = new RewriteRuleTokenStream(adaptor,"token 37");
		RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor,"token 34");
		// The rule streams collect every subtree returned by the value subrules. One `integer`
		// stream is shared by supplier, function and variant, so it mixes all three.
		RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
		RewriteRuleSubtreeStream stream_bitrate_definition = new RewriteRuleSubtreeStream(adaptor,"rule bitrate_definition");
		RewriteRuleSubtreeStream stream_real_or_int_or_string = new RewriteRuleSubtreeStream(adaptor,"rule real_or_int_or_string");
		RewriteRuleSubtreeStream stream_char_string = new RewriteRuleSubtreeStream(adaptor,"rule char_string");

        //FS#95
        var e_componentStructsList = new Dictionary<int, string>()
        {
            { 0, string.Format(messageFormat, "LIN_protocol_version") },
            { 1, string.Format(messageFormat, "supplier") },
            { 2, string.Format(messageFormat, "function") },
            { 3, string.Format(messageFormat, "variant") },
            { 4, string.Format(messageFormat, "bitrate") },
            { 5, string.Format(messageFormat, "sends_wake_up_signal") },
        };



		// The dictionary built just above starts with one "missing field" message per key, 0 to 5,
		// formatted from `messageFormat`. Each parsed field removes its key, and whatever remains
		// after a successful parse is reported. For example, a block containing only supplier and
		// bitrate leaves keys 0, 2, 3 and 5, which gives four errors.
		try 
    	{
    	    // NCF.g:118:8: ( 'general_parameters' '{' ( 'LIN_protocol_version' '=' c1= real_or_int_or_string ';' -> ^( 'LIN_protocol_version' $c1) | 'supplier' '=' c2= integer ';' -> ^( 'supplier' $c2) | 'function' '=' c3= integer ';' -> ^( 'function' $c3) | 'variant' '=' c4= integer ';' -> ^( 'variant' $c4) | 'bitrate' '=' c5= bitrate_definition ';' -> ^( 'bitrate' $c5) | 'sends_wake_up_signal' '=' c6= char_string ';' -> ^( 'sends_wake_up_signal' $c6) )+ '}' -> ^( 'general_parameters' ( 'LIN_protocol_version' ^( 'LIN_protocol_version' $c1) )* ( 'supplier' ^( 'supplier' $c2) )* ( 'function' ^( 'function' $c3) )* ( 'variant' ^( 'variant' $c4) )* ( 'bitrate' ^( 'bitrate' $c5) )* ( 'sends_wake_up_signal' ^( 'sends_wake_up_signal' $c6) )* ) )
    	    // NCF.g:118:10: 'general_parameters' '{' ( 'LIN_protocol_version' '=' c1= real_or_int_or_string ';' -> ^( 'LIN_protocol_version' $c1) | 'supplier' '=' c2= integer ';' -> ^( 'supplier' $c2) | 'function' '=' c3= integer ';' -> ^( 'function' $c3) | 'variant' '=' c4= integer ';' -> ^( 'variant' $c4) | 'bitrate' '=' c5= bitrate_definition ';' -> ^( 'bitrate' $c5) | 'sends_wake_up_signal' '=' c6= char_string ';' -> ^( 'sends_wake_up_signal' $c6) )+ '}'
    	    {
    	        // The `general_parameters` keyword token is kept in `d`. It is the root node of
    	        // the rewritten tree and is also checked for duplicates once the block closes.
    	        d = (IToken)Match(input,T__33,FOLLOW_33_in_general_definition421);  
    	        stream_33.Add(d);

    	        // Matches the opening brace. A different token here throws a
    	        // `RecognitionException`, which goes straight to the catch block.
    	        char_literal11 = (IToken)Match(input,T__31,FOLLOW_31_in_general_definition426);  
    	        stream_31.Add(char_literal11);

    	        // NCF.g:119:9: ( 'LIN_protocol_version' '=' c1= real_or_int_or_string ';' -> ^( 'LIN_protocol_version' $c1) | 'supplier' '=' c2= integer ';' -> ^( 'supplier' $c2) | 'function' '=' c3= integer ';' -> ^( 'function' $c3) | 'variant' '=' c4= integer ';' -> ^( 'variant' $c4) | 'bitrate' '=' c5= bitrate_definition ';' -> ^( 'bitrate' $c5) | 'sends_wake_up_signal' '=' c6= char_string ';' -> ^( 'sends_wake_up_signal' $c6) )+
    	        bool more1 = true;
    	        // The loop exits only when the lookahead is not one of the six field keywords.
    	        // Nothing counts the passes, so a block whose first token is the closing brace
    	        // exits at once and all six missing-field messages remain.
    	        do
    	        {
    	        // 7 is the fallback choice: it means no field keyword was seen. A value of 7 falls
    	        // into the `default` branch of the second switch, which ends the loop.
    	        int alt1 = 7;
    	        switch ( input.LA(1) ) 
    	        {
    	        case T__34:
    	        	{
    	            alt1 = 1;
    	            }
    	            break;
    	        case T__35:
    	        	{
    	            alt1 = 2;
    	            }
    	            break;
    	        case T__36:
    	        	{
    	            alt1 = 3;
    	            }
    	            break;
    	        case T__37:
    	        	{
    	            alt1 = 4;
    	            }
    	            break;
    	        case T__38:
    	        	{
    	            alt1 = 5;
    	            }
    	            break;
    	        case T__39:
    	        	{
    	            alt1 = 6;
    	            }
    	            break;
    		    }

    		    // Each case matches keyword, `=`, a value subrule and `;`, in that order. A
    		    // mismatch throws and abandons the rest of the block.
    		    switch (alt1) 
    			{
    			    case 1 :
    			        // NCF.g:120:15: 'LIN_protocol_version' '=' c1= real_or_int_or_string ';'
    			        {
    			            // Keyword tokens are stored so that the duplicate check and any error
    			            // message can use their text and position.
    			            string_literal12 = (IToken)Match(input,T__34,FOLLOW_34_in_general_definition438);  
    			            stream_34.Add(string_literal12);

    			            string_literal13 = (IToken)Match(input,T__29,FOLLOW_29_in_general_definition440);  
    			            stream_29.Add(string_literal13);

    			            // The follow set pushed here is used by error recovery inside the
    			            // subrule. The stack pointer is decremented right after the call so
    			            // the follow stack stays balanced.
    			            PushFollow(FOLLOW_char_string_in_general_definition446);
    			            c1 = real_or_int_or_string();
    			            state.followingStackPointer--;

    			            // The value subtree goes into its rule stream. The rewrite later reads
    			            // it back through `stream_c1`, which wraps only the last `c1`.
    			            stream_real_or_int_or_string.Add(c1.Tree);
    			            char_literal15 = (IToken)Match(input,T__27,FOLLOW_27_in_general_definition448);  
    			            stream_27.Add(char_literal15);
    			            
                              // The duplicate check runs after the whole entry is matched, so an
                              // entry that fails to parse is never checked. `Dictionary.Remove` on
                              // a key that is already gone returns false and does nothing, so a
                              // repeated field removes nothing more.
                              ValidateDupliate(curnNodeName, string_literal12); 
                              e_componentStructsList.Remove(0); //FS#95
    			        }
    			        break;
    			    case 2 :
    			        // NCF.g:122:15: 'supplier' '=' c2= integer ';'
    			        {
    			            // Same pattern as case 1, with an integer value and dictionary key 1.
    			            string_literal20 = (IToken)Match(input,T__35,FOLLOW_35_in_general_definition461);  
    			            stream_35.Add(string_literal20);

    			            string_literal21 = (IToken)Match(input,T__29,FOLLOW_29_in_general_definition463);  
    			            stream_29.Add(string_literal21);

    			            PushFollow(FOLLOW_integer_in_general_definition469);
    			            c2 = integer();
    			            state.followingStackPointer--;

    			            stream_integer.Add(c2.Tree);
    			            char_literal23 = (IToken)Match(input,T__27,FOLLOW_27_in_general_definition471);  
    			            stream_27.Add(char_literal23);
    			            
                              ValidateDupliate(curnNodeName, string_literal20); 
                              e_componentStructsList.Remove(1); //FS#95
    			        }
    			        break;
    			    case 3 :
    			        // NCF.g:124:15: 'function' '=' c3= integer ';'
    			        {
    			            // Same pattern, with an integer value and key 2.
    			            string_literal24 = (IToken)Match(input,T__36,FOLLOW_36_in_general_definition484);  
    			            stream_36.Add(string_literal24);

    			            string_literal25 = (IToken)Match(input,T__29,FOLLOW_29_in_general_definition486);  
    			            stream_29.Add(string_literal25);

    			            PushFollow(FOLLOW_integer_in_general_definition492);
    			            c3 = integer();
    			            state.followingStackPointer--;

    			            stream_integer.Add(c3.Tree);
    			            char_literal27 = (IToken)Match(input,T__27,FOLLOW_27_in_general_definition494);  
    			            stream_27.Add(char_literal27);
    			            
                              ValidateDupliate(curnNodeName, string_literal24);
                              e_componentStructsList.Remove(2); //FS#95
    			        }
    			        break;
    			    case 4 :
    			        // NCF.g:126:15: 'variant' '=' c4= integer ';'
    			        {
    			            // Same pattern, with an integer value and key 3.
    			            string_literal28 = (IToken)Match(input,T__37,FOLLOW_37_in_general_definition507);  
    			            stream_37.Add(string_literal28);

    			            string_literal29 = (IToken)Match(input,T__29,FOLLOW_29_in_general_definition509);  
    			            stream_29.Add(string_literal29);

    			            PushFollow(FOLLOW_integer_in_general_definition515);
    			            c4 = integer();
    			            state.followingStackPointer--;

    			            stream_integer.Add(c4.Tree);
    			            char_literal31 = (IToken)Match(input,T__27,FOLLOW_27_in_general_definition517);  
    			            stream_27.Add(char_literal31);
    			            
                              ValidateDupliate(curnNodeName, string_literal28);
                              e_componentStructsList.Remove(3); //FS#95
    			        }
    			        break;
    			    case 5 :
    			        // NCF.g:128:15: 'bitrate' '=' c5= bitrate_definition ';'
    			        {
    			            // The bitrate value is parsed by `bitrate_definition`, and its subtree
    			            // becomes the child of the bitrate node. This entry clears key 4.
    			            string_literal32 = (IToken)Match(input,T__38,FOLLOW_38_in_general_definition530);  
    			            stream_38.Add(string_literal32);

    			            string_literal33 = (IToken)Match(input,T__29,FOLLOW_29_in_general_definition532);  
    			            stream_29.Add(string_literal33);

    			            PushFollow(FOLLOW_bitrate_definition_in_general_definition538);
    			            c5 = bitrate_definition();
    			            state.followingStackPointer--;

    			            stream_bitrate_definition.Add(c5.Tree);
    			            char_literal35 = (IToken)Match(input,T__27,FOLLOW_27_in_general_definition540);  
    			            stream_27.Add(char_literal35);
    			            
                              ValidateDupliate(curnNodeName, string_literal32); 
                              e_componentStructsList.Remove(4); //FS#95
    			        }
    			        break;
    			    case 6 :
    			        // NCF.g:130:15: 'sends_wake_up_signal' '=' c6= char_string ';'
    			        {
    			            // The wake-up entry adds a value check on top of the usual pattern and
    			            // clears key 5.
    			            string_literal36 = (IToken)Match(input,T__39,FOLLOW_39_in_general_definition552);  
    			            stream_39.Add(string_literal36);

    			            string_literal37 = (IToken)Match(input,T__29,FOLLOW_29_in_general_definition554);  
    			            stream_29.Add(string_literal37);

    			            PushFollow(FOLLOW_char_string_in_general_definition560);
    			            c6 = char_string();
    			            state.followingStackPointer--;

    			            stream_char_string.Add(c6.Tree);
    			            char_literal39 = (IToken)Match(input,T__27,FOLLOW_27_in_general_definition562);  
    			            stream_27.Add(char_literal39);
    			            
    			                // `c6.Value` is compared with the quote characters included, so
    			                // only the exact strings `"yes"` or `"no"` in quotes pass. The C#
    			                // `!=` operator compares string contents. If `c6` is null, the
    			                // left side is null, which differs from both strings, so the error
    			                // is added. The error takes its line and column from the keyword
    			                // token.
    			                if ((c6 != null ? c6.Value : null) != "\"yes\"" && (c6 != null ? c6.Value : null) != "\"no\"")
    			                      ErrorsList.Add(CyCreateLINFileError.WithLinePosition(string_literal36.Line, string_literal36.CharPositionInLine, string_literal36.Text + " must be equal to \"yes\" or \"no\""));
    			            
                              // The duplicate check still runs after a failed yes/no check, so one
                              // entry can add two errors.
                              ValidateDupliate(curnNodeName, string_literal36); 
                              e_componentStructsList.Remove(5); //FS#95
    			        }
    			        break;

    			    	default:
    			    	    // This is the only exit from the loop. The lookahead token is left
    			    	    // unconsumed for the closing-brace match that follows.
    			    	    more1 = false;
    			    	    break;
    		    }
    		    } while (more1);

    	          // After the loop the block must end with `}`. Any other token throws, for
    	          // example an unknown field name.
    	          char_literal40 = (IToken)Match(input,T__32,FOLLOW_32_in_general_definition576);  
    	          stream_32.Add(char_literal40);
    	          
	                // The block keyword itself is checked for duplicates, which catches a second
	                // `general_parameters` block under the same node name.
	                ValidateDupliate(curnNodeName, d);

          		    // `root_0` is still null here, so this assignment only gives the rewrite a
          		    // defined `retval.Tree`.
          		    retval.Tree = root_0;

    		    {
    		    // AST REWRITE
    		    // elements:          c4, 32, c5, 36, c2, 35, c1, c6, 34, d, 39, c3, c1, c2, 33, c5, c3, c4, c6
    		    // token labels:      
    		    // rule labels:       retval, c2, c3, c4, c5, c6, c1
    		    // token list labels: 
    		    // rule list labels:  
    		    // wildcard labels: 
    		      retval.Tree = root_0;
    		      // Each label stream wraps the single subtree that the label held last, or
    		      // nothing when the field never appeared. The descriptions passed as names are
    		      // only labels used in error messages.
    		      RewriteRuleSubtreeStream stream_c2 = new RewriteRuleSubtreeStream(adaptor, "rule v1", c2 != null ? (object)c2.Tree : null);
    		      RewriteRuleSubtreeStream stream_c3 = new RewriteRuleSubtreeStream(adaptor, "rule v2", c3 != null ? (object)c3.Tree : null);
    		      RewriteRuleSubtreeStream stream_c4 = new RewriteRuleSubtreeStream(adaptor, "rule v3", c4 != null ? (object)c4.Tree : null);
    		      RewriteRuleSubtreeStream stream_c5 = new RewriteRuleSubtreeStream(adaptor, "rule v4", c5 != null ? (object)c5.Tree : null);
    		      RewriteRuleSubtreeStream stream_c6 = new RewriteRuleSubtreeStream(adaptor, "rule v5", c6 != null ? (object)c6.Tree : null);
    		      RewriteRuleSubtreeStream stream_c1 = new RewriteRuleSubtreeStream(adaptor, "rule v0", c1 != null ? (object)c1.Tree : null);
    		      // `stream_retval` is created but never read in this method.
    		      RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? (object)retval.Tree : null);

    		      // A nil root is a list holder. `RulePostProcessing` later replaces it with its
    		      // single child.
    		      root_0 = (object)adaptor.GetNilNode();
    		      // 133:17: -> ^( 'general_parameters' ( 'LIN_protocol_version' ^( 'LIN_protocol_version' $c1) )* ( 'supplier' ^( 'supplier' $c2) )* ( 'function' ^( 'function' $c3) )* ( 'variant' ^( 'variant' $c4) )* ( 'bitrate' ^( 'bitrate' $c5) )* ( 'sends_wake_up_signal' ^( 'sends_wake_up_signal' $c6) )* )
    		      {
    		          // NCF.g:133:20: ^( 'general_parameters' ( 'LIN_protocol_version' ^( 'LIN_protocol_version' $c1) )* ( 'supplier' ^( 'supplier' $c2) )* ( 'function' ^( 'function' $c3) )* ( 'variant' ^( 'variant' $c4) )* ( 'bitrate' ^( 'bitrate' $c5) )* ( 'sends_wake_up_signal' ^( 'sends_wake_up_signal' $c6) )* )
    		          {
    		          // The `general_parameters` token taken from `stream_33` becomes the real
    		          // root. Every field subtree below is attached to `root_1`.
    		          object root_1 = (object)adaptor.GetNilNode();
    		          root_1 = (object)adaptor.BecomeRoot(stream_33.NextNode(), root_1);

    		          // NCF.g:134:17: ( 'LIN_protocol_version' ^( 'LIN_protocol_version' $c1) )*
    		          while ( stream_c1.HasNext() || stream_34.HasNext() )
    		          {
    		              // NCF.g:134:36: ^( 'LIN_protocol_version' $c1)
    		              {
    		              object root_2 = (object)adaptor.GetNilNode();
    		              root_2 = (object)adaptor.BecomeRoot(stream_34.NextNode(), root_2);

    		              adaptor.AddChild(root_2, stream_c1.NextTree());

    		              adaptor.AddChild(root_1, root_2);
    		              }

    		          }
    		          // Both streams are rewound after use so their cursors start from the
    		          // beginning again if they are read later.
    		          stream_c1.Reset();
    		          stream_34.Reset();

    		          // NCF.g:135:17: ( 'supplier' ^( 'supplier' $c2) )*
    		          while ( stream_35.HasNext() || stream_c2.HasNext() )
    		          {
    		              // NCF.g:135:27: ^( 'supplier' $c2)
    		              {
    		              object root_2 = (object)adaptor.GetNilNode();
    		              root_2 = (object)adaptor.BecomeRoot(stream_35.NextNode(), root_2);

    		              adaptor.AddChild(root_2, stream_c2.NextTree());

    		              adaptor.AddChild(root_1, root_2);
    		              }

    		          }
    		          stream_35.Reset();
    		          stream_c2.Reset();

    		          // NCF.g:136:17: ( 'function' ^( 'function' $c3) )*
    		          while ( stream_36.HasNext() || stream_c3.HasNext() )
    		          {
    		              // NCF.g:136:27: ^( 'function' $c3)
    		              {
    		              object root_2 = (object)adaptor.GetNilNode();
    		              root_2 = (object)adaptor.BecomeRoot(stream_36.NextNode(), root_2);

    		              adaptor.AddChild(root_2, stream_c3.NextTree());

    		              adaptor.AddChild(root_1, root_2);
    		              }

    		          }
    		          stream_36.Reset();
    		          stream_c3.Reset();

    		          // NCF.g:137:17: ( 'variant' ^( 'variant' $c4) )*
    		          while ( stream_37.HasNext() || stream_c4.HasNext() )
    		          {
    		              // NCF.g:137:28: ^( 'variant' $c4)
    		              {
    		              object root_2 = (object)adaptor.GetNilNode();
    		              root_2 = (object)adaptor.BecomeRoot(stream_37.NextNode(), root_2);

    		              adaptor.AddChild(root_2, stream_c4.NextTree());

    		              adaptor.AddChild(root_1, root_2);
    		              }

    		          }
    		          stream_37.Reset();
    		          stream_c4.Reset();

    		          // NCF.g:138:17: ( 'bitrate' ^( 'bitrate' $c5) )*
    		          while ( stream_38.HasNext() || stream_c5.HasNext() )
    		          {
    		              // NCF.g:138:28: ^( 'bitrate' $c5)
    		              {
    		              object root_2 = (object)adaptor.GetNilNode();
    		              root_2 = (object)adaptor.BecomeRoot(stream_38.NextNode(), root_2);

    		              adaptor.AddChild(root_2, stream_c5.NextTree());

    		              adaptor.AddChild(root_1, root_2);
    		              }

    		          }
    		          stream_38.Reset();
    		          stream_c5.Reset();

    		          // NCF.g:139:17: ( 'sends_wake_up_signal' ^( 'sends_wake_up_signal' $c6) )*
    		          while ( stream_39.HasNext() || stream_c6.HasNext() )
    		          {
    		              // NCF.g:139:40: ^( 'sends_wake_up_signal' $c6)
    		              {
    		              object root_2 = (object)adaptor.GetNilNode();
    		              root_2 = (object)adaptor.BecomeRoot(stream_39.NextNode(), root_2);

    		              adaptor.AddChild(root_2, stream_c6.NextTree());

    		              adaptor.AddChild(root_1, root_2);
    		              }

    		          }
    		          stream_39.Reset();
    		          stream_c6.Reset();

    		          // Attaching `root_1` under the nil `root_0` gives a list with one element,
    		          // which post-processing reduces to the `general_parameters` node.
    		          adaptor.AddChild(root_0, root_1);
    		          }

    		      }

    		      // The same assignment appears twice in a row. The second has no further effect.
    		      retval.Tree = root_0;retval.Tree = root_0;
    		    }

    		    // `LT(-1)` is the last consumed token, here the closing brace, so the block's
    		    // token range runs from its keyword to `}`.
    		    retval.Stop = input.LT(-1);

    		    // Post-processing collapses the nil root, and the token boundaries then record the
    		    // source span on the resulting tree.
    		    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		    // After the tree is finished, the loop that follows turns each message still in
    		    // the dictionary into an error without a position. It sits inside the try, so it
    		    // is skipped when parsing throws.
    		    adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    		        				
    		        //FS#95
                    foreach (var item in e_componentStructsList)
                      ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(item.Value.ToString()));
    		}
    	}
    	catch (RecognitionException re) 
    	{
    		// `ReportError` records the exception and `Recover` consumes tokens to resynchronize.
    		// No missing-field errors are added on this path.
    		ReportError(re);
    		Recover(input,re);
    	// The error node covers the tokens from the rule's start to the last consumed one, so
    	// callers always receive a non-null tree object.
    	retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        // `retval` is returned on both the success path and the recovered path, with `Start`
        // always set.
        return retval;
    }
}
}
