/*
 * Recursive-descent rules of an ANTLR tree-building parser for signal property blocks, encoding
 * definition lists and initial values. Each rule records its start token, matches tokens and calls
 * sub-rules (each call wrapped by PushFollow and a followingStackPointer decrement), and buffers
 * what it matched in rewrite streams. It then rebuilds an AST from those streams and stamps it
 * with its token range. signal_properties calls init_value, which picks init_value_scalar or
 * init_value_array by one token of lookahead; both emit a VALUE subtree followed by a TYPE
 * subtree. Syntax errors are reported, recovered from and turned into an error node instead of
 * being thrown to the caller.
 */
using global::System;
using global::System.Collections.Generic;
using global::Antlr.Runtime;
using IList 		= global::System.Collections.IList;
using ArrayList 	= global::System.Collections.ArrayList;

using IDictionary	= global::System.Collections.IDictionary;
using Hashtable 	= global::System.Collections.Hashtable;


using Antlr.Runtime.Tree;
public partial class NCFGrammarParser : Parser {
    
    // $ANTLR start "signal_properties"
    public NCFGrammarParser.signal_properties_return signal_properties(string frameName, string signalName) {
        // The return object carries Start, Stop and the built Tree; Start is the first lookahead
        // token, taken before anything is consumed, so error nodes and token boundaries can span
        // the whole rule.
        NCFGrammarParser.signal_properties_return retval = new NCFGrammarParser.signal_properties_return();
        retval.Start = input.LT(1);
        
        object root_0 = null;
        
        IToken string_literal85 = null;
        IToken char_literal86 = null;
        IToken char_literal88 = null;
        IToken string_literal89 = null;
        IToken char_literal90 = null;
        IToken char_literal92 = null;
        IToken string_literal93 = null;
        IToken char_literal94 = null;
        IToken char_literal96 = null;
        IToken char_literal98 = null;
        // Each labelled token or sub-rule result is overwritten when its property repeats, so
        // after the loop it holds only the last one matched; the rewrite below reads only these
        // last values for its s0 to s3 streams.
        NCFGrammarParser.init_value_return init_value87 = default(NCFGrammarParser.init_value_return);
        NCFGrammarParser.integer_return integer91 = default(NCFGrammarParser.integer_return);
        NCFGrammarParser.integer_return integer95 = default(NCFGrammarParser.integer_return);
        NCFGrammarParser.encoding_name_return encoding_name97 = default(NCFGrammarParser.encoding_name_return);
        
        // These streams buffer every keyword token and sub-rule tree matched, named by token type
        // number, so the rewrite phase can replay them after parsing has finished.
        RewriteRuleTokenStream stream_67 = new RewriteRuleTokenStream(adaptor,"token 67");
        RewriteRuleTokenStream stream_66 = new RewriteRuleTokenStream(adaptor,"token 66");
        RewriteRuleTokenStream stream_65 = new RewriteRuleTokenStream(adaptor,"token 65");
        RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor,"token 27");
        RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor,"token 29");
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        RewriteRuleSubtreeStream stream_encoding_name = new RewriteRuleSubtreeStream(adaptor,"rule encoding_name");
        RewriteRuleSubtreeStream stream_init_value = new RewriteRuleSubtreeStream(adaptor,"rule init_value");


                            // The map starts with one message per tracked property (init value,
                            // size, offset). Matching a property removes its entry, and whatever
                            // is left after the loop becomes one error per absent property.
                            // Example: a block with only the init value and size entries leaves
                            // the Offset message, so exactly one error is added. Removing a key
                            // that is already gone just returns false, so a repeated property does
                            // not throw here.
                            Dictionary<int, string> errorsMap = new System.Collections.Generic.Dictionary<int, string>();
                            errorsMap.Add((int)State.InitValue, string.Format(messageFormat, "init_value"));
                            errorsMap.Add((int)State.Size, string.Format(messageFormat, "size"));
                            errorsMap.Add((int)State.Offset, string.Format(messageFormat, "offset"));

        try 
    	{
    	    // Properties may come in any order and any number of times. The loop runs until the
    	    // lookahead is none of the four starting tokens, which may already be true on the
    	    // first pass; that leaves all three messages in errorsMap.
    	    while (true)
    	    {
    	        // 5 is the exit choice, kept when the lookahead token is not 65, 66, 67 or ID.
    	        int alt6 = 5;
    	        switch ( input.LA(1) ) 
    	        {
    	        case 65:
    	        	{
    	            alt6 = 1;
    	            }
    	            break;
    	        case 66:
    	        	{
    	            alt6 = 2;
    	            }
    	            break;
    	        case 67:
    	        	{
    	            alt6 = 3;
    	            }
    	            break;
    	        case ID:
    	        	{
    	            alt6 = 4;
    	            }
    	            break;
    	        }

    	        if (alt6 == 5)
    	        {
    	            break;
    	        }

    	        switch (alt6) 
    	        {
    	            case 1 :
    	                {
    	                	// Each keyword case has the same shape: the keyword token, token 29, a
    	                	// value, then token 27.
    	                	string_literal85=(IToken)Match(input,65,FOLLOW_65_in_signal_properties1575); 
    	                	stream_65.Add(string_literal85);

    	                	char_literal86=(IToken)Match(input,29,FOLLOW_29_in_signal_properties1577); 
    	                	stream_29.Add(char_literal86);

    	                	// PushFollow records the follow set used for error recovery inside
    	                	// init_value. The decrement after the call pops it again and must stay
    	                	// paired with every PushFollow.
    	                	PushFollow(FOLLOW_init_value_in_signal_properties1583);
    	                	init_value87 = init_value();
    	                	state.followingStackPointer--;

    	                	stream_init_value.Add(init_value87.Tree);
    	                	char_literal88=(IToken)Match(input,27,FOLLOW_27_in_signal_properties1585); 
    	                	stream_27.Add(char_literal88);


    	                	        // The key passed here is curnNodeName, frameName and
    	                	        // signalName joined directly, passed together with the keyword
    	                	        // token just matched.
    	                	        ValidateDupliate(curnNodeName + frameName + signalName, string_literal85);
    	                	        // Marks the init value as seen, so no error is emitted for it
    	                	        // after the loop.
    	                	        errorsMap.Remove((int)State.InitValue);
    	                }
    	                break;
    	            case 2 :
    	                {
    	                	string_literal89=(IToken)Match(input,66,FOLLOW_66_in_signal_properties1597); 
    	                	stream_66.Add(string_literal89);

    	                	char_literal90=(IToken)Match(input,29,FOLLOW_29_in_signal_properties1599); 
    	                	stream_29.Add(char_literal90);

    	                	PushFollow(FOLLOW_integer_in_signal_properties1605);
    	                	integer91 = integer();
    	                	state.followingStackPointer--;

    	                	stream_integer.Add(integer91.Tree);
    	                	char_literal92=(IToken)Match(input,27,FOLLOW_27_in_signal_properties1607); 
    	                	stream_27.Add(char_literal92);


    	                	        ValidateDupliate(curnNodeName + frameName + signalName, string_literal89);
    	                	        // Token 66 clears the Offset entry, not Size.
    	                	        errorsMap.Remove((int)State.Offset);
    	                }
    	                break;
    	            case 3 :
    	                {
    	                	string_literal93=(IToken)Match(input,67,FOLLOW_67_in_signal_properties1619); 
    	                	stream_67.Add(string_literal93);

    	                	char_literal94=(IToken)Match(input,29,FOLLOW_29_in_signal_properties1621); 
    	                	stream_29.Add(char_literal94);

    	                	PushFollow(FOLLOW_integer_in_signal_properties1627);
    	                	integer95 = integer();
    	                	state.followingStackPointer--;

    	                	stream_integer.Add(integer95.Tree);
    	                	char_literal96=(IToken)Match(input,27,FOLLOW_27_in_signal_properties1629); 
    	                	stream_27.Add(char_literal96);


    	                	        ValidateDupliate(curnNodeName + frameName + signalName, string_literal93);
    	                	        // Token 67 clears the Size entry.
    	                	        errorsMap.Remove((int)State.Size);
    	                }
    	                break;
    	            case 4 :
    	                {
    	                	// An ID lookahead selects this case. It does not touch errorsMap and
    	                	// is not passed to ValidateDupliate.
    	                	PushFollow(FOLLOW_encoding_name_in_signal_properties1641);
    	                	encoding_name97 = encoding_name();
    	                	state.followingStackPointer--;

    	                	stream_encoding_name.Add(encoding_name97.Tree);
    	                	char_literal98=(IToken)Match(input,27,FOLLOW_27_in_signal_properties1643); 
    	                	stream_27.Add(char_literal98);
    	                }
    	                break;
    	        }
    	    }

    	    // AST REWRITE
    	    retval.Tree = root_0;
    	    // Each of these streams wraps a single tree: the last one parsed for that alternative.
    	    // If that alternative never matched, the value is null and the stream is empty.
    	    RewriteRuleSubtreeStream stream_s0 = new RewriteRuleSubtreeStream(adaptor, "rule s0", init_value87!=null ? init_value87.Tree : null);
    	    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
    	    RewriteRuleSubtreeStream stream_s2 = new RewriteRuleSubtreeStream(adaptor, "rule s2", integer95!=null ? integer95.Tree : null);
    	    RewriteRuleSubtreeStream stream_s1 = new RewriteRuleSubtreeStream(adaptor, "rule s1", integer91!=null ? integer91.Tree : null);
    	    RewriteRuleSubtreeStream stream_s3 = new RewriteRuleSubtreeStream(adaptor, "rule s3", encoding_name97!=null ? encoding_name97.Tree : null);

    	    // The result root is a nil node, so each property subtree becomes a sibling in a flat
    	    // list.
    	    root_0 = (object)adaptor.GetNilNode();
    	    // Builds ^(token65 init_value) for each keyword buffered in stream_65; the loop also
    	    // continues while stream_s0 still has its tree.
    	    while ( stream_s0.HasNext() || stream_65.HasNext() )
    	    {
    	        object root_1 = (object)adaptor.GetNilNode();
    	        root_1 = (object)adaptor.BecomeRoot((object)stream_65.NextNode(), root_1);

    	        adaptor.AddChild(root_1, stream_s0.NextTree());

    	        adaptor.AddChild(root_0, root_1);
    	    }
    	    stream_s0.Reset();
    	    stream_65.Reset();

    	    // Same pairing for token 66 and integer91, the last integer parsed in the offset case.
    	    while ( stream_66.HasNext() || stream_s1.HasNext() )
    	    {
    	        object root_1 = (object)adaptor.GetNilNode();
    	        root_1 = (object)adaptor.BecomeRoot((object)stream_66.NextNode(), root_1);

    	        adaptor.AddChild(root_1, stream_s1.NextTree());

    	        adaptor.AddChild(root_0, root_1);
    	    }
    	    stream_66.Reset();
    	    stream_s1.Reset();

    	    // Token 67 is paired with integer95, the last integer from the size case.
    	    while ( stream_s2.HasNext() || stream_67.HasNext() )
    	    {
    	        object root_1 = (object)adaptor.GetNilNode();
    	        root_1 = (object)adaptor.BecomeRoot((object)stream_67.NextNode(), root_1);

    	        adaptor.AddChild(root_1, stream_s2.NextTree());

    	        adaptor.AddChild(root_0, root_1);
    	    }
    	    stream_s2.Reset();
    	    stream_67.Reset();

    	    // An imaginary ENCODINGNAME node is created as parent, because the encoding_name case
    	    // has no keyword token of its own to use as root.
    	    while ( stream_s3.HasNext() )
    	    {
    	        object root_1 = (object)adaptor.GetNilNode();
    	        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ENCODINGNAME, "ENCODINGNAME"), root_1);

    	        adaptor.AddChild(root_1, stream_s3.NextTree());

    	        adaptor.AddChild(root_0, root_1);
    	    }
    	    stream_s3.Reset();

    	    retval.Tree = root_0;
    	    // Stop is the last token consumed (LT(-1)), which closes the range given to
    	    // SetTokenBoundaries.
    	    retval.Stop = input.LT(-1);

    						// RulePostProcessing collapses a nil root. With no children the tree
    						// becomes null, one child becomes the tree itself, and several
    						// children stay as a list.
    						retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    						adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    					
    		    // This runs only after a successful parse. If a RecognitionException is thrown,
    		    // the catch skips it and no errors for absent properties are added. Each error is
    		    // created without a line position.
    		    foreach (System.Collections.Generic.KeyValuePair<int, string> pair in errorsMap)
    		    {
    		        ErrorsList.Add(LIN_v1_30.CyCreateLINFileError.WithOutLinePosition(pair.Value.ToString()));
    		    }
    		    
    	}
    	catch (RecognitionException re) 
    	{
    	   	// ReportError reports the exception and Recover consumes input to resynchronize. The
    	   	// returned tree becomes an error node spanning from Start to the last consumed token.
    	   	ReportError(re);
    		Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
    	}
        return retval;
    }

    // $ANTLR start "encoding_definition"
    // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:382:1: encoding_definition : 'encoding_definitions' '{' ( encode )+ '}' -> ^( 'encoding_definitions' ( encode )+ ) ;
    public NCFGrammarParser.encoding_definition_return encoding_definition() {
        // The shape matched is token 68, token 31, one or more encode entries, then token 32.
        NCFGrammarParser.encoding_definition_return retval = new NCFGrammarParser.encoding_definition_return();
        retval.Start = input.LT(1);
        
        object root_0 = null;
        
        IToken string_literal120 = null;
        IToken char_literal121 = null;
        IToken char_literal123 = null;
        NCFGrammarParser.encode_return encode122 = default(NCFGrammarParser.encode_return);
        
        RewriteRuleTokenStream stream_68 = new RewriteRuleTokenStream(adaptor,"token 68");
        RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
        RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
        RewriteRuleSubtreeStream stream_encode = new RewriteRuleSubtreeStream(adaptor,"rule encode");
        try 
    	{
    	    {
    	    	string_literal120=(IToken)Match(input,68,FOLLOW_68_in_encoding_definition1770); 
    	    	stream_68.Add(string_literal120);

    	    	char_literal121=(IToken)Match(input,31,FOLLOW_31_in_encoding_definition1774); 
    	    	stream_31.Add(char_literal121);

    	    	// cnt7 counts encode entries, so an empty list can be told apart from the end of a
    	    	// non-empty one.
    	    	int cnt7 = 0;
    	    	while (true) 
    	    	{
    	    	    int alt7 = 2;
    	    	    int LA7_0 = input.LA(1);

    	    	    // Only an ID lookahead starts another encode; anything else ends the list.
    	    	    if ( (LA7_0 == ID) )
    	    	    {
    	    	        alt7 = 1;
    	    	    }


    	    	    if (alt7 == 1)
    	    	    {
    	    	    	PushFollow(FOLLOW_encode_in_encoding_definition1779);
    	    	    	encode122 = encode();
    	    	    	state.followingStackPointer--;

    	    	    	stream_encode.Add(encode122.Tree);
    	    	    }
    	    	    else
    	    	    {
    	    	        // At least one encode is required. With zero matched, an
    	    	        // EarlyExitException with decision number 18 is thrown and handled by the
    	    	        // catch below.
    	    	        if ( cnt7 >= 1 ) break;

    	    	        EarlyExitException eee =
    	    	            new EarlyExitException(18, input);
    	    	        throw eee;
    	    	    }
    	    	    cnt7++;
    	    	}

    	    	char_literal123=(IToken)Match(input,32,FOLLOW_32_in_encoding_definition1784); 
    	    	stream_32.Add(char_literal123);


    	    							// The check uses curnNodeName alone, with the keyword
    	    							// token, and runs after the closing token has been
    	    							// matched.
    	    							ValidateDupliate(curnNodeName, string_literal120);
    	    						
    	    // AST REWRITE
    	    // elements:          encode, 68
    	    // token labels:      
    	    // rule labels:       retval
    	    // token list labels: 
    	    // rule list labels:  
    	    // wildcard labels: 
    	    retval.Tree = root_0;
    	    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    root_0 = (object)adaptor.GetNilNode();
    	    // 391:6: -> ^( 'encoding_definitions' ( encode )+ )
    	    {
    	        object root_1 = (object)adaptor.GetNilNode();
    	        // The keyword token buffered in stream_68 becomes the parent of every encode tree.
    	        root_1 = (object)adaptor.BecomeRoot((object)stream_68.NextNode(), root_1);

    	        // The parse loop already guarantees at least one encode, so this check only
    	        // mirrors the + in the rewrite.
    	        if ( !(stream_encode.HasNext()) ) {
    	            throw new RewriteEarlyExitException();
    	        }
    	        while ( stream_encode.HasNext() )
    	        {
    	            adaptor.AddChild(root_1, stream_encode.NextTree());

    	        }
    	        stream_encode.Reset();

    	        adaptor.AddChild(root_0, root_1);
    	    }

    	    retval.Tree = root_0;}
    	    retval.Stop = input.LT(-1);

    						// The nil root holds one child here, so post-processing returns the
    						// keyword-rooted tree itself.
    						retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    						adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    					
    	}
    	catch (RecognitionException re) 
    	{
    	   	ReportError(re);
    		Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
    	}
        return retval;
    }

    // $ANTLR start "init_value"
    // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:173:1: init_value : ( init_value_scalar -> init_value_scalar | init_value_array -> init_value_array );
    public NCFGrammarParser.init_value_return init_value() {
        NCFGrammarParser.init_value_return retval = new NCFGrammarParser.init_value_return();
        retval.Start = input.LT(1);
        
        object root_0 = null;
        
        NCFGrammarParser.init_value_scalar_return init_value_scalar99 = default(NCFGrammarParser.init_value_scalar_return);
        NCFGrammarParser.init_value_array_return init_value_array100 = default(NCFGrammarParser.init_value_array_return);
        
        try 
    	{
    	    // One token of lookahead decides the branch. A token type in the INT to HEX range
    	    // chooses the scalar form, token 31 chooses the array form, and anything else raises
    	    // NoViableAltException with decision 16.
    	    int alt8 = 2;
    	    int LA8_0 = input.LA(1);

    	    if ( ((LA8_0 >= INT && LA8_0 <= HEX)) )
    	    {
    	        alt8 = 1;
    	    }
    	    else if ( (LA8_0 == 31) )
    	    {
    	        alt8 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d8s0 =
    	            new NoViableAltException("", 16, 0, input);

    	        throw nvae_d8s0;
    	    }
    	    switch (alt8) 
    	    {
    	        case 1 :
    	            // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:174:4: init_value_scalar
    	            {
    	            	// No rewrite happens here. The chosen sub-rule's tree, a VALUE and TYPE
    	            	// pair, is added as-is under a nil root.
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	PushFollow(FOLLOW_init_value_scalar_in_init_value1689);
    	            	init_value_scalar99 = init_value_scalar();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, init_value_scalar99.Tree);

    	            }
    	            break;
    	        case 2 :
    	            // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:175:4: init_value_array
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	PushFollow(FOLLOW_init_value_array_in_init_value1693);
    	            	init_value_array100 = init_value_array();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, init_value_array100.Tree);

    	            }
    	            break;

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
        return retval;
    }

    // $ANTLR start "init_value_scalar"
    // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:179:1: init_value_scalar : integer -> ^( VALUE integer ) TYPE[SCALAR] ;
    public NCFGrammarParser.init_value_scalar_return init_value_scalar() {
        // Example: a single integer yields ^(VALUE integer) followed by ^(TYPE SCALAR) under a nil
        // root. With two children, RulePostProcessing keeps the nil root, so callers receive both
        // siblings.
        NCFGrammarParser.init_value_scalar_return retval = new NCFGrammarParser.init_value_scalar_return();
        retval.Start = input.LT(1);
        
        object root_0 = null;
        
        NCFGrammarParser.integer_return integer101 = default(NCFGrammarParser.integer_return);
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        try 
    	{
    	    {
    	    	PushFollow(FOLLOW_integer_in_init_value_scalar1702);
    	    	integer101 = integer();
    	    	state.followingStackPointer--;

    	    	stream_integer.Add(integer101.Tree);
    	    	// AST REWRITE
    	    	// elements:          integer
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.GetNilNode();
    	    	// 183:2: -> ^( VALUE integer ) TYPE[SCALAR]
    	    	{
    	    	    // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:184:3: ^( VALUE integer )
    	    	    {
    	    	    object root_1 = (object)adaptor.GetNilNode();
    	    	    // VALUE and TYPE are imaginary node types created from scratch; no input token
    	    	    // backs them.
    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VALUE, "VALUE"), root_1);

    	    	    adaptor.AddChild(root_1, stream_integer.NextTree());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }
    	    	    // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:186:2: ^( TYPE[SCALAR] )
    	    	    {
    	    	    object root_1 = (object)adaptor.GetNilNode();
    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(TYPE, "TYPE"), root_1);

    	    	    // The SCALAR child marks this value as one integer, setting it apart from the
    	    	    // ARRAY form built by init_value_array.
    	    	    adaptor.AddChild(root_1, (object)adaptor.Create(SCALAR, "SCALAR"));

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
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
        return retval;
    }

    // $ANTLR start "init_value_array"
    // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:189:1: init_value_array : '(' integer ( ',' integer )* ')' -> ^( VALUE ( integer )+ ) TYPE[ARRAY] ;
    public NCFGrammarParser.init_value_array_return init_value_array() {
        // The shape matched is token 31, an integer, any number of token 45 plus integer pairs,
        // then token 32.
        NCFGrammarParser.init_value_array_return retval = new NCFGrammarParser.init_value_array_return();
        retval.Start = input.LT(1);
        
        object root_0 = null;
        
        IToken char_literal102 = null;
        IToken char_literal104 = null;
        IToken char_literal106 = null;
        NCFGrammarParser.integer_return integer103 = default(NCFGrammarParser.integer_return);
        NCFGrammarParser.integer_return integer105 = default(NCFGrammarParser.integer_return);
        
        RewriteRuleTokenStream stream_45 = new RewriteRuleTokenStream(adaptor,"token 45");
        RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
        RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        try 
    	{
    	    {
    	    	char_literal102=(IToken)Match(input,31,FOLLOW_31_in_init_value_array1725); 
    	    	stream_31.Add(char_literal102);

    	    	PushFollow(FOLLOW_integer_in_init_value_array1727);
    	    	integer103 = integer();
    	    	state.followingStackPointer--;

    	    	stream_integer.Add(integer103.Tree);
    	    	// C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:190:16: ( ',' integer )*
    	    	while (true) 
    	    	{
    	    	    int alt9 = 2;
    	    	    int LA9_0 = input.LA(1);

    	    	    // Each token 45 announces another integer. Any other token ends the list and
    	    	    // must then be token 32, or the Match after the loop fails.
    	    	    if ( (LA9_0 == 45) )
    	    	    {
    	    	        alt9 = 1;
    	    	    }


    	    	    // Leaving here consumes nothing, so the lookahead token is still there for the
    	    	    // closing Match.
    	    	    if (alt9 != 1)
    	    	    {
    	    	        break;
    	    	    }

    	    	    char_literal104=(IToken)Match(input,45,FOLLOW_45_in_init_value_array1730); 
    	    	    stream_45.Add(char_literal104);

    	    	    PushFollow(FOLLOW_integer_in_init_value_array1732);
    	    	    integer105 = integer();
    	    	    state.followingStackPointer--;

    	    	    // All integers, the first and the repeated ones, accumulate in stream_integer
    	    	    // in input order.
    	    	    stream_integer.Add(integer105.Tree);
    	    	}

    	    	char_literal106=(IToken)Match(input,32,FOLLOW_32_in_init_value_array1737); 
    	    	stream_32.Add(char_literal106);

    	    	// AST REWRITE
    	    	// elements:          integer
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.GetNilNode();
    	    	// 193:2: -> ^( VALUE ( integer )+ ) TYPE[ARRAY]
    	    	{
    	    	    // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:194:3: ^( VALUE ( integer )+ )
    	    	    {
    	    	    object root_1 = (object)adaptor.GetNilNode();
    	    	    // Example: three integers give ^(VALUE i1 i2 i3) followed by ^(TYPE ARRAY).
    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VALUE, "VALUE"), root_1);

    	    	    // This cannot fire after a successful parse, since the first integer is
    	    	    // mandatory.
    	    	    if ( !(stream_integer.HasNext()) ) {
    	    	        throw new RewriteEarlyExitException();
    	    	    }
    	    	    while ( stream_integer.HasNext() )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_integer.NextTree());

    	    	    }
    	    	    stream_integer.Reset();

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }
    	    	    // C:\\Work\\LIN\\LIN_v1_30\\NCFGrammarParser.g:196:2: ^( TYPE[ARRAY] )
    	    	    {
    	    	    object root_1 = (object)adaptor.GetNilNode();
    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(TYPE, "TYPE"), root_1);

    	    	    // The ARRAY child marks a list value, even when only one integer was inside
    	    	    // the brackets.
    	    	    adaptor.AddChild(root_1, (object)adaptor.Create(ARRAY, "ARRAY"));

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    	    retval.Stop = input.LT(-1);

    						retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    						// The boundaries cover the whole array, from its opening token 31 to
    						// its closing token 32.
    						adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    					
    	}
    	catch (RecognitionException re) 
    	{
    	   	ReportError(re);
    		Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
    	}
        return retval;
    }

}
