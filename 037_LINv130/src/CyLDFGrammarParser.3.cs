/*
 * Parses the frame section of the input into ANTLR trees and the frame entries inside it.
 * frame_def matches a T__80 header and a T__41 opener, then one or more frame entries, each closed
 * by T__47, then a final T__47, and rewrites them into a tree rooted at the header with one
 * subtree per frame. frame_size_body gathers a frame's signal name/offset pairs into two parallel
 * groups, and sporadic_frame_def keeps its tokens as a flat list. Every rule records its start
 * token, pushes a follow set before each subrule and pops it afterwards. It then sets the stop
 * token and post-processes the tree, and on a RecognitionException it reports, recovers and
 * returns an error node instead of throwing.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

public partial class CyLDFGrammarParser : Parser {
    /// <summary>
    /// Builds its result in two phases: the parse loop only buffers each matched token and subtree
    /// in a rewrite stream, then the rewrite pulls them back out in entry order to assemble the
    /// final tree.
    /// </summary>
    public CyLDFGrammarParser.frame_def_return frame_def() // throws RecognitionException [1]
    		{
    		CyLDFGrammarParser.frame_def_return retval = new CyLDFGrammarParser.frame_def_return();
    		// The first token is captured before anything is consumed, because both
    		// SetTokenBoundaries and the error node in the catch block need the point where this
    		// rule began.
    		retval.Start = input.LT(1);
    		object root_0 = null;
    
    		// Matched tokens are kept in locals; only T__80304, the header token, is used again
    		// after matching, by ValidateDupliate and as the root of the rewritten tree.
    		Antlr.Runtime.IToken T__80304=null;
    		Antlr.Runtime.IToken T__41305=null;
    		Antlr.Runtime.IToken T__43307=null;
    		Antlr.Runtime.IToken T__44309=null;
    		Antlr.Runtime.IToken T__44311=null;
    		Antlr.Runtime.IToken T__41312=null;
    		Antlr.Runtime.IToken T__47314=null;
    		Antlr.Runtime.IToken T__47315=null;
    		CyLDFGrammarParser.frame_name_return frame_name306 = default(CyLDFGrammarParser.frame_name_return);
    		CyLDFGrammarParser.frame_id_return frame_id308 = default(CyLDFGrammarParser.frame_id_return);
    		CyLDFGrammarParser.published_by_return published_by310 = default(CyLDFGrammarParser.published_by_return);
    		CyLDFGrammarParser.frame_size_return frame_size313 = default(CyLDFGrammarParser.frame_size_return);
    		CyLDFGrammarParser.frame_size_body_return frame_size_body316 = default(CyLDFGrammarParser.frame_size_body_return);
    
    
    		// Each stream buffers one kind of element in match order; tokens that go into
    		// stream_41, stream_44 and stream_47 are never read by the rewrite, so those
    		// punctuation tokens do not appear in the output tree.
    		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_43 = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 43");
    		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_44 = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 44");
    		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_41 = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 41");
    		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_47 = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 47");
    		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_80 = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 80");
    		RewriteRuleSubtreeStream stream_frame_id = new RewriteRuleSubtreeStream(adaptor,"rule frame_id");
    		RewriteRuleSubtreeStream stream_published_by = new RewriteRuleSubtreeStream(adaptor,"rule published_by");
    		RewriteRuleSubtreeStream stream_frame_size = new RewriteRuleSubtreeStream(adaptor,"rule frame_size");
    		RewriteRuleSubtreeStream stream_frame_size_body = new RewriteRuleSubtreeStream(adaptor,"rule frame_size_body");
    		RewriteRuleSubtreeStream stream_frame_name = new RewriteRuleSubtreeStream(adaptor,"rule frame_name");
    		try 
    	    	{
    	    	{
    	    		// Consumes the header token; if the next token is not T__80, the runtime's
    	    		// mismatch handling can raise a RecognitionException, which lands in the catch
    	    		// at the end of this method.
    	    		T__80304=(Antlr.Runtime.IToken)Match(input,T__80,FOLLOW_80_in_frame_def1927); 
    	    		stream_80.Add(T__80304);
    
    
    	    		T__41305=(Antlr.Runtime.IToken)Match(input,T__41,FOLLOW_41_in_frame_def1931); 
    	    		stream_41.Add(T__41305);
    
    	    		// cnt300 counts complete frame entries so the loop can tell "no more entries"
    	    		// apart from "no entries at all".
    	    		int cnt300=0;
    	    		while (true) 
    	    		{
    	    			int alt300 = 2;
    	    			// One token of lookahead decides the branch: an ID starts another frame
    	    			// entry, and anything else ends the loop.
    	    			int LA300_0 = input.LA(1);
    
    	    			if ( (LA300_0 == ID) )
    	    			{
    	    				alt300 = 1;
    	    			}
    
    
    	    			if (alt300 == 1) 
    	    			{
    	    			    	// PushFollow records what may follow this subrule so error
    	    			    	// recovery inside frame_name knows where to resync; the decrement
    	    			    	// right after the call pops it again, and the two must stay paired
    	    			    	// or the follow stack drifts.
    	    			    	PushFollow(FOLLOW_frame_name_in_frame_def1937);
    	    			    	frame_name306 = frame_name();
    	    			    	state.followingStackPointer--;
    	    			    	// Each entry adds exactly one element to each of the five subrule
    	    			    	// streams, so the i-th element of every stream belongs to the i-th
    	    			    	// frame entry, which is what lets the rewrite regroup them by
    	    			    	// position.
    	    			    	stream_frame_name.Add(frame_name306.Tree);
    
    
    	    			    	T__43307=(Antlr.Runtime.IToken)Match(input,T__43,FOLLOW_43_in_frame_def1939); 
    	    			    	stream_43.Add(T__43307);
    
    	    			    	PushFollow(FOLLOW_frame_id_in_frame_def1941);
    	    			    	frame_id308 = frame_id();
    	    			    	state.followingStackPointer--;
    	    			    	stream_frame_id.Add(frame_id308.Tree);
    
    
    	    			    	// Two T__44 separators appear in every entry, one before the
    	    			    	// publisher and one before the size, and both go into the same
    	    			    	// unused stream_44.
    	    			    	T__44309=(Antlr.Runtime.IToken)Match(input,T__44,FOLLOW_44_in_frame_def1943); 
    	    			    	stream_44.Add(T__44309);
    
    	    			    	PushFollow(FOLLOW_published_by_in_frame_def1945);
    	    			    	published_by310 = published_by();
    	    			    	state.followingStackPointer--;
    	    			    	stream_published_by.Add(published_by310.Tree);
    
    
    	    			    	T__44311=(Antlr.Runtime.IToken)Match(input,T__44,FOLLOW_44_in_frame_def1947); 
    	    			    	stream_44.Add(T__44311);
    
    	    			    	PushFollow(FOLLOW_frame_size_in_frame_def1949);
    	    			    	frame_size313 = frame_size();
    	    			    	state.followingStackPointer--;
    	    			    	stream_frame_size.Add(frame_size313.Tree);
    
    
    	    			    	T__41312=(Antlr.Runtime.IToken)Match(input,T__41,FOLLOW_41_in_frame_def1951); 
    	    			    	stream_41.Add(T__41312);
    
    	    			    	// The body rule returns a nil-rooted pair of subtrees, SIGNAL_NAME
    	    			    	// and SIGNAL_OFFSET, rather than a single node.
    	    			    	PushFollow(FOLLOW_frame_size_body_in_frame_def1964);
    	    			    	frame_size_body316 = frame_size_body();
    	    			    	state.followingStackPointer--;
    	    			    	stream_frame_size_body.Add(frame_size_body316.Tree);
    
    	    			    	// This T__47 closes one frame entry; the loop then looks for the
    	    			    	// next ID.
    	    			    	T__47314=(Antlr.Runtime.IToken)Match(input,T__47,FOLLOW_47_in_frame_def1979); 
    	    			    	stream_47.Add(T__47314);
    	    			}
    	    			else
    	    			{
    	    			    // Reached when the lookahead is not an ID: after at least one entry
    	    			    // this simply ends the loop, but with none (for example the header and
    	    			    // T__41 followed directly by T__47) it throws EarlyExitException,
    	    			    // which is handled by the catch like any other RecognitionException.
    	    			    if ( cnt300 >= 1 ) break;
    	    			    EarlyExitException eee =
    	    			        new EarlyExitException(17, input);
    	    			    throw eee;
    	    			}
    	    			// Counted only after a whole entry has been matched, since a failure
    	    			// part-way through throws out of the loop.
    	    			cnt300++;
    	    		}
    
    	    	}
    
    	    	// A second T__47 closes the section itself, so valid input ends with two T__47
    	    	// tokens in a row: the last entry's and this one.
    	    	T__47315=(Antlr.Runtime.IToken)Match(input,T__47,FOLLOW_47_in_frame_def1985); 
    	    	stream_47.Add(T__47315);
    
    
    	    	    // Runs only after the whole section has matched, and receives the header
    	    	    // token; any RecognitionException thrown earlier skips it.
    	    	    ValidateDupliate(T__80304);
    
    
    	    	// AST REWRITE
    	    	// elements:          frame_name, frame_size, frame_id, published_by, frame_size_body
    	    	// rule labels:       retval
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
    
    	    	// root_0 is restarted as a fresh nil node, so the tree is built only from what the
    	    	// rewrite adds below and nothing from the parse phase leaks in.
    	    	root_0 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();
    	    	{
    	    	    {
    	    	    Antlr.Runtime.Tree.ITree root_1 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();
    	    	    // The header token becomes the root of the rule's tree, and every frame
    	    	    // subtree built in the loop hangs beneath it.
    	    	    root_1 = (Antlr.Runtime.Tree.ITree)adaptor.BecomeRoot(stream_80.NextNode(), root_1);
    
    	    	    // The rewrite needs at least one frame; since the parse loop has already
    	    	    // required one entry, this guard only fires if the streams were left empty.
    	    	    if ( !(stream_frame_name.HasNext() || stream_frame_id.HasNext() || stream_published_by.HasNext() || stream_frame_size_body.HasNext() || stream_frame_size.HasNext()) ) {
    	    	        throw new RewriteEarlyExitException();
    	    	    }
    	    	    // Each pass takes the next element from all five streams and builds one frame
    	    	    // subtree; with three parsed entries it runs three times and root_1 ends up
    	    	    // with three children.
    	    	    while ( stream_frame_name.HasNext() || stream_frame_id.HasNext() || stream_published_by.HasNext() || stream_frame_size_body.HasNext() || stream_frame_size.HasNext() )
    	    	    {
    	    	        Antlr.Runtime.Tree.ITree root_2 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();
    	    	        // The frame's name becomes the root of its subtree, so the id, publisher,
    	    	        // size and body become its children in that order.
    	    	        root_2 = (Antlr.Runtime.Tree.ITree)adaptor.BecomeRoot(stream_frame_name.NextNode(), root_2);
    
    	    	        // ^( FRAME_ID frame_id )
    	    	        {
    	    	        Antlr.Runtime.Tree.ITree root_3 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();
    	    	        // FRAME_ID is an imaginary node created here, not taken from the input,
    	    	        // and it wraps the integer tree returned by frame_id.
    	    	        root_3 = (Antlr.Runtime.Tree.ITree)adaptor.BecomeRoot((Antlr.Runtime.Tree.ITree)adaptor.Create(FRAME_ID, "FRAME_ID"), root_3);
    
    	    	        adaptor.AddChild(root_3, stream_frame_id.NextTree());
    
    	    	        adaptor.AddChild(root_2, root_3);
    	    	        }
    	    	        // ^( PUBLISHED_BY published_by )
    	    	        {
    	    	        Antlr.Runtime.Tree.ITree root_3 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();
    	    	        // Wraps the publisher subtree in an imaginary PUBLISHED_BY node, the same
    	    	        // way as FRAME_ID.
    	    	        root_3 = (Antlr.Runtime.Tree.ITree)adaptor.BecomeRoot((Antlr.Runtime.Tree.ITree)adaptor.Create(PUBLISHED_BY, "PUBLISHED_BY"), root_3);
    	    	        adaptor.AddChild(root_3, stream_published_by.NextTree());
    	    	        adaptor.AddChild(root_2, root_3);
    	    	        }
    	    	        // ^( FRAME_SIZE frame_size )
    	    	        {
    	    	        Antlr.Runtime.Tree.ITree root_3 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();
    	    	        // Wraps the size subtree in an imaginary FRAME_SIZE node.
    	    	        root_3 = (Antlr.Runtime.Tree.ITree)adaptor.BecomeRoot((Antlr.Runtime.Tree.ITree)adaptor.Create(FRAME_SIZE, "FRAME_SIZE"), root_3);
    	    	        adaptor.AddChild(root_3, stream_frame_size.NextTree());
    	    	        adaptor.AddChild(root_2, root_3);
    	    	        }
    	    	        // The body is added without a wrapper; because its tree is a nil-rooted
    	    	        // list, adding it places SIGNAL_NAME and SIGNAL_OFFSET directly under the
    	    	        // frame name as its fourth and fifth children.
    	    	        adaptor.AddChild(root_2, stream_frame_size_body.NextTree());
    
    	    	        adaptor.AddChild(root_1, root_2);
    	    	    }
    	    	    // Rewinds the stream cursors after the loop has drained them.
    	    	    stream_frame_name.Reset();
    	    	    stream_frame_id.Reset();
    	    	    stream_published_by.Reset();
    	    	    stream_frame_size_body.Reset();
    	    	    stream_frame_size.Reset();
    
    	    	    // root_0 now holds a single child, the header-rooted tree.
    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }
    
    	    	}
    
    	    	retval.Tree = root_0;retval.Tree = root_0;

    	    	// LT(-1) is the last token consumed, which here is the closing T__47.
    	    	retval.Stop = input.LT(-1);

    		// With a nil root holding exactly one child, RulePostProcessing returns that child, so
    		// callers receive the header-rooted tree itself rather than a list.
    		retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
    
    
    			}
    
    		catch (RecognitionException re) 
    		{
    			// Error path: the error is reported, Recover skips input until a token in the
    			// current follow set, and the result tree becomes an error node spanning from the
    			// recorded start token to the last token consumed; retval.Stop is left unset on
    			// this path.
    			ReportError(re);
    			Recover(input,re);
    		retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);
    
    		}
            // The caller always gets a return object, whether it holds a normal tree or an error
            // node.
            return retval;
        }
    
    
    // $ANTLR start "frame_size_body"
    // $CAN.g:166:1: frame_size_body : ( signal_name '=' signal_offset ';' )+ -> ^( SIGNAL_NAME ( signal_name )+ ) ^( SIGNAL_OFFSET ( signal_offset )+ ) ;
    public  CyLDFGrammarParser.frame_size_body_return frame_size_body() // throws RecognitionException [1]
    {   
        // Matches one or more signal_name T__44 signal_offset T__33 groups, then splits them into
        // a group of all names and a group of all offsets.
        CyLDFGrammarParser.frame_size_body_return retval = new CyLDFGrammarParser.frame_size_body_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        Antlr.Runtime.IToken char_literal320 = null;
        Antlr.Runtime.IToken char_literal322 = null;
        CyLDFGrammarParser.signal_name_return signal_name318 = default(CyLDFGrammarParser.signal_name_return);

        CyLDFGrammarParser.signal_offset_return signal_offset321 = default(CyLDFGrammarParser.signal_offset_return);


        // Only the two subrule streams are used by the rewrite; the token streams just collect the
        // separators.
        RewriteRuleTokenStream stream_44 = new RewriteRuleTokenStream(adaptor,"token 44");
        RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor,"token 33");
        RewriteRuleSubtreeStream stream_signal_offset = new RewriteRuleSubtreeStream(adaptor,"rule signal_offset");
        RewriteRuleSubtreeStream stream_signal_name = new RewriteRuleSubtreeStream(adaptor,"rule signal_name");
        try 
    	{
            // $CAN.g:166:16: ( ( signal_name '=' signal_offset ';' )+ -> ^( SIGNAL_NAME ( signal_name )+ ) ^( SIGNAL_OFFSET ( signal_offset )+ ) )
            // $CAN.g:166:18: ( signal_name '=' signal_offset ';' )+
            {
            	// $CAN.g:166:18: ( signal_name '=' signal_offset ';' )+
            	int cnt301 = 0;
            	while (true) 
            	{
            	    int alt301 = 2;
            	    // Same one-token decision as in frame_def: an ID starts another pair, and any
            	    // other token, such as the T__47 that closes the frame, ends the body.
            	    int LA301_0 = input.LA(1);
            	    
            	    if ( (LA301_0 == ID) )
            	    {
            	        alt301 = 1;
            	    }
            	    

            	    if (alt301 == 1) 
            		{
            			    // $CAN.g:166:20: signal_name '=' signal_offset ';'
            			    	PushFollow(FOLLOW_signal_name_in_frame_size_body2032);
            			    	signal_name318 = signal_name();
            			    	state.followingStackPointer--;

            			    	// Every pair adds one name and one offset, so the two streams
            			    	// always have the same length and name k pairs with offset k by
            			    	// position alone.
            			    	stream_signal_name.Add(signal_name318.Tree);
            			    	char_literal320 = (Antlr.Runtime.IToken)Match(input,T__44,FOLLOW_44_in_frame_size_body2034); 
            			    	stream_44.Add(char_literal320);

            			    	PushFollow(FOLLOW_signal_offset_in_frame_size_body2036);
            			    	signal_offset321 = signal_offset();
            			    	state.followingStackPointer--;

            			    	stream_signal_offset.Add(signal_offset321.Tree);
            			    	// T__33 terminates each pair; a missing terminator raises a
            			    	// RecognitionException and the whole body becomes an error node.
            			    	char_literal322 = (Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_frame_size_body2038); 
            			    	stream_33.Add(char_literal322);
            		}
            		else
            		{
            			    // An empty body (no ID after the frame's T__41) throws
            			    // EarlyExitException, so every frame must declare at least one pair.
            			    if ( cnt301 >= 1 ) break;
            		            EarlyExitException eee =
            		                new EarlyExitException(18, input);
            		            throw eee;
            	    }
            	    cnt301++;
            	}

            }

            // AST REWRITE
            // elements:          signal_name, signal_offset
            // rule labels:       retval
            {
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// The result is a nil root holding two sibling subtrees; for pairs a T__44 0 T__33
            	// b T__44 8 T__33 it becomes ^(SIGNAL_NAME a b) ^(SIGNAL_OFFSET 0 8).
            	root_0 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();
            	// 169:5: -> ^( SIGNAL_NAME ( signal_name )+ ) ^( SIGNAL_OFFSET ( signal_offset )+ )
            	{
            	    // $CAN.g:170:3: ^( SIGNAL_NAME ( signal_name )+ )
            	    {
            	    Antlr.Runtime.Tree.ITree root_1 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();
            	    root_1 = (Antlr.Runtime.Tree.ITree)adaptor.BecomeRoot((Antlr.Runtime.Tree.ITree)adaptor.Create(SIGNAL_NAME, "SIGNAL_NAME"), root_1);

            	    // This guard mirrors the one-or-more rule and cannot fire after a successful
            	    // parse loop.
            	    if ( !(stream_signal_name.HasNext()) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_signal_name.HasNext() )
            	    {
            	        // Every buffered name becomes a child of SIGNAL_NAME, in input order.
            	        adaptor.AddChild(root_1, stream_signal_name.NextTree());

            	    }
            	    // Rewinds the cursor after the stream has been drained.
            	    stream_signal_name.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }
            	    // $CAN.g:171:3: ^( SIGNAL_OFFSET ( signal_offset )+ )
            	    {
            	    Antlr.Runtime.Tree.ITree root_1 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();
            	    root_1 = (Antlr.Runtime.Tree.ITree)adaptor.BecomeRoot((Antlr.Runtime.Tree.ITree)adaptor.Create(SIGNAL_OFFSET, "SIGNAL_OFFSET"), root_1);

            	    if ( !(stream_signal_offset.HasNext()) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_signal_offset.HasNext() )
            	    {
            	        // Offsets go under SIGNAL_OFFSET in the same order, which keeps them
            	        // aligned with the names above.
            	        adaptor.AddChild(root_1, stream_signal_offset.NextTree());

            	    }
            	    stream_signal_offset.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}


            	retval.Tree = root_0;retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            // A nil root with two children is left as a list, which is why frame_def can add this
            // tree and get both groups as separate children of the frame.
            retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
        }
        
        catch (RecognitionException re) 
    	{
            // On failure the body becomes an error node, and frame_def still adds it to the
            // stream, so its entry count is unchanged.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);

        }
        return retval;
    }
    
    
    // $ANTLR start "frame_name"
    // $CAN.g:177:1: frame_name : identifier ;
    public  CyLDFGrammarParser.frame_name_return frame_name() // throws RecognitionException [1]
    {   
        // A single-step rule whose tree is just the identifier's tree.
        CyLDFGrammarParser.frame_name_return retval = new CyLDFGrammarParser.frame_name_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.identifier_return identifier323 = default(CyLDFGrammarParser.identifier_return);


        try 
    	{
            // $CAN.g:177:11: ( identifier )
            // $CAN.g:177:14: identifier
            {
            	// The nil root holds one child, so RulePostProcessing below unwraps it and
            	// frame_name's tree is the identifier tree itself; that is the node frame_def
            	// turns into a frame's root.
            	root_0 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();

            	PushFollow(FOLLOW_identifier_in_frame_name2067);
            	// The follow set pushed just before this call lets recovery inside identifier
            	// resynchronize relative to this rule.
            	identifier323 = identifier();
            	state.followingStackPointer--;
            	adaptor.AddChild(root_0, identifier323.Tree);

            }

            retval.Stop = input.LT(-1);

            retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
        }
        
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);

        }
        return retval;
    }
    
    
    // $ANTLR start "frame_id"
    // $CAN.g:178:1: frame_id : integer ;
    public  CyLDFGrammarParser.frame_id_return frame_id() // throws RecognitionException [1]
    {   
        // A single-step rule whose tree is the integer's tree, used as the child of FRAME_ID.
        CyLDFGrammarParser.frame_id_return retval = new CyLDFGrammarParser.frame_id_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.integer_return integer324 = default(CyLDFGrammarParser.integer_return);


        try 
    	{
            // $CAN.g:178:9: ( integer )
            // $CAN.g:178:12: integer
            {
            	// The same nil-root-then-unwrap pattern as frame_name, so no extra node is added
            	// above the integer.
            	root_0 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();

            	PushFollow(FOLLOW_integer_in_frame_id2074);
            	integer324 = integer();
            	state.followingStackPointer--;
            	adaptor.AddChild(root_0, integer324.Tree);

            }

            retval.Stop = input.LT(-1);

            retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
        }
        
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);

        }
        return retval;
    }
    
    
    // $ANTLR start "frame_size"
    // $CAN.g:179:1: frame_size : integer ;
    public  CyLDFGrammarParser.frame_size_return frame_size() // throws RecognitionException [1]
    {   
        // A single-step rule whose tree is the integer's tree, used as the child of FRAME_SIZE.
        CyLDFGrammarParser.frame_size_return retval = new CyLDFGrammarParser.frame_size_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.integer_return integer325 = default(CyLDFGrammarParser.integer_return);


        try 
    	{
            // $CAN.g:179:11: ( integer )
            // $CAN.g:179:13: integer
            {
            	root_0 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();

            	// The follow set is pushed before parsing the integer and popped right after it
            	// returns.
            	PushFollow(FOLLOW_integer_in_frame_size2083);
            	integer325 = integer();
            	state.followingStackPointer--;
            	adaptor.AddChild(root_0, integer325.Tree);

            }

            retval.Stop = input.LT(-1);

            retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
        }
        
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);

        }
        return retval;
    }
    
    // $ANTLR start "sporadic_frame_def"
    // $CAN.g:182:1: sporadic_frame_def : index= '&' '{' (x+= sporadic_frame_name '->' frame_name (y+= '-' frame_name )* ';' )+ '}' ;
    public  CyLDFGrammarParser.sporadic_frame_def_return sporadic_frame_def() // throws RecognitionException [1]
    {   
        // Parses a T__81 header, a T__41 opener, one or more entries and a closing T__47, but
        // builds no rewritten tree: every matched token and subtree, punctuation included, is
        // appended in input order to a flat list.
        CyLDFGrammarParser.sporadic_frame_def_return retval = new CyLDFGrammarParser.sporadic_frame_def_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        Antlr.Runtime.IToken index = null;
        Antlr.Runtime.IToken char_literal326 = null;
        Antlr.Runtime.IToken string_literal328 = null;
        Antlr.Runtime.IToken char_literal330 = null;
        Antlr.Runtime.IToken char_literal331 = null;
        Antlr.Runtime.IToken char_literal332 = null;
        // These result variables are overwritten on every iteration and are used only to append
        // their trees at once, so after the loop they hold just the last entry's values.
        CyLDFGrammarParser.sporadic_frame_name_return sporadic_name = default(CyLDFGrammarParser.sporadic_frame_name_return);
        CyLDFGrammarParser.frame_name_return frame_name327 = default(CyLDFGrammarParser.frame_name_return);

        CyLDFGrammarParser.frame_name_return frame_name329 = default(CyLDFGrammarParser.frame_name_return);
    
        // Each matched token gets its own tree node, created right after matching and added
        // directly to root_0.
        object index_tree=null;
        object char_literal326_tree=null;
        object string_literal328_tree=null;
        object char_literal330_tree=null;
        object char_literal331_tree=null;
        object char_literal332_tree=null;

        try 
    	{
            // $CAN.g:182:19: (index= '&' '{' (x+= sporadic_frame_name '->' frame_name (y+= '-' frame_name )* ';' )+ '}' )
            // $CAN.g:182:21: index= '&' '{' (x+= sporadic_frame_name '->' frame_name (y+= '-' frame_name )* ';' )+ '}'
            {
            	root_0 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();

            	// The header token is kept in index, both as the first element of the list and for
            	// ValidateDupliate at the end.
            	index=(Antlr.Runtime.IToken)Match(input,T__81,FOLLOW_81_in_sporadic_frame_def2100);
            	index_tree = (Antlr.Runtime.Tree.ITree)adaptor.Create(index);
            	adaptor.AddChild(root_0, index_tree);

            	char_literal326=(Antlr.Runtime.IToken)Match(input,T__41,FOLLOW_41_in_sporadic_frame_def2104);
            	char_literal326_tree = (Antlr.Runtime.Tree.ITree)adaptor.Create(char_literal326);
            	adaptor.AddChild(root_0, char_literal326_tree);

            	// $CAN.g:183:3: (x+= sporadic_frame_name '->' frame_name (y+= '-' frame_name )* ';' )+
            	int cnt303 = 0;
            	// The outer loop requires at least one entry, and an entry must start with an ID
            	// token.
            	while (true) 
            	{
            	    int alt303 = 2;
            	    int LA303_0 = input.LA(1);
            	    
            	    if ( (LA303_0 == ID) )
            	    {
            	        alt303 = 1;
            	    }
            	    

            	    if (alt303 == 1) 
            		{
            			    // $CAN.g:183:5: x+= sporadic_frame_name '->' frame_name (y+= '-' frame_name )* ';'
            			    	PushFollow(FOLLOW_sporadic_frame_name_in_sporadic_frame_def2110);
            			    	// Each entry begins with a sporadic frame name, then T__43, then
            			    	// at least one frame name.
            			    	sporadic_name = sporadic_frame_name();
            			    	state.followingStackPointer--;
            			    	adaptor.AddChild(root_0, sporadic_name.Tree);

            			    	string_literal328=(Antlr.Runtime.IToken)Match(input,T__43,FOLLOW_43_in_sporadic_frame_def2112);
            			    	string_literal328_tree = (Antlr.Runtime.Tree.ITree)adaptor.Create(string_literal328);
            			    	adaptor.AddChild(root_0, string_literal328_tree);

            			    	PushFollow(FOLLOW_frame_name_in_sporadic_frame_def2114);
            			    	frame_name327 = frame_name();
            			    	state.followingStackPointer--;
            			    	adaptor.AddChild(root_0, frame_name327.Tree);
            			    	// $CAN.g:184:5: (y+= '-' frame_name )*
            			    	while (true) 
            			    	{
            			    	    // The inner loop is zero-or-more: each T__44 must be followed
            			    	    // by another frame name, so name T__43 A T__44 B T__44 C T__33
            			    	    // runs it twice and appends A, B and C together with both
            			    	    // separators.
            			    	    int alt302 = 2;
            			    	    int LA302_0 = input.LA(1);
            			    	    
            			    	    if ( (LA302_0 == T__44) )
            			    	    {
            			    	        alt302 = 1;
            			    	    }
            			    	    
            			    	    // Any token other than T__44 ends the list of frame names, and
            			    	    // that token must then be the T__33 that closes the entry.
            			    	    if (alt302 != 1) break;

            			    	    // $CAN.g:184:7: y+= '-' frame_name
            			    	    char_literal330=(Antlr.Runtime.IToken)Match(input,T__44,FOLLOW_44_in_sporadic_frame_def2117);
            			    	    char_literal330_tree = (Antlr.Runtime.Tree.ITree)adaptor.Create(char_literal330);
            			    	    adaptor.AddChild(root_0, char_literal330_tree);

            			    	    PushFollow(FOLLOW_frame_name_in_sporadic_frame_def2119);
            			    	    frame_name329 = frame_name();
            			    	    state.followingStackPointer--;
            			    	    adaptor.AddChild(root_0, frame_name329.Tree);
            			    	}

            			    	// T__33 closes one entry; the outer loop then checks for another
            			    	// ID.
            			    	char_literal331=(Antlr.Runtime.IToken)Match(input,T__33,FOLLOW_33_in_sporadic_frame_def2123);
            			    	char_literal331_tree = (Antlr.Runtime.Tree.ITree)adaptor.Create(char_literal331);
            			    	adaptor.AddChild(root_0, char_literal331_tree);
            		}
            		else
            		{
            			    // No entry at all between T__41 and T__47 raises EarlyExitException
            			    // and the rule returns an error node.
            			    if ( cnt303 >= 1 ) break;
            		            EarlyExitException eee =
            		                new EarlyExitException(20, input);
            		            throw eee;
            	    }
            	    cnt303++;
            	}

            	// The closing T__47 is appended like every other token.
            	char_literal332=(Antlr.Runtime.IToken)Match(input,T__47,FOLLOW_47_in_sporadic_frame_def2129);
            	char_literal332_tree = (Antlr.Runtime.Tree.ITree)adaptor.Create(char_literal332);
            	adaptor.AddChild(root_0, char_literal332_tree);

            	// Runs only after the whole block has matched, and receives the T__81 header
            	// token.
            	ValidateDupliate(index); 

            }

            retval.Stop = input.LT(-1);

            // root_0 has many children here, so RulePostProcessing leaves the nil root in place
            // and the caller receives the flat sequence as a list.
            retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
        }
        
        catch (RecognitionException re) 
    	{
            // On failure the flat list built so far is discarded, and ValidateDupliate is not
            // reached.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);

        }
        return retval;
    }
    
    
    // $ANTLR start "sporadic_frame_name"
    // $CAN.g:188:1: sporadic_frame_name : identifier ;
    public  CyLDFGrammarParser.sporadic_frame_name_return sporadic_frame_name() // throws RecognitionException [1]
    {   
        // A single-step rule whose tree is the identifier's tree, used for the first name of each
        // sporadic entry.
        CyLDFGrammarParser.sporadic_frame_name_return retval = new CyLDFGrammarParser.sporadic_frame_name_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.identifier_return identifier332 = default(CyLDFGrammarParser.identifier_return);


        try 
    	{
            // $CAN.g:188:20: ( identifier )
            // $CAN.g:188:23: identifier
            {
            	// The nil root with a single child is unwrapped by RulePostProcessing, so no extra
            	// node is added above the identifier.
            	root_0 = (Antlr.Runtime.Tree.ITree)adaptor.GetNilNode();

            	PushFollow(FOLLOW_identifier_in_sporadic_frame_name2142);
            	identifier332 = identifier();
            	state.followingStackPointer--;
            	adaptor.AddChild(root_0, identifier332.Tree);

            }

            retval.Stop = input.LT(-1);

            retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken) retval.Start, (Antlr.Runtime.IToken) retval.Stop);
        }
        
        catch (RecognitionException re) 
    	{
            // Errors are handled the same way as in the other rules: report, recover to the follow
            // set, and return an error node.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (Antlr.Runtime.Tree.ITree)adaptor.ErrorNode(input, (Antlr.Runtime.IToken) retval.Start, input.LT(-1), re);

        }
        return retval;
    }
}
