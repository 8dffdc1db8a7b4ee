/*
 * Parses two sections of an LDF input as ANTLR 3 rule methods on the shared parser. diag_frame_def
 * reads a fixed sequence of keyword tokens, separators and integer values. schedule_table_def
 * reads one or more named tables, each holding one or more command entries. Both methods read
 * tokens from the shared input stream through Match and lookahead, and call sub-rules such as
 * integer, command and frame_time between a follow-stack push and a matching pop. Every matched
 * token and sub-rule tree is appended, in source order, as a child of a nil root built by the
 * shared adaptor. When all tokens match, each method calls ValidateDupliate with the section's
 * leading token and records the rule's token span on the tree. On a RecognitionException it
 * reports the error, recovers and returns an error node, so callers receive a return object either
 * way.
 */
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


namespace LIN_v5_0;
/// <summary>
/// CyLDFGrammarParser: parser class for LDF file
/// </summary>
public partial class CyLDFGrammarParser : Parser
{
	#region: Rule bodies

	// $ANTLR start diag_frame_def
	public CyLDFGrammarParser.diag_frame_def_return diag_frame_def()
	{   
		// The return object carries the rule's first and last tokens and its tree. It is returned
		// even after a recognition error, so callers must not treat a non-null result as a
		// successful parse.
		CyLDFGrammarParser.diag_frame_def_return retval = new CyLDFGrammarParser.diag_frame_def_return();
		// LT(1) is the next token still to be consumed, which is the first token of this rule. It
		// is captured before any Match so that both the success path and the error node can span
		// from it.
		retval.Start = input.LT(1);
		// root_0 stays null until the nil root is created inside the try block. The catch path
		// builds its own error node and never reads root_0.
		object root_0 = null;

		// Each token variable receives the token returned by one Match call. The trailing digits
		// only keep the names unique, so two variables with different names can hold the same
		// token type.
		IToken T__89168 = null;
		IToken char_literal169 = null;
		IToken T__90170 = null;
		IToken char_literal171 = null;
		IToken char_literal174 = null;
		IToken T__57175 = null;
		IToken char_literal176 = null;
		IToken char_literal178 = null;
		IToken T__58179 = null;
		IToken char_literal180 = null;
		IToken char_literal182 = null;
		IToken T__59183 = null;
		IToken char_literal184 = null;
		IToken char_literal186 = null;
		IToken T__60187 = null;
		IToken char_literal188 = null;
		IToken char_literal190 = null;
		IToken T__61191 = null;
		IToken char_literal192 = null;
		IToken char_literal194 = null;
		IToken T__62195 = null;
		IToken char_literal196 = null;
		IToken char_literal198 = null;
		IToken T__63199 = null;
		IToken char_literal200 = null;
		IToken char_literal202 = null;
		IToken T__64203 = null;
		IToken char_literal204 = null;
		IToken char_literal206 = null;
		IToken T__52207 = null;
		IToken T__91208 = null;
		IToken char_literal209 = null;
		IToken char_literal211 = null;
		IToken T__65212 = null;
		IToken char_literal213 = null;
		IToken char_literal215 = null;
		IToken T__66216 = null;
		IToken char_literal217 = null;
		IToken char_literal219 = null;
		IToken T__67220 = null;
		IToken char_literal221 = null;
		IToken char_literal223 = null;
		IToken T__68224 = null;
		IToken char_literal225 = null;
		IToken char_literal227 = null;
		IToken T__69228 = null;
		IToken char_literal229 = null;
		IToken char_literal231 = null;
		IToken T__70232 = null;
		IToken char_literal233 = null;
		IToken char_literal235 = null;
		IToken T__71236 = null;
		IToken char_literal237 = null;
		IToken char_literal239 = null;
		IToken T__72240 = null;
		IToken char_literal241 = null;
		IToken char_literal243 = null;
		IToken T__52244 = null;
		IToken T__52245 = null;
		// These hold the results of the integer sub-rule calls. Only their Tree property is read,
		// and it is added as a child right after each call returns.
		integer_return integer172 = default(integer_return);

		integer_return integer173 = default(integer_return);

		integer_return integer177 = default(integer_return);

		integer_return integer181 = default(integer_return);

		integer_return integer185 = default(integer_return);

		integer_return integer189 = default(integer_return);

		integer_return integer193 = default(integer_return);

		integer_return integer197 = default(integer_return);

		integer_return integer201 = default(integer_return);

		integer_return integer205 = default(integer_return);

		integer_return integer210 = default(integer_return);

		integer_return integer214 = default(integer_return);

		integer_return integer218 = default(integer_return);

		integer_return integer222 = default(integer_return);

		integer_return integer226 = default(integer_return);

		integer_return integer230 = default(integer_return);

		integer_return integer234 = default(integer_return);

		integer_return integer238 = default(integer_return);

		integer_return integer242 = default(integer_return);


		// Each *_tree variable holds the adaptor node created from the token of the same name.
		// Every one is added to root_0 as a child, so none of them becomes a subtree root.
		object T__89168_tree=null;
		object char_literal169_tree=null;
		object T__90170_tree=null;
		object char_literal171_tree=null;
		object char_literal174_tree=null;
		object T__57175_tree=null;
		object char_literal176_tree=null;
		object char_literal178_tree=null;
		object T__58179_tree=null;
		object char_literal180_tree=null;
		object char_literal182_tree=null;
		object T__59183_tree=null;
		object char_literal184_tree=null;
		object char_literal186_tree=null;
		object T__60187_tree=null;
		object char_literal188_tree=null;
		object char_literal190_tree=null;
		object T__61191_tree=null;
		object char_literal192_tree=null;
		object char_literal194_tree=null;
		object T__62195_tree=null;
		object char_literal196_tree=null;
		object char_literal198_tree=null;
		object T__63199_tree=null;
		object char_literal200_tree=null;
		object char_literal202_tree=null;
		object T__64203_tree=null;
		object char_literal204_tree=null;
		object char_literal206_tree=null;
		object T__52207_tree=null;
		object T__91208_tree=null;
		object char_literal209_tree=null;
		object char_literal211_tree=null;
		object T__65212_tree=null;
		object char_literal213_tree=null;
		object char_literal215_tree=null;
		object T__66216_tree=null;
		object char_literal217_tree=null;
		object char_literal219_tree=null;
		object T__67220_tree=null;
		object char_literal221_tree=null;
		object char_literal223_tree=null;
		object T__68224_tree=null;
		object char_literal225_tree=null;
		object char_literal227_tree=null;
		object T__69228_tree=null;
		object char_literal229_tree=null;
		object char_literal231_tree=null;
		object T__70232_tree=null;
		object char_literal233_tree=null;
		object char_literal235_tree=null;
		object T__71236_tree=null;
		object char_literal237_tree=null;
		object char_literal239_tree=null;
		object T__72240_tree=null;
		object char_literal241_tree=null;
		object char_literal243_tree=null;
		object T__52244_tree=null;
		object T__52245_tree=null;

		// Only RecognitionException is caught below. Any other exception thrown by Match, a
		// sub-rule or ValidateDupliate leaves this method without an error node being built.
		try 
   	{
   		{
   		// The nil root acts as a list holder. No token is promoted to root in this rule, so the
   		// children simply stay siblings in the order they were matched.
   		root_0 = (object)adaptor.Nil();

   		// Match consumes the next token only if its type equals the expected one. Otherwise the
   		// runtime attempts its own recovery or throws, which lands in the catch below with the
   		// follow set passed here.
   		T__89168=(IToken)Match(input,T__89,FOLLOW_89_in_diag_frame_def2442);
   		T__89168_tree = (object)adaptor.Create(T__89168);
   		adaptor.AddChild(root_0, T__89168_tree);
   		// The section header must start with the T__89 keyword followed by T__44. Any other token
   		// at either position fails the whole rule.
   		char_literal169=(IToken)Match(input,T__44,FOLLOW_44_in_diag_frame_def2446);
   		char_literal169_tree = (object)adaptor.Create(char_literal169);
   		adaptor.AddChild(root_0, char_literal169_tree);
   		// T__90, T__46 and one integer must come next, in this exact order, before the key groups
   		// begin.
   		T__90170=(IToken)Match(input,T__90,FOLLOW_90_in_diag_frame_def2451);
   		T__90170_tree = (object)adaptor.Create(T__90170);
   		adaptor.AddChild(root_0, T__90170_tree);
   		char_literal171=(IToken)Match(input,T__46,FOLLOW_46_in_diag_frame_def2453);
   		char_literal171_tree = (object)adaptor.Create(char_literal171);
   		adaptor.AddChild(root_0, char_literal171_tree);
   		// PushFollow and the decrement of state._fsp after each sub-rule must
   		// stay paired. The follow stack is what ANTLR error recovery uses to resynchronise, and an
   		// unbalanced push would corrupt recovery in later rules.
   		PushFollow(FOLLOW_integer_in_diag_frame_def2455);
   		// The integer sub-rule builds and returns its own tree. That tree is attached here as one
   		// more child, not merged token by token.
   		integer172 = integer();
   		state._fsp--;
   		// Only the sub-rule's tree is kept. Its start and stop tokens are not read here.
   		adaptor.AddChild(root_0, integer172.Tree);
   		// T__44 closes the header part and opens the first group of key lines.
   		char_literal174=(IToken)Match(input,T__44,FOLLOW_44_in_diag_frame_def2460);
   		char_literal174_tree = (object)adaptor.Create(char_literal174);
   		adaptor.AddChild(root_0, char_literal174_tree);
   		// This starts eight key groups for T__57 through T__64, each matched as keyword, T__47,
   		// integer, T__34. Because they are plain sequential matches, a missing, repeated or
   		// reordered key raises a mismatch rather than being skipped.
   		T__57175=(IToken)Match(input,T__57,FOLLOW_57_in_diag_frame_def2466);
   		T__57175_tree = (object)adaptor.Create(T__57175);
   		adaptor.AddChild(root_0, T__57175_tree);
   		char_literal176=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2468);
   		char_literal176_tree = (object)adaptor.Create(char_literal176);
   		adaptor.AddChild(root_0, char_literal176_tree);
   		// Each key group repeats the same push, call, pop and AddChild steps shown at the first
   		// integer. Any new group added here must keep that pairing.
   		PushFollow(FOLLOW_integer_in_diag_frame_def2470);
   		integer173 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer173.Tree);
   		char_literal178=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2472);
   		char_literal178_tree = (object)adaptor.Create(char_literal178);
   		adaptor.AddChild(root_0, char_literal178_tree);
   		T__58179=(IToken)Match(input,T__58,FOLLOW_58_in_diag_frame_def2478);
   		T__58179_tree = (object)adaptor.Create(T__58179);
   		adaptor.AddChild(root_0, T__58179_tree);
   		char_literal180=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2480);
   		char_literal180_tree = (object)adaptor.Create(char_literal180);
   		adaptor.AddChild(root_0, char_literal180_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2482);
   		integer177 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer177.Tree);
   		char_literal182=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2484);
   		char_literal182_tree = (object)adaptor.Create(char_literal182);
   		adaptor.AddChild(root_0, char_literal182_tree);
   		T__59183=(IToken)Match(input,T__59,FOLLOW_59_in_diag_frame_def2490);
   		T__59183_tree = (object)adaptor.Create(T__59183);
   		adaptor.AddChild(root_0, T__59183_tree);
   		char_literal184=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2492);
   		char_literal184_tree = (object)adaptor.Create(char_literal184);
   		adaptor.AddChild(root_0, char_literal184_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2494);
   		integer181 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer181.Tree);
   		char_literal186=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2496);
   		char_literal186_tree = (object)adaptor.Create(char_literal186);
   		adaptor.AddChild(root_0, char_literal186_tree);
   		T__60187=(IToken)Match(input,T__60,FOLLOW_60_in_diag_frame_def2502);
   		T__60187_tree = (object)adaptor.Create(T__60187);
   		adaptor.AddChild(root_0, T__60187_tree);
   		char_literal188=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2504);
   		char_literal188_tree = (object)adaptor.Create(char_literal188);
   		adaptor.AddChild(root_0, char_literal188_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2506);
   		integer185 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer185.Tree);
   		char_literal190=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2508);
   		char_literal190_tree = (object)adaptor.Create(char_literal190);
   		adaptor.AddChild(root_0, char_literal190_tree);
   		T__61191=(IToken)Match(input,T__61,FOLLOW_61_in_diag_frame_def2514);
   		T__61191_tree = (object)adaptor.Create(T__61191);
   		adaptor.AddChild(root_0, T__61191_tree);
   		char_literal192=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2516);
   		char_literal192_tree = (object)adaptor.Create(char_literal192);
   		adaptor.AddChild(root_0, char_literal192_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2518);
   		integer189 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer189.Tree);
   		char_literal194=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2520);
   		char_literal194_tree = (object)adaptor.Create(char_literal194);
   		adaptor.AddChild(root_0, char_literal194_tree);
   		T__62195=(IToken)Match(input,T__62,FOLLOW_62_in_diag_frame_def2526);
   		T__62195_tree = (object)adaptor.Create(T__62195);
   		adaptor.AddChild(root_0, T__62195_tree);
   		char_literal196=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2528);
   		char_literal196_tree = (object)adaptor.Create(char_literal196);
   		adaptor.AddChild(root_0, char_literal196_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2530);
   		integer193 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer193.Tree);
   		char_literal198=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2532);
   		char_literal198_tree = (object)adaptor.Create(char_literal198);
   		adaptor.AddChild(root_0, char_literal198_tree);
   		T__63199=(IToken)Match(input,T__63,FOLLOW_63_in_diag_frame_def2538);
   		T__63199_tree = (object)adaptor.Create(T__63199);
   		adaptor.AddChild(root_0, T__63199_tree);
   		char_literal200=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2540);
   		char_literal200_tree = (object)adaptor.Create(char_literal200);
   		adaptor.AddChild(root_0, char_literal200_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2542);
   		integer197 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer197.Tree);
   		char_literal202=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2544);
   		char_literal202_tree = (object)adaptor.Create(char_literal202);
   		adaptor.AddChild(root_0, char_literal202_tree);
   		T__64203=(IToken)Match(input,T__64,FOLLOW_64_in_diag_frame_def2550);
   		T__64203_tree = (object)adaptor.Create(T__64203);
   		adaptor.AddChild(root_0, T__64203_tree);
   		char_literal204=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2552);
   		char_literal204_tree = (object)adaptor.Create(char_literal204);
   		adaptor.AddChild(root_0, char_literal204_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2554);
   		integer201 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer201.Tree);
   		char_literal206=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2556);
   		char_literal206_tree = (object)adaptor.Create(char_literal206);
   		adaptor.AddChild(root_0, char_literal206_tree);
   		// T__52 ends the first block after the eighth group, that is, after the T__64 line.
   		T__52207=(IToken)Match(input,T__52,FOLLOW_52_in_diag_frame_def2561);
   		T__52207_tree = (object)adaptor.Create(T__52207);
   		adaptor.AddChild(root_0, T__52207_tree);
   		// The second block has the same shape as the first: T__91 and T__46, then one integer,
   		// then T__44, followed by eight key groups.
   		T__91208=(IToken)Match(input,T__91,FOLLOW_91_in_diag_frame_def2566);
   		T__91208_tree = (object)adaptor.Create(T__91208);
   		adaptor.AddChild(root_0, T__91208_tree);
   		char_literal209=(IToken)Match(input,T__46,FOLLOW_46_in_diag_frame_def2568);
   		char_literal209_tree = (object)adaptor.Create(char_literal209);
   		adaptor.AddChild(root_0, char_literal209_tree);
   		// This integer belongs to the T__91 header, not to a key group. It sits between T__46 and
   		// T__44, exactly like the first block's header integer.
   		PushFollow(FOLLOW_integer_in_diag_frame_def2570);
   		integer210 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer210.Tree);
   		char_literal211=(IToken)Match(input,T__44,FOLLOW_44_in_diag_frame_def2575);
   		char_literal211_tree = (object)adaptor.Create(char_literal211);
   		adaptor.AddChild(root_0, char_literal211_tree);
   		// The second block's eight groups use the consecutive keywords T__65 through T__72, in
   		// this fixed order, each followed by T__47, integer and T__34.
   		T__65212=(IToken)Match(input,T__65,FOLLOW_65_in_diag_frame_def2581);
   		T__65212_tree = (object)adaptor.Create(T__65212);
   		adaptor.AddChild(root_0, T__65212_tree);
   		char_literal213=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2583);
   		char_literal213_tree = (object)adaptor.Create(char_literal213);
   		adaptor.AddChild(root_0, char_literal213_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2585);
   		integer214 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer214.Tree);
   		char_literal215=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2587);
   		char_literal215_tree = (object)adaptor.Create(char_literal215);
   		adaptor.AddChild(root_0, char_literal215_tree);
   		T__66216=(IToken)Match(input,T__66,FOLLOW_66_in_diag_frame_def2593);
   		T__66216_tree = (object)adaptor.Create(T__66216);
   		adaptor.AddChild(root_0, T__66216_tree);
   		char_literal217=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2595);
   		char_literal217_tree = (object)adaptor.Create(char_literal217);
   		adaptor.AddChild(root_0, char_literal217_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2597);
   		integer218 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer218.Tree);
   		char_literal219=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2599);
   		char_literal219_tree = (object)adaptor.Create(char_literal219);
   		adaptor.AddChild(root_0, char_literal219_tree);
   		T__67220=(IToken)Match(input,T__67,FOLLOW_67_in_diag_frame_def2605);
   		T__67220_tree = (object)adaptor.Create(T__67220);
   		adaptor.AddChild(root_0, T__67220_tree);
   		char_literal221=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2607);
   		char_literal221_tree = (object)adaptor.Create(char_literal221);
   		adaptor.AddChild(root_0, char_literal221_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2609);
   		integer222 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer222.Tree);
   		char_literal223=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2611);
   		char_literal223_tree = (object)adaptor.Create(char_literal223);
   		adaptor.AddChild(root_0, char_literal223_tree);
   		T__68224=(IToken)Match(input,T__68,FOLLOW_68_in_diag_frame_def2617);
   		T__68224_tree = (object)adaptor.Create(T__68224);
   		adaptor.AddChild(root_0, T__68224_tree);
   		char_literal225=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2619);
   		char_literal225_tree = (object)adaptor.Create(char_literal225);
   		adaptor.AddChild(root_0, char_literal225_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2621);
   		integer226 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer226.Tree);
   		char_literal227=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2623);
   		char_literal227_tree = (object)adaptor.Create(char_literal227);
   		adaptor.AddChild(root_0, char_literal227_tree);
   		T__69228=(IToken)Match(input,T__69,FOLLOW_69_in_diag_frame_def2629);
   		T__69228_tree = (object)adaptor.Create(T__69228);
   		adaptor.AddChild(root_0, T__69228_tree);
   		char_literal229=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2631);
   		char_literal229_tree = (object)adaptor.Create(char_literal229);
   		adaptor.AddChild(root_0, char_literal229_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2633);
   		integer230 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer230.Tree);
   		char_literal231=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2635);
   		char_literal231_tree = (object)adaptor.Create(char_literal231);
   		adaptor.AddChild(root_0, char_literal231_tree);
   		T__70232=(IToken)Match(input,T__70,FOLLOW_70_in_diag_frame_def2641);
   		T__70232_tree = (object)adaptor.Create(T__70232);
   		adaptor.AddChild(root_0, T__70232_tree);
   		char_literal233=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2643);
   		char_literal233_tree = (object)adaptor.Create(char_literal233);
   		adaptor.AddChild(root_0, char_literal233_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2645);
   		integer234 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer234.Tree);
   		char_literal235=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2647);
   		char_literal235_tree = (object)adaptor.Create(char_literal235);
   		adaptor.AddChild(root_0, char_literal235_tree);
   		T__71236=(IToken)Match(input,T__71,FOLLOW_71_in_diag_frame_def2653);
   		T__71236_tree = (object)adaptor.Create(T__71236);
   		adaptor.AddChild(root_0, T__71236_tree);
   		char_literal237=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2655);
   		char_literal237_tree = (object)adaptor.Create(char_literal237);
   		adaptor.AddChild(root_0, char_literal237_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2657);
   		integer238 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer238.Tree);
   		char_literal239=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2659);
   		char_literal239_tree = (object)adaptor.Create(char_literal239);
   		adaptor.AddChild(root_0, char_literal239_tree);
   		T__72240=(IToken)Match(input,T__72,FOLLOW_72_in_diag_frame_def2665);
   		T__72240_tree = (object)adaptor.Create(T__72240);
   		adaptor.AddChild(root_0, T__72240_tree);
   		char_literal241=(IToken)Match(input,T__47,FOLLOW_47_in_diag_frame_def2667);
   		char_literal241_tree = (object)adaptor.Create(char_literal241);
   		adaptor.AddChild(root_0, char_literal241_tree);
   		PushFollow(FOLLOW_integer_in_diag_frame_def2669);
   		integer242 = integer();
   		state._fsp--;
   		adaptor.AddChild(root_0, integer242.Tree);
   		// T__34 ends the eighth group of the second block, that is, the T__72 line.
   		char_literal243=(IToken)Match(input,T__34,FOLLOW_34_in_diag_frame_def2671);
   		char_literal243_tree = (object)adaptor.Create(char_literal243);
   		adaptor.AddChild(root_0, char_literal243_tree);
   		// Two T__52 tokens in a row are required. The first closes the second block and the second
   		// closes the whole section opened after T__89.
   		T__52244=(IToken)Match(input,T__52,FOLLOW_52_in_diag_frame_def2676);
   		T__52244_tree = (object)adaptor.Create(T__52244);
   		adaptor.AddChild(root_0, T__52244_tree);
   		T__52245=(IToken)Match(input,T__52,FOLLOW_52_in_diag_frame_def2680);
   		T__52245_tree = (object)adaptor.Create(T__52245);
   		adaptor.AddChild(root_0, T__52245_tree);
   		// This is reached only after every token of the section has matched, because any
   		// recognition failure jumps straight to the catch. It receives the leading T__89 token,
   		// not the last token matched.
   		ValidateDupliate(T__89168);

   		}

	    		// LT(-1) is the last token consumed, so the span recorded for this rule ends at
	    		// the final T__52.
	    		retval.Stop = input.LT(-1);

		// With a nil root, RulePostProcessing hands back the single child when there is exactly
		// one. With many children, as in this rule, the nil node itself is returned as a flat
		// list.
		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
		// This stamps the token index range from Start to Stop onto the tree, which lets later
		// code map a tree back to its source tokens.
		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
      	}

        catch (RecognitionException e)
    	{
            // ReportError records or prints the problem. It runs before Recover, so the message
            // reflects the token where the failure happened.
            ReportError(e);
            // Recover skips input tokens using the follow sets pushed by the enclosing rules. This
            // lets the caller continue parsing after the broken section.
            Recover(input,e);
    	// The error node spans from the rule's first token to the last token consumed after
    	// recovery. It replaces any partial tree built in root_0, which is dropped.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	    }
    	finally 
   	{
        }
        // The same object comes back on both paths. After an error its Stop is never set, so only
        // Start and the error-node Tree are meaningful.
        return retval;
    }
	// $ANTLR end diag_frame_def

	// $ANTLR start schedule_table_def
	public CyLDFGrammarParser.schedule_table_def_return schedule_table_def()
	{   
		// The return object's Start is taken before the table loop, so it points at the T__92
		// keyword when the input is well formed.
		CyLDFGrammarParser.schedule_table_def_return retval = new CyLDFGrammarParser.schedule_table_def_return();
		// The captured start token is reused for the token boundaries on success and for the error
		// node on failure.
		retval.Start = input.LT(1);
		object root_0 = null;

		// T__92246 is the section keyword, and it is also the token passed to ValidateDupliate at
		// the end.
		IToken T__92246 = null;
		IToken char_literal247 = null;
		IToken char_literal250 = null;
		IToken char_literal253 = null;
		IToken T__48254 = null;
		IToken char_literal255 = null;
		IToken char_literal256 = null;
		IToken char_literal257 = null;
		// These three hold only the most recent sub-rule result. Each loop pass overwrites them
		// after the previous tree has already been added to root_0.
		CyLDFGrammarParser.schedule_table_name_return schedule_table_name248 = default(CyLDFGrammarParser.schedule_table_name_return);

		CyLDFGrammarParser.command_return command249 = default(CyLDFGrammarParser.command_return);

		CyLDFGrammarParser.frame_time_return frame_time251 = default(CyLDFGrammarParser.frame_time_return);


		object T__92246_tree=null;
		object char_literal247_tree=null;
		object char_literal250_tree=null;
		object char_literal253_tree=null;
		object T__48254_tree=null;
		object char_literal255_tree=null;
		object char_literal256_tree=null;
		object char_literal257_tree=null;

		try 
   	{
   		{
   		// All tables, commands and separators become siblings under this one nil root. Grouping by
   		// table exists only in the token order, not in the tree shape.
   		root_0 = (object)adaptor.Nil();

   		// The section must start with T__92 followed by T__44 before any table.
   		T__92246=(IToken)Match(input,T__92,FOLLOW_92_in_schedule_table_def2702);
   		T__92246_tree = (object)adaptor.Create(T__92246);
   		adaptor.AddChild(root_0, T__92246_tree);
   		char_literal247=(IToken)Match(input,T__44,FOLLOW_44_in_schedule_table_def2706);
   		char_literal247_tree = (object)adaptor.Create(char_literal247);
   		adaptor.AddChild(root_0, char_literal247_tree);
   		// cnt82 counts matched tables. The loop below is a one-or-more repetition, so zero tables
   		// is an error, not an empty section.
   		int cnt82 = 0;
   		bool loop82 = true;
   		do 
   		{
   			// alt82 defaults to 2, the exit choice, and becomes 1 only when the next token is an
   			// ID. The decision is made on one token of lookahead, without consuming it.
   			int alt82 = 2;
   			int LA82_0 = input.LA(1);

   			// Only an ID can start a table. For example, after the first table's closing T__52, an
   			// ID starts a second table, while a T__52 ends the loop.
   			if ( (LA82_0 == ID) )
   			{
   				alt82 = 1;
   			}


   			// Case 1 parses one whole table. The default case either ends the loop or throws when
   			// no table has matched yet.
   			switch (alt82) 
			{
			case 1 :
			    {
			    // The table name is parsed by its own sub-rule, so its tree is added as a single
			    // child.
			    PushFollow(FOLLOW_schedule_table_name_in_schedule_table_def2712);
			    schedule_table_name248 = schedule_table_name();
			    state._fsp--;
			    adaptor.AddChild(root_0, schedule_table_name248.Tree);
			    // T__44 after the name opens the list of command entries for this table.
			    char_literal250=(IToken)Match(input,T__44,FOLLOW_44_in_schedule_table_def2717);
			    char_literal250_tree = (object)adaptor.Create(char_literal250);
			    adaptor.AddChild(root_0, char_literal250_tree);
			    // cnt81 counts the entries of the current table and is reset for each table. The
			    // inner loop also demands at least one entry.
			    int cnt81 = 0;
			    bool loop81 = true;
			    do 
			    {
			    	int alt81 = 2;
			    	int LA81_0 = input.LA(1);

			    	// An entry may start with ID, T__90, T__91 or any token type from T__94 to
			    	// T__100. The range tests compare the numeric token types, so this set depends
			    	// on those constants keeping their present order.
			    	if ( (LA81_0 == ID || (LA81_0 >= T__90 && LA81_0 <= T__91) || (LA81_0 >= T__94 && LA81_0 <= T__100)) )
			    	{
			    		alt81 = 1;
			    	}


			    	switch (alt81) 
					{
					case 1 :
					    {
					    // Each entry follows the pattern command, T__93, frame_time, T__48, T__34.
					    // A token outside that pattern raises a mismatch partway through the
					    // entry.
					    PushFollow(FOLLOW_command_in_schedule_table_def2724);
					    command249 = command();
					    state._fsp--;
					    adaptor.AddChild(root_0, command249.Tree);
					    // T__93 separates the command from its frame time.
					    char_literal253=(IToken)Match(input,T__93,FOLLOW_93_in_schedule_table_def2726);
					    char_literal253_tree = (object)adaptor.Create(char_literal253);
					    adaptor.AddChild(root_0, char_literal253_tree);
					    // frame_time is a separate sub-rule, so its tree is added whole, just like
					    // the command's tree.
					    PushFollow(FOLLOW_frame_time_in_schedule_table_def2728);
					    frame_time251 = frame_time();
					    state._fsp--;
					    adaptor.AddChild(root_0, frame_time251.Tree);
					    // T__48 must follow the frame time before the closing T__34.
					    T__48254=(IToken)Match(input,T__48,FOLLOW_48_in_schedule_table_def2730);
					    T__48254_tree = (object)adaptor.Create(T__48254);
					    adaptor.AddChild(root_0, T__48254_tree);
					    // T__34 ends one entry. The next lookahead then decides between another
					    // entry and the table's closing T__52.
					    char_literal255=(IToken)Match(input,T__34,FOLLOW_34_in_schedule_table_def2732);
					    char_literal255_tree = (object)adaptor.Create(char_literal255);
					    adaptor.AddChild(root_0, char_literal255_tree);

					    }
					    break;

					default:
					    // Once at least one entry has matched, a token outside the entry start set
					    // ends the loop. The break below leaves only the switch, and loop81 being
					    // false stops the do-while.
					    if (cnt81 >= 1)
					    {
					        loop81 = false;
					        break;
					    }
				        // Reached only when the first token after the table's T__44 cannot start
				        // an entry. The exception leaves both loops and is handled by the catch at
				        // the end of the method.
				        EarlyExitException eee81 =
					            new EarlyExitException(FLOAT, input);
					        throw eee81;
					}
			    	// This also runs on the exit pass. That is harmless because loop81 is already
			    	// false and cnt81 is not read again.
			    	cnt81++;
			    } while (loop81);

			    // T__52 closes the current table. If the token that stopped the entry loop is not
			    // T__52, the match fails here.
			    char_literal257=(IToken)Match(input,T__52,FOLLOW_52_in_schedule_table_def2739);
			    char_literal257_tree = (object)adaptor.Create(char_literal257);
			    adaptor.AddChild(root_0, char_literal257_tree);

			    }
			    break;

			default:
			    // With one or more tables parsed, any non-ID token ends the table loop. For
			    // example, two tables give cnt82 = 2 when the final T__52 is seen, and the loop
			    // exits.
			    if (cnt82 >= 1)
			    {
			        loop82 = false;
			        break;
			    }
		        // An empty section, where T__52 follows the header directly, arrives here with
		        // cnt82 = 0. The resulting error is caught below and produces an error node.
		        EarlyExitException eee82 =
			            new EarlyExitException(MINUS, input);
			        throw eee82;
			}
			// Like cnt81, this counter is also bumped on the exit pass and is not read afterwards.
			cnt82++;
   		} while (loop82);

   		// This final T__52 closes the whole schedule section, after the T__52 of the last table.
   		char_literal256=(IToken)Match(input,T__52,FOLLOW_52_in_schedule_table_def2745);
   		char_literal256_tree = (object)adaptor.Create(char_literal256);
   		adaptor.AddChild(root_0, char_literal256_tree);
   		// As in diag_frame_def, this is called only after a complete successful match, and it is
   		// given the section keyword token.
   		ValidateDupliate(T__92246);

   		}

	    		// Stop becomes the final T__52, the last token consumed by this rule.
	    		retval.Stop = input.LT(-1);

		// With many children, the nil root is kept as a flat list of every table's tokens and
		// sub-rule trees.
		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
      	}

        catch (RecognitionException e)
    	{
            ReportError(e);
            Recover(input,e);
    	// Whatever tables were parsed before the failure are discarded from the result. The error
    	// node covers the whole span from the start token to the last consumed token.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	    }
    	finally 
   	{
        }
        // Callers receive the return object on both paths and must check whether Tree is an error
        // node.
        return retval;
    }
	// $ANTLR end schedule_table_def
	#endregion: Rule bodies
}
