/*
 * Parses the node-definition and node-composition sections of an LDF input with an ANTLR 3 parser
 * and builds AST subtrees from them. node_def reads a braced block that may hold any number of
 * master and slave entries in any order, and reports an error for each kind that never appears. It
 * then rewrites the result into at most two subtrees, one rooted at the master keyword and one at
 * the slaves keyword, each with its node names as children. node_name, time_base, jitter,
 * max_header_length and response_tolerance each call one sub-rule and pass its tree up.
 * node_composition_def keeps every matched token and each configuration_def tree as one flat list.
 * Every rule records its start and stop tokens; on a RecognitionException it reports the error,
 * resynchronises the input and returns an error node instead of throwing.
 */
namespace LIN_v5_0
{
    using System;
    using System.Collections.Generic;
    using Antlr.Runtime;
    using Hashtable = System.Collections.Hashtable;
    using IList      = System.Collections.IList;
    using ArrayList  = System.Collections.ArrayList;

    using IDictionary          = System.Collections.IDictionary;
    using DictionaryEntry      = System.Collections.DictionaryEntry;
    using Antlr.Runtime.Tree;

    public partial class CyLDFGrammarParser : Parser
    {
        // $ANTLR start "node_def"
        #region node_def
        // $ANTLR start "node_def"
        public CyLDFGrammarParser.node_def_return node_def() // throws RecognitionException [1]
        {   
            // The return object carries the start and stop tokens and the finished tree; the
            // caller reads the tree from it, so it is filled in on both the success and the error
            // path.
            CyLDFGrammarParser.node_def_return retval = new CyLDFGrammarParser.node_def_return();
            // The first lookahead token is recorded before anything is consumed, so the tree's
            // token boundaries and any error node both begin at the rule's first token.
            retval.Start = input.LT(1);
            object root_0 = null;

            // The three keyword tokens are kept by name because they are handed to
            // ValidateDupliate later; the numbered literals are only collected into rewrite
            // streams.
            IToken nodesToken = null;
            IToken masterToken = null;
            IToken slavesToken = null;
            IToken literal44 = null;
            IToken literal46a = null;
            IToken literal47a = null;
            IToken literal48a = null;
            IToken literal47b = null;
            IToken literal48b = null;
            IToken literal47c = null;
            IToken literal49 = null;
            IToken literal47d = null;
            IToken literal50 = null;
            IToken literal34a = null;
            IToken literal46b = null;
            IToken literal47e = null;
            IToken literal34b = null;
            IToken literal52 = null;
            // list_s0 gathers the node-name trees from master entries and list_s1 those from slave
            // entries; they stay null until a first name is seen, and only these lists reach the
            // rewritten tree.
            IList list_s0 = null;
            IList list_s1 = null;
            CyLDFGrammarParser.time_base_return time_base24 = default(CyLDFGrammarParser.time_base_return);

            CyLDFGrammarParser.jitter_return jitter25 = default(CyLDFGrammarParser.jitter_return);

            CyLDFGrammarParser.max_header_length_return max_header_length26 = default(CyLDFGrammarParser.max_header_length_return);

            CyLDFGrammarParser.response_tolerance_return response_tolerance27 = default(CyLDFGrammarParser.response_tolerance_return);

            CyLDFGrammarParser.node_name_return node_name28 = default(CyLDFGrammarParser.node_name_return);

            CyLDFGrammarParser.node_name_return node_name29 = default(CyLDFGrammarParser.node_name_return);

            // Every matched token and sub-rule tree is added to these streams, but the rewrite
            // below reads only the master and slaves keyword streams. The parsed timing values
            // therefore never appear in the output tree.
            RewriteRuleTokenStream stream_44 = new RewriteRuleTokenStream(adaptor,"token 44");
            RewriteRuleTokenStream stream_45 = new RewriteRuleTokenStream(adaptor,"token 45");
            RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor,"token 34");
            RewriteRuleTokenStream stream_51 = new RewriteRuleTokenStream(adaptor,"token 51");
            RewriteRuleTokenStream stream_49 = new RewriteRuleTokenStream(adaptor,"token 49");
            RewriteRuleTokenStream stream_47 = new RewriteRuleTokenStream(adaptor,"token 47");
            RewriteRuleTokenStream stream_48 = new RewriteRuleTokenStream(adaptor,"token 48");
            RewriteRuleTokenStream stream_50 = new RewriteRuleTokenStream(adaptor,"token 50");
            RewriteRuleTokenStream stream_52 = new RewriteRuleTokenStream(adaptor,"token 52");
            RewriteRuleTokenStream stream_43 = new RewriteRuleTokenStream(adaptor,"token 43");
            RewriteRuleTokenStream stream_46 = new RewriteRuleTokenStream(adaptor,"token 46");
            RewriteRuleSubtreeStream stream_max_header_length = new RewriteRuleSubtreeStream(adaptor,"rule max_header_length");
            RewriteRuleSubtreeStream stream_jitter = new RewriteRuleSubtreeStream(adaptor,"rule jitter");
            RewriteRuleSubtreeStream stream_time_base = new RewriteRuleSubtreeStream(adaptor,"rule time_base");
            RewriteRuleSubtreeStream stream_node_name = new RewriteRuleSubtreeStream(adaptor,"rule node_name");
            RewriteRuleSubtreeStream stream_response_tolerance = new RewriteRuleSubtreeStream(adaptor,"rule response_tolerance");
// Each kind of entry starts out marked as absent; parsing an entry removes its key, and whatever
// keys remain at the end become reported errors.
String ErrTemplate = "{0} struct is absent";  
const int Master = 0; 
const int Slaves = 1;
Dictionary<int, string> ErrorsDictionary = new Dictionary<int, string>()
    { {Master, string.Format(ErrTemplate, "Master")}, 
        {Slaves, string.Format(ErrTemplate, "Slaves")} };	
            try 
    	    {
            {
            	// The block must open with the keyword token followed by the opening token; a
            	// mismatch throws and jumps to the catch below.
            	nodesToken=(IToken)Match(input,T__43,FOLLOW_43_in_node_def656);
            	stream_43.Add(nodesToken);
            	literal44=(IToken)Match(input,T__44,FOLLOW_44_in_node_def660);
            	stream_44.Add(literal44);
            	// Master and slave entries may appear in any order and any number of times,
            	// including zero; the loop ends at the first token that starts neither.
            	while (true)
            	{
            	    // alt16 defaults to 3 so that any other lookahead token takes the break
            	    // branch.
            	    int alt16 = 3;
            	    int LA16_0 = input.LA(1);

            	    if ( (LA16_0 == T__45) )
            	    {
            	        alt16 = 1;
            	    }
            	    else if ( (LA16_0 == T__51) )
            	    {
            	        alt16 = 2;
            	    }

            	    if ( alt16 == 1 )
            	    {
            	        // Master entry: keyword, separator, one node name, then the time base and
            	        // jitter values, each preceded by T__47 and followed by its closing token.
            	        masterToken=(IToken)Match(input,T__45,FOLLOW_45_in_node_def671);
            	        stream_45.Add(masterToken);
            	        literal46a=(IToken)Match(input,T__46,FOLLOW_46_in_node_def673);
            	        stream_46.Add(literal46a);
            	        // PushFollow records the follow set used for error recovery inside the
            	        // sub-rule, and the _fsp decrement after each call pops it again; the two
            	        // must stay paired.
            	        PushFollow(FOLLOW_node_name_in_node_def678);
            	        node_name28 = node_name();
            	        state._fsp--;
            	        stream_node_name.Add(node_name28.Tree);
            	        // The list is created lazily, so a block with no master entry leaves
            	        // list_s0 null.
            	        if (list_s0 == null) list_s0 = new ArrayList();
            	        list_s0.Add(node_name28.Tree);
            	        literal47a=(IToken)Match(input,T__47,FOLLOW_47_in_node_def680);
            	        stream_47.Add(literal47a);
            	        PushFollow(FOLLOW_time_base_in_node_def682);
            	        time_base24 = time_base();
            	        state._fsp--;
            	        stream_time_base.Add(time_base24.Tree);
            	        literal48a=(IToken)Match(input,T__48,FOLLOW_48_in_node_def684);
            	        stream_48.Add(literal48a);
            	        literal47b=(IToken)Match(input,T__47,FOLLOW_47_in_node_def686);
            	        stream_47.Add(literal47b);
            	        PushFollow(FOLLOW_jitter_in_node_def688);
            	        jitter25 = jitter();
            	        state._fsp--;
            	        stream_jitter.Add(jitter25.Tree);
            	        literal48b=(IToken)Match(input,T__48,FOLLOW_48_in_node_def690);
            	        stream_48.Add(literal48b);
            	        // The header-length and response-tolerance pair is optional and is only
            	        // entered when another T__47 follows the jitter value; both values must
            	        // then appear together.
            	        if ( input.LA(1) == T__47 )
            	        {
            	            literal47c=(IToken)Match(input,T__47,FOLLOW_47_in_node_def693);
            	            stream_47.Add(literal47c);
            	            PushFollow(FOLLOW_max_header_length_in_node_def695);
            	            max_header_length26 = max_header_length();
            	            state._fsp--;
            	            stream_max_header_length.Add(max_header_length26.Tree);
            	            literal49=(IToken)Match(input,T__49,FOLLOW_49_in_node_def697);
            	            stream_49.Add(literal49);
            	            literal47d=(IToken)Match(input,T__47,FOLLOW_47_in_node_def699);
            	            stream_47.Add(literal47d);
            	            PushFollow(FOLLOW_response_tolerance_in_node_def701);
            	            response_tolerance27 = response_tolerance();
            	            state._fsp--;
            	            stream_response_tolerance.Add(response_tolerance27.Tree);
            	            literal50=(IToken)Match(input,T__50,FOLLOW_50_in_node_def703);
            	            stream_50.Add(literal50);
            	        }
            	        // The entry ends with T__34; only after it is matched is the entry counted
            	        // and its keyword passed to ValidateDupliate.
            	        literal34a=(IToken)Match(input,T__34,FOLLOW_34_in_node_def707);
            	        stream_34.Add(literal34a);
            	        ValidateDupliate(masterToken);
            	        // Removing the key means no 'Master struct is absent' error is added at
            	        // the end. Remove on a key that is already gone does nothing, so a second
            	        // master entry is harmless here.
            	        ErrorsDictionary.Remove(Master);
            	    }
            	    else if ( alt16 == 2 )
            	    {
            	        // Slave entry: keyword, separator and at least one node name, with further
            	        // names each preceded by T__47.
            	        slavesToken=(IToken)Match(input,T__51,FOLLOW_51_in_node_def724);
            	        stream_51.Add(slavesToken);
            	        literal46b=(IToken)Match(input,T__46,FOLLOW_46_in_node_def726);
            	        stream_46.Add(literal46b);
            	        PushFollow(FOLLOW_node_name_in_node_def731);
            	        node_name29 = node_name();
            	        state._fsp--;
            	        stream_node_name.Add(node_name29.Tree);
            	        if (list_s1 == null) list_s1 = new ArrayList();
            	        list_s1.Add(node_name29.Tree);
            	        // Each extra T__47 is taken as the start of another slave name; for
            	        // example 'A' then T__47 'B' then T__47 'C' leaves three trees in list_s1.
            	        while ( input.LA(1) == T__47 )
            	        {
            	            literal47e=(IToken)Match(input,T__47,FOLLOW_47_in_node_def734);
            	            stream_47.Add(literal47e);
            	            PushFollow(FOLLOW_node_name_in_node_def738);
            	            node_name29 = node_name();
            	            state._fsp--;
            	            stream_node_name.Add(node_name29.Tree);
            	            if (list_s1 == null) list_s1 = new ArrayList();
            	            list_s1.Add(node_name29.Tree);
            	        }
            	        literal34b=(IToken)Match(input,T__34,FOLLOW_34_in_node_def742);
            	        stream_34.Add(literal34b);
            	        ValidateDupliate(slavesToken);
            	        // Once a slave entry has been parsed, the 'Slaves struct is absent' error
            	        // is dropped.
            	        ErrorsDictionary.Remove(Slaves);
            	    }
            	    else
            	    {
            	        break;
            	    }
            	}
            	// The closing token must follow the last entry; the outer keyword is passed to
            	// ValidateDupliate only after the whole block has parsed.
            	literal52=(IToken)Match(input,T__52,FOLLOW_52_in_node_def750);
            	stream_52.Add(literal52);
            	ValidateDupliate(nodesToken);

            	retval.Tree = root_0;
            	// The name lists are wrapped in subtree streams so the rewrite can walk them; a
            	// null list gives an empty stream.
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            	RewriteRuleSubtreeStream stream_s0 = new RewriteRuleSubtreeStream(adaptor, "token s0",list_s0);
            	RewriteRuleSubtreeStream stream_s1 = new RewriteRuleSubtreeStream(adaptor, "token s1",list_s1);
            	// The rewrite starts from a fresh nil root, discarding everything matched above
            	// except the keyword tokens and name trees.
            	root_0 = (object)adaptor.Nil();
            	
            	// A master subtree is built only if a master keyword was matched. Only the first
            	// master keyword becomes the root, and the names from every master entry are
            	// attached under it.
            	if ( stream_45.HasNext )
            	{
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot(stream_45.NextNode(), root_1);
            	    while ( stream_s0.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_s0.NextTree());
            	    }
            	    // Resetting the stream lets it be read again if the rewrite is repeated; here
            	    // it is walked only once.
            	    stream_s0.Reset();
            	    adaptor.AddChild(root_0, root_1);
            	}
            	
            	// Same construction for slaves. For example, one slave entry naming A and B gives
            	// one subtree with the slaves keyword as root and children A and B.
            	if ( stream_51.HasNext )
            	{
            	    object root_2 = (object)adaptor.Nil();
            	    root_2 = (object)adaptor.BecomeRoot(stream_51.NextNode(), root_2);
            	    while ( stream_s1.HasNext )
            	    {
            	        adaptor.AddChild(root_2, stream_s1.NextTree());
            	    }
            	    stream_s1.Reset();
            	    adaptor.AddChild(root_0, root_2);
            	}
            	retval.Tree = root_0;retval.Tree = root_0;}

