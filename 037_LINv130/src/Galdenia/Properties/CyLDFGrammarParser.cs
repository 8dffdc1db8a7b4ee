/*
 * Recognizes five grammar rules from a token stream and turns each match into a tree through the
 * shared tree adaptor. Every rule method follows the same path. It records the first lookahead
 * token, opens a nil root, and consumes tokens or calls sub-rules, attaching each result as a
 * child. It then records the last consumed token, lets the adaptor finish the tree and stamps the
 * tree with its token range. The methods share the parser's input stream, adaptor and follow
 * stack, so each PushFollow must be matched by a decrement of state.followingStackPointer once the
 * sub-rule returns. On a RecognitionException a rule reports, resynchronizes and returns an error
 * node instead of throwing.
 */
namespace  Galdenia.Properties 
{
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using Stack 		= Antlr.Runtime.Collections.StackList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;



public partial class CyLDFGrammarParser : Parser {
    /// <summary>
    /// Matches a single identifier and returns its tree, attached under a nil root. Token
    /// consumption, error reporting and recovery come from the identifier rule and from the shared
    /// handling below.
    /// </summary>
    public CyLDFGrammarParser.schedule_table_name_return schedule_table_name() // throws RecognitionException [1]
    {   
        // A fresh result object per call holds the start and stop tokens and the finished tree for
        // the caller to attach to its own root.
        CyLDFGrammarParser.schedule_table_name_return retval = new CyLDFGrammarParser.schedule_table_name_return();
        // LT(1) peeks at the next token without consuming it, so Start is the first token this
        // rule is about to use. The error path also relies on it to anchor the error node.
        retval.Start = input.LT(1);
        // Stays null until the nil root is created, so a failure before that point leaves nothing
        // to post-process.
        object root_0 = null;

        CyLDFGrammarParser.identifier_return identifier266 = default(CyLDFGrammarParser.identifier_return);



        try 
    	{
    	    {
    	    	// The nil root is a placeholder that gathers children flat. The sub-rule's tree
    	    	// becomes a child of it rather than a parent.
    	    	root_0 = (object)adaptor.GetNilNode();

    	    	// Pushes the follow set for this call site so that recovery inside identifier
    	    	// knows which tokens may legally come next. The decrement two lines below pops it
    	    	// again and must stay paired with this push, or later recoveries read a stale set.
    	    	PushFollow(FOLLOW_identifier_in_schedule_table_name2595);
    	    	identifier266 = identifier();
    	    	state.followingStackPointer--;

    	    	// Appends the sub-rule's tree to the nil root. If identifier produced an error
    	    	// node, that node is appended the same way.
    	    	adaptor.AddChild(root_0, identifier266.Tree);

    	    }

    	    // LT(-1) is the last token consumed, so Start..Stop covers exactly what this rule
    	    // used. It is set only on the success path, so after an error Stop keeps its default
    	    // value.
    	    retval.Stop = input.LT(-1);

    		// Hands the nil root to the adaptor for its final shaping. With the standard adaptor,
    		// a nil root holding a single child is replaced by that child, so the caller receives
    		// the identifier tree itself.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		// Records the token index range on the tree so later consumers can map nodes back to
    		// source tokens.
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	
            catch (RecognitionException re) 
    	{
            // Reports the error through the parser's error hooks, then Recover consumes tokens
            // until it reaches one the current follow sets allow. Parsing then continues after the
            // bad input instead of aborting.
            ReportError(re);
            Recover(input,re);
    	// Replaces any partial tree with an error node spanning from the rule's first token to the
    	// last token consumed during recovery.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
    	
        }
        // Recognition errors are caught above, so callers always get a result object back. Its
        // Tree is either the parsed tree or an error node; exceptions of other types still
        // propagate.
        return retval;
    }
    /// <summary>
    /// Parses one command in one of ten forms, chosen by the type of the next token alone. The
    /// forms include a frame name, bare keyword tokens 84 or 85, and keyword-led groups. Each group
    /// opens with token 41, holds node names, integers, a frame index, frame PIDs or a frame name
    /// separated by token 44, and closes with token 47. Every matched token and sub-rule tree is
    /// added in order as a flat child of one nil root, punctuation included.
    /// </summary>
    public CyLDFGrammarParser.command_return command() // throws RecognitionException [1]
    {   
        CyLDFGrammarParser.command_return retval = new CyLDFGrammarParser.command_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        // One token variable per literal position across all ten forms. Only those in the chosen
        // branch are ever assigned; the rest stay null.
        IToken string_literal267 = null;
        IToken string_literal268 = null;
        IToken string_literal269 = null;
        IToken char_literal270 = null;
        IToken char_literal273 = null;
        IToken string_literal274 = null;
        IToken char_literal275 = null;
        IToken char_literal277 = null;
        IToken char_literal279 = null;
        IToken char_literal281 = null;
        IToken char_literal283 = null;
        IToken char_literal285 = null;
        IToken char_literal287 = null;
        IToken string_literal289 = null;
        IToken char_literal291 = null;
        IToken char_literal293 = null;
        IToken char_literal295 = null;
        IToken char_literal297 = null;
        IToken char_literal299 = null;
        IToken char_literal301 = null;
        IToken char_literal303 = null;
        IToken string_literal304 = null;
        IToken char_literal305 = null;
        IToken char_literal307 = null;
        IToken string_literal308 = null;
        IToken char_literal309 = null;
        IToken char_literal311 = null;
        IToken char_literal313 = null;
        IToken char_literal315 = null;
        IToken char_literal317 = null;
        IToken char_literal319 = null;
        IToken char_literal321 = null;
        IToken string_literal322 = null;
        IToken char_literal323 = null;
        IToken char_literal325 = null;
        IToken char_literal327 = null;
        IToken char_literal329 = null;
        IToken char_literal331 = null;
        IToken char_literal333 = null;
        IToken char_literal335 = null;
        IToken char_literal337 = null;
        IToken char_literal339 = null;
        IToken string_literal340 = null;
        IToken char_literal341 = null;
        IToken char_literal343 = null;
        IToken char_literal345 = null;
        // Sub-rule results, one per call site. Only the calls in the chosen branch run, so the
        // others keep their default values.
        CyLDFGrammarParser.frame_name_return frame_name271 = default(CyLDFGrammarParser.frame_name_return);

        CyLDFGrammarParser.node_name_return node_name271 = default(CyLDFGrammarParser.node_name_return);

        CyLDFGrammarParser.integer_return integer276 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer278 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer280 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer282 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer284 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer286 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.node_name_return node_name292 = default(CyLDFGrammarParser.node_name_return);

        CyLDFGrammarParser.integer_return integer294 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer296 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer298 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer300 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer302 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.node_name_return node_name306 = default(CyLDFGrammarParser.node_name_return);

        CyLDFGrammarParser.node_name_return node_name310 = default(CyLDFGrammarParser.node_name_return);

        CyLDFGrammarParser.frame_index_return frame_index312 = default(CyLDFGrammarParser.frame_index_return);

        CyLDFGrammarParser.frame_PID_return frame_PID314 = default(CyLDFGrammarParser.frame_PID_return);

        CyLDFGrammarParser.frame_PID_return frame_PID316 = default(CyLDFGrammarParser.frame_PID_return);

        CyLDFGrammarParser.frame_PID_return frame_PID318 = default(CyLDFGrammarParser.frame_PID_return);

        CyLDFGrammarParser.frame_PID_return frame_PID320 = default(CyLDFGrammarParser.frame_PID_return);

        CyLDFGrammarParser.integer_return integer324 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer326 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer328 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer330 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer332 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer334 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer336 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.integer_return integer338 = default(CyLDFGrammarParser.integer_return);

        CyLDFGrammarParser.node_name_return node_name342 = default(CyLDFGrammarParser.node_name_return);

        CyLDFGrammarParser.frame_name_return frame_name344 = default(CyLDFGrammarParser.frame_name_return);

        // Tree nodes built from the matched literal tokens, paired one-to-one with the token
        // variables above.
        object string_literal267_tree=null;
        object string_literal268_tree=null;
        object string_literal269_tree=null;
        object char_literal270_tree=null;
        object char_literal273_tree=null;
        object string_literal274_tree=null;
        object char_literal275_tree=null;
        object char_literal277_tree=null;
        object char_literal279_tree=null;
        object char_literal281_tree=null;
        object char_literal283_tree=null;
        object char_literal285_tree=null;
        object char_literal287_tree=null;
        object string_literal289_tree=null;
        object char_literal291_tree=null;
        object char_literal293_tree=null;
        object char_literal295_tree=null;
        object char_literal297_tree=null;
        object char_literal299_tree=null;
        object char_literal301_tree=null;
        object char_literal303_tree=null;
        object string_literal304_tree=null;
        object char_literal305_tree=null;
        object char_literal307_tree=null;
        object string_literal308_tree=null;
        object char_literal309_tree=null;
        object char_literal311_tree=null;
        object char_literal313_tree=null;
        object char_literal315_tree=null;
        object char_literal317_tree=null;
        object char_literal319_tree=null;
        object char_literal321_tree=null;
        object string_literal322_tree=null;
        object char_literal323_tree=null;
        object char_literal325_tree=null;
        object char_literal327_tree=null;
        object char_literal329_tree=null;
        object char_literal331_tree=null;
        object char_literal333_tree=null;
        object char_literal335_tree=null;
        object char_literal337_tree=null;
        object char_literal339_tree=null;
        object string_literal340_tree=null;
        object char_literal341_tree=null;
        object char_literal343_tree=null;
        object char_literal345_tree=null;

        try 
    	{
    	    // The initial 10 is always overwritten by the decision chain below or abandoned by the
    	    // throw, so it never selects a branch by itself.
    	    int alt23 = 10;
    	    // Peeks at the type of the next token without consuming it. This single token of
    	    // lookahead decides the whole command.
    	    int LA23_0 = input.LA(1);

    	    // Each token type maps to exactly one branch. For example, a next token of type 89
    	    // gives alt23 = 5, which parses the six-integer form, and type 94 gives alt23 = 10. No
    	    // two branches share a starting token, so the order of the tests does not matter.
    	    if ( (LA23_0 == 27) )
    	    {
    	        alt23 = 1;
    	    }
    	    else if ( (LA23_0 == 84) )
    	    {
    	        alt23 = 2;
    	    }
    	    else if ( (LA23_0 == 85) )
    	    {
    	        alt23 = 3;
    	    }
    	    else if ( (LA23_0 == 88) )
    	    {
    	        alt23 = 4;
    	    }
    	    else if ( (LA23_0 == 89) )
    	    {
    	        alt23 = 5;
    	    }
    	    else if ( (LA23_0 == 90) )
    	    {
    	        alt23 = 6;
    	    }
    	    else if ( (LA23_0 == 91) )
    	    {
    	        alt23 = 7;
    	    }
    	    else if ( (LA23_0 == 92) )
    	    {
    	        alt23 = 8;
    	    }
    	    else if ( (LA23_0 == 93) )
    	    {
    	        alt23 = 9;
    	    }
    	    else if ( (LA23_0 == 94) )
    	    {
    	        alt23 = 10;
    	    }
    	    else 
    	    {
    	        // Any other token type, including end of input, cannot start a command. The throw
    	        // lands in the catch below, which reports the error, resynchronizes and returns an
    	        // error node. No token is consumed before the throw, so the error node starts at
    	        // the unexpected token.
    	        NoViableAltException nvae_d23s0 =
    	            new NoViableAltException("", STRING, 0, input);

    	        throw nvae_d23s0;
    	    }
    	    // Each case builds its own nil root, so root_0 is set exactly once per call whichever
    	    // branch runs.
    	    switch (alt23) 
    	    {
    	        case 1 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// Only token type 27 selects this branch. A frame_name that begins with
    	            	// any other token type is rejected by the decision above before frame_name
    	            	// is ever called.
    	            	PushFollow(FOLLOW_frame_name_in_command2603);
    	            	frame_name271 = frame_name();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, frame_name271.Tree);

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// The whole command is this single keyword token. Match consumes it and
    	            	// returns it, and it becomes the only child of the root.
    	            	string_literal267=(IToken)Match(input,84,FOLLOW_84_in_command2609); 
    	            	string_literal267_tree = (object)adaptor.Create(string_literal267);
    	            	adaptor.AddChild(root_0, string_literal267_tree);

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// Same single-token form as case 2, but for token type 85.
    	            	string_literal268=(IToken)Match(input,85,FOLLOW_85_in_command2615); 
    	            	string_literal268_tree = (object)adaptor.Create(string_literal268);
    	            	adaptor.AddChild(root_0, string_literal268_tree);

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// Keyword 88 followed by 41, a node name and 47. Case 7 has the same shape
    	            	// with keyword 91, and both produce four children in that order.
    	            	string_literal269=(IToken)Match(input,88,FOLLOW_88_in_command2621); 
    	            	string_literal269_tree = (object)adaptor.Create(string_literal269);
    	            	adaptor.AddChild(root_0, string_literal269_tree);

    	            	// Every keyword-led form from case 4 to case 10 requires token 41 directly
    	            	// after the keyword. If it is missing, Match fails and the catch turns the
    	            	// whole command into an error node.
    	            	char_literal270=(IToken)Match(input,41,FOLLOW_41_in_command2623); 
    	            	char_literal270_tree = (object)adaptor.Create(char_literal270);
    	            	adaptor.AddChild(root_0, char_literal270_tree);

    	            	PushFollow(FOLLOW_node_name_in_command2625);
    	            	node_name271 = node_name();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, node_name271.Tree);
    	            	// Token 47 ends every keyword-led form. Without it the command fails even
    	            	// if everything before it matched.
    	            	char_literal273=(IToken)Match(input,47,FOLLOW_47_in_command2627); 
    	            	char_literal273_tree = (object)adaptor.Create(char_literal273);
    	            	adaptor.AddChild(root_0, char_literal273_tree);

    	            }
    	            break;
    	        case 5 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// Keyword 89 then 41 and exactly six integers, separated by five 44
    	            	// tokens, then 47. The root therefore gets 1 + 1 + 6 + 5 + 1 = 14
    	            	// children. A list of five or seven integers fails at the 44 or 47 that
    	            	// does not match.
    	            	string_literal274=(IToken)Match(input,89,FOLLOW_89_in_command2633); 
    	            	string_literal274_tree = (object)adaptor.Create(string_literal274);
    	            	adaptor.AddChild(root_0, string_literal274_tree);

    	            	char_literal275=(IToken)Match(input,41,FOLLOW_41_in_command2635); 
    	            	char_literal275_tree = (object)adaptor.Create(char_literal275);
    	            	adaptor.AddChild(root_0, char_literal275_tree);

    	            	PushFollow(FOLLOW_integer_in_command2637);
    	            	integer276 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer276.Tree);
    	            	// The separator between integers. The count of integers is fixed by the
    	            	// sequence of calls, not by a loop, so every position must be present.
    	            	char_literal277=(IToken)Match(input,44,FOLLOW_44_in_command2639); 
    	            	char_literal277_tree = (object)adaptor.Create(char_literal277);
    	            	adaptor.AddChild(root_0, char_literal277_tree);

