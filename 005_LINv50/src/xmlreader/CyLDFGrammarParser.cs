/*
 * Recognizes four grammar rules on an ANTLR token stream and builds a syntax tree for each one
 * through the shared tree adaptor. Each rule method records its first token and creates a nil
 * root. It then matches tokens with Match, or calls subrule methods wrapped in a PushFollow and
 * state._fsp-- pair, and finally stamps the tree with its start and stop tokens.
 * schedule_table_name and frame_PID each wrap one identifier, frame_index wraps one integer, and
 * command picks one of ten alternatives from a single lookahead token, calling frame_name,
 * node_name, integer, frame_index and frame_PID as that alternative needs. A RecognitionException
 * is caught inside each method, reported, recovered from and turned into an error node, so it does
 * not reach the caller.
 */
#pragma warning disable 168, 219
#pragma warning disable 162
namespace  LIN_v5_0 
{

using System.Collections;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;

public partial class CyLDFGrammarParser : Parser
{
	// $ANTLR start "schedule_table_name"
	// schedule_table_name : identifier ;
	public CyLDFGrammarParser.schedule_table_name_return schedule_table_name() // throws RecognitionException [1]
	{   
		// Result object handed back to the caller; its Start, Stop and Tree are filled in below on
		// the success path and on the error path alike.
		CyLDFGrammarParser.schedule_table_name_return retval = new CyLDFGrammarParser.schedule_table_name_return();
		// LT(1) is the next unconsumed token, so Start is the first token this rule will consume;
		// the catch block also uses it as the left edge of the error node.
		retval.Start = input.LT(1);
		// Stays null until the try block replaces it with a nil root; it collects every child the
		// rule produces.
		object root_0 = null;

		CyLDFGrammarParser.identifier_return identifier52 = default(CyLDFGrammarParser.identifier_return);


		try 
    	{
			{
			// A nil root only holds children. RulePostProcessing later decides the final shape, so
			// a rule that adds exactly one child ends up as just that child's tree.
			root_0 = (object)adaptor.Nil();

			// PushFollow stores the follow set for this call site on the parser's shared follow
			// stack, so recovery inside identifier knows which tokens may legally come next.
			// state._fsp-- pops it after the call returns; the push and pop belong together, or
			// later rules would see a stale entry.
			PushFollow(FOLLOW_identifier_in_schedule_table_name2758);
			identifier52 = identifier();
			state._fsp--;
			// The identifier subtree becomes the single child of the nil root, which is what lets
			// RulePostProcessing lift it out.
			adaptor.AddChild(root_0, identifier52.Tree);

			}

			// LT(-1) is the last token consumed, so Start to Stop spans exactly the tokens this
			// rule used.
			retval.Stop = input.LT(-1);
			// With one child under the nil root, the result is that child itself rather than a
			// wrapper node.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			// Records the token range on the finished tree so later consumers can map the node
			// back to its source tokens.
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

    	catch (RecognitionException re) 
    	{
    		// ReportError emits the message for this failure; while the parser is already
    		// recovering from an earlier error, ANTLR suppresses further reports to avoid a
    		// cascade.
    		ReportError(re);
    		// Recover skips input until a token in the current follow set, so the caller can carry
    		// on from a sensible position instead of failing again at once.
    		Recover(input,re);
		// Runs after Recover, so the error node spans from Start to the last token consumed,
		// including any that Recover skipped. The caller still receives a tree it can attach.
		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

		}
    	finally 
    	{
        }
        // Returned on both paths; the caller reads Tree and the token boundaries from it.
        return retval;
    }
    // $ANTLR end "schedule_table_name"


    // $ANTLR start "command"
	public CyLDFGrammarParser.command_return command() // throws RecognitionException [1]
	{   
		// Chooses one of ten alternatives from the next token's type and matches it into a flat
		// tree. Keyword, separator tokens and subrule trees are all added as siblings under one
		// nil root.
		CyLDFGrammarParser.command_return retval = new CyLDFGrammarParser.command_return();
		retval.Start = input.LT(1);
		object root_0 = null;

		// One token slot per literal position across all alternatives. Only the slots of the
		// chosen alternative are assigned; the rest stay null.
		IToken string_literal53 = null;
		IToken string_literal54 = null;
		IToken string_literal55 = null;
		IToken char_literal56 = null;
		IToken string_literal57 = null;
		IToken char_literal59 = null;
		IToken char_literal62 = null;
		IToken char_literal64 = null;
		IToken char_literal66 = null;
		IToken char_literal68 = null;
		IToken char_literal70 = null;
		IToken char_literal72 = null;
		IToken char_literal74 = null;
		IToken string_literal75 = null;
		IToken char_literal76 = null;
		IToken char_literal78 = null;
		IToken char_literal80 = null;
		IToken char_literal82 = null;
		IToken char_literal84 = null;
		IToken char_literal86 = null;
		IToken char_literal88 = null;
		IToken string_literal89 = null;
		IToken char_literal90 = null;
		IToken char_literal92 = null;
		IToken string_literal93 = null;
		IToken char_literal94 = null;
		IToken char_literal96 = null;
		IToken char_literal98 = null;
		IToken char_literal100 = null;
		IToken char_literal102 = null;
		IToken char_literal104 = null;
		IToken char_literal106 = null;
		IToken string_literal107 = null;
		IToken char_literal108 = null;
		IToken char_literal110 = null;
		IToken char_literal112 = null;
		IToken char_literal114 = null;
		IToken char_literal116 = null;
		IToken char_literal118 = null;
		IToken char_literal120 = null;
		IToken char_literal122 = null;
		IToken char_literal124 = null;
		IToken string_literal125 = null;
		IToken char_literal126 = null;
		IToken char_literal128 = null;
		IToken char_literal131 = null;
		// One result slot per subrule call site. The numeric suffixes keep positions distinct, so
		// the same rule appears under several names, such as integer63 and integer65.
		CyLDFGrammarParser.frame_name_return frame_name58 = default(CyLDFGrammarParser.frame_name_return);

		CyLDFGrammarParser.node_name_return node_name61 = default(CyLDFGrammarParser.node_name_return);

		CyLDFGrammarParser.integer_return integer63 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer65 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer67 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer69 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer71 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer73 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.node_name_return node_name77 = default(CyLDFGrammarParser.node_name_return);

		CyLDFGrammarParser.integer_return integer79 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer81 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer83 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer85 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer87 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.node_name_return node_name91 = default(CyLDFGrammarParser.node_name_return);

		CyLDFGrammarParser.node_name_return node_name95 = default(CyLDFGrammarParser.node_name_return);

		CyLDFGrammarParser.frame_index_return frame_index97 = default(CyLDFGrammarParser.frame_index_return);

		CyLDFGrammarParser.frame_PID_return frame_PID99 = default(CyLDFGrammarParser.frame_PID_return);

		CyLDFGrammarParser.frame_PID_return frame_PID101 = default(CyLDFGrammarParser.frame_PID_return);

		CyLDFGrammarParser.frame_PID_return frame_PID103 = default(CyLDFGrammarParser.frame_PID_return);

		CyLDFGrammarParser.frame_PID_return frame_PID105 = default(CyLDFGrammarParser.frame_PID_return);

		CyLDFGrammarParser.integer_return integer109 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer111 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer113 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer115 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer117 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer119 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer121 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.integer_return integer123 = default(CyLDFGrammarParser.integer_return);

		CyLDFGrammarParser.node_name_return node_name127 = default(CyLDFGrammarParser.node_name_return);

		CyLDFGrammarParser.frame_name_return frame_name130 = default(CyLDFGrammarParser.frame_name_return);


		// Tree nodes made from the matched tokens by adaptor.Create, paired one to one with the
		// token slots above.
		object string_literal53_tree=null;
		object string_literal54_tree=null;
		object string_literal55_tree=null;
		object char_literal56_tree=null;
		object string_literal57_tree=null;
		object char_literal59_tree=null;
		object char_literal62_tree=null;
		object char_literal64_tree=null;
		object char_literal66_tree=null;
		object char_literal68_tree=null;
		object char_literal70_tree=null;
		object char_literal72_tree=null;
		object char_literal74_tree=null;
		object string_literal75_tree=null;
		object char_literal76_tree=null;
		object char_literal78_tree=null;
		object char_literal80_tree=null;
		object char_literal82_tree=null;
		object char_literal84_tree=null;
		object char_literal86_tree=null;
		object char_literal88_tree=null;
		object string_literal89_tree=null;
		object char_literal90_tree=null;
		object char_literal92_tree=null;
		object string_literal93_tree=null;
		object char_literal94_tree=null;
		object char_literal96_tree=null;
		object char_literal98_tree=null;
		object char_literal100_tree=null;
		object char_literal102_tree=null;
		object char_literal104_tree=null;
		object char_literal106_tree=null;
		object string_literal107_tree=null;
		object char_literal108_tree=null;
		object char_literal110_tree=null;
		object char_literal112_tree=null;
		object char_literal114_tree=null;
		object char_literal116_tree=null;
		object char_literal118_tree=null;
		object char_literal120_tree=null;
		object char_literal122_tree=null;
		object char_literal124_tree=null;
		object string_literal125_tree=null;
		object char_literal126_tree=null;
		object char_literal128_tree=null;
		object char_literal131_tree=null;

		try 
    	{
			// The initial 10 is overwritten by every case of the switch below, and the default
			// case throws, so the second switch never runs with an unset choice.
			int alt14 = 10;
			// LA(1) peeks at the next token type without consuming it. One token decides, because
			// each alternative here starts with its own token type.
			switch ( input.LA(1) ) 
			{
			// Token type 28 selects the frame_name alternative; that token is consumed inside
			// frame_name, not here.
			case 28:
				{
				alt14 = 1;
				}
				break;
			// Types 90, 91 and 94 to 100 each start one keyword alternative. A type absent from
			// this list, such as 92, falls through to the default case.
			case 90:
				{
				alt14 = 2;
				}
				break;
			case 91:
				{
				alt14 = 3;
				}
				break;
			case 94:
				{
				alt14 = 4;
				}
				break;
			case 95:
				{
				alt14 = 5;
				}
				break;
			case 96:
				{
				alt14 = 6;
				}
				break;
			case 97:
				{
				alt14 = 7;
				}
				break;
			case 98:
				{
				alt14 = 8;
				}
				break;
			case 99:
				{
				alt14 = 9;
				}
				break;
			case 100:
				{
				alt14 = 10;
				}
				break;
			// Any other token type, including end of input, matches no alternative.
			default:
				// The message carries the rule text, decision number 14 and state 0.
				// NoViableAltException is a RecognitionException, so the catch below handles it
				// like a failed match.
				NoViableAltException nvae_d14s0 =
					new NoViableAltException("434:1: command : ( frame_name | 'NULL' | 'WAKEUP' | 'SEND_DIAGNOSTIC' ',' node_name ';' | 'UCD_RESPONSE' ',' byte ',' byte ',' byte ',' byte ',' byte ',' byte ',' byte ',' byte ',' byte ';' | 'READ_BY_ID_req' ',' node_name ',' integer ',' byte ',' byte ',' byte ',' byte ',' byte ';' | 'READ_BY_ID_resp' ',' node_name ',' integer ',' byte ',' byte ',' byte ',' byte ',' byte ',' byte ';' | 'COND_CHANGE_NAD' ',' node_name frame_index ( ',' frame_PID ',' frame_PID ',' frame_PID ',' frame_PID )? ';' | 'COND_CHANGE_NAD_DIR' ',' integer ',' integer ',' integer ',' integer ',' integer ',' integer ',' integer ',' integer ',' byte ';' | 'COND_CHANGE_NAD_SES' ',' node_name 'WHERE' '%Identifier' '==' node_name ',' frame_name ';' );", 14, 0, input);

				throw nvae_d14s0;
			}

			// Each case builds a fresh nil root and consumes its alternative's tokens in order.
			// Match consumes the expected type or tries ANTLR's single-token recovery, and a
			// failure surfaces as a RecognitionException in the catch.
			switch (alt14) 
			{
			    // Alternative 1 hands the whole command to frame_name, whose tree becomes the only
			    // child.
			    case 1 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	PushFollow(FOLLOW_frame_name_in_command2766);
			        	frame_name58 = frame_name();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, frame_name58.Tree);

			        }
			        break;
			    // Alternatives 2 and 3 consist of a single keyword token and give a one-node tree.
			    case 2 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	// The expected type is the one LA(1) has just seen, so this Match consumes
			        	// the keyword without recovery.
			        	string_literal53=(IToken)Match(input,90,FOLLOW_90_in_command2772); 
			        	string_literal53_tree = (object)adaptor.Create(string_literal53);
			        	adaptor.AddChild(root_0, string_literal53_tree);

			        }
			        break;
			    case 3 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	string_literal54=(IToken)Match(input,91,FOLLOW_91_in_command2778); 
			        	string_literal54_tree = (object)adaptor.Create(string_literal54);
			        	adaptor.AddChild(root_0, string_literal54_tree);

			        }
			        break;
			    // Alternative 4 is keyword 94, then token 44, a node_name subtree and closing
			    // token 52, added as siblings in input order.
			    case 4 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	string_literal55=(IToken)Match(input,94,FOLLOW_94_in_command2784); 
			        	string_literal55_tree = (object)adaptor.Create(string_literal55);
			        	adaptor.AddChild(root_0, string_literal55_tree);
			        	char_literal56=(IToken)Match(input,44,FOLLOW_44_in_command2786); 
			        	char_literal56_tree = (object)adaptor.Create(char_literal56);
			        	adaptor.AddChild(root_0, char_literal56_tree);
			        	PushFollow(FOLLOW_node_name_in_command2788);
			        	node_name61 = node_name();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, node_name61.Tree);
			        	char_literal62=(IToken)Match(input,52,FOLLOW_52_in_command2790); 
			        	char_literal62_tree = (object)adaptor.Create(char_literal62);
			        	adaptor.AddChild(root_0, char_literal62_tree);

			        }
			        break;
			    // Alternative 5 is keyword 95 and token 44, then six integer subtrees separated by
			    // token 47 and closed by token 52. A complete match gives 14 siblings: keyword,
			    // 44, six integers, five separators and the closer.
			    case 5 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	string_literal57=(IToken)Match(input,95,FOLLOW_95_in_command2796); 
			        	string_literal57_tree = (object)adaptor.Create(string_literal57);
			        	adaptor.AddChild(root_0, string_literal57_tree);
			        	char_literal59=(IToken)Match(input,44,FOLLOW_44_in_command2798); 
			        	char_literal59_tree = (object)adaptor.Create(char_literal59);
			        	adaptor.AddChild(root_0, char_literal59_tree);
			        	PushFollow(FOLLOW_integer_in_command2800);
			        	integer63 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer63.Tree);
			        	char_literal64=(IToken)Match(input,47,FOLLOW_47_in_command2802); 
			        	char_literal64_tree = (object)adaptor.Create(char_literal64);
			        	adaptor.AddChild(root_0, char_literal64_tree);
			        	PushFollow(FOLLOW_integer_in_command2804);
			        	integer65 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer65.Tree);
			        	char_literal66=(IToken)Match(input,47,FOLLOW_47_in_command2806); 
			        	char_literal66_tree = (object)adaptor.Create(char_literal66);
			        	adaptor.AddChild(root_0, char_literal66_tree);
			        	PushFollow(FOLLOW_integer_in_command2808);
			        	integer67 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer67.Tree);
			        	char_literal68=(IToken)Match(input,47,FOLLOW_47_in_command2810); 
			        	char_literal68_tree = (object)adaptor.Create(char_literal68);
			        	adaptor.AddChild(root_0, char_literal68_tree);
			        	PushFollow(FOLLOW_integer_in_command2812);
			        	integer69 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer69.Tree);
			        	char_literal70=(IToken)Match(input,47,FOLLOW_47_in_command2814); 
			        	char_literal70_tree = (object)adaptor.Create(char_literal70);
			        	adaptor.AddChild(root_0, char_literal70_tree);
			        	PushFollow(FOLLOW_integer_in_command2816);
			        	integer71 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer71.Tree);
			        	char_literal72=(IToken)Match(input,47,FOLLOW_47_in_command2818); 
			        	char_literal72_tree = (object)adaptor.Create(char_literal72);
			        	adaptor.AddChild(root_0, char_literal72_tree);
			        	PushFollow(FOLLOW_integer_in_command2820);
			        	integer73 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer73.Tree);
			        	char_literal74=(IToken)Match(input,52,FOLLOW_52_in_command2822); 
			        	char_literal74_tree = (object)adaptor.Create(char_literal74);
			        	adaptor.AddChild(root_0, char_literal74_tree);

			        }
			        break;
			    // Alternative 6 is keyword 96, token 44 and a node_name, then five integers each
			    // preceded by token 47, and closing token 52. That is also 14 siblings in all.
			    case 6 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	string_literal75=(IToken)Match(input,96,FOLLOW_96_in_command2828); 
			        	string_literal75_tree = (object)adaptor.Create(string_literal75);
			        	adaptor.AddChild(root_0, string_literal75_tree);
			        	char_literal76=(IToken)Match(input,44,FOLLOW_44_in_command2830); 
			        	char_literal76_tree = (object)adaptor.Create(char_literal76);
			        	adaptor.AddChild(root_0, char_literal76_tree);
			        	PushFollow(FOLLOW_node_name_in_command2832);
			        	node_name77 = node_name();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, node_name77.Tree);
			        	char_literal78=(IToken)Match(input,47,FOLLOW_47_in_command2834); 
			        	char_literal78_tree = (object)adaptor.Create(char_literal78);
			        	adaptor.AddChild(root_0, char_literal78_tree);
			        	PushFollow(FOLLOW_integer_in_command2836);
			        	integer79 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer79.Tree);
			        	char_literal80=(IToken)Match(input,47,FOLLOW_47_in_command2838); 
			        	char_literal80_tree = (object)adaptor.Create(char_literal80);
			        	adaptor.AddChild(root_0, char_literal80_tree);
			        	PushFollow(FOLLOW_integer_in_command2840);
			        	integer81 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer81.Tree);
			        	char_literal82=(IToken)Match(input,47,FOLLOW_47_in_command2842); 
			        	char_literal82_tree = (object)adaptor.Create(char_literal82);
			        	adaptor.AddChild(root_0, char_literal82_tree);
			        	PushFollow(FOLLOW_integer_in_command2844);
			        	integer83 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer83.Tree);
			        	char_literal84=(IToken)Match(input,47,FOLLOW_47_in_command2846); 
			        	char_literal84_tree = (object)adaptor.Create(char_literal84);
			        	adaptor.AddChild(root_0, char_literal84_tree);
			        	PushFollow(FOLLOW_integer_in_command2848);
			        	integer85 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer85.Tree);
			        	char_literal86=(IToken)Match(input,47,FOLLOW_47_in_command2850); 
			        	char_literal86_tree = (object)adaptor.Create(char_literal86);
			        	adaptor.AddChild(root_0, char_literal86_tree);
			        	PushFollow(FOLLOW_integer_in_command2852);
			        	integer87 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer87.Tree);
			        	char_literal88=(IToken)Match(input,52,FOLLOW_52_in_command2854); 
			        	char_literal88_tree = (object)adaptor.Create(char_literal88);
			        	adaptor.AddChild(root_0, char_literal88_tree);

			        }
			        break;
			    // Alternative 7 has the same shape as alternative 4, but it starts with keyword
			    // 97.
			    case 7 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	string_literal89=(IToken)Match(input,97,FOLLOW_97_in_command2860); 
			        	string_literal89_tree = (object)adaptor.Create(string_literal89);
			        	adaptor.AddChild(root_0, string_literal89_tree);
			        	char_literal90=(IToken)Match(input,44,FOLLOW_44_in_command2862); 
			        	char_literal90_tree = (object)adaptor.Create(char_literal90);
			        	adaptor.AddChild(root_0, char_literal90_tree);
			        	PushFollow(FOLLOW_node_name_in_command2864);
			        	node_name91 = node_name();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, node_name91.Tree);
			        	char_literal92=(IToken)Match(input,52,FOLLOW_52_in_command2866); 
			        	char_literal92_tree = (object)adaptor.Create(char_literal92);
			        	adaptor.AddChild(root_0, char_literal92_tree);

			        }
			        break;
			    // Alternative 8 is keyword 98, token 44, a node_name, token 47 and a frame_index,
			    // then an optional group of four frame_PID subtrees, and closing token 52.
			    case 8 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	string_literal93=(IToken)Match(input,98,FOLLOW_98_in_command2872); 
			        	string_literal93_tree = (object)adaptor.Create(string_literal93);
			        	adaptor.AddChild(root_0, string_literal93_tree);
			        	char_literal94=(IToken)Match(input,44,FOLLOW_44_in_command2874); 
			        	char_literal94_tree = (object)adaptor.Create(char_literal94);
			        	adaptor.AddChild(root_0, char_literal94_tree);
			        	PushFollow(FOLLOW_node_name_in_command2876);
			        	node_name95 = node_name();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, node_name95.Tree);
			        	char_literal96=(IToken)Match(input,47,FOLLOW_47_in_command2878); 
			        	char_literal96_tree = (object)adaptor.Create(char_literal96);
			        	adaptor.AddChild(root_0, char_literal96_tree);
			        	PushFollow(FOLLOW_frame_index_in_command2880);
			        	frame_index97 = frame_index();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, frame_index97.Tree);
			        	// alt13 starts at 2, meaning skip the optional group. The switch below has
			        	// no case 2, so in that case nothing is consumed there.
			        	int alt13 = 2;
			        	int LA13_0 = input.LA(1);

			        	// Only token 47 after the frame_index enters the group. Any other token
			        	// goes straight to the closing match of 52, which fails unless that token
			        	// is 52.
			        	if ( (LA13_0 == 47) )
			        	{
			        	    alt13 = 1;
			        	}
			        	switch (alt13) 
			        	{
			        	    // Once entered, the group is all or nothing: four frame_PID subtrees,
			        	    // each preceded by token 47. For example, 47 followed by only two PIDs
			        	    // fails when the third separator is expected.
			        	    case 1 :
			        	        {
			        	        	char_literal98=(IToken)Match(input,47,FOLLOW_47_in_command2883); 
			        	        	char_literal98_tree = (object)adaptor.Create(char_literal98);
			        	        	adaptor.AddChild(root_0, char_literal98_tree);
			        	        	PushFollow(FOLLOW_frame_PID_in_command2885);
			        	        	frame_PID99 = frame_PID();
			        	        	state._fsp--;
			        	        	adaptor.AddChild(root_0, frame_PID99.Tree);
			        	        	char_literal100=(IToken)Match(input,47,FOLLOW_47_in_command2887); 
			        	        	char_literal100_tree = (object)adaptor.Create(char_literal100);
			        	        	adaptor.AddChild(root_0, char_literal100_tree);
			        	        	PushFollow(FOLLOW_frame_PID_in_command2889);
			        	        	frame_PID101 = frame_PID();
			        	        	state._fsp--;
			        	        	adaptor.AddChild(root_0, frame_PID101.Tree);
			        	        	char_literal102=(IToken)Match(input,47,FOLLOW_47_in_command2891); 
			        	        	char_literal102_tree = (object)adaptor.Create(char_literal102);
			        	        	adaptor.AddChild(root_0, char_literal102_tree);
			        	        	PushFollow(FOLLOW_frame_PID_in_command2893);
			        	        	frame_PID103 = frame_PID();
			        	        	state._fsp--;
			        	        	adaptor.AddChild(root_0, frame_PID103.Tree);
			        	        	char_literal104=(IToken)Match(input,47,FOLLOW_47_in_command2895); 
			        	        	char_literal104_tree = (object)adaptor.Create(char_literal104);
			        	        	adaptor.AddChild(root_0, char_literal104_tree);
			        	        	PushFollow(FOLLOW_frame_PID_in_command2897);
			        	        	frame_PID105 = frame_PID();
			        	        	state._fsp--;
			        	        	adaptor.AddChild(root_0, frame_PID105.Tree);

			        	        }
			        	        break;

			        	}

			        	// The closing token is matched on both paths, after the group or directly
			        	// after frame_index.
			        	char_literal106=(IToken)Match(input,52,FOLLOW_52_in_command2901); 
			        	char_literal106_tree = (object)adaptor.Create(char_literal106);
			        	adaptor.AddChild(root_0, char_literal106_tree);

			        }
			        break;
			    // Alternative 9 is keyword 99, token 44, then eight integers separated by seven 47
			    // tokens, and closing token 52.
			    case 9 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	string_literal107=(IToken)Match(input,99,FOLLOW_99_in_command2907); 
			        	string_literal107_tree = (object)adaptor.Create(string_literal107);
			        	adaptor.AddChild(root_0, string_literal107_tree);
			        	char_literal108=(IToken)Match(input,44,FOLLOW_44_in_command2909); 
			        	char_literal108_tree = (object)adaptor.Create(char_literal108);
			        	adaptor.AddChild(root_0, char_literal108_tree);
			        	PushFollow(FOLLOW_integer_in_command2911);
			        	integer109 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer109.Tree);
			        	char_literal110=(IToken)Match(input,47,FOLLOW_47_in_command2913); 
			        	char_literal110_tree = (object)adaptor.Create(char_literal110);
			        	adaptor.AddChild(root_0, char_literal110_tree);
			        	PushFollow(FOLLOW_integer_in_command2915);
			        	integer111 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer111.Tree);
			        	char_literal112=(IToken)Match(input,47,FOLLOW_47_in_command2917); 
			        	char_literal112_tree = (object)adaptor.Create(char_literal112);
			        	adaptor.AddChild(root_0, char_literal112_tree);
			        	PushFollow(FOLLOW_integer_in_command2919);
			        	integer113 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer113.Tree);
			        	char_literal114=(IToken)Match(input,47,FOLLOW_47_in_command2921); 
			        	char_literal114_tree = (object)adaptor.Create(char_literal114);
			        	adaptor.AddChild(root_0, char_literal114_tree);
			        	PushFollow(FOLLOW_integer_in_command2923);
			        	integer115 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer115.Tree);
			        	char_literal116=(IToken)Match(input,47,FOLLOW_47_in_command2925); 
			        	char_literal116_tree = (object)adaptor.Create(char_literal116);
			        	adaptor.AddChild(root_0, char_literal116_tree);
			        	PushFollow(FOLLOW_integer_in_command2927);
			        	integer117 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer117.Tree);
			        	char_literal118=(IToken)Match(input,47,FOLLOW_47_in_command2929); 
			        	char_literal118_tree = (object)adaptor.Create(char_literal118);
			        	adaptor.AddChild(root_0, char_literal118_tree);
			        	PushFollow(FOLLOW_integer_in_command2931);
			        	integer119 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer119.Tree);
			        	char_literal120=(IToken)Match(input,47,FOLLOW_47_in_command2933); 
			        	char_literal120_tree = (object)adaptor.Create(char_literal120);
			        	adaptor.AddChild(root_0, char_literal120_tree);
			        	PushFollow(FOLLOW_integer_in_command2935);
			        	integer121 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer121.Tree);
			        	char_literal122=(IToken)Match(input,47,FOLLOW_47_in_command2937); 
			        	char_literal122_tree = (object)adaptor.Create(char_literal122);
			        	adaptor.AddChild(root_0, char_literal122_tree);
			        	PushFollow(FOLLOW_integer_in_command2939);
			        	integer123 = integer();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, integer123.Tree);
			        	char_literal124=(IToken)Match(input,52,FOLLOW_52_in_command2941); 
			        	char_literal124_tree = (object)adaptor.Create(char_literal124);
			        	adaptor.AddChild(root_0, char_literal124_tree);

			        }
			        break;
			    // Alternative 10 is keyword 100, token 44, a node_name, token 47, a frame_name and
			    // closing token 52.
			    case 10 :
			        {
			        	root_0 = (object)adaptor.Nil();

			        	string_literal125=(IToken)Match(input,100,FOLLOW_100_in_command2947); 
			        	string_literal125_tree = (object)adaptor.Create(string_literal125);
			        	adaptor.AddChild(root_0, string_literal125_tree);
			        	char_literal126=(IToken)Match(input,44,FOLLOW_44_in_command2949); 
			        	char_literal126_tree = (object)adaptor.Create(char_literal126);
			        	adaptor.AddChild(root_0, char_literal126_tree);
			        	PushFollow(FOLLOW_node_name_in_command2951);
			        	node_name127 = node_name();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, node_name127.Tree);
			        	char_literal128=(IToken)Match(input,47,FOLLOW_47_in_command2953); 
			        	char_literal128_tree = (object)adaptor.Create(char_literal128);
			        	adaptor.AddChild(root_0, char_literal128_tree);
			        	PushFollow(FOLLOW_frame_name_in_command2955);
			        	frame_name130 = frame_name();
			        	state._fsp--;
			        	adaptor.AddChild(root_0, frame_name130.Tree);
			        	char_literal131=(IToken)Match(input,52,FOLLOW_52_in_command2957); 
			        	char_literal131_tree = (object)adaptor.Create(char_literal131);
			        	adaptor.AddChild(root_0, char_literal131_tree);

			        }
			        break;

			}
			// Stop is the last token of whichever alternative ran, so the boundaries cover the
			// whole command.
			retval.Stop = input.LT(-1);
			// An alternative that added several nodes stays a flat sibling list under the nil
			// root; only one that added a single node collapses to that node.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

    	catch (RecognitionException re) 
    	{
    		// Reached both by a failed match in any alternative and by the NoViableAltException
    		// from the lookahead switch.
    		ReportError(re);
    		Recover(input,re);
		// If neither the rule nor Recover consumed anything, LT(-1) is the token just before
		// Start, so the error node covers no tokens of this command.
		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

		}
    	finally 
    	{
        }
        // The caller receives either the alternative's tree or the error node, never an exception
        // from recognition.
        return retval;
    }
    // $ANTLR end "command"


    // $ANTLR start "frame_index"
    // frame_index : integer ;
	public CyLDFGrammarParser.frame_index_return frame_index() // throws RecognitionException [1]
	{   
		// Wraps a single integer subtree; command's alternative 8 calls it right after the
		// node_name and the 47 separator.
		CyLDFGrammarParser.frame_index_return retval = new CyLDFGrammarParser.frame_index_return();
		retval.Start = input.LT(1);
		object root_0 = null;

		CyLDFGrammarParser.integer_return integer132 = default(CyLDFGrammarParser.integer_return);


		try 
    	{
			{
			root_0 = (object)adaptor.Nil();

			// The same follow-set push and pop as in schedule_table_name, here around the integer
			// call.
			PushFollow(FOLLOW_integer_in_frame_index2966);
			integer132 = integer();
			state._fsp--;
			// The integer tree is the only child, so RulePostProcessing returns it directly as
			// this rule's tree.
			adaptor.AddChild(root_0, integer132.Tree);

			}

			// The span covers just the tokens consumed by integer.
			retval.Stop = input.LT(-1);
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			// Boundaries are set on the lifted integer tree, since that is what RulePostProcessing
			// returned.
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

    	catch (RecognitionException re) 
    	{
    		// A failure inside integer is handled there, so this catch sees only errors raised in
    		// this method's own frame.
    		ReportError(re);
    		Recover(input,re);
		// The error node ends at whatever Recover last skipped, as in the other rules.
		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

		}
    	finally 
    	{
        }
        // Returned on both paths; command adds its Tree to its own nil root.
        return retval;
    }
    // $ANTLR end "frame_index"


    // $ANTLR start "frame_PID"
    // frame_PID : identifier ;
	public CyLDFGrammarParser.frame_PID_return frame_PID() // throws RecognitionException [1]
	{   
		// Wraps one identifier, the same shape as schedule_table_name; command calls it up to four
		// times in the optional group of alternative 8.
		CyLDFGrammarParser.frame_PID_return retval = new CyLDFGrammarParser.frame_PID_return();
		retval.Start = input.LT(1);
		object root_0 = null;

		CyLDFGrammarParser.identifier_return identifier133 = default(CyLDFGrammarParser.identifier_return);


		try 
    	{
			{
			root_0 = (object)adaptor.Nil();

			// The follow set pushed here lets recovery inside identifier stop at the token that
			// may follow a frame_PID; the matching pop comes right after the call.
			PushFollow(FOLLOW_identifier_in_frame_PID2975);
			identifier133 = identifier();
			state._fsp--;
			// The single child is lifted out by RulePostProcessing, so the result is the
			// identifier's own tree.
			adaptor.AddChild(root_0, identifier133.Tree);

			}

			// Start and Stop bound only the identifier's tokens, not the separator that precedes
			// it in command.
			retval.Stop = input.LT(-1);
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

    	catch (RecognitionException re) 
    	{
    		// Reports the error once unless the parser is already recovering, then Recover below
    		// resynchronizes.
    		ReportError(re);
    		Recover(input,re);
		// The error node stands in for the missing PID, so command can still add it as a sibling
		// and go on to the next separator.
		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

		}
    	finally 
    	{
        }
        // Always returns the result object, holding either the identifier tree or the error node.
        return retval;
    }
    // $ANTLR end "frame_PID"

}
}