            // LT(-1) is the last token consumed, so the rule's span ends at the closing token.
            retval.Stop = input.LT(-1);

            	// With a nil root, RulePostProcessing collapses a single child into the returned
            	// tree; with both subtrees present, the nil root with two children is kept.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            // Any kind of entry still left in the dictionary is reported without a line position.
            // For example, a block with only a master entry adds one 'Slaves struct is absent'
            // error. This runs only on the success path, so a syntax error skips these messages.
            foreach (var item in ErrorsDictionary)
    	        ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(item.Value.ToString()));
        }
        
        catch (RecognitionException e) 
    	  {
    	      // Recovery reports the error, consumes tokens until one that can follow the rule,
    	      // and returns an error node covering the span from the start token to the last
    	      // consumed token, so parsing can continue after a bad block.
    	      ReportError(e);
    	      Recover(input,e);
    	  	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);}
        return retval;
        }
        #endregion node_def

        // $ANTLR start "node_name"
        // CyLDFGrammar.t:196:1: node_name : identifier ;
        #region node_name
        // $ANTLR start "node_name"
        // CyLDFGrammar.t:196:1: node_name : identifier ;
        public CyLDFGrammarParser.node_name_return node_name() // throws RecognitionException [1]
        {   
            CyLDFGrammarParser.node_name_return retval = new CyLDFGrammarParser.node_name_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyLDFGrammarParser.identifier_return identifier31 = default(CyLDFGrammarParser.identifier_return);



            try 
    	    {
            // CyLDFGrammar.t:197:2: ( identifier )
            // CyLDFGrammar.t:198:2: identifier
            {
            	// The nil root only groups the child; post-processing below returns the identifier
            	// tree itself as this rule's result.
            	root_0 = (object)adaptor.Nil();
            		
            	// This rule adds no structure of its own, so the node name's tree is exactly the
            	// identifier's tree.
            	PushFollow(FOLLOW_identifier_in_node_name782);
            	identifier31 = identifier();
            	state._fsp--;
            		adaptor.AddChild(root_0, identifier31.Tree);

            }

            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        
        catch (RecognitionException e) 
    	  {
    	      ReportError(e);
    	      Recover(input,e);
    	  	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);}
        return retval;
        }
        #endregion node_name

        // $ANTLR start "time_base"
        // CyLDFGrammar.t:201:1: time_base : real_or_integer ;
        #region time_base
        // $ANTLR start "time_base"
        // CyLDFGrammar.t:201:1: time_base : real_or_integer ;
        public CyLDFGrammarParser.time_base_return time_base() // throws RecognitionException [1]
        {   
            // time_base, jitter, max_header_length and response_tolerance all follow this same
            // shape and differ only in their return type and follow set; each accepts whatever
            // real_or_integer accepts.
            CyLDFGrammarParser.time_base_return retval = new CyLDFGrammarParser.time_base_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyLDFGrammarParser.real_or_integer_return real_or_integer32 = default(CyLDFGrammarParser.real_or_integer_return);



            try 
    	    {
            // CyLDFGrammar.t:202:2: ( real_or_integer )
            // CyLDFGrammar.t:203:2: real_or_integer
            {
            	root_0 = (object)adaptor.Nil();
            		
            	// Whatever form of number real_or_integer accepts, its tree is passed up
            	// unchanged.
            	PushFollow(FOLLOW_real_or_integer_in_time_base790);
            	real_or_integer32 = real_or_integer();
            	state._fsp--;
            		adaptor.AddChild(root_0, real_or_integer32.Tree);

            }

            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        
        catch (RecognitionException e) 
    	  {
    	      ReportError(e);
    	      Recover(input,e);
    	  	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);}
        return retval;
        }
        #endregion time_base

        // $ANTLR start "jitter"
        // CyLDFGrammar.t:207:1: jitter : real_or_integer ;
        #region jitter
        // $ANTLR start "jitter"
        // CyLDFGrammar.t:207:1: jitter : real_or_integer ;
        public CyLDFGrammarParser.jitter_return jitter() // throws RecognitionException [1]
        {   
            // Same wrapper as time_base: a single real_or_integer whose tree becomes this rule's
            // tree.
            CyLDFGrammarParser.jitter_return retval = new CyLDFGrammarParser.jitter_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyLDFGrammarParser.real_or_integer_return real_or_integer33 = default(CyLDFGrammarParser.real_or_integer_return);



            try 
    	    {
            // CyLDFGrammar.t:208:2: ( real_or_integer )
            // CyLDFGrammar.t:209:2: real_or_integer
            {
            	root_0 = (object)adaptor.Nil();
            		
            	PushFollow(FOLLOW_real_or_integer_in_jitter798);
            	real_or_integer33 = real_or_integer();
            	state._fsp--;
            		adaptor.AddChild(root_0, real_or_integer33.Tree);

            }

            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        
        catch (RecognitionException e) 
    	  {
    	      ReportError(e);
    	      Recover(input,e);
    	  	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);}
        return retval;
        }
        #endregion jitter

        // $ANTLR start "max_header_length"
        // CyLDFGrammar.t:213:1: max_header_length : real_or_integer ;
        #region max_header_length
        // $ANTLR start "max_header_length"
        // CyLDFGrammar.t:213:1: max_header_length : real_or_integer ;
        public CyLDFGrammarParser.max_header_length_return max_header_length() // throws RecognitionException [1]
        {   
            // Same wrapper around real_or_integer; node_def calls it only inside the optional
            // header-length part.
            CyLDFGrammarParser.max_header_length_return retval = new CyLDFGrammarParser.max_header_length_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyLDFGrammarParser.real_or_integer_return real_or_integer34 = default(CyLDFGrammarParser.real_or_integer_return);



            try 
    	    {
            // CyLDFGrammar.t:214:2: ( real_or_integer )
            // CyLDFGrammar.t:215:2: real_or_integer
            {
            	root_0 = (object)adaptor.Nil();
            		
            	PushFollow(FOLLOW_real_or_integer_in_max_header_length806);
            	real_or_integer34 = real_or_integer();
            	state._fsp--;
            		adaptor.AddChild(root_0, real_or_integer34.Tree);

            }

            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        
        catch (RecognitionException e) 
    	  {
    	      ReportError(e);
    	      Recover(input,e);
    	  	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);}
        return retval;
        }
        #endregion max_header_length

        // $ANTLR start "response_tolerance"
        // CyLDFGrammar.t:219:1: response_tolerance : real_or_integer ;
        #region response_tolerance
        // $ANTLR start "response_tolerance"
        // CyLDFGrammar.t:219:1: response_tolerance : real_or_integer ;
        public CyLDFGrammarParser.response_tolerance_return response_tolerance() // throws RecognitionException [1]
        {   
            // Same wrapper around real_or_integer; node_def calls it only after a header-length
            // value has been parsed.
            CyLDFGrammarParser.response_tolerance_return retval = new CyLDFGrammarParser.response_tolerance_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyLDFGrammarParser.real_or_integer_return real_or_integer35 = default(CyLDFGrammarParser.real_or_integer_return);



            try 
    	    {
            // CyLDFGrammar.t:220:2: ( real_or_integer )
            // CyLDFGrammar.t:221:2: real_or_integer
            {
            	root_0 = (object)adaptor.Nil();
            		
            	PushFollow(FOLLOW_real_or_integer_in_response_tolerance814);
            	real_or_integer35 = real_or_integer();
            	state._fsp--;
            		adaptor.AddChild(root_0, real_or_integer35.Tree);

            }

            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        
        catch (RecognitionException e) 
    	  {
    	      ReportError(e);
    	      Recover(input,e);
    	  	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);}
        return retval;
        }
        #endregion response_tolerance

        // $ANTLR start "node_composition_def"
        #region node_composition_def
        // $ANTLR start "node_composition_def"
        public CyLDFGrammarParser.node_composition_def_return node_composition_def() // throws RecognitionException [1]
        {   
            // Unlike node_def, this rule uses no rewrite. Every matched token and sub-rule tree is
            // added directly under a nil root, so the result is a flat sequence rather than one
            // rooted subtree.
            CyLDFGrammarParser.node_composition_def_return retval = new CyLDFGrammarParser.node_composition_def_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            IToken compositeToken = null;
            IToken literal44 = null;
            IToken literal52 = null;
            CyLDFGrammarParser.configuration_def_return configuration_def36 = default(CyLDFGrammarParser.configuration_def_return);

            object compositeToken_tree=null;
            object literal44_tree=null;
            object literal52_tree=null;

            try 
    	    {
            {
            	// Every token matched below is turned into a tree node with adaptor.Create and
            	// kept in order.
            	root_0 = (object)adaptor.Nil();
            		
            	// The block opens with the composite keyword and the opening token; the keyword
            	// token is kept for the check at the end.
            	compositeToken=(IToken)Match(input,T__53,FOLLOW_53_in_node_composition_def831);
            	compositeToken_tree = (object)adaptor.Create(compositeToken);
            		adaptor.AddChild(root_0, compositeToken_tree);
            	literal44=(IToken)Match(input,T__44,FOLLOW_44_in_node_composition_def835);
            	literal44_tree = (object)adaptor.Create(literal44);
            		adaptor.AddChild(root_0, literal44_tree);
            	// CyLDFGrammar.t:229:3: ( configuration_def )+
            	int cnt17 = 0;
            	// One-or-more loop: cnt17 counts the configuration_def entries parsed so far.
            	do 
            	{
            	    int alt17 = 2;
            	    int LA17_0 = input.LA(1);
            	    
            	    // Only T__54 can start a configuration entry; any other lookahead ends or
            	    // fails the loop.
            	    if ( (LA17_0 == T__54) )
            	    {
            	        alt17 = 1;
            	    
            	    }
            	    
            	    if ( alt17 != 1 )
            	    {
            	        // After at least one entry, a non-matching token simply ends the loop.
            	        if ( cnt17 >= 1 ) break;
            	        // With zero entries the rule fails with an early-exit error, which the
            	        // catch below reports and recovers from.
            	        EarlyExitException eee17 =
            	            new EarlyExitException(6, input);
            	        throw eee17;
            	    }
            	    // CyLDFGrammar.t:232:4: configuration_def
            	    PushFollow(FOLLOW_configuration_def_in_node_composition_def840);
            	    // Each configuration tree is appended as a sibling in input order; for
            	    // example, two entries give the keyword, the opening token, two configuration
            	    // trees and the closing token as five siblings.
            	    configuration_def36 = configuration_def();
            	    state._fsp--;
            	    adaptor.AddChild(root_0, configuration_def36.Tree);
            	    cnt17++;
            	} while (true);

            	// The closing token must follow the last configuration entry.
            	literal52=(IToken)Match(input,T__52,FOLLOW_52_in_node_composition_def845);
            	literal52_tree = (object)adaptor.Create(literal52);
            		adaptor.AddChild(root_0, literal52_tree);

            	  		// The keyword is passed to ValidateDupliate only after the closing token
            	  		// has matched, so a block that fails to parse never reaches this call.
            	  		ValidateDupliate(compositeToken);	

            }

            // The stop token is the last one consumed, which on success is the closing token.
            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        
        catch (RecognitionException e) 
    	  {
    	      // As in the other rules, an error is reported, the input is resynchronised and an
    	      // error node replaces the tree.
    	      ReportError(e);
    	      Recover(input,e);
    	  	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);}
        return retval;
        }
        #endregion node_composition_def

    }
}