    	            	PushFollow(FOLLOW_integer_in_command2641);
    	            	integer278 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer278.Tree);
    	            	char_literal279=(IToken)Match(input,44,FOLLOW_44_in_command2643); 
    	            	char_literal279_tree = (object)adaptor.Create(char_literal279);
    	            	adaptor.AddChild(root_0, char_literal279_tree);

    	            	PushFollow(FOLLOW_integer_in_command2645);
    	            	integer280 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer280.Tree);
    	            	char_literal281=(IToken)Match(input,44,FOLLOW_44_in_command2647); 
    	            	char_literal281_tree = (object)adaptor.Create(char_literal281);
    	            	adaptor.AddChild(root_0, char_literal281_tree);

    	            	PushFollow(FOLLOW_integer_in_command2649);
    	            	integer282 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer282.Tree);
    	            	char_literal283=(IToken)Match(input,44,FOLLOW_44_in_command2651); 
    	            	char_literal283_tree = (object)adaptor.Create(char_literal283);
    	            	adaptor.AddChild(root_0, char_literal283_tree);

    	            	PushFollow(FOLLOW_integer_in_command2653);
    	            	integer284 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer284.Tree);
    	            	char_literal285=(IToken)Match(input,44,FOLLOW_44_in_command2655); 
    	            	char_literal285_tree = (object)adaptor.Create(char_literal285);
    	            	adaptor.AddChild(root_0, char_literal285_tree);

    	            	PushFollow(FOLLOW_integer_in_command2657);
    	            	integer286 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer286.Tree);
    	            	char_literal287=(IToken)Match(input,47,FOLLOW_47_in_command2659); 
    	            	char_literal287_tree = (object)adaptor.Create(char_literal287);
    	            	adaptor.AddChild(root_0, char_literal287_tree);

    	            }
    	            break;
    	        case 6 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// Keyword 90 then 41, a node name and exactly five integers, each preceded
    	            	// by a 44 separator, then 47. The node name is thus followed by five
    	            	// separator-integer pairs before the closing token.
    	            	string_literal289=(IToken)Match(input,90,FOLLOW_90_in_command2665); 
    	            	string_literal289_tree = (object)adaptor.Create(string_literal289);
    	            	adaptor.AddChild(root_0, string_literal289_tree);

    	            	char_literal291=(IToken)Match(input,41,FOLLOW_41_in_command2667); 
    	            	char_literal291_tree = (object)adaptor.Create(char_literal291);
    	            	adaptor.AddChild(root_0, char_literal291_tree);

    	            	PushFollow(FOLLOW_node_name_in_command2669);
    	            	node_name292 = node_name();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, node_name292.Tree);
    	            	char_literal293=(IToken)Match(input,44,FOLLOW_44_in_command2671); 
    	            	char_literal293_tree = (object)adaptor.Create(char_literal293);
    	            	adaptor.AddChild(root_0, char_literal293_tree);

    	            	PushFollow(FOLLOW_integer_in_command2673);
    	            	integer294 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer294.Tree);
    	            	char_literal295=(IToken)Match(input,44,FOLLOW_44_in_command2675); 
    	            	char_literal295_tree = (object)adaptor.Create(char_literal295);
    	            	adaptor.AddChild(root_0, char_literal295_tree);

    	            	PushFollow(FOLLOW_integer_in_command2677);
    	            	integer296 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer296.Tree);
    	            	char_literal297=(IToken)Match(input,44,FOLLOW_44_in_command2679); 
    	            	char_literal297_tree = (object)adaptor.Create(char_literal297);
    	            	adaptor.AddChild(root_0, char_literal297_tree);

    	            	PushFollow(FOLLOW_integer_in_command2681);
    	            	integer298 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer298.Tree);
    	            	char_literal299=(IToken)Match(input,44,FOLLOW_44_in_command2683); 
    	            	char_literal299_tree = (object)adaptor.Create(char_literal299);
    	            	adaptor.AddChild(root_0, char_literal299_tree);

    	            	PushFollow(FOLLOW_integer_in_command2685);
    	            	integer300 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer300.Tree);
    	            	char_literal301=(IToken)Match(input,44,FOLLOW_44_in_command2687); 
    	            	char_literal301_tree = (object)adaptor.Create(char_literal301);
    	            	adaptor.AddChild(root_0, char_literal301_tree);

    	            	PushFollow(FOLLOW_integer_in_command2689);
    	            	integer302 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer302.Tree);
    	            	char_literal303=(IToken)Match(input,47,FOLLOW_47_in_command2691); 
    	            	char_literal303_tree = (object)adaptor.Create(char_literal303);
    	            	adaptor.AddChild(root_0, char_literal303_tree);

    	            }
    	            break;
    	        case 7 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// Same shape as case 4: keyword, 41, node name, 47. Only the keyword token
    	            	// type differs, which is what the decision above keys on.
    	            	string_literal304=(IToken)Match(input,91,FOLLOW_91_in_command2697); 
    	            	string_literal304_tree = (object)adaptor.Create(string_literal304);
    	            	adaptor.AddChild(root_0, string_literal304_tree);

    	            	char_literal305=(IToken)Match(input,41,FOLLOW_41_in_command2699); 
    	            	char_literal305_tree = (object)adaptor.Create(char_literal305);
    	            	adaptor.AddChild(root_0, char_literal305_tree);

    	            	PushFollow(FOLLOW_node_name_in_command2701);
    	            	node_name306 = node_name();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, node_name306.Tree);
    	            	char_literal307=(IToken)Match(input,47,FOLLOW_47_in_command2703); 
    	            	char_literal307_tree = (object)adaptor.Create(char_literal307);
    	            	adaptor.AddChild(root_0, char_literal307_tree);

    	            }
    	            break;
    	        case 8 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// Keyword 92 then 41, a node name, 44 and a frame index. An optional block
    	            	// of four frame PIDs may follow, and the form ends with 47.
    	            	string_literal308=(IToken)Match(input,92,FOLLOW_92_in_command2709); 
    	            	string_literal308_tree = (object)adaptor.Create(string_literal308);
    	            	adaptor.AddChild(root_0, string_literal308_tree);

    	            	char_literal309=(IToken)Match(input,41,FOLLOW_41_in_command2711); 
    	            	char_literal309_tree = (object)adaptor.Create(char_literal309);
    	            	adaptor.AddChild(root_0, char_literal309_tree);

    	            	PushFollow(FOLLOW_node_name_in_command2713);
    	            	node_name310 = node_name();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, node_name310.Tree);
    	            	char_literal311=(IToken)Match(input,44,FOLLOW_44_in_command2715); 
    	            	char_literal311_tree = (object)adaptor.Create(char_literal311);
    	            	adaptor.AddChild(root_0, char_literal311_tree);

    	            	// frame_index accepts a single integer, so this position takes one integer
    	            	// tree.
    	            	PushFollow(FOLLOW_frame_index_in_command2717);
    	            	frame_index312 = frame_index();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, frame_index312.Tree);

    	            	// The default of 2 means "skip the optional block". It changes only when
    	            	// the next token is a separator.
    	            	int alt15 = 2;
    	            	int LA15_0 = input.LA(1);

    	            	// One token of lookahead decides. If a 44 follows the frame index, the
    	            	// parser commits to the full PID block; otherwise it goes straight to the
    	            	// closing 47.
    	            	if ( (LA15_0 == 44) )
    	            	{
    	            	    alt15 = 1;
    	            	}
    	            	switch (alt15) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	// The optional block is all or nothing: a 44 then four frame
    	            	        	// PIDs separated by three more 44 tokens. For example, a 44
    	            	        	// followed by only two PIDs and then 47 fails at the third
    	            	        	// expected 44, and the command becomes an error node.
    	            	        	char_literal313=(IToken)Match(input,44,FOLLOW_44_in_command2720); 
    	            	        	char_literal313_tree = (object)adaptor.Create(char_literal313);
    	            	        	adaptor.AddChild(root_0, char_literal313_tree);

    	            	        	PushFollow(FOLLOW_frame_PID_in_command2722);
    	            	        	frame_PID314 = frame_PID();
    	            	        	state.followingStackPointer--;

    	            	        	adaptor.AddChild(root_0, frame_PID314.Tree);
    	            	        	char_literal315=(IToken)Match(input,44,FOLLOW_44_in_command2724); 
    	            	        	char_literal315_tree = (object)adaptor.Create(char_literal315);
    	            	        	adaptor.AddChild(root_0, char_literal315_tree);

    	            	        	PushFollow(FOLLOW_frame_PID_in_command2726);
    	            	        	frame_PID316 = frame_PID();
    	            	        	state.followingStackPointer--;

    	            	        	adaptor.AddChild(root_0, frame_PID316.Tree);
    	            	        	char_literal317=(IToken)Match(input,44,FOLLOW_44_in_command2728); 
    	            	        	char_literal317_tree = (object)adaptor.Create(char_literal317);
    	            	        	adaptor.AddChild(root_0, char_literal317_tree);

    	            	        	PushFollow(FOLLOW_frame_PID_in_command2730);
    	            	        	frame_PID318 = frame_PID();
    	            	        	state.followingStackPointer--;

    	            	        	adaptor.AddChild(root_0, frame_PID318.Tree);
    	            	        	char_literal319=(IToken)Match(input,44,FOLLOW_44_in_command2732); 
    	            	        	char_literal319_tree = (object)adaptor.Create(char_literal319);
    	            	        	adaptor.AddChild(root_0, char_literal319_tree);

    	            	        	PushFollow(FOLLOW_frame_PID_in_command2734);
    	            	        	frame_PID320 = frame_PID();
    	            	        	state.followingStackPointer--;

    	            	        	adaptor.AddChild(root_0, frame_PID320.Tree);

    	            	        }
    	            	        break;

    	            	}

    	            	// The closing token is required on both paths. After a frame index with no
    	            	// PIDs the next token must be 47, and after the fourth PID it must also be
    	            	// 47.
    	            	char_literal321=(IToken)Match(input,47,FOLLOW_47_in_command2738); 
    	            	char_literal321_tree = (object)adaptor.Create(char_literal321);
    	            	adaptor.AddChild(root_0, char_literal321_tree);

    	            }
    	            break;
    	        case 9 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// Keyword 93 then 41 and exactly eight integers, separated by seven 44
    	            	// tokens, then 47. That gives 1 + 1 + 8 + 7 + 1 = 18 children on the root.
    	            	string_literal322=(IToken)Match(input,93,FOLLOW_93_in_command2744); 
    	            	string_literal322_tree = (object)adaptor.Create(string_literal322);
    	            	adaptor.AddChild(root_0, string_literal322_tree);

    	            	char_literal323=(IToken)Match(input,41,FOLLOW_41_in_command2746); 
    	            	char_literal323_tree = (object)adaptor.Create(char_literal323);
    	            	adaptor.AddChild(root_0, char_literal323_tree);

    	            	PushFollow(FOLLOW_integer_in_command2748);
    	            	integer324 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer324.Tree);
    	            	char_literal325=(IToken)Match(input,44,FOLLOW_44_in_command2750); 
    	            	char_literal325_tree = (object)adaptor.Create(char_literal325);
    	            	adaptor.AddChild(root_0, char_literal325_tree);

    	            	PushFollow(FOLLOW_integer_in_command2752);
    	            	integer326 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer326.Tree);
    	            	char_literal327=(IToken)Match(input,44,FOLLOW_44_in_command2754); 
    	            	char_literal327_tree = (object)adaptor.Create(char_literal327);
    	            	adaptor.AddChild(root_0, char_literal327_tree);

    	            	PushFollow(FOLLOW_integer_in_command2756);
    	            	integer328 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer328.Tree);
    	            	char_literal329=(IToken)Match(input,44,FOLLOW_44_in_command2758); 
    	            	char_literal329_tree = (object)adaptor.Create(char_literal329);
    	            	adaptor.AddChild(root_0, char_literal329_tree);

    	            	PushFollow(FOLLOW_integer_in_command2760);
    	            	integer330 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer330.Tree);
    	            	char_literal331=(IToken)Match(input,44,FOLLOW_44_in_command2762); 
    	            	char_literal331_tree = (object)adaptor.Create(char_literal331);
    	            	adaptor.AddChild(root_0, char_literal331_tree);

    	            	PushFollow(FOLLOW_integer_in_command2764);
    	            	integer332 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer332.Tree);
    	            	char_literal333=(IToken)Match(input,44,FOLLOW_44_in_command2766); 
    	            	char_literal333_tree = (object)adaptor.Create(char_literal333);
    	            	adaptor.AddChild(root_0, char_literal333_tree);

    	            	PushFollow(FOLLOW_integer_in_command2768);
    	            	integer334 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer334.Tree);
    	            	char_literal335=(IToken)Match(input,44,FOLLOW_44_in_command2770); 
    	            	char_literal335_tree = (object)adaptor.Create(char_literal335);
    	            	adaptor.AddChild(root_0, char_literal335_tree);

    	            	PushFollow(FOLLOW_integer_in_command2772);
    	            	integer336 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer336.Tree);
    	            	char_literal337=(IToken)Match(input,44,FOLLOW_44_in_command2774); 
    	            	char_literal337_tree = (object)adaptor.Create(char_literal337);
    	            	adaptor.AddChild(root_0, char_literal337_tree);

    	            	PushFollow(FOLLOW_integer_in_command2776);
    	            	integer338 = integer();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, integer338.Tree);
    	            	char_literal339=(IToken)Match(input,47,FOLLOW_47_in_command2778); 
    	            	char_literal339_tree = (object)adaptor.Create(char_literal339);
    	            	adaptor.AddChild(root_0, char_literal339_tree);

    	            }
    	            break;
    	        case 10 :
    	            {
    	            	root_0 = (object)adaptor.GetNilNode();

    	            	// Keyword 94 then 41, a node name, 44 and a frame name, then 47.
    	            	string_literal340=(IToken)Match(input,94,FOLLOW_94_in_command2784); 
    	            	string_literal340_tree = (object)adaptor.Create(string_literal340);
    	            	adaptor.AddChild(root_0, string_literal340_tree);

    	            	char_literal341=(IToken)Match(input,41,FOLLOW_41_in_command2786); 
    	            	char_literal341_tree = (object)adaptor.Create(char_literal341);
    	            	adaptor.AddChild(root_0, char_literal341_tree);

    	            	PushFollow(FOLLOW_node_name_in_command2788);
    	            	node_name342 = node_name();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, node_name342.Tree);
    	            	char_literal343=(IToken)Match(input,44,FOLLOW_44_in_command2790); 
    	            	char_literal343_tree = (object)adaptor.Create(char_literal343);
    	            	adaptor.AddChild(root_0, char_literal343_tree);

    	            	PushFollow(FOLLOW_frame_name_in_command2792);
    	            	// Unlike case 1, this frame_name call is not reached through a lookahead
    	            	// test on token 27, so whatever frame_name itself accepts is allowed here.
    	            	frame_name344 = frame_name();
    	            	state.followingStackPointer--;

    	            	adaptor.AddChild(root_0, frame_name344.Tree);
    	            	char_literal345=(IToken)Match(input,47,FOLLOW_47_in_command2794); 
    	            	char_literal345_tree = (object)adaptor.Create(char_literal345);
    	            	adaptor.AddChild(root_0, char_literal345_tree);

    	            }
    	            break;

    	    }

    	    // Set only when a branch completes. A throw from the decision above or from any Match
    	    // skips straight to the catch, and Stop stays at its default.
    	    retval.Stop = input.LT(-1);

    		// The root usually holds several flat children, so a single-child collapse rarely
    		// applies here. The returned tree is then a nil-rooted list of the command's tokens
    		// and sub-trees in source order.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	
            catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// The error node spans from the first token of the command to the last token consumed,
    	// including tokens skipped by Recover, so one bad command is isolated as one node.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
    	
        }
        // As with the other rules, recognition errors are reported and absorbed here. The caller
        // always gets a result object and continues with the next input.
        return retval;
    }
    /// <summary>
    /// Matches a single integer and returns its tree under the common start/stop, post-processing
    /// and error-node handling. It is the sub-rule used for the index position in case 8 of
    /// command.
    /// </summary>
    public CyLDFGrammarParser.frame_index_return frame_index() // throws RecognitionException [1]
    {   
        CyLDFGrammarParser.frame_index_return retval = new CyLDFGrammarParser.frame_index_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.integer_return integer370 = default(CyLDFGrammarParser.integer_return);



        try 
    	{
    	    {
    	    	root_0 = (object)adaptor.GetNilNode();

    	    	// Pushes this call site's follow set for recovery inside integer. The decrement
    	    	// right after the call pops it so the stack depth is the same on return.
    	    	PushFollow(FOLLOW_integer_in_frame_index2803);
    	    	integer370 = integer();
    	    	state.followingStackPointer--;

    	    	adaptor.AddChild(root_0, integer370.Tree);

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
    /// <summary>
    /// Matches a single identifier as a frame PID, with the same tree building and error handling
    /// as the other single-sub-rule rules. In command it is used only in the optional four-PID
    /// block of case 8.
    /// </summary>
    public CyLDFGrammarParser.frame_PID_return frame_PID() // throws RecognitionException [1]
    {   
        CyLDFGrammarParser.frame_PID_return retval = new CyLDFGrammarParser.frame_PID_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.identifier_return identifier371 = default(CyLDFGrammarParser.identifier_return);



        try 
    	{
    	    {
    	    	root_0 = (object)adaptor.GetNilNode();

    	    	// The follow set pushed here is specific to this call site. It is popped right
    	    	// after the call so nested recoveries see the correct context.
    	    	PushFollow(FOLLOW_identifier_in_frame_PID2812);
    	    	identifier371 = identifier();
    	    	state.followingStackPointer--;

    	    	adaptor.AddChild(root_0, identifier371.Tree);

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
    /// <summary>
    /// Matches one real_or_integer value and returns its tree, using the same start/stop recording,
    /// post-processing and error-node fallback as the other wrapper rules.
    /// </summary>
    public CyLDFGrammarParser.frame_time_return frame_time() // throws RecognitionException [1]
    {   
        CyLDFGrammarParser.frame_time_return retval = new CyLDFGrammarParser.frame_time_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.real_or_integer_return real_or_integer372 = default(CyLDFGrammarParser.real_or_integer_return);



        try 
    	{
    	    {
    	    	root_0 = (object)adaptor.GetNilNode();

    	    	// Whatever real_or_integer accepts, real or integer, is taken as is. This rule
    	    	// adds no further restriction on the value or its range.
    	    	PushFollow(FOLLOW_real_or_integer_in_frame_time2823);
    	    	real_or_integer372 = real_or_integer();
    	    	state.followingStackPointer--;

    	    	adaptor.AddChild(root_0, real_or_integer372.Tree);

    	    }

    	    // LT(-1) here is the last token real_or_integer consumed, so the boundaries cover just
    	    // the value's tokens.
    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	
            catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// On failure the error node replaces the value tree, and callers must cope with an error
    	// node where a number was expected.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
    	
        }
        return retval;
    }
}
}
