/*
 * Parses one fixed-shape definition into a flat syntax tree. The rule diag_signal_def matches
 * exactly 99 tokens in a set order: a T__51 token, a T__41 token, sixteen six-token groups each
 * led by its own keyword type from T__52 through T__67, and a closing T__47. Each matched token is
 * wrapped in a node and appended under one nil root, so the result keeps every token, punctuation
 * included, as a sibling in input order. After the last token, the first token is passed to
 * ValidateDupliate, and the rule's start and stop tokens are recorded on the returned tree. A
 * RecognitionException raised by any Match is reported, recovered from and turned into an error
 * node instead of reaching the caller.
 */
using System.Windows.Forms;

using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;


public partial class CyLDFGrammarParser : Parser
{
	/// <summary>
	/// Returns a diag_signal_def_return carrying Start, Stop and Tree. The caller gets a value even
	/// on failure, so it must inspect Tree, which may be an error node, rather than wait for an
	/// exception. The rule has no alternatives or loops: the token sequence is fully fixed, so a
	/// missing or reordered group, or any token where T__47 is expected, is a syntax error rather
	/// than an optional part.
	/// </summary>
	public CyLDFGrammarParser.diag_signal_def_return diag_signal_def() // throws RecognitionException [1]
	{   
		// retval is created before the try so that the success path and the catch block fill the
		// same object, and the single return at the end hands it back either way.
		CyLDFGrammarParser.diag_signal_def_return retval = new CyLDFGrammarParser.diag_signal_def_return();
		// LT(1) peeks at the next token without consuming it, so Start is the T__51 token this
		// rule is about to match. It also anchors the error node's span if matching fails on the
		// very first token.
		retval.Start = input.LT(1);

		// root_0 stays null until the try begins. Every token node below is attached to it, and it
		// only becomes the rule's tree through RulePostProcessing.
		object root_0 = null;

		// Each IToken local holds one matched token, and the numeric suffixes run from 164 to 262
		// in input order. Token k of the rule, counting from 1, lands in the local numbered 163 +
		// k; for example, the closing T__47 is token 99 and lands in string_literal262. Locals
		// named Int hold INT tokens, and the others hold keyword or punctuation tokens.
		IToken string_literal164 = null;
		IToken string_literal165 = null;
		IToken string_literal166 = null;
		IToken string_literal167 = null;
		IToken Int168 = null;
		IToken string_literal169 = null;
		IToken Int170 = null;
		IToken string_literal171 = null;
		IToken string_literal172 = null;
		IToken string_literal173 = null;
		IToken Int174 = null;
		IToken string_literal175 = null;
		IToken Int176 = null;
		IToken string_literal177 = null;
		IToken string_literal178 = null;
		IToken string_literal179 = null;
		IToken Int180 = null;
		IToken string_literal181 = null;
		IToken Int182 = null;
		IToken string_literal183 = null;
		IToken string_literal184 = null;
		IToken string_literal185 = null;
		IToken Int186 = null;
		IToken string_literal187 = null;
		IToken Int188 = null;
		IToken string_literal189 = null;
		IToken string_literal190 = null;
		IToken string_literal191 = null;
		IToken Int192 = null;
		IToken string_literal193 = null;
		IToken Int194 = null;
		IToken string_literal195 = null;
		IToken string_literal196 = null;
		IToken string_literal197 = null;
		IToken Int198 = null;
		IToken string_literal199 = null;
		IToken Int200 = null;
		IToken string_literal201 = null;
		IToken string_literal202 = null;
		IToken string_literal203 = null;
		IToken Int204 = null;
		IToken string_literal205 = null;
		IToken Int206 = null;
		IToken string_literal207 = null;
		IToken string_literal208 = null;
		IToken string_literal209 = null;
		IToken Int210 = null;
		IToken string_literal211 = null;
		IToken Int212 = null;
		IToken string_literal213 = null;
		IToken string_literal214 = null;
		IToken string_literal215 = null;
		IToken Int216 = null;
		IToken string_literal217 = null;
		IToken Int218 = null;
		IToken string_literal219 = null;
		IToken string_literal220 = null;
		IToken string_literal221 = null;
		IToken Int222 = null;
		IToken string_literal223 = null;
		IToken Int224 = null;
		IToken string_literal225 = null;
		IToken string_literal226 = null;
		IToken string_literal227 = null;
		IToken Int228 = null;
		IToken string_literal229 = null;
		IToken Int230 = null;
		IToken string_literal231 = null;
		IToken string_literal232 = null;
		IToken string_literal233 = null;
		IToken Int234 = null;
		IToken string_literal235 = null;
		IToken Int236 = null;
		IToken string_literal237 = null;
		IToken string_literal238 = null;
		IToken string_literal239 = null;
		IToken Int240 = null;
		IToken string_literal241 = null;
		IToken Int242 = null;
		IToken string_literal243 = null;
		IToken string_literal244 = null;
		IToken string_literal245 = null;
		IToken Int246 = null;
		IToken string_literal247 = null;
		IToken Int248 = null;
		IToken string_literal249 = null;
		IToken string_literal250 = null;
		IToken string_literal251 = null;
		IToken Int252 = null;
		IToken string_literal253 = null;
		IToken Int254 = null;
		IToken string_literal255 = null;
		IToken string_literal256 = null;
		IToken string_literal257 = null;
		IToken Int258 = null;
		IToken string_literal259 = null;
		IToken Int260 = null;
		IToken string_literal261 = null;
		IToken string_literal262 = null;
		// Each _tree local holds the node built from the token with the same number. None is read
		// again after AddChild, so each one only carries its node from Create to root_0.
		object string_literal164_tree=null;
		object string_literal165_tree=null;
		object string_literal166_tree=null;
		object string_literal167_tree=null;
		object Int168_tree=null;
		object string_literal169_tree=null;
		object Int170_tree=null;
		object string_literal171_tree=null;
		object string_literal172_tree=null;
		object string_literal173_tree=null;
		object Int174_tree=null;
		object string_literal175_tree=null;
		object Int176_tree=null;
		object string_literal177_tree=null;
		object string_literal178_tree=null;
		object string_literal179_tree=null;
		object Int180_tree=null;
		object string_literal181_tree=null;
		object Int182_tree=null;
		object string_literal183_tree=null;
		object string_literal184_tree=null;
		object string_literal185_tree=null;
		object Int186_tree=null;
		object string_literal187_tree=null;
		object Int188_tree=null;
		object string_literal189_tree=null;
		object string_literal190_tree=null;
		object string_literal191_tree=null;
		object Int192_tree=null;
		object string_literal193_tree=null;
		object Int194_tree=null;
		object string_literal195_tree=null;
		object string_literal196_tree=null;
		object string_literal197_tree=null;
		object Int198_tree=null;
		object string_literal199_tree=null;
		object Int200_tree=null;
		object string_literal201_tree=null;
		object string_literal202_tree=null;
		object string_literal203_tree=null;
		object Int204_tree=null;
		object string_literal205_tree=null;
		object Int206_tree=null;
		object string_literal207_tree=null;
		object string_literal208_tree=null;
		object string_literal209_tree=null;
		object Int210_tree=null;
		object string_literal211_tree=null;
		object Int212_tree=null;
		object string_literal213_tree=null;
		object string_literal214_tree=null;
		object string_literal215_tree=null;
		object Int216_tree=null;
		object string_literal217_tree=null;
		object Int218_tree=null;
		object string_literal219_tree=null;
		object string_literal220_tree=null;
		object string_literal221_tree=null;
		object Int222_tree=null;
		object string_literal223_tree=null;
		object Int224_tree=null;
		object string_literal225_tree=null;
		object string_literal226_tree=null;
		object string_literal227_tree=null;
		object Int228_tree=null;
		object string_literal229_tree=null;
		object Int230_tree=null;
		object string_literal231_tree=null;
		object string_literal232_tree=null;
		object string_literal233_tree=null;
		object Int234_tree=null;
		object string_literal235_tree=null;
		object Int236_tree=null;
		object string_literal237_tree=null;
		object string_literal238_tree=null;
		object string_literal239_tree=null;
		object Int240_tree=null;
		object string_literal241_tree=null;
		object Int242_tree=null;
		object string_literal243_tree=null;
		object string_literal244_tree=null;
		object string_literal245_tree=null;
		object Int246_tree=null;
		object string_literal247_tree=null;
		object Int248_tree=null;
		object string_literal249_tree=null;
		object string_literal250_tree=null;
		object string_literal251_tree=null;
		object Int252_tree=null;
		object string_literal253_tree=null;
		object Int254_tree=null;
		object string_literal255_tree=null;
		object string_literal256_tree=null;
		object string_literal257_tree=null;
		object Int258_tree=null;
		object string_literal259_tree=null;
		object Int260_tree=null;
		object string_literal261_tree=null;
		object string_literal262_tree=null;

		// RecognitionException is the only exception caught here, so any other exception thrown by
		// the adaptor or by ValidateDupliate leaves the method without a return value.
		try 
    	{
    		{
    		// A nil node acts as a list head: children appended to it stay siblings. This is why
    		// the tree is flat rather than rooted at the first keyword.
    		root_0 = (object)adaptor.GetNilNode()
    		;
    		// Match checks that the next token has type T__51, consumes it and returns it. On a
    		// mismatch it uses the FOLLOW set for recovery, and an error it cannot handle inline
    		// arrives in the catch below as a RecognitionException. As token 1, this is also the
    		// token later handed to ValidateDupliate.
    		string_literal164=(IToken)Match(input,T__51,FOLLOW_51_in_diag_signal_def1039); 
    		// Create wraps the token in a node, and AddChild then makes it a child of root_0. The
    		// same create-then-add pair is repeated for every token, so child order equals input
    		// order.
    		string_literal164_tree = (object)adaptor.Create(string_literal164);
    		adaptor.AddChild(root_0, string_literal164_tree);

    		// Token 2, type T__41, sits between the opening T__51 and the first of the sixteen
    		// repeated groups.
    		string_literal165=(IToken)Match(input,T__41,FOLLOW_41_in_diag_signal_def1043); 
    		string_literal165_tree = (object)adaptor.Create(string_literal165);
    		adaptor.AddChild(root_0, string_literal165_tree);

    		// Group 1 of 16 occupies tokens 3 to 8: keyword T__52, then T__43, INT, T__44, INT and
    		// T__33. Every later group keeps the same five-token tail and changes only the leading
    		// keyword type, one step higher each time.
    		string_literal166=(IToken)Match(input,T__52,FOLLOW_52_in_diag_signal_def1048); 
    		string_literal166_tree = (object)adaptor.Create(string_literal166);
    		adaptor.AddChild(root_0, string_literal166_tree);

    		// T__43 must come directly after each group's keyword; no other token may sit between
    		// them.
    		string_literal167=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1050); 
    		string_literal167_tree = (object)adaptor.Create(string_literal167);
    		adaptor.AddChild(root_0, string_literal167_tree);

    		// This is the first INT of the group. Only the token type is checked; its text is kept
    		// unconverted in the node, so no range check happens in this rule.
    		Int168=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1052); 
    		Int168_tree = (object)adaptor.Create(Int168);
    		adaptor.AddChild(root_0, Int168_tree);

    		// T__44 separates the two INT tokens of the group and is required even though it adds
    		// nothing beyond its position.
    		string_literal169=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1054); 
    		string_literal169_tree = (object)adaptor.Create(string_literal169);
    		adaptor.AddChild(root_0, string_literal169_tree);

