/*
 * Parses one fixed-layout block of the token stream into a flat ANTLR syntax tree and returns it
 * with its start and stop tokens. The single rule method matches an opening token pair, then
 * sixteen entries that share one shape (a keyword token, type 46, an integer, type 47, another
 * integer, type 34), then a closing token of type 52. Every matched token and every subtree
 * returned by the shared integer() rule is appended in input order to one nil root. When the whole
 * block has been matched, ValidateDupliate is called with the opening token. A
 * RecognitionException from any step is reported and recovered, and the tree becomes an error
 * node, so callers always get a result object back.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using System.Collections;
using IDictionary=System.Collections.IDictionary;
using Hashtable=System.Collections.Hashtable;
using DictionaryEntry=System.Collections.DictionaryEntry;

using Antlr.Runtime.Tree;

namespace LIN_v5_0;
public partial class CyLDFGrammarParser : Parser
{
	// $ANTLR start "diag_signal_def"
	public CyLDFGrammarParser.diag_signal_def_return diag_signal_def() // throws RecognitionException [1]
	{   
	    // The rule has no alternatives, optional parts or loops, so input is accepted only when
	    // all sixteen entries appear exactly once and in the order coded below. Any other order
	    // fails at the first mismatched token and goes to the catch block.
	    CyLDFGrammarParser.diag_signal_def_return retval = new CyLDFGrammarParser.diag_signal_def_return();
	    // Start is taken before any token is consumed, so it is the first token of the block. The
	    // success path and the error path both use it as the left edge of the tree they build.
	    retval.Start = input.LT(1);
	    object root_0 = null;

	    // One IToken variable for each literal token matched below. Each has a partner of the same
	    // name ending in _tree on the lines further down. The numeric suffixes only keep the names
	    // unique and carry no meaning. Each entry uses four of these variables: its keyword token
	    // and the tokens of types 46, 47 and 34.
	    IToken string_literal630 = null;
	    IToken char_literal631 = null;
	    IToken string_literal632 = null;
	    IToken char_literal633 = null;
	    IToken char_literal635 = null;
	    IToken char_literal637 = null;
	    IToken string_literal638 = null;
	    IToken char_literal639 = null;
	    IToken char_literal641 = null;
	    IToken char_literal643 = null;
	    IToken string_literal644 = null;
	    IToken char_literal645 = null;
	    IToken char_literal647 = null;
	    IToken char_literal649 = null;
	    IToken string_literal650 = null;
	    IToken char_literal651 = null;
	    IToken char_literal653 = null;
	    IToken char_literal655 = null;
	    IToken string_literal656 = null;
	    IToken char_literal657 = null;
	    IToken char_literal659 = null;
	    IToken char_literal661 = null;
	    IToken string_literal662 = null;
	    IToken char_literal663 = null;
	    IToken char_literal665 = null;
	    IToken char_literal667 = null;
	    IToken string_literal668 = null;
	    IToken char_literal669 = null;
	    IToken char_literal671 = null;
	    IToken char_literal673 = null;
	    IToken string_literal674 = null;
	    IToken char_literal675 = null;
	    IToken char_literal677 = null;
	    IToken char_literal679 = null;
	    IToken string_literal680 = null;
	    IToken char_literal681 = null;
	    IToken char_literal683 = null;
	    IToken char_literal685 = null;
	    IToken string_literal686 = null;
	    IToken char_literal687 = null;
	    IToken char_literal689 = null;
	    IToken char_literal691 = null;
	    IToken string_literal692 = null;
	    IToken char_literal693 = null;
	    IToken char_literal695 = null;
	    IToken char_literal697 = null;
	    IToken string_literal698 = null;
	    IToken char_literal699 = null;
	    IToken char_literal701 = null;
	    IToken char_literal703 = null;
	    IToken string_literal704 = null;
	    IToken char_literal705 = null;
	    IToken char_literal707 = null;
	    IToken char_literal709 = null;
	    IToken string_literal710 = null;
	    IToken char_literal711 = null;
	    IToken char_literal713 = null;
	    IToken char_literal715 = null;
	    IToken string_literal716 = null;
	    IToken char_literal717 = null;
	    IToken char_literal719 = null;
	    IToken char_literal721 = null;
	    IToken string_literal722 = null;
	    IToken char_literal723 = null;
	    IToken char_literal725 = null;
	    IToken char_literal727 = null;
	    IToken char_literal728 = null;
	    // Holds the results of the integer() sub-rule calls, two for each entry, so 32 in all.
	    // Each is read only for its Tree. It stays at its default value if an exception is thrown
	    // before the call returns.
	    CyLDFGrammarParser.integer_return integer634 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer636 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer640 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer642 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer646 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer648 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer652 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer654 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer658 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer660 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer664 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer666 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer670 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer672 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer676 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer678 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer682 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer684 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer688 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer690 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer694 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer696 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer700 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer702 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer706 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer708 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer712 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer714 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer718 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer720 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer724 = default(CyLDFGrammarParser.integer_return);

	    CyLDFGrammarParser.integer_return integer726 = default(CyLDFGrammarParser.integer_return);

	    // Tree nodes built by the adaptor from the matching IToken variables above. Each node is
	    // created right after its token is matched and is attached to root_0 at once, so the
	    // variables are never read again.
	    object string_literal630_tree=null;
	    object char_literal631_tree=null;
	    object string_literal632_tree=null;
	    object char_literal633_tree=null;
	    object char_literal635_tree=null;
	    object char_literal637_tree=null;
	    object string_literal638_tree=null;
	    object char_literal639_tree=null;
	    object char_literal641_tree=null;
	    object char_literal643_tree=null;
	    object string_literal644_tree=null;
	    object char_literal645_tree=null;
	    object char_literal647_tree=null;
	    object char_literal649_tree=null;
	    object string_literal650_tree=null;
	    object char_literal651_tree=null;
	    object char_literal653_tree=null;
	    object char_literal655_tree=null;
	    object string_literal656_tree=null;
	    object char_literal657_tree=null;
	    object char_literal659_tree=null;
	    object char_literal661_tree=null;
	    object string_literal662_tree=null;
	    object char_literal663_tree=null;
	    object char_literal665_tree=null;
	    object char_literal667_tree=null;
	    object string_literal668_tree=null;
	    object char_literal669_tree=null;
	    object char_literal671_tree=null;
	    object char_literal673_tree=null;
	    object string_literal674_tree=null;
	    object char_literal675_tree=null;
	    object char_literal677_tree=null;
	    object char_literal679_tree=null;
	    object string_literal680_tree=null;
	    object char_literal681_tree=null;
	    object char_literal683_tree=null;
	    object char_literal685_tree=null;
	    object string_literal686_tree=null;
	    object char_literal687_tree=null;
	    object char_literal689_tree=null;
	    object char_literal691_tree=null;
	    object string_literal692_tree=null;
	    object char_literal693_tree=null;
	    object char_literal695_tree=null;
	    object char_literal697_tree=null;
	    object string_literal698_tree=null;
	    object char_literal699_tree=null;
	    object char_literal701_tree=null;
	    object char_literal703_tree=null;
	    object string_literal704_tree=null;
	    object char_literal705_tree=null;
	    object char_literal707_tree=null;
	    object char_literal709_tree=null;
	    object string_literal710_tree=null;
	    object char_literal711_tree=null;
	    object char_literal713_tree=null;
	    object char_literal715_tree=null;
	    object string_literal716_tree=null;
	    object char_literal717_tree=null;
	    object char_literal719_tree=null;
	    object char_literal721_tree=null;
	    object string_literal722_tree=null;
	    object char_literal723_tree=null;
	    object char_literal725_tree=null;
	    object char_literal727_tree=null;
	    object char_literal728_tree=null;

	    try 
    	{
            {
            	// A nil root lets the rule gather a flat list of siblings without picking a real
            	// parent node. Because AddChild on a nil root appends, the children keep input
            	// order. With single-node integer results the list ends with 99 children: 2
            	// opening nodes, 6 for each of the 16 entries, and 1 closing node.
            	root_0 = (object)adaptor.Nil();

            	// The block must begin with token type 56. Match consumes the token when its type
            	// agrees. If it does not, the runtime's mismatch recovery either repairs the
            	// stream using the named FOLLOW set or throws a RecognitionException. A thrown
            	// exception skips everything below and ends in the catch block.
            	string_literal630=(IToken)Match(input,56,FOLLOW_56_in_diag_signal_def1181);
            	string_literal630_tree = (object)adaptor.Create(string_literal630);
            	adaptor.AddChild(root_0, string_literal630_tree);
            	// Token type 44 must follow at once. It is the second child of root_0 and the last
            	// token before the first entry.
            	char_literal631=(IToken)Match(input,44,FOLLOW_44_in_diag_signal_def1185);
            	char_literal631_tree = (object)adaptor.Create(char_literal631);
            	adaptor.AddChild(root_0, char_literal631_tree);

            	// First entry, keyword token type 57. Each later entry uses the next keyword type,
            	// up to 72 for the sixteenth, so the keyword types form a range of sixteen
            	// consecutive values.
            	string_literal632=(IToken)Match(input,57,FOLLOW_57_in_diag_signal_def1190);
            	string_literal632_tree = (object)adaptor.Create(string_literal632);
            	adaptor.AddChild(root_0, string_literal632_tree);
            	// Token type 46 comes between the keyword and the first integer in every entry.
            	char_literal633=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1192);
            	char_literal633_tree = (object)adaptor.Create(char_literal633);
            	adaptor.AddChild(root_0, char_literal633_tree);
            	// PushFollow records the tokens that may follow the integer, for recovery inside
            	// the sub-rule. The matching state._fsp-- after the call pops that entry. Leaving
            	// out the pop would make the follow stack grow with each call and would give later
            	// recovery the wrong resynchronisation sets.
            	PushFollow(FOLLOW_integer_in_diag_signal_def1194);
            	// The integer rule consumes its own tokens and returns its own result object. Any
            	// RecognitionException it lets escape is caught by this method's catch block, not
            	// handled here.
            	integer634 = integer();
            	state._fsp--;
            	// Only the subtree is kept. AddChild on a nil subtree adds that subtree's children
            	// instead of the subtree itself, so the child count of root_0 depends on what
            	// integer() returns.
            	adaptor.AddChild(root_0, integer634.Tree);
            	// Token type 47 separates the two integers of an entry. Both integers are
            	// required, because no path skips either one.
            	char_literal635=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1196);
            	char_literal635_tree = (object)adaptor.Create(char_literal635);
            	adaptor.AddChild(root_0, char_literal635_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1198);
            	integer636 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer636.Tree);
            	// Token type 34 ends every entry. The next entry's keyword must come right after
            	// it.
            	char_literal637=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1200);
            	char_literal637_tree = (object)adaptor.Create(char_literal637);
            	adaptor.AddChild(root_0, char_literal637_tree);

            	// Second entry, keyword type 58. Its two integers land in integer640 and
            	// integer642. The structure and the order of checks are the same as in the first
            	// entry.
            	string_literal638=(IToken)Match(input,58,FOLLOW_58_in_diag_signal_def1205);
            	string_literal638_tree = (object)adaptor.Create(string_literal638);
            	adaptor.AddChild(root_0, string_literal638_tree);
            	char_literal639=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1207);
            	char_literal639_tree = (object)adaptor.Create(char_literal639);
            	adaptor.AddChild(root_0, char_literal639_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1209);
            	integer640 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer640.Tree);
            	char_literal641=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1211);
            	char_literal641_tree = (object)adaptor.Create(char_literal641);
            	adaptor.AddChild(root_0, char_literal641_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1213);
            	integer642 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer642.Tree);
            	char_literal643=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1215);
            	char_literal643_tree = (object)adaptor.Create(char_literal643);
            	adaptor.AddChild(root_0, char_literal643_tree);

            	// Third entry, keyword type 59. If the input holds type 60 here instead, this
            	// Match fails and the rest of the block is never read.
            	string_literal644=(IToken)Match(input,59,FOLLOW_59_in_diag_signal_def1220);
            	string_literal644_tree = (object)adaptor.Create(string_literal644);
            	adaptor.AddChild(root_0, string_literal644_tree);
            	char_literal645=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1222);
            	char_literal645_tree = (object)adaptor.Create(char_literal645);
            	adaptor.AddChild(root_0, char_literal645_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1224);
            	integer646 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer646.Tree);
            	char_literal647=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1226);
            	char_literal647_tree = (object)adaptor.Create(char_literal647);
            	adaptor.AddChild(root_0, char_literal647_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1228);
            	integer648 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer648.Tree);
            	char_literal649=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1230);
            	char_literal649_tree = (object)adaptor.Create(char_literal649);
            	adaptor.AddChild(root_0, char_literal649_tree);

            	// Fourth entry, keyword type 60, with integers held in integer652 and integer654.
            	string_literal650=(IToken)Match(input,60,FOLLOW_60_in_diag_signal_def1235);
            	string_literal650_tree = (object)adaptor.Create(string_literal650);
            	adaptor.AddChild(root_0, string_literal650_tree);
            	char_literal651=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1237);
            	char_literal651_tree = (object)adaptor.Create(char_literal651);
            	adaptor.AddChild(root_0, char_literal651_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1239);
            	integer652 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer652.Tree);
            	char_literal653=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1241);
            	char_literal653_tree = (object)adaptor.Create(char_literal653);
            	adaptor.AddChild(root_0, char_literal653_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1243);
            	integer654 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer654.Tree);
            	char_literal655=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1245);
            	char_literal655_tree = (object)adaptor.Create(char_literal655);
            	adaptor.AddChild(root_0, char_literal655_tree);

            	// Fifth entry, keyword type 61. Like every entry, it adds six nodes to root_0 when
            	// each integer yields a single node.
            	string_literal656=(IToken)Match(input,61,FOLLOW_61_in_diag_signal_def1250);
            	string_literal656_tree = (object)adaptor.Create(string_literal656);
            	adaptor.AddChild(root_0, string_literal656_tree);
            	char_literal657=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1252);
            	char_literal657_tree = (object)adaptor.Create(char_literal657);
            	adaptor.AddChild(root_0, char_literal657_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1254);
            	integer658 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer658.Tree);
            	char_literal659=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1256);
            	char_literal659_tree = (object)adaptor.Create(char_literal659);
            	adaptor.AddChild(root_0, char_literal659_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1258);
            	integer660 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer660.Tree);
            	char_literal661=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1260);
            	char_literal661_tree = (object)adaptor.Create(char_literal661);
            	adaptor.AddChild(root_0, char_literal661_tree);

            	// Sixth entry, keyword type 62, with integers held in integer664 and integer666.
            	string_literal662=(IToken)Match(input,62,FOLLOW_62_in_diag_signal_def1265);
            	string_literal662_tree = (object)adaptor.Create(string_literal662);
            	adaptor.AddChild(root_0, string_literal662_tree);
            	char_literal663=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1267);
            	char_literal663_tree = (object)adaptor.Create(char_literal663);
            	adaptor.AddChild(root_0, char_literal663_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1269);
            	integer664 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer664.Tree);
            	char_literal665=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1271);
            	char_literal665_tree = (object)adaptor.Create(char_literal665);
            	adaptor.AddChild(root_0, char_literal665_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1273);
            	integer666 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer666.Tree);
            	char_literal667=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1275);
            	char_literal667_tree = (object)adaptor.Create(char_literal667);
            	adaptor.AddChild(root_0, char_literal667_tree);

            	// Seventh entry, keyword type 63. After it, 2 + 7 × 6 = 44 nodes have been
            	// attached, counting single-node integers.
            	string_literal668=(IToken)Match(input,63,FOLLOW_63_in_diag_signal_def1280);
            	string_literal668_tree = (object)adaptor.Create(string_literal668);
            	adaptor.AddChild(root_0, string_literal668_tree);
            	char_literal669=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1282);
            	char_literal669_tree = (object)adaptor.Create(char_literal669);
            	adaptor.AddChild(root_0, char_literal669_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1284);
            	integer670 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer670.Tree);
            	char_literal671=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1286);
            	char_literal671_tree = (object)adaptor.Create(char_literal671);
            	adaptor.AddChild(root_0, char_literal671_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1288);
            	integer672 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer672.Tree);
            	char_literal673=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1290);
            	char_literal673_tree = (object)adaptor.Create(char_literal673);
            	adaptor.AddChild(root_0, char_literal673_tree);

            	// Eighth entry, keyword type 64. This is the midpoint of the sixteen entries.
            	string_literal674=(IToken)Match(input,64,FOLLOW_64_in_diag_signal_def1295);
            	string_literal674_tree = (object)adaptor.Create(string_literal674);
            	adaptor.AddChild(root_0, string_literal674_tree);
            	char_literal675=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1297);
            	char_literal675_tree = (object)adaptor.Create(char_literal675);
            	adaptor.AddChild(root_0, char_literal675_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1299);
            	integer676 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer676.Tree);
            	char_literal677=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1301);
            	char_literal677_tree = (object)adaptor.Create(char_literal677);
            	adaptor.AddChild(root_0, char_literal677_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1303);
            	integer678 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer678.Tree);
            	char_literal679=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1305);
            	char_literal679_tree = (object)adaptor.Create(char_literal679);
            	adaptor.AddChild(root_0, char_literal679_tree);

            	// Ninth entry, keyword type 65, with integers held in integer682 and integer684.
            	string_literal680=(IToken)Match(input,65,FOLLOW_65_in_diag_signal_def1310);
            	string_literal680_tree = (object)adaptor.Create(string_literal680);
            	adaptor.AddChild(root_0, string_literal680_tree);
            	char_literal681=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1312);
            	char_literal681_tree = (object)adaptor.Create(char_literal681);
            	adaptor.AddChild(root_0, char_literal681_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1314);
            	integer682 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer682.Tree);
            	char_literal683=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1316);
            	char_literal683_tree = (object)adaptor.Create(char_literal683);
            	adaptor.AddChild(root_0, char_literal683_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1318);
            	integer684 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer684.Tree);
            	char_literal685=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1320);
            	char_literal685_tree = (object)adaptor.Create(char_literal685);
            	adaptor.AddChild(root_0, char_literal685_tree);

            	// Tenth entry, keyword type 66. Its FOLLOW sets are separate from those of the
            	// other entries, so recovery here resynchronises on the tokens allowed at this
            	// point of the rule.
            	string_literal686=(IToken)Match(input,66,FOLLOW_66_in_diag_signal_def1325);
            	string_literal686_tree = (object)adaptor.Create(string_literal686);
            	adaptor.AddChild(root_0, string_literal686_tree);
            	char_literal687=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1327);
            	char_literal687_tree = (object)adaptor.Create(char_literal687);
            	adaptor.AddChild(root_0, char_literal687_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1329);
            	integer688 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer688.Tree);
            	char_literal689=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1331);
            	char_literal689_tree = (object)adaptor.Create(char_literal689);
            	adaptor.AddChild(root_0, char_literal689_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1333);
            	integer690 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer690.Tree);
            	char_literal691=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1335);
            	char_literal691_tree = (object)adaptor.Create(char_literal691);
            	adaptor.AddChild(root_0, char_literal691_tree);

            	// Eleventh entry, keyword type 67, with integers held in integer694 and
            	// integer696.
            	string_literal692=(IToken)Match(input,67,FOLLOW_67_in_diag_signal_def1340);
            	string_literal692_tree = (object)adaptor.Create(string_literal692);
            	adaptor.AddChild(root_0, string_literal692_tree);
            	char_literal693=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1342);
            	char_literal693_tree = (object)adaptor.Create(char_literal693);
            	adaptor.AddChild(root_0, char_literal693_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1344);
            	integer694 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer694.Tree);
            	char_literal695=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1346);
            	char_literal695_tree = (object)adaptor.Create(char_literal695);
            	adaptor.AddChild(root_0, char_literal695_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1348);
            	integer696 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer696.Tree);
            	char_literal697=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1350);
            	char_literal697_tree = (object)adaptor.Create(char_literal697);
            	adaptor.AddChild(root_0, char_literal697_tree);

            	// Twelfth entry, keyword type 68. It follows the same six-step pattern: keyword,
            	// 46, integer, 47, integer, 34.
            	string_literal698=(IToken)Match(input,68,FOLLOW_68_in_diag_signal_def1355);
            	string_literal698_tree = (object)adaptor.Create(string_literal698);
            	adaptor.AddChild(root_0, string_literal698_tree);
            	char_literal699=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1357);
            	char_literal699_tree = (object)adaptor.Create(char_literal699);
            	adaptor.AddChild(root_0, char_literal699_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1359);
            	integer700 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer700.Tree);
            	char_literal701=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1361);
            	char_literal701_tree = (object)adaptor.Create(char_literal701);
            	adaptor.AddChild(root_0, char_literal701_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1363);
            	integer702 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer702.Tree);
            	char_literal703=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1365);
            	char_literal703_tree = (object)adaptor.Create(char_literal703);
            	adaptor.AddChild(root_0, char_literal703_tree);

            	// Thirteenth entry, keyword type 69, with integers held in integer706 and
            	// integer708.
            	string_literal704=(IToken)Match(input,69,FOLLOW_69_in_diag_signal_def1370);
            	string_literal704_tree = (object)adaptor.Create(string_literal704);
            	adaptor.AddChild(root_0, string_literal704_tree);
            	char_literal705=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1372);
            	char_literal705_tree = (object)adaptor.Create(char_literal705);
            	adaptor.AddChild(root_0, char_literal705_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1374);
            	integer706 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer706.Tree);
            	char_literal707=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1376);
            	char_literal707_tree = (object)adaptor.Create(char_literal707);
            	adaptor.AddChild(root_0, char_literal707_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1378);
            	integer708 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer708.Tree);
            	char_literal709=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1380);
            	char_literal709_tree = (object)adaptor.Create(char_literal709);
            	adaptor.AddChild(root_0, char_literal709_tree);

            	// Fourteenth entry, keyword type 70. The tokens of types 46, 47 and 34 are matched
            	// again for each entry, never shared.
            	string_literal710=(IToken)Match(input,70,FOLLOW_70_in_diag_signal_def1385);
            	string_literal710_tree = (object)adaptor.Create(string_literal710);
            	adaptor.AddChild(root_0, string_literal710_tree);
            	char_literal711=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1387);
            	char_literal711_tree = (object)adaptor.Create(char_literal711);
            	adaptor.AddChild(root_0, char_literal711_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1389);
            	integer712 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer712.Tree);
            	char_literal713=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1391);
            	char_literal713_tree = (object)adaptor.Create(char_literal713);
            	adaptor.AddChild(root_0, char_literal713_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1393);
            	integer714 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer714.Tree);
            	char_literal715=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1395);
            	char_literal715_tree = (object)adaptor.Create(char_literal715);
            	adaptor.AddChild(root_0, char_literal715_tree);

            	// Fifteenth entry, keyword type 71, with integers held in integer718 and
            	// integer720.
            	string_literal716=(IToken)Match(input,71,FOLLOW_71_in_diag_signal_def1400);
            	string_literal716_tree = (object)adaptor.Create(string_literal716);
            	adaptor.AddChild(root_0, string_literal716_tree);
            	char_literal717=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1402);
            	char_literal717_tree = (object)adaptor.Create(char_literal717);
            	adaptor.AddChild(root_0, char_literal717_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1404);
            	integer718 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer718.Tree);
            	char_literal719=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1406);
            	char_literal719_tree = (object)adaptor.Create(char_literal719);
            	adaptor.AddChild(root_0, char_literal719_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1408);
            	integer720 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer720.Tree);
            	char_literal721=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1410);
            	char_literal721_tree = (object)adaptor.Create(char_literal721);
            	adaptor.AddChild(root_0, char_literal721_tree);

            	// Sixteenth and last entry, keyword type 72. After its closing type 34 only the
            	// block's closing token may follow.
            	string_literal722=(IToken)Match(input,72,FOLLOW_72_in_diag_signal_def1415);
            	string_literal722_tree = (object)adaptor.Create(string_literal722);
            	adaptor.AddChild(root_0, string_literal722_tree);
            	char_literal723=(IToken)Match(input,46,FOLLOW_46_in_diag_signal_def1417);
            	char_literal723_tree = (object)adaptor.Create(char_literal723);
            	adaptor.AddChild(root_0, char_literal723_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1419);
            	integer724 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer724.Tree);
            	char_literal725=(IToken)Match(input,47,FOLLOW_47_in_diag_signal_def1421);
            	char_literal725_tree = (object)adaptor.Create(char_literal725);
            	adaptor.AddChild(root_0, char_literal725_tree);
            	PushFollow(FOLLOW_integer_in_diag_signal_def1423);
            	integer726 = integer();
            	state._fsp--;
            	adaptor.AddChild(root_0, integer726.Tree);
            	char_literal727=(IToken)Match(input,34,FOLLOW_34_in_diag_signal_def1425);
            	char_literal727_tree = (object)adaptor.Create(char_literal727);
            	adaptor.AddChild(root_0, char_literal727_tree);

            	// Token type 52 closes the block. Its node is the last child of root_0.
            	char_literal728=(IToken)Match(input,52,FOLLOW_52_in_diag_signal_def1429);
            	char_literal728_tree = (object)adaptor.Create(char_literal728);
            	adaptor.AddChild(root_0, char_literal728_tree);
            	// This call is reached only after all the matches and integer calls above have
            	// returned without throwing. It receives the opening keyword token of type 56, not
            	// a tree node. It runs before Stop and Tree are set on retval.
            	ValidateDupliate(string_literal630);

            }

            // LT(-1) is the last token consumed, normally the closing type 52 token. Together with
            // Start, it marks the span of input the rule covered.
            retval.Stop = input.LT(-1);

            // RulePostProcessing would collapse a nil root with exactly one child, or turn a nil
            // root with no children into null. Here root_0 always gets many children, so the tree
            // stays a nil list of siblings.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Stores the token index range on the tree, so later tree consumers can map nodes back
            // to the input between Start and Stop.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException e) 
    	{
            // ReportError passes the problem to the parser's error reporting. The runtime
            // suppresses repeated reports while it is already recovering from an earlier error.
            ReportError(e);
            Recover(input,e);
    	// Whatever part of root_0 was built is dropped. The result becomes one error node spanning
    	// from Start to the last token consumed, recovery included. The method then returns
    	// normally instead of rethrowing.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
        }
        finally 
    	{
        }
        // On both paths retval carries Start and a Tree. Callers cannot tell success from failure
        // by an exception, only by the kind of tree they receive.
        return retval;
    }

}
