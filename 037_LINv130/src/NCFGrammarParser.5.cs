/*
 * Parses one frame into an ANTLR tree. single_frame reads a frame kind, a frame name, and then a
 * braced body of keyword assignments and signal blocks, and rewrites them into a tree rooted at
 * the frame name. frame_kind and frame_name consume the header. signal_definition is called once
 * per signal block and is given the frame name, so that signal_properties (reached through it,
 * together with the name from signal_name) knows which frame and signal it belongs to. Each rule
 * records its start and stop tokens; on a RecognitionException it reports the error,
 * resynchronises the input and returns an error node rather than throwing. single_frame also
 * queues a 'length' error and writes it to ErrorsList at the end unless a T__58 assignment was
 * parsed.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using DictionaryEntry = System.Collections.DictionaryEntry;
using Antlr.Runtime.Tree;
using LIN_v1_30;
using System.Windows.Forms;


public partial class NCFGrammarParser : Parser
{
    // $ANTLR start "single_frame"
    // ..\\NCFGrammar.g:207:1: single_frame : frame_kind frame_name '{' ( T__58 '=' integer ';' | T__59 '=' integer ';' | T__60 '=' integer ';' | T__61 '=' identifier ';' | signal_definition )* '}' -> ^( frame_name ^( FRAMEKIND frame_kind ) ( ^( T__58 $s0 ) )* ( ^( T__59 $s1 ) )* ( ^( T__60 $s2 ) )* ( ^( T__61 $s3 ) )* ( signal_definition )* ) ;
    public NCFGrammarParser.single_frame_return single_frame() // throws RecognitionException [1]
    {   
        // Start is taken before any token is consumed, so the recorded span covers the whole
        // frame, including the kind token.
        NCFGrammarParser.single_frame_return retval = new NCFGrammarParser.single_frame_return();
        retval.Start = input.LT(1);
        	
    		  //Dictionary to hold atmost 1 duplicates error
              Dictionary<int,string> dupErrorMessages=new Dictionary<int,string>();
              // Key 0 holds the one error queued in advance, formatted from messageFormat with
              // "length". It is removed when a T__58 assignment is parsed, so a frame body without
              // one leaves it in place to be added to ErrorsList after the closing brace.
              dupErrorMessages.Add(0,string.Format(messageFormat,"length"));
        	   	

        object root_0 = null;

        IToken char_literal63 = null;
        IToken string_literal64 = null;
        IToken char_literal65 = null;
        IToken char_literal66 = null;
        IToken string_literal67 = null;
        IToken char_literal68 = null;
        IToken char_literal69 = null;
        IToken char_literal70 = null;
        IToken string_literal71 = null;
        IToken char_literal72 = null;
        IToken char_literal73 = null;
        IToken char_literal74 = null;
        IToken string_literal75 = null;
        IToken char_literal76 = null;
        IToken char_literal77 = null;
        IToken char_literal78 = null;
        NCFGrammarParser.frame_name_return frame_name62 = default(NCFGrammarParser.frame_name_return);

        NCFGrammarParser.integer_return integer82 = default(NCFGrammarParser.integer_return);

        NCFGrammarParser.integer_return integer83 = default(NCFGrammarParser.integer_return);

        NCFGrammarParser.integer_return integer84 = default(NCFGrammarParser.integer_return);

        NCFGrammarParser.identifier_return identifier85 = default(NCFGrammarParser.identifier_return);

        NCFGrammarParser.frame_kind_return frame_kind86 = default(NCFGrammarParser.frame_kind_return);

        NCFGrammarParser.signal_definition_return signal_definition87 = default(NCFGrammarParser.signal_definition_return);


        // One stream per token type or subrule that the rewrite later reads back. Tokens and
        // subtrees are collected here while matching, so the tree can be rebuilt in a different
        // order than the input.
        RewriteRuleTokenStream stream_59 = new RewriteRuleTokenStream(adaptor,"token 59");
        RewriteRuleTokenStream stream_58 = new RewriteRuleTokenStream(adaptor,"token 58");
        RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
        RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
        RewriteRuleTokenStream stream_60 = new RewriteRuleTokenStream(adaptor,"token 60");
        RewriteRuleTokenStream stream_61 = new RewriteRuleTokenStream(adaptor,"token 61");
        RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor,"token 27");
        RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor,"token 29");
        RewriteRuleTokenStream stream_50 = new RewriteRuleTokenStream(adaptor,"token 50");
        RewriteRuleSubtreeStream stream_frame_kind = new RewriteRuleSubtreeStream(adaptor,"rule frame_kind");
        RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor,"rule integer");
        RewriteRuleSubtreeStream stream_signal_definition = new RewriteRuleSubtreeStream(adaptor,"rule signal_definition");
        RewriteRuleSubtreeStream stream_identifier = new RewriteRuleSubtreeStream(adaptor,"rule identifier");
        RewriteRuleSubtreeStream stream_frame_name = new RewriteRuleSubtreeStream(adaptor,"rule frame_name");
        try 
    	{
            // ..\\NCFGrammar.g:209:3: ( frame_kind frame_name '{' ( T__58 '=' integer ';' | T__59 '=' integer ';' | T__60 '=' integer ';' | T__61 '=' identifier ';' | signal_definition )* '}' -> ^( frame_name ^( FRAMEKIND frame_kind ) ( ^( T__58 $s0 ) )* ( ^( T__59 $s1 ) )* ( ^( T__60 $s2 ) )* ( ^( T__61 $s3 ) )* ( signal_definition )* ) )
            // ..\\NCFGrammar.g:210:3: frame_kind frame_name '{' ( T__58 '=' integer ';' | T__59 '=' integer ';' | T__60 '=' integer ';' | T__61 '=' identifier ';' | signal_definition )* '}'
            {
            	// PushFollow records the tokens that may follow this subrule for error recovery,
            	// and the decrement after each call pops that entry again. The pair must stay
            	// balanced around every subrule call.
            	PushFollow(FOLLOW_frame_kind_in_single_frame1245);
            	frame_kind86 = frame_kind();
            	state.followingStackPointer--;

            	stream_frame_kind.Add(frame_kind86.Tree);
            	PushFollow(FOLLOW_frame_name_in_single_frame1251);
            	frame_name62 = frame_name();
            	state.followingStackPointer--;

            	stream_frame_name.Add(frame_name62.Tree);
            	// Token 31 is the opening brace of the frame body.
            	char_literal63=(IToken)Match(input,31,FOLLOW_31_in_single_frame1269); 
            	stream_31.Add(char_literal63);

            	// ..\\NCFGrammar.g:211:3: ( T__58 '=' integer ';' | T__59 '=' integer ';' | T__60 '=' integer ';' | T__61 '=' identifier ';' | signal_definition )*
            	do 
            	{
            	    // alt22 starts at 6, a value with no case below, so any lookahead other than
            	    // T__58, T__59, T__60, T__61 or token 64 ends the loop. An empty body
            	    // therefore goes straight to the closing brace.
            	    int alt22 = 6;
            	    switch ( input.LA(1) ) 
            	    {
            	    case T__58:
            	    	{
            	        alt22 = 1;
            	        }
            	        break;
            	    case T__59:
            	    	{
            	        alt22 = 2;
            	        }
            	        break;
            	    case T__60:
            	    	{
            	        alt22 = 3;
            	        }
            	        break;
            	    case T__61:
            	    	{
            	        alt22 = 4;
            	        }
            	        break;
            	    // Token 64 starts a signal block; it is the same token signal_definition
            	    // matches first.
            	    case 64:
            	    	{
            	        alt22 = 5;
            	        }
            	        break;

            	    }

            	    switch (alt22) 
            		{
            			case 1 :
            			    // ..\\NCFGrammar.g:211:5: T__58 '=' integer ';'
            			    {
            			    	// Matches the keyword, token 29, an integer and token 27. The
            			    	// value subtree is kept in integer82 for the $s0 label used by the
            			    	// rewrite.
            			    	string_literal64=(IToken)Match(input,T__58,FOLLOW_58_in_single_frame1280); 
            			    	stream_58.Add(string_literal64);

            			    	char_literal65=(IToken)Match(input,29,FOLLOW_29_in_single_frame1282); 
            			    	stream_29.Add(char_literal65);

            			    	PushFollow(FOLLOW_integer_in_single_frame1288);
            			    	integer82 = integer();
            			    	state.followingStackPointer--;

            			    	stream_integer.Add(integer82.Tree);
            			    	char_literal66=(IToken)Match(input,27,FOLLOW_27_in_single_frame1290); 
            			    	stream_27.Add(char_literal66);

            			    	 // The key joins curnNodeName with the frame name, so checks are
            			    	 // scoped to this frame. Removing key 0 drops the queued 'length'
            			    	 // error; Remove on a key already gone just returns false, so a
            			    	 // second T__58 leaves the dictionary unchanged.
            			    	 ValidateDupliate(curnNodeName + frame_name62.Value, string_literal64); dupErrorMessages.Remove(0); 
            			    }
            			    break;
            			case 2 :
            			    // ..\\NCFGrammar.g:212:5: T__59 '=' integer ';'
            			    {
            			    	// After the integer, this branch also expects token 50 before the
            			    	// closing token 27. The integer is kept in integer83 for $s1.
            			    	string_literal67=(IToken)Match(input,T__59,FOLLOW_59_in_single_frame1303); 
            			    	stream_59.Add(string_literal67);

            			    	char_literal68=(IToken)Match(input,29,FOLLOW_29_in_single_frame1305); 
            			    	stream_29.Add(char_literal68);

            			    	PushFollow(FOLLOW_integer_in_single_frame1311);
            			    	integer83 = integer();
            			    	state.followingStackPointer--;

            			    	stream_integer.Add(integer83.Tree);
            			    	char_literal69=(IToken)Match(input,50,FOLLOW_50_in_single_frame1313); 
            			    	stream_50.Add(char_literal69);

            			    	char_literal70=(IToken)Match(input,27,FOLLOW_27_in_single_frame1315); 
            			    	stream_27.Add(char_literal70);

            			    	 // Only the duplicate check runs here; the queued 'length' error
            			    	 // is left as it is.
            			    	 ValidateDupliate(curnNodeName + frame_name62.Value, string_literal67);
            			    }
            			    break;
            			case 3 :
            			    // ..\\NCFGrammar.g:213:5: T__60 '=' integer ';'
            			    {
            			    	// Same shape as the previous branch, including token 50 before
            			    	// token 27; the integer is kept in integer84 for $s2.
            			    	string_literal71=(IToken)Match(input,T__60,FOLLOW_60_in_single_frame1328); 
            			    	stream_60.Add(string_literal71);

            			    	char_literal72=(IToken)Match(input,29,FOLLOW_29_in_single_frame1330); 
            			    	stream_29.Add(char_literal72);

            			    	PushFollow(FOLLOW_integer_in_single_frame1336);
            			    	integer84 = integer();
            			    	state.followingStackPointer--;

            			    	stream_integer.Add(integer84.Tree);
            			    	char_literal73=(IToken)Match(input,50,FOLLOW_50_in_single_frame1338); 
            			    	stream_50.Add(char_literal73);

            			    	char_literal74=(IToken)Match(input,27,FOLLOW_27_in_single_frame1340); 
            			    	stream_27.Add(char_literal74);

            			    	 ValidateDupliate(curnNodeName + frame_name62.Value, string_literal71);
            			    }
            			    break;
            			case 4 :
            			    // ..\\NCFGrammar.g:215:5: T__61 '=' identifier ';'
            			    {
            			    	// The value here is an identifier rather than an integer, kept in
            			    	// identifier85 for $s3.
            			    	string_literal75=(IToken)Match(input,T__61,FOLLOW_61_in_single_frame1353); 
            			    	stream_61.Add(string_literal75);

            			    	char_literal76=(IToken)Match(input,29,FOLLOW_29_in_single_frame1355); 
            			    	stream_29.Add(char_literal76);

            			    	PushFollow(FOLLOW_identifier_in_single_frame1361);
            			    	identifier85 = identifier();
            			    	state.followingStackPointer--;

            			    	stream_identifier.Add(identifier85.Tree);
            			    	char_literal77=(IToken)Match(input,27,FOLLOW_27_in_single_frame1363); 
            			    	stream_27.Add(char_literal77);

            			    	 ValidateDupliate(curnNodeName + frame_name62.Value, string_literal75);
            			    }
            			    break;
            			case 5 :
            			    // ..\\NCFGrammar.g:216:5: signal_definition
            			    {
            			    	PushFollow(FOLLOW_signal_definition_in_single_frame1386);
            			    	// The frame name is passed down so signal_definition can hand it
            			    	// to signal_properties along with each signal's name.
            			    	signal_definition87 = signal_definition(frame_name62.Value);
            			    	state.followingStackPointer--;

            			    	stream_signal_definition.Add(signal_definition87.Tree);

            			    }
            			    break;

            			default:
            			    // Reached when no alternative matched; this is the only exit from the
            			    // do-while.
            			    goto loop22;
            	    }
            	} while (true);

            	loop22:
            		;	// Stops C# compiler whinging that label 'loop22' has no statements

            	// Token 32 closes the frame body. A mismatch that Match cannot repair throws a
            	// RecognitionException, which skips the rest of the try block, including the
            	// reporting of queued errors.
            	char_literal78=(IToken)Match(input,32,FOLLOW_32_in_single_frame1393); 
            	stream_32.Add(char_literal78);



            	// AST REWRITE
            	// elements:          frame_name, frame_kind, T__58, T__59, T__60, T__61, signal_definition
            	// token labels:      
            	// rule labels:       retval, s0, s1, s2, s3
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	// Each labelled value stream wraps only the tree from the last parse of its
            	// branch, or null if that branch never ran, in which case the stream is empty.
            	RewriteRuleSubtreeStream stream_s0 = new RewriteRuleSubtreeStream(adaptor, "rule s0", integer82!=null ? integer82.Tree : null);
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
            	RewriteRuleSubtreeStream stream_s2 = new RewriteRuleSubtreeStream(adaptor, "rule s2", integer84!=null ? integer84.Tree : null);
            	RewriteRuleSubtreeStream stream_s1 = new RewriteRuleSubtreeStream(adaptor, "rule s1", integer83!=null ? integer83.Tree : null);
            	RewriteRuleSubtreeStream stream_s3 = new RewriteRuleSubtreeStream(adaptor, "rule s3", identifier85!=null ? identifier85.Tree : null);

            	// The rewrite builds a fresh tree in root_0 instead of using the trees collected
            	// while matching.
            	root_0 = (object)adaptor.GetNilNode();
            	// 219:3: -> ^( frame_name ^( FRAMEKIND frame_kind ) ( ^( T__58 $s0 ) )* ( ^( T__59 $s1 ) )* ( ^( T__60 $s2 ) )* ( ^( T__61 $s3 ) )* ( signal_definition )* )
            	{
            	    // ..\\NCFGrammar.g:220:7: ^( frame_name ^( FRAMEKIND frame_kind ) ( ^( T__58 $s0 ) )* ( ^( T__59 $s1 ) )* ( ^( T__60 $s2 ) )* ( ^( T__61 $s3 ) )* ( signal_definition )* )
            	    {
            	   object root_1 = this.adaptor.GetNilNode();
            	    // The frame name's subtree becomes the root, so every keyword entry and signal
            	    // subtree hangs beneath the name. Example: kind K, name F, one T__58
            	    // assignment of 5 and one signal block give ^(F ^(FRAMEKIND K) ^(T__58 5)
            	    // ^(signal ...)).
            	    root_1 = (object)adaptor.BecomeRoot(stream_frame_name.NextNode(), root_1);

            	    // ..\\NCFGrammar.g:221:9: ^( FRAMEKIND frame_kind )
            	    {
            	   object root_2 = this.adaptor.GetNilNode();
            	    // Type 7 with text FRAMEKIND is an imaginary node with no input token behind
            	    // it. It wraps the kind so it can be told apart from the other children of the
            	    // frame.
            	    root_2 = (object)adaptor.BecomeRoot(adaptor.Create(7, "FRAMEKIND"), root_2);

            	    adaptor.AddChild(root_2, stream_frame_kind.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    // ..\\NCFGrammar.g:222:9: ( ^( T__58 $s0 ) )*
            	    while ( stream_s0.HasNext() || stream_58.HasNext() )
            	    {
            	   // The loop runs while either stream still has an element, building one ^(T__58
            	   // value) child per pass from the keyword token and the $s0 value.
            	   object root_2 = this.adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot(stream_58.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s0.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    // Reset rewinds the streams after the loop. The same loop, reset pattern
            	    // repeats below for T__59, T__60 and T__61.
            	    stream_s0.Reset();
            	    stream_58.Reset();
            	    // ..\\NCFGrammar.g:223:9: ( ^( T__59 $s1 ) )*
            	    while ( stream_59.HasNext() || stream_s1.HasNext() )
            	    {
            	   object root_2 = this.adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot(stream_59.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s1.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_59.Reset();
            	    stream_s1.Reset();
            	    // ..\\NCFGrammar.g:224:9: ( ^( T__60 $s2 ) )*
            	    while ( stream_s2.HasNext() || stream_60.HasNext() )
            	    {
            	   object root_2 = this.adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot(stream_60.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s2.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_s2.Reset();
            	    stream_60.Reset();
            	    // ..\\NCFGrammar.g:225:9: ( ^( T__61 $s3 ) )*
            	    while ( stream_61.HasNext() || stream_s3.HasNext() )
            	    {
            	   object root_2 = this.adaptor.GetNilNode();
            	    root_2 = (object)adaptor.BecomeRoot(stream_61.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_s3.NextTree());

            	    adaptor.AddChild(root_1, root_2);
            	    }
            	    stream_61.Reset();
            	    stream_s3.Reset();
            	    // ..\\NCFGrammar.g:226:9: ( signal_definition )*
            	    while ( stream_signal_definition.HasNext() )
            	    {
            	        // Signal blocks are appended in the order they were parsed, after all
            	        // keyword entries, regardless of where they appeared in the body.
            	        adaptor.AddChild(root_1, stream_signal_definition.NextTree());

            	    }
            	    stream_signal_definition.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}


            	retval.Tree = root_0;retval.Tree = root_0;

            	retval.Stop = input.LT(-1);

            	// RulePostProcessing on the nil root_0 returns its single child, so the returned
            	// tree is rooted at the frame name. SetTokenBoundaries then stamps it with the
            	// frame's first and last tokens. Only after this do leftover queued messages go to
            	// ErrorsList, each without a line position.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            	//now add the remaining duplicate errors if any
              	    foreach(KeyValuePair<int,string> kvp in dupErrorMessages)
              	   	  ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(kvp.Value.ToString()));
            }

        }

        catch (RecognitionException re) 
    	{
            // Recovery reports the error, skips tokens until one that can follow the rule, and
            // replaces the tree with an error node spanning Start through the last consumed token,
            // so callers always get a return object.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR start "frame_kind"
    // ..\\NCFGrammar.g:228:1: frame_kind : ( T__62 | T__63 );
    public NCFGrammarParser.frame_kind_return frame_kind() // throws RecognitionException [1]
    {   
        NCFGrammarParser.frame_kind_return retval = new NCFGrammarParser.frame_kind_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken set88 = null;

        try 
    	{
            // ..\\NCFGrammar.g:229:3: ( T__62 | T__63 )
            // ..\\NCFGrammar.g:
            {
            	// The nil root collects the single kind token; RulePostProcessing later returns
            	// that token's node itself.
            	root_0 = (object)adaptor.GetNilNode();

            	set88=(IToken)input.LT(1);
            	// Kind tokens are accepted by type range, meaning any type from T__62 through
            	// T__63 inclusive, so the two token constants must stay adjacent in numbering.
            	if ( (input.LA(1) >= T__62 && input.LA(1) <= T__63) ) 
            	{
            	    input.Consume();
            	    adaptor.AddChild(root_0, (object)adaptor.Create(set88));
            	    // Clearing errorRecovery after a successful match lets the next syntax error
            	    // be reported again instead of suppressed.
            	    state.errorRecovery = false;

            	}
            	else 
            	{
            	    // The exception carries no expected set. It is caught by this method's own
            	    // handler, so frame_kind reports and recovers instead of passing the failure
            	    // up to single_frame.
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    throw mse;
            	}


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

    // $ANTLR start "frame_name"
    // ..\\NCFGrammar.g:231:1: frame_name returns [string Value] : identifier ;
    public NCFGrammarParser.frame_name_return frame_name() // throws RecognitionException [1]
    {   
        NCFGrammarParser.frame_name_return retval = new NCFGrammarParser.frame_name_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        NCFGrammarParser.identifier_return identifier89 = default(NCFGrammarParser.identifier_return);


        try 
    	{
            // ..\\NCFGrammar.g:233:3: ( identifier )
            // ..\\NCFGrammar.g:234:3: identifier
            {
            	root_0 = (object)adaptor.GetNilNode();

            	PushFollow(FOLLOW_identifier_in_frame_name1472);
            	identifier89 = identifier();
            	state.followingStackPointer--;

            	adaptor.AddChild(root_0, identifier89.Tree);
            	                // Value is copied from the identifier result, or null if there is
            	                // none. single_frame uses it to scope duplicate checks and to pass
            	                // the frame name to each signal block.
            	                retval.Value = identifier89!=null ? identifier89.Value : null;
            	 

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

    // $ANTLR start "signal_definition"
    // ..\\NCFGrammar.g:238:1: signal_definition[string frameName] : 'signal' '{' ( signal_name '{' signal_properties[frameName, $signal_name.Value] '}' )+ '}' -> ^( 'signal' ( ^( signal_name signal_properties ) )+ ) ;
    public NCFGrammarParser.signal_definition_return signal_definition(string frameName) // throws RecognitionException [1]
    {   
        NCFGrammarParser.signal_definition_return retval = new NCFGrammarParser.signal_definition_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken string_literal90 = null;
        IToken char_literal91 = null;
        IToken char_literal93 = null;
        IToken char_literal96 = null;
        IToken char_literal97 = null;
        NCFGrammarParser.signal_name_return signal_name92 = default(NCFGrammarParser.signal_name_return);

        NCFGrammarParser.signal_properties_return signal_properties94 = default(NCFGrammarParser.signal_properties_return);


        // stream_64 holds the 'signal' keyword, which becomes the root of the rewritten tree.
        RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor,"token 32");
        RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor,"token 31");
        RewriteRuleTokenStream stream_64 = new RewriteRuleTokenStream(adaptor,"token 64");
        RewriteRuleSubtreeStream stream_signal_properties = new RewriteRuleSubtreeStream(adaptor,"rule signal_properties");
        RewriteRuleSubtreeStream stream_signal_name = new RewriteRuleSubtreeStream(adaptor,"rule signal_name");
        try 
    	{
            // ..\\NCFGrammar.g:239:3: ( 'signal' '{' ( signal_name '{' signal_properties[frameName, $signal_name.Value] '}' )+ '}' -> ^( 'signal' ( ^( signal_name signal_properties ) )+ ) )
            // ..\\NCFGrammar.g:240:3: 'signal' '{' ( signal_name '{' signal_properties[frameName, $signal_name.Value] '}' )+ '}'
            {
            	// The block opens with token 64 followed by a brace, token 31.
            	string_literal90=(IToken)Match(input,64,FOLLOW_64_in_signal_definition1485); 
            	stream_64.Add(string_literal90);

            	char_literal91=(IToken)Match(input,31,FOLLOW_31_in_signal_definition1489); 
            	stream_31.Add(char_literal91);

            	// ..\\NCFGrammar.g:241:3: ( signal_name '{' signal_properties[frameName, $signal_name.Value] '}' )+
            	int cnt23 = 0;
            	// cnt23 counts completed signal entries; the loop must see at least one before it
            	// may stop.
            	do 
            	{
            	    int alt23 = 2;
            	    int LA23_0 = input.LA(1);

            	    // A signal entry is chosen only when the lookahead is an ID token. Any other
            	    // token ends the loop, or makes it fail on the first pass.
            	    if ( (LA23_0 == ID) )
            	    {
            	        alt23 = 1;
            	    }


            	    switch (alt23) 
            		{
            			case 1 :
            			    // ..\\NCFGrammar.g:241:5: signal_name '{' signal_properties[frameName, $signal_name.Value] '}'
            			    {
            			    	PushFollow(FOLLOW_signal_name_in_signal_definition1499);
            			    	signal_name92 = signal_name();
            			    	state.followingStackPointer--;

            			    	stream_signal_name.Add(signal_name92.Tree);
            			    	char_literal93=(IToken)Match(input,31,FOLLOW_31_in_signal_definition1501); 
            			    	stream_31.Add(char_literal93);

            			    	PushFollow(FOLLOW_signal_properties_in_signal_definition1503);
            			    	// Both the enclosing frame name and this signal's name are passed
            			    	// on, so properties are parsed knowing which frame and signal they
            			    	// belong to. If signal_name returned nothing, null is passed as
            			    	// the name.
            			    	signal_properties94 = signal_properties(frameName, signal_name92!=null ? signal_name92.Value : null);
            			    	state.followingStackPointer--;

            			    	stream_signal_properties.Add(signal_properties94.Tree);
            			    	char_literal96=(IToken)Match(input,32,FOLLOW_32_in_signal_definition1506); 
            			    	stream_32.Add(char_literal96);


            			    }
            			    break;

            			default:
            			    // With zero entries the block is rejected with an EarlyExitException,
            			    // which the catch below turns into an error node.
            			    if ( cnt23 >= 1 ) goto loop23;
            		            EarlyExitException eee =
            		                new EarlyExitException(23, input);
            		            throw eee;
            	    }
            	    cnt23++;
            	} while (true);

            	loop23:
            		;	// Stops C# compiler whinging that label 'loop23' has no statements

            	// This second token 32 closes the whole signal block, after each entry's own
            	// closing brace.
            	char_literal97=(IToken)Match(input,32,FOLLOW_32_in_signal_definition1512); 
            	stream_32.Add(char_literal97);



            	// AST REWRITE
            	// elements:          'signal', signal_name, signal_properties
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.GetNilNode();
            	// 243:89: -> ^( 'signal' ( ^( signal_name signal_properties ) )+ )
            	{
            	    // ..\\NCFGrammar.g:246:7: ^( 'signal' ( ^( signal_name signal_properties ) )+ )
            	    {
            	   object root_1 = this.adaptor.GetNilNode();
            	    // 'signal' becomes the root, and each name and properties pair becomes a child
            	    // subtree ^(name properties).
            	    root_1 = (object)adaptor.BecomeRoot(stream_64.NextNode(), root_1);

            	    // Reaching this point means the parse loop matched at least one entry, since
            	    // zero entries throw before the rewrite. Each stream then holds one element
            	    // per parsed signal, and this guard throws only if both are empty.
            	    if ( !(stream_signal_properties.HasNext() || stream_signal_name.HasNext()) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    // Names and properties are consumed in step, so two signals A and B give
            	    // ^(signal ^(A propsA) ^(B propsB)).
            	    while ( stream_signal_properties.HasNext() || stream_signal_name.HasNext() )
            	    {
            	        // ..\\NCFGrammar.g:246:9: ^( signal_name signal_properties )
            	        {
            	       object root_2 = this.adaptor.GetNilNode();
            	        root_2 = (object)adaptor.BecomeRoot(stream_signal_name.NextNode(), root_2);

            	        adaptor.AddChild(root_2, stream_signal_properties.NextTree());

            	        adaptor.AddChild(root_1, root_2);
            	        }

            	    }
            	    stream_signal_properties.Reset();
            	    stream_signal_name.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}


            	retval.Tree = root_0;retval.Tree = root_0;

            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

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

    // $ANTLR start "signal_name"
    // ..\\NCFGrammar.g:249:1: signal_name returns [String Value] : identifier ;
    public NCFGrammarParser.signal_name_return signal_name() // throws RecognitionException [1]
    {   
        NCFGrammarParser.signal_name_return retval = new NCFGrammarParser.signal_name_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        NCFGrammarParser.identifier_return identifier98 = default(NCFGrammarParser.identifier_return);


        try 
    	{
            // ..\\NCFGrammar.g:251:3: ( identifier )
            // ..\\NCFGrammar.g:252:3: identifier
            {
            	root_0 = (object)adaptor.GetNilNode();

            	PushFollow(FOLLOW_identifier_in_signal_name1543);
            	identifier98 = identifier();
            	state.followingStackPointer--;

            	adaptor.AddChild(root_0, identifier98.Tree);
            	 // Value comes straight from the identifier result; signal_definition reads it to
            	 // pass the signal name to signal_properties.
            	 retval.Value = identifier98.Value; 

            }

            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }

        catch (RecognitionException re) 
    	{
            // Same recovery as the other rules: report, resynchronise, and return an error node
            // covering the tokens consumed so far.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR end "signal_name"
}