    		// This is the second INT. Like the first, its value is not examined, so zero or very
    		// large numbers pass as long as the token has type INT.
    		Int170=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1056); 
    		Int170_tree = (object)adaptor.Create(Int170);
    		adaptor.AddChild(root_0, Int170_tree);

    		// T__33 ends each group. Because it is matched explicitly, a group without its T__33
    		// fails here rather than at the next keyword.
    		string_literal171=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1058); 
    		string_literal171_tree = (object)adaptor.Create(string_literal171);
    		adaptor.AddChild(root_0, string_literal171_tree);

    		// Group 2 uses keyword T__53 and spans tokens 9 to 14, since a group g starts at token
    		// 3 + 6 × (g − 1) = 3 + 6 = 9. Its locals are string_literal172 through
    		// string_literal177.
    		string_literal172=(IToken)Match(input,T__53,FOLLOW_53_in_diag_signal_def1063); 
    		string_literal172_tree = (object)adaptor.Create(string_literal172);
    		adaptor.AddChild(root_0, string_literal172_tree);

    		string_literal173=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1065); 
    		string_literal173_tree = (object)adaptor.Create(string_literal173);
    		adaptor.AddChild(root_0, string_literal173_tree);

    		Int174=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1067); 
    		Int174_tree = (object)adaptor.Create(Int174);
    		adaptor.AddChild(root_0, Int174_tree);

    		string_literal175=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1069); 
    		string_literal175_tree = (object)adaptor.Create(string_literal175);
    		adaptor.AddChild(root_0, string_literal175_tree);

    		Int176=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1071); 
    		Int176_tree = (object)adaptor.Create(Int176);
    		adaptor.AddChild(root_0, Int176_tree);

    		string_literal177=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1073); 
    		string_literal177_tree = (object)adaptor.Create(string_literal177);
    		adaptor.AddChild(root_0, string_literal177_tree);

    		// Group 3 uses keyword T__54 and spans tokens 15 to 20. Groups cannot swap places,
    		// because each Match accepts exactly one type.
    		string_literal178=(IToken)Match(input,T__54,FOLLOW_54_in_diag_signal_def1078); 
    		string_literal178_tree = (object)adaptor.Create(string_literal178);
    		adaptor.AddChild(root_0, string_literal178_tree);

    		string_literal179=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1080); 
    		string_literal179_tree = (object)adaptor.Create(string_literal179);
    		adaptor.AddChild(root_0, string_literal179_tree);

    		Int180=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1082); 
    		Int180_tree = (object)adaptor.Create(Int180);
    		adaptor.AddChild(root_0, Int180_tree);

    		string_literal181=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1084); 
    		string_literal181_tree = (object)adaptor.Create(string_literal181);
    		adaptor.AddChild(root_0, string_literal181_tree);

    		Int182=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1086); 
    		Int182_tree = (object)adaptor.Create(Int182);
    		adaptor.AddChild(root_0, Int182_tree);

    		string_literal183=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1088); 
    		string_literal183_tree = (object)adaptor.Create(string_literal183);
    		adaptor.AddChild(root_0, string_literal183_tree);

    		// Group 4 uses keyword T__55 and spans tokens 21 to 26, held in locals 184 to 189 (163
    		// + 21 = 184).
    		string_literal184=(IToken)Match(input,T__55,FOLLOW_55_in_diag_signal_def1093); 
    		string_literal184_tree = (object)adaptor.Create(string_literal184);
    		adaptor.AddChild(root_0, string_literal184_tree);

    		string_literal185=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1095); 
    		string_literal185_tree = (object)adaptor.Create(string_literal185);
    		adaptor.AddChild(root_0, string_literal185_tree);

    		Int186=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1097); 
    		Int186_tree = (object)adaptor.Create(Int186);
    		adaptor.AddChild(root_0, Int186_tree);

    		string_literal187=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1099); 
    		string_literal187_tree = (object)adaptor.Create(string_literal187);
    		adaptor.AddChild(root_0, string_literal187_tree);

    		Int188=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1101); 
    		Int188_tree = (object)adaptor.Create(Int188);
    		adaptor.AddChild(root_0, Int188_tree);

    		string_literal189=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1103); 
    		string_literal189_tree = (object)adaptor.Create(string_literal189);
    		adaptor.AddChild(root_0, string_literal189_tree);

    		// Group 5 uses keyword T__56 and spans tokens 27 to 32, held in locals 190 to 195.
    		string_literal190=(IToken)Match(input,T__56,FOLLOW_56_in_diag_signal_def1108); 
    		string_literal190_tree = (object)adaptor.Create(string_literal190);
    		adaptor.AddChild(root_0, string_literal190_tree);

    		string_literal191=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1110); 
    		string_literal191_tree = (object)adaptor.Create(string_literal191);
    		adaptor.AddChild(root_0, string_literal191_tree);

    		Int192=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1112); 
    		Int192_tree = (object)adaptor.Create(Int192);
    		adaptor.AddChild(root_0, Int192_tree);

    		string_literal193=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1114); 
    		string_literal193_tree = (object)adaptor.Create(string_literal193);
    		adaptor.AddChild(root_0, string_literal193_tree);

    		Int194=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1116); 
    		Int194_tree = (object)adaptor.Create(Int194);
    		adaptor.AddChild(root_0, Int194_tree);

    		string_literal195=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1118); 
    		string_literal195_tree = (object)adaptor.Create(string_literal195);
    		adaptor.AddChild(root_0, string_literal195_tree);

    		// Group 6 uses keyword T__57 and spans tokens 33 to 38, held in locals 196 to 201.
    		string_literal196=(IToken)Match(input,T__57,FOLLOW_57_in_diag_signal_def1123); 
    		string_literal196_tree = (object)adaptor.Create(string_literal196);
    		adaptor.AddChild(root_0, string_literal196_tree);

    		string_literal197=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1125); 
    		string_literal197_tree = (object)adaptor.Create(string_literal197);
    		adaptor.AddChild(root_0, string_literal197_tree);

    		Int198=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1127); 
    		Int198_tree = (object)adaptor.Create(Int198);
    		adaptor.AddChild(root_0, Int198_tree);

    		string_literal199=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1129); 
    		string_literal199_tree = (object)adaptor.Create(string_literal199);
    		adaptor.AddChild(root_0, string_literal199_tree);

    		Int200=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1131); 
    		Int200_tree = (object)adaptor.Create(Int200);
    		adaptor.AddChild(root_0, Int200_tree);

    		string_literal201=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1133); 
    		string_literal201_tree = (object)adaptor.Create(string_literal201);
    		adaptor.AddChild(root_0, string_literal201_tree);

    		// Group 7 uses keyword T__58 and spans tokens 39 to 44, held in locals 202 to 207.
    		string_literal202=(IToken)Match(input,T__58,FOLLOW_58_in_diag_signal_def1138); 
    		string_literal202_tree = (object)adaptor.Create(string_literal202);
    		adaptor.AddChild(root_0, string_literal202_tree);

    		string_literal203=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1140); 
    		string_literal203_tree = (object)adaptor.Create(string_literal203);
    		adaptor.AddChild(root_0, string_literal203_tree);

    		Int204=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1142); 
    		Int204_tree = (object)adaptor.Create(Int204);
    		adaptor.AddChild(root_0, Int204_tree);

    		string_literal205=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1144); 
    		string_literal205_tree = (object)adaptor.Create(string_literal205);
    		adaptor.AddChild(root_0, string_literal205_tree);

    		Int206=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1146); 
    		Int206_tree = (object)adaptor.Create(Int206);
    		adaptor.AddChild(root_0, Int206_tree);

    		string_literal207=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1148); 
    		string_literal207_tree = (object)adaptor.Create(string_literal207);
    		adaptor.AddChild(root_0, string_literal207_tree);

    		// Group 8 uses keyword T__59 and spans tokens 45 to 50. After it, 49 tokens remain:
    		// eight groups of six plus the closing T__47.
    		string_literal208=(IToken)Match(input,T__59,FOLLOW_59_in_diag_signal_def1153); 
    		string_literal208_tree = (object)adaptor.Create(string_literal208);
    		adaptor.AddChild(root_0, string_literal208_tree);

    		string_literal209=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1155); 
    		string_literal209_tree = (object)adaptor.Create(string_literal209);
    		adaptor.AddChild(root_0, string_literal209_tree);

    		Int210=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1157); 
    		Int210_tree = (object)adaptor.Create(Int210);
    		adaptor.AddChild(root_0, Int210_tree);

    		string_literal211=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1159); 
    		string_literal211_tree = (object)adaptor.Create(string_literal211);
    		adaptor.AddChild(root_0, string_literal211_tree);

    		Int212=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1161); 
    		Int212_tree = (object)adaptor.Create(Int212);
    		adaptor.AddChild(root_0, Int212_tree);

    		string_literal213=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1163); 
    		string_literal213_tree = (object)adaptor.Create(string_literal213);
    		adaptor.AddChild(root_0, string_literal213_tree);

    		// Group 9 uses keyword T__60 and spans tokens 51 to 56, held in locals 214 to 219.
    		string_literal214=(IToken)Match(input,T__60,FOLLOW_60_in_diag_signal_def1168); 
    		string_literal214_tree = (object)adaptor.Create(string_literal214);
    		adaptor.AddChild(root_0, string_literal214_tree);

    		string_literal215=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1170); 
    		string_literal215_tree = (object)adaptor.Create(string_literal215);
    		adaptor.AddChild(root_0, string_literal215_tree);

    		Int216=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1172); 
    		Int216_tree = (object)adaptor.Create(Int216);
    		adaptor.AddChild(root_0, Int216_tree);

    		string_literal217=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1174); 
    		string_literal217_tree = (object)adaptor.Create(string_literal217);
    		adaptor.AddChild(root_0, string_literal217_tree);

    		Int218=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1176); 
    		Int218_tree = (object)adaptor.Create(Int218);
    		adaptor.AddChild(root_0, Int218_tree);

    		string_literal219=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1178); 
    		string_literal219_tree = (object)adaptor.Create(string_literal219);
    		adaptor.AddChild(root_0, string_literal219_tree);

    		// Group 10 uses keyword T__61 and spans tokens 57 to 62, held in locals 220 to 225.
    		string_literal220=(IToken)Match(input,T__61,FOLLOW_61_in_diag_signal_def1183); 
    		string_literal220_tree = (object)adaptor.Create(string_literal220);
    		adaptor.AddChild(root_0, string_literal220_tree);

    		string_literal221=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1185); 
    		string_literal221_tree = (object)adaptor.Create(string_literal221);
    		adaptor.AddChild(root_0, string_literal221_tree);

    		Int222=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1187); 
    		Int222_tree = (object)adaptor.Create(Int222);
    		adaptor.AddChild(root_0, Int222_tree);

    		string_literal223=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1189); 
    		string_literal223_tree = (object)adaptor.Create(string_literal223);
    		adaptor.AddChild(root_0, string_literal223_tree);

    		Int224=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1191); 
    		Int224_tree = (object)adaptor.Create(Int224);
    		adaptor.AddChild(root_0, Int224_tree);

    		string_literal225=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1193); 
    		string_literal225_tree = (object)adaptor.Create(string_literal225);
    		adaptor.AddChild(root_0, string_literal225_tree);

    		// Group 11 uses keyword T__62 and spans tokens 63 to 68, held in locals 226 to 231.
    		string_literal226=(IToken)Match(input,T__62,FOLLOW_62_in_diag_signal_def1198); 
    		string_literal226_tree = (object)adaptor.Create(string_literal226);
    		adaptor.AddChild(root_0, string_literal226_tree);

    		string_literal227=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1200); 
    		string_literal227_tree = (object)adaptor.Create(string_literal227);
    		adaptor.AddChild(root_0, string_literal227_tree);

    		Int228=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1202); 
    		Int228_tree = (object)adaptor.Create(Int228);
    		adaptor.AddChild(root_0, Int228_tree);

    		string_literal229=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1204); 
    		string_literal229_tree = (object)adaptor.Create(string_literal229);
    		adaptor.AddChild(root_0, string_literal229_tree);

    		Int230=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1206); 
    		Int230_tree = (object)adaptor.Create(Int230);
    		adaptor.AddChild(root_0, Int230_tree);

    		string_literal231=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1208); 
    		string_literal231_tree = (object)adaptor.Create(string_literal231);
    		adaptor.AddChild(root_0, string_literal231_tree);

    		// Group 12 uses keyword T__63 and spans tokens 69 to 74, held in locals 232 to 237.
    		string_literal232=(IToken)Match(input,T__63,FOLLOW_63_in_diag_signal_def1213); 
    		string_literal232_tree = (object)adaptor.Create(string_literal232);
    		adaptor.AddChild(root_0, string_literal232_tree);

    		string_literal233=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1215); 
    		string_literal233_tree = (object)adaptor.Create(string_literal233);
    		adaptor.AddChild(root_0, string_literal233_tree);

    		Int234=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1217); 
    		Int234_tree = (object)adaptor.Create(Int234);
    		adaptor.AddChild(root_0, Int234_tree);

    		string_literal235=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1219); 
    		string_literal235_tree = (object)adaptor.Create(string_literal235);
    		adaptor.AddChild(root_0, string_literal235_tree);

    		Int236=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1221); 
    		Int236_tree = (object)adaptor.Create(Int236);
    		adaptor.AddChild(root_0, Int236_tree);

    		string_literal237=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1223); 
    		string_literal237_tree = (object)adaptor.Create(string_literal237);
    		adaptor.AddChild(root_0, string_literal237_tree);

    		// Group 13 uses keyword T__64 and spans tokens 75 to 80, held in locals 238 to 243.
    		string_literal238=(IToken)Match(input,T__64,FOLLOW_64_in_diag_signal_def1228); 
    		string_literal238_tree = (object)adaptor.Create(string_literal238);
    		adaptor.AddChild(root_0, string_literal238_tree);

    		string_literal239=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1230); 
    		string_literal239_tree = (object)adaptor.Create(string_literal239);
    		adaptor.AddChild(root_0, string_literal239_tree);

    		Int240=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1232); 
    		Int240_tree = (object)adaptor.Create(Int240);
    		adaptor.AddChild(root_0, Int240_tree);

    		string_literal241=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1234); 
    		string_literal241_tree = (object)adaptor.Create(string_literal241);
    		adaptor.AddChild(root_0, string_literal241_tree);

    		Int242=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1236); 
    		Int242_tree = (object)adaptor.Create(Int242);
    		adaptor.AddChild(root_0, Int242_tree);

    		string_literal243=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1238); 
    		string_literal243_tree = (object)adaptor.Create(string_literal243);
    		adaptor.AddChild(root_0, string_literal243_tree);

    		// Group 14 uses keyword T__65 and spans tokens 81 to 86, held in locals 244 to 249.
    		string_literal244=(IToken)Match(input,T__65,FOLLOW_65_in_diag_signal_def1243); 
    		string_literal244_tree = (object)adaptor.Create(string_literal244);
    		adaptor.AddChild(root_0, string_literal244_tree);

    		string_literal245=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1245); 
    		string_literal245_tree = (object)adaptor.Create(string_literal245);
    		adaptor.AddChild(root_0, string_literal245_tree);

    		Int246=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1247); 
    		Int246_tree = (object)adaptor.Create(Int246);
    		adaptor.AddChild(root_0, Int246_tree);

    		string_literal247=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1249); 
    		string_literal247_tree = (object)adaptor.Create(string_literal247);
    		adaptor.AddChild(root_0, string_literal247_tree);

    		Int248=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1251); 
    		Int248_tree = (object)adaptor.Create(Int248);
    		adaptor.AddChild(root_0, Int248_tree);

    		string_literal249=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1253); 
    		string_literal249_tree = (object)adaptor.Create(string_literal249);
    		adaptor.AddChild(root_0, string_literal249_tree);

    		// Group 15 uses keyword T__66 and spans tokens 87 to 92, held in locals 250 to 255.
    		string_literal250=(IToken)Match(input,T__66,FOLLOW_66_in_diag_signal_def1258); 
    		string_literal250_tree = (object)adaptor.Create(string_literal250);
    		adaptor.AddChild(root_0, string_literal250_tree);

    		string_literal251=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1260); 
    		string_literal251_tree = (object)adaptor.Create(string_literal251);
    		adaptor.AddChild(root_0, string_literal251_tree);

    		Int252=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1262); 
    		Int252_tree = (object)adaptor.Create(Int252);
    		adaptor.AddChild(root_0, Int252_tree);

    		string_literal253=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1264); 
    		string_literal253_tree = (object)adaptor.Create(string_literal253);
    		adaptor.AddChild(root_0, string_literal253_tree);

    		Int254=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1266); 
    		Int254_tree = (object)adaptor.Create(Int254);
    		adaptor.AddChild(root_0, Int254_tree);

    		string_literal255=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1268); 
    		string_literal255_tree = (object)adaptor.Create(string_literal255);
    		adaptor.AddChild(root_0, string_literal255_tree);

    		// Group 16, the last one, uses keyword T__67 and spans tokens 93 to 98. After its
    		// T__33, only the closing T__47 remains.
    		string_literal256=(IToken)Match(input,T__67,FOLLOW_67_in_diag_signal_def1273); 
    		string_literal256_tree = (object)adaptor.Create(string_literal256);
    		adaptor.AddChild(root_0, string_literal256_tree);

    		string_literal257=(IToken)Match(input,T__43,FOLLOW_43_in_diag_signal_def1275); 
    		string_literal257_tree = (object)adaptor.Create(string_literal257);
    		adaptor.AddChild(root_0, string_literal257_tree);

    		Int258=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1277); 
    		Int258_tree = (object)adaptor.Create(Int258);
    		adaptor.AddChild(root_0, Int258_tree);

    		string_literal259=(IToken)Match(input,T__44,FOLLOW_44_in_diag_signal_def1279); 
    		string_literal259_tree = (object)adaptor.Create(string_literal259);
    		adaptor.AddChild(root_0, string_literal259_tree);

    		Int260=(IToken)Match(input,INT,FOLLOW_INT_in_diag_signal_def1281); 
    		Int260_tree = (object)adaptor.Create(Int260);
    		adaptor.AddChild(root_0, Int260_tree);

    		string_literal261=(IToken)Match(input,T__33,FOLLOW_33_in_diag_signal_def1283); 
    		string_literal261_tree = (object)adaptor.Create(string_literal261);
    		adaptor.AddChild(root_0, string_literal261_tree);

    		// Token 99, type T__47, closes the definition, and its node becomes the last of the 99
    		// children of root_0.
    		string_literal262=(IToken)Match(input,T__47,FOLLOW_47_in_diag_signal_def1287); 
    		string_literal262_tree = (object)adaptor.Create(string_literal262);
    		adaptor.AddChild(root_0, string_literal262_tree);

    		// This call is reached only when every Match above has returned; a
    		// RecognitionException skips it. It receives the raw first token, string_literal164,
    		// not that token's tree node.
    		ValidateDupliate(string_literal164); 

    		}

    		// LT(-1) is the most recently consumed token, here the T__47 just matched, so Start to
    		// Stop spans the whole definition.
    		retval.Stop = input.LT(-1);

    		// RulePostProcessing turns root_0 into the rule's final tree. With 99 children the nil
    		// root is kept as a list head rather than collapsed to a single node, so the children
    		// stay siblings.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		// This records the Start and Stop tokens on the finished tree so it can be mapped back
    		// to its input span. It has to follow RulePostProcessing because it must apply to the
    		// tree object actually returned.
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	}
        catch (RecognitionException re) 
    	{
    		// ReportError hands the exception to the parser's error reporting before any tokens
    		// are skipped, so the report still reflects where matching stopped.
    		ReportError(re);
    		// Recover consumes tokens until it reaches one that can follow this rule, so the
    		// caller can keep parsing after a broken definition instead of failing on the same
    		// token again.
    		Recover(input,re);
    	// The error node replaces any partial tree, so nodes already added under root_0 are
    	// dropped. Its span runs from Start to whatever token was consumed last, including tokens
    	// skipped by Recover.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        // This is the single exit for both outcomes, returning retval with either the parsed tree
        // or the error node.
        return retval;
    }
}
