/*
 * Parses two fixed-layout sections of the token stream and builds a flat syntax tree for each.
 * Each rule method records its first token, hangs every matched token or subrule tree under a nil
 * root in input order, and then calls ValidateDupliate with the section's leading keyword token.
 * On a RecognitionException, each method reports the error, resynchronises the input and returns
 * an error node spanning the tokens it consumed. diag_frame_def reads a strictly linear sequence
 * of two headed blocks with eight key/value entries each. schedule_table_def uses one-token
 * lookahead loops to read one or more named groups, each holding one or more entries that it
 * delegates to the command and frame_time subrules. The subrule calls share the parser's input,
 * adaptor and follow-set stack, and the stack must be pushed and popped around each call.
 */
using Antlr.Runtime;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using Stack = Antlr.Runtime.Collections.StackList;
using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;


public partial class CyLDFGrammarParser : Parser
{
    // $ANTLR start "diag_frame_def"
    public CyLDFGrammarParser.diag_frame_def_return diag_frame_def()
    {   
        // The return object carries Start, Stop and Tree back to the caller, and it is returned on
        // both the success path and the error path.
        CyLDFGrammarParser.diag_frame_def_return retval = new CyLDFGrammarParser.diag_frame_def_return();
        // Start is captured before anything is consumed, so the error node built in the catch
        // block can still span from the section's first token if the very first Match fails.
        retval.Start = input.LT(1);
        
        // root_0 stays null until the try block runs, and every matched token is attached to it as
        // a child in the order it appears in the input.
        object root_0 = null;

        // Each Match result is kept in its own local, so the token object can be wrapped into a
        // tree node right after it is consumed. The locals remain null only if a Match before them
        // throws.
        IToken string_literal113 = null;
        IToken char_literal114 = null;
        IToken string_literal115 = null;
        IToken char_literal116 = null;
        IToken INT117 = null;
        IToken char_literal118 = null;
        IToken string_literal119 = null;
        IToken char_literal120 = null;
        IToken INT121 = null;
        IToken char_literal122 = null;
        IToken string_literal123 = null;
        IToken char_literal124 = null;
        IToken INT125 = null;
        IToken char_literal126 = null;
        IToken string_literal127 = null;
        IToken char_literal128 = null;
        IToken INT129 = null;
        IToken char_literal130 = null;
        IToken string_literal131 = null;
        IToken char_literal132 = null;
        IToken INT133 = null;
        IToken char_literal134 = null;
        IToken string_literal135 = null;
        IToken char_literal136 = null;
        IToken INT137 = null;
        IToken char_literal138 = null;
        IToken string_literal139 = null;
        IToken char_literal140 = null;
        IToken INT141 = null;
        IToken char_literal142 = null;
        IToken string_literal143 = null;
        IToken char_literal144 = null;
        IToken INT145 = null;
        IToken char_literal146 = null;
        IToken string_literal147 = null;
        IToken char_literal148 = null;
        IToken INT149 = null;
        IToken char_literal150 = null;
        IToken char_literal151 = null;
        IToken string_literal152 = null;
        IToken char_literal153 = null;
        IToken INT154 = null;
        IToken char_literal155 = null;
        IToken string_literal156 = null;
        IToken char_literal157 = null;
        IToken INT158 = null;
        IToken char_literal159 = null;
        IToken string_literal160 = null;
        IToken char_literal161 = null;
        IToken INT162 = null;
        IToken char_literal163 = null;
        IToken string_literal164 = null;
        IToken char_literal165 = null;
        IToken INT166 = null;
        IToken char_literal167 = null;
        IToken string_literal168 = null;
        IToken char_literal169 = null;
        IToken INT170 = null;
        IToken char_literal171 = null;
        IToken string_literal172 = null;
        IToken char_literal173 = null;
        IToken INT174 = null;
        IToken char_literal175 = null;
        IToken string_literal176 = null;
        IToken char_literal177 = null;
        IToken INT178 = null;
        IToken char_literal179 = null;
        IToken string_literal180 = null;
        IToken char_literal181 = null;
        IToken INT182 = null;
        IToken char_literal183 = null;
        IToken string_literal184 = null;
        IToken char_literal185 = null;
        IToken INT186 = null;
        IToken char_literal187 = null;
        IToken char_literal188 = null;
        IToken char_literal189 = null;
        // These are the tree nodes created from the matching tokens. Each one is added straight to
        // root_0, so the resulting tree is a flat sibling list rather than a nested structure.
        object string_literal113_tree=null;
        object char_literal114_tree=null;
        object string_literal115_tree=null;
        object char_literal116_tree=null;
        object INT117_tree=null;
        object char_literal118_tree=null;
        object string_literal119_tree=null;
        object char_literal120_tree=null;
        object INT121_tree=null;
        object char_literal122_tree=null;
        object string_literal123_tree=null;
        object char_literal124_tree=null;
        object INT125_tree=null;
        object char_literal126_tree=null;
        object string_literal127_tree=null;
        object char_literal128_tree=null;
        object INT129_tree=null;
        object char_literal130_tree=null;
        object string_literal131_tree=null;
        object char_literal132_tree=null;
        object INT133_tree=null;
        object char_literal134_tree=null;
        object string_literal135_tree=null;
        object char_literal136_tree=null;
        object INT137_tree=null;
        object char_literal138_tree=null;
        object string_literal139_tree=null;
        object char_literal140_tree=null;
        object INT141_tree=null;
        object char_literal142_tree=null;
        object string_literal143_tree=null;
        object char_literal144_tree=null;
        object INT145_tree=null;
        object char_literal146_tree=null;
        object string_literal147_tree=null;
        object char_literal148_tree=null;
        object INT149_tree=null;
        object char_literal150_tree=null;
        object char_literal151_tree=null;
        object string_literal152_tree=null;
        object char_literal153_tree=null;
        object INT154_tree=null;
        object char_literal155_tree=null;
        object string_literal156_tree=null;
        object char_literal157_tree=null;
        object INT158_tree=null;
        object char_literal159_tree=null;
        object string_literal160_tree=null;
        object char_literal161_tree=null;
        object INT162_tree=null;
        object char_literal163_tree=null;
        object string_literal164_tree=null;
        object char_literal165_tree=null;
        object INT166_tree=null;
        object char_literal167_tree=null;
        object string_literal168_tree=null;
        object char_literal169_tree=null;
        object INT170_tree=null;
        object char_literal171_tree=null;
        object string_literal172_tree=null;
        object char_literal173_tree=null;
        object INT174_tree=null;
        object char_literal175_tree=null;
        object string_literal176_tree=null;
        object char_literal177_tree=null;
        object INT178_tree=null;
        object char_literal179_tree=null;
        object string_literal180_tree=null;
        object char_literal181_tree=null;
        object INT182_tree=null;
        object char_literal183_tree=null;
        object string_literal184_tree=null;
        object char_literal185_tree=null;
        object INT186_tree=null;
        object char_literal187_tree=null;
        object char_literal188_tree=null;
        object char_literal189_tree=null;

        // The matching sequence below has no branches. Match consumes the next token when its type
        // equals the expected one. Otherwise the runtime may attempt in-line recovery or throw a
        // RecognitionException, which skips every later step, including ValidateDupliate.
        try 
    	{
            {
            	// A nil node acts as a list holder, so the tokens can be accumulated as siblings
            	// without choosing a real root.
            	root_0 = (object)adaptor.GetNilNode();

            	// The section must begin with token type 83, followed by token type 41. The
            	// FOLLOW_* set passed to each Match tells the runtime which tokens may come next
            	// if recovery is needed at that point.
            	string_literal113=(IToken)Match(input,83,FOLLOW_83_in_diag_frame_def2279); 	string_literal113_tree = (object)adaptor.Create(string_literal113);
            	adaptor.AddChild(root_0, string_literal113_tree);

            	char_literal114=(IToken)Match(input,41,FOLLOW_41_in_diag_frame_def2283); 	char_literal114_tree = (object)adaptor.Create(char_literal114);
            	adaptor.AddChild(root_0, char_literal114_tree);

            	// The first block has a four-token header: keyword 84, token 43, an INT and token
            	// 41. Its body follows as entries of the form keyword, 44, INT, 33.
            	string_literal115=(IToken)Match(input,84,FOLLOW_84_in_diag_frame_def2288); 	string_literal115_tree = (object)adaptor.Create(string_literal115);
            	adaptor.AddChild(root_0, string_literal115_tree);

            	char_literal116=(IToken)Match(input,43,FOLLOW_43_in_diag_frame_def2290); 	char_literal116_tree = (object)adaptor.Create(char_literal116);
            	adaptor.AddChild(root_0, char_literal116_tree);

            	INT117=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2292); 	INT117_tree = (object)adaptor.Create(INT117);
            	adaptor.AddChild(root_0, INT117_tree);

            	char_literal118=(IToken)Match(input,41,FOLLOW_41_in_diag_frame_def2297); 	char_literal118_tree = (object)adaptor.Create(char_literal118);
            	adaptor.AddChild(root_0, char_literal118_tree);

            	// The eight entries of the first block use keywords 52 through 59 in strictly
            	// ascending order. For example, if 53 appeared before 52, the Match for 52 would
            	// not accept it, and the rule would go into error handling at that point.
            	string_literal119=(IToken)Match(input,52,FOLLOW_52_in_diag_frame_def2303); 	string_literal119_tree = (object)adaptor.Create(string_literal119);
            	adaptor.AddChild(root_0, string_literal119_tree);

            	char_literal120=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2305); 	char_literal120_tree = (object)adaptor.Create(char_literal120);
            	adaptor.AddChild(root_0, char_literal120_tree);

            	// Only the INT tokens carry variable content in this block, and the tokens around
            	// each one are fixed by the sequence.
            	INT121=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2307); 	INT121_tree = (object)adaptor.Create(INT121);
            	adaptor.AddChild(root_0, INT121_tree);

            	char_literal122=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2309); 	char_literal122_tree = (object)adaptor.Create(char_literal122);
            	adaptor.AddChild(root_0, char_literal122_tree);

            	string_literal123=(IToken)Match(input,53,FOLLOW_53_in_diag_frame_def2315); 	string_literal123_tree = (object)adaptor.Create(string_literal123);
            	adaptor.AddChild(root_0, string_literal123_tree);

            	char_literal124=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2317); 	char_literal124_tree = (object)adaptor.Create(char_literal124);
            	adaptor.AddChild(root_0, char_literal124_tree);

            	INT125=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2319); 	INT125_tree = (object)adaptor.Create(INT125);
            	adaptor.AddChild(root_0, INT125_tree);

            	char_literal126=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2321); 	char_literal126_tree = (object)adaptor.Create(char_literal126);
            	adaptor.AddChild(root_0, char_literal126_tree);

            	string_literal127=(IToken)Match(input,54,FOLLOW_54_in_diag_frame_def2327); 	string_literal127_tree = (object)adaptor.Create(string_literal127);
            	adaptor.AddChild(root_0, string_literal127_tree);

            	char_literal128=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2329); 	char_literal128_tree = (object)adaptor.Create(char_literal128);
            	adaptor.AddChild(root_0, char_literal128_tree);

            	INT129=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2331); 	INT129_tree = (object)adaptor.Create(INT129);
            	adaptor.AddChild(root_0, INT129_tree);

            	char_literal130=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2333); 	char_literal130_tree = (object)adaptor.Create(char_literal130);
            	adaptor.AddChild(root_0, char_literal130_tree);

            	string_literal131=(IToken)Match(input,55,FOLLOW_55_in_diag_frame_def2339); 	string_literal131_tree = (object)adaptor.Create(string_literal131);
            	adaptor.AddChild(root_0, string_literal131_tree);

            	char_literal132=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2341); 	char_literal132_tree = (object)adaptor.Create(char_literal132);
            	adaptor.AddChild(root_0, char_literal132_tree);

            	INT133=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2343); 	INT133_tree = (object)adaptor.Create(INT133);
            	adaptor.AddChild(root_0, INT133_tree);

            	char_literal134=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2345); 	char_literal134_tree = (object)adaptor.Create(char_literal134);
            	adaptor.AddChild(root_0, char_literal134_tree);

            	string_literal135=(IToken)Match(input,56,FOLLOW_56_in_diag_frame_def2351); 	string_literal135_tree = (object)adaptor.Create(string_literal135);
            	adaptor.AddChild(root_0, string_literal135_tree);

            	char_literal136=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2353); 	char_literal136_tree = (object)adaptor.Create(char_literal136);
            	adaptor.AddChild(root_0, char_literal136_tree);

            	INT137=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2355); 	INT137_tree = (object)adaptor.Create(INT137);
            	adaptor.AddChild(root_0, INT137_tree);

            	char_literal138=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2357); 	char_literal138_tree = (object)adaptor.Create(char_literal138);
            	adaptor.AddChild(root_0, char_literal138_tree);

            	string_literal139=(IToken)Match(input,57,FOLLOW_57_in_diag_frame_def2363); 	string_literal139_tree = (object)adaptor.Create(string_literal139);
            	adaptor.AddChild(root_0, string_literal139_tree);

            	char_literal140=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2365); 	char_literal140_tree = (object)adaptor.Create(char_literal140);
            	adaptor.AddChild(root_0, char_literal140_tree);

            	INT141=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2367); 	INT141_tree = (object)adaptor.Create(INT141);
            	adaptor.AddChild(root_0, INT141_tree);

            	char_literal142=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2369); 	char_literal142_tree = (object)adaptor.Create(char_literal142);
            	adaptor.AddChild(root_0, char_literal142_tree);

            	string_literal143=(IToken)Match(input,58,FOLLOW_58_in_diag_frame_def2375); 	string_literal143_tree = (object)adaptor.Create(string_literal143);
            	adaptor.AddChild(root_0, string_literal143_tree);

            	char_literal144=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2377); 	char_literal144_tree = (object)adaptor.Create(char_literal144);
            	adaptor.AddChild(root_0, char_literal144_tree);

            	INT145=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2379); 	INT145_tree = (object)adaptor.Create(INT145);
            	adaptor.AddChild(root_0, INT145_tree);

            	char_literal146=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2381); 	char_literal146_tree = (object)adaptor.Create(char_literal146);
            	adaptor.AddChild(root_0, char_literal146_tree);

            	string_literal147=(IToken)Match(input,59,FOLLOW_59_in_diag_frame_def2387); 	string_literal147_tree = (object)adaptor.Create(string_literal147);
            	adaptor.AddChild(root_0, string_literal147_tree);

            	char_literal148=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2389); 	char_literal148_tree = (object)adaptor.Create(char_literal148);
            	adaptor.AddChild(root_0, char_literal148_tree);

            	INT149=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2391); 	INT149_tree = (object)adaptor.Create(INT149);
            	adaptor.AddChild(root_0, INT149_tree);

            	char_literal150=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2393); 	char_literal150_tree = (object)adaptor.Create(char_literal150);
            	adaptor.AddChild(root_0, char_literal150_tree);

            	// Token 47 ends the first block. It must come directly after the 33 that
            	// terminates the entry for keyword 59.
            	char_literal151=(IToken)Match(input,47,FOLLOW_47_in_diag_frame_def2398); 	char_literal151_tree = (object)adaptor.Create(char_literal151);
            	adaptor.AddChild(root_0, char_literal151_tree);

            	// The second block repeats the header shape of the first (keyword, 43, INT, 41)
            	// but is introduced by keyword 85.
            	string_literal152=(IToken)Match(input,85,FOLLOW_85_in_diag_frame_def2403); 	string_literal152_tree = (object)adaptor.Create(string_literal152);
            	adaptor.AddChild(root_0, string_literal152_tree);

            	char_literal153=(IToken)Match(input,43,FOLLOW_43_in_diag_frame_def2405); 	char_literal153_tree = (object)adaptor.Create(char_literal153);
            	adaptor.AddChild(root_0, char_literal153_tree);

            	INT154=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2407); 	INT154_tree = (object)adaptor.Create(INT154);
            	adaptor.AddChild(root_0, INT154_tree);

            	char_literal155=(IToken)Match(input,41,FOLLOW_41_in_diag_frame_def2412); 	char_literal155_tree = (object)adaptor.Create(char_literal155);
            	adaptor.AddChild(root_0, char_literal155_tree);

            	// The second block's entries use keywords 60 through 67, again in fixed ascending
            	// order, with the same keyword, 44, INT, 33 shape.
            	string_literal156=(IToken)Match(input,60,FOLLOW_60_in_diag_frame_def2418); 	string_literal156_tree = (object)adaptor.Create(string_literal156);
            	adaptor.AddChild(root_0, string_literal156_tree);

            	char_literal157=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2420); 	char_literal157_tree = (object)adaptor.Create(char_literal157);
            	adaptor.AddChild(root_0, char_literal157_tree);

            	INT158=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2422); 	INT158_tree = (object)adaptor.Create(INT158);
            	adaptor.AddChild(root_0, INT158_tree);

            	char_literal159=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2424); 	char_literal159_tree = (object)adaptor.Create(char_literal159);
            	adaptor.AddChild(root_0, char_literal159_tree);

            	string_literal160=(IToken)Match(input,61,FOLLOW_61_in_diag_frame_def2430); 	string_literal160_tree = (object)adaptor.Create(string_literal160);
            	adaptor.AddChild(root_0, string_literal160_tree);

            	char_literal161=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2432); 	char_literal161_tree = (object)adaptor.Create(char_literal161);
            	adaptor.AddChild(root_0, char_literal161_tree);

            	INT162=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2434); 	INT162_tree = (object)adaptor.Create(INT162);
            	adaptor.AddChild(root_0, INT162_tree);

            	char_literal163=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2436); 	char_literal163_tree = (object)adaptor.Create(char_literal163);
            	adaptor.AddChild(root_0, char_literal163_tree);

            	string_literal164=(IToken)Match(input,62,FOLLOW_62_in_diag_frame_def2442); 	string_literal164_tree = (object)adaptor.Create(string_literal164);
            	adaptor.AddChild(root_0, string_literal164_tree);

            	char_literal165=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2444); 	char_literal165_tree = (object)adaptor.Create(char_literal165);
            	adaptor.AddChild(root_0, char_literal165_tree);

            	INT166=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2446); 	INT166_tree = (object)adaptor.Create(INT166);
            	adaptor.AddChild(root_0, INT166_tree);

            	char_literal167=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2448); 	char_literal167_tree = (object)adaptor.Create(char_literal167);
            	adaptor.AddChild(root_0, char_literal167_tree);

            	string_literal168=(IToken)Match(input,63,FOLLOW_63_in_diag_frame_def2454); 	string_literal168_tree = (object)adaptor.Create(string_literal168);
            	adaptor.AddChild(root_0, string_literal168_tree);

            	char_literal169=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2456); 	char_literal169_tree = (object)adaptor.Create(char_literal169);
            	adaptor.AddChild(root_0, char_literal169_tree);

            	INT170=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2458); 	INT170_tree = (object)adaptor.Create(INT170);
            	adaptor.AddChild(root_0, INT170_tree);

            	char_literal171=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2460); 	char_literal171_tree = (object)adaptor.Create(char_literal171);
            	adaptor.AddChild(root_0, char_literal171_tree);

            	string_literal172=(IToken)Match(input,64,FOLLOW_64_in_diag_frame_def2466); 	string_literal172_tree = (object)adaptor.Create(string_literal172);
            	adaptor.AddChild(root_0, string_literal172_tree);

            	char_literal173=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2468); 	char_literal173_tree = (object)adaptor.Create(char_literal173);
            	adaptor.AddChild(root_0, char_literal173_tree);

            	INT174=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2470); 	INT174_tree = (object)adaptor.Create(INT174);
            	adaptor.AddChild(root_0, INT174_tree);

            	char_literal175=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2472); 	char_literal175_tree = (object)adaptor.Create(char_literal175);
            	adaptor.AddChild(root_0, char_literal175_tree);

            	string_literal176=(IToken)Match(input,65,FOLLOW_65_in_diag_frame_def2478); 	string_literal176_tree = (object)adaptor.Create(string_literal176);
            	adaptor.AddChild(root_0, string_literal176_tree);

            	char_literal177=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2480); 	char_literal177_tree = (object)adaptor.Create(char_literal177);
            	adaptor.AddChild(root_0, char_literal177_tree);

            	INT178=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2482); 	INT178_tree = (object)adaptor.Create(INT178);
            	adaptor.AddChild(root_0, INT178_tree);

            	char_literal179=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2484); 	char_literal179_tree = (object)adaptor.Create(char_literal179);
            	adaptor.AddChild(root_0, char_literal179_tree);

            	string_literal180=(IToken)Match(input,66,FOLLOW_66_in_diag_frame_def2490); 	string_literal180_tree = (object)adaptor.Create(string_literal180);
            	adaptor.AddChild(root_0, string_literal180_tree);

            	char_literal181=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2492); 	char_literal181_tree = (object)adaptor.Create(char_literal181);
            	adaptor.AddChild(root_0, char_literal181_tree);

            	INT182=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2494); 	INT182_tree = (object)adaptor.Create(INT182);
            	adaptor.AddChild(root_0, INT182_tree);

            	char_literal183=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2496); 	char_literal183_tree = (object)adaptor.Create(char_literal183);
            	adaptor.AddChild(root_0, char_literal183_tree);

            	string_literal184=(IToken)Match(input,67,FOLLOW_67_in_diag_frame_def2502); 	string_literal184_tree = (object)adaptor.Create(string_literal184);
            	adaptor.AddChild(root_0, string_literal184_tree);

            	char_literal185=(IToken)Match(input,44,FOLLOW_44_in_diag_frame_def2504); 	char_literal185_tree = (object)adaptor.Create(char_literal185);
            	adaptor.AddChild(root_0, char_literal185_tree);

            	INT186=(IToken)Match(input,INT,FOLLOW_INT_in_diag_frame_def2506); 	INT186_tree = (object)adaptor.Create(INT186);
            	adaptor.AddChild(root_0, INT186_tree);

            	char_literal187=(IToken)Match(input,33,FOLLOW_33_in_diag_frame_def2508); 	char_literal187_tree = (object)adaptor.Create(char_literal187);
            	adaptor.AddChild(root_0, char_literal187_tree);

            	// Two consecutive 47 tokens are required here. The first closes the second block,
            	// and the second closes the section opened by token 41 after keyword 83.
            	char_literal188=(IToken)Match(input,47,FOLLOW_47_in_diag_frame_def2513); 	char_literal188_tree = (object)adaptor.Create(char_literal188);
            	adaptor.AddChild(root_0, char_literal188_tree);

            	char_literal189=(IToken)Match(input,47,FOLLOW_47_in_diag_frame_def2517); 	char_literal189_tree = (object)adaptor.Create(char_literal189);
            	adaptor.AddChild(root_0, char_literal189_tree);

            	// ValidateDupliate is reached only when no RecognitionException escaped the
            	// sequence above. It is given the leading keyword token instead of any of the
            	// entry values.
            	ValidateDupliate(string_literal113); 

            }

            // LT(-1) is the last token consumed, here the final 47. Together with Start, it marks
            // the span of input this rule covered.
            retval.Stop = input.LT(-1);

            	// RulePostProcessing lets the adaptor normalise the nil root. With the many
            	// children added above, the root still holds the whole flat list.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	// The tree records its first and last token, so later consumers can map it back to
            	// the source range.
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            // ReportError passes the exception to the parser's error reporting. Recover then
            // consumes tokens until the input reaches a point the follow-set stack allows, so the
            // caller can continue parsing after this section.
            ReportError(re);
            Recover(input,re);
    	// The error node covers the tokens from Start up to the last token consumed during
    	// recovery. This way the caller still receives a non-null Tree, and the node marks the
    	// span as erroneous.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        // Callers always get retval, so success and failure are told apart by the kind of tree it
        // holds, not by an exception.
        return retval;
    }
    // $ANTLR end "diag_frame_def"

    // $ANTLR start "schedule_table_def"
    public CyLDFGrammarParser.schedule_table_def_return schedule_table_def()
    {   
        // This rule has the same Start, Stop and Tree contract as diag_frame_def, but its body
        // contains repeated groups instead of a fixed token list.
        CyLDFGrammarParser.schedule_table_def_return retval = new CyLDFGrammarParser.schedule_table_def_return();
        retval.Start = input.LT(1);
        
        object root_0 = null;

        // These token locals are reused on every loop pass, so after parsing they hold only the
        // last occurrence. Each earlier occurrence has already been added to the tree before being
        // overwritten.
        IToken string_literal173 = null;
        IToken char_literal175 = null;
        IToken char_literal177 = null;
        IToken char_literal180 = null;
        IToken char_literal181 = null;
        IToken char_literal183 = null;
        IToken char_literal184 = null;
        IToken char_literal185 = null;
        // The subrule results start as default and are assigned only when their loop alternative
        // is taken. Their Tree values are added to root_0 as single children.
        CyLDFGrammarParser.schedule_table_name_return schedule_table_name174 = default(CyLDFGrammarParser.schedule_table_name_return);

        CyLDFGrammarParser.command_return command176 = default(CyLDFGrammarParser.command_return);

        CyLDFGrammarParser.frame_time_return frame_time178 = default(CyLDFGrammarParser.frame_time_return);


        object string_literal173_tree=null;
        object char_literal175_tree=null;
        object char_literal177_tree=null;
        object char_literal180_tree=null;
        object char_literal181_tree=null;
        object char_literal183_tree=null;
        object char_literal184_tree=null;
        object char_literal185_tree=null;

        try 
    	{
            {
            	// All keywords, subrule trees and punctuation of every group end up as siblings
            	// under this one nil root.
            	root_0 = (object)adaptor.GetNilNode();

            	// The section opens with keyword 86 followed by token 41. The matching closing 47
            	// is at the end of the method.
            	string_literal173=(IToken)Match(input,86,FOLLOW_86_in_schedule_table_def2539); 	string_literal173_tree = (object)adaptor.Create(string_literal173);
            	adaptor.AddChild(root_0, string_literal173_tree);

            	char_literal175=(IToken)Match(input,41,FOLLOW_41_in_schedule_table_def2543); 	char_literal175_tree = (object)adaptor.Create(char_literal175);
            	adaptor.AddChild(root_0, char_literal175_tree);

            	// cnt47 counts completed groups. It is used only to decide whether running out of
            	// groups is an acceptable end or an error.
            	int cnt47 = 0;
            	do 
            	{
            	    // alt47 defaults to 2, meaning the loop exit. It is switched to 1 only when
            	    // the next token can start a group.
            	    int alt47 = 2;
            	    int LA47_0 = input.LA(1);

            	    // A group can start only with an ID token. A single token of lookahead decides
            	    // this, with no backtracking.
            	    if ( (LA47_0 == ID) )
            	    {
            	        alt47 = 1;
            	    }


            	    if (alt47 == 1)
            	    {
            	    	// PushFollow puts this call site's follow set on the stack before the
            	    	// subrule runs, so errors inside schedule_table_name can resynchronise
            	    	// correctly. The decrement right after the call pops it again. If the
            	    	// decrement were skipped, the stack would grow with each group.
            	    	PushFollow(FOLLOW_schedule_table_name_in_schedule_table_def2549);
            	    	schedule_table_name174 = schedule_table_name();
            	    	state.followingStackPointer--;
            	    	// The subrule's tree is attached as one child, so the group name can be a
            	    	// subtree inside the otherwise flat list.
            	    	adaptor.AddChild(root_0, schedule_table_name174.Tree);
            	    	// After the group name, token 41 opens the group body. The body is then
            	    	// closed by the 47 that follows the inner loop.
            	    	char_literal177=(IToken)Match(input,41,FOLLOW_41_in_schedule_table_def2554); 	char_literal177_tree = (object)adaptor.Create(char_literal177);
            	    	adaptor.AddChild(root_0, char_literal177_tree);

            	    	// cnt46 counts entries in the current group. It starts again at zero for
            	    	// every group, so each group needs at least one entry of its own.
            	    	int cnt46 = 0;
            	    	do 
            	    	{
            	    	    int alt46 = 2;
            	    	    int LA46_0 = input.LA(1);

            	    	    // An entry starts with an ID, a token of type 84 or 85, or a token of
            	    	    // type 88 through 94. For example, next token 90 gives alt46 = 1 and
            	    	    // parses an entry, while next token 47 gives alt46 = 2 and ends the
            	    	    // entries.
            	    	    if ( (LA46_0 == ID || (LA46_0 >= 84 && LA46_0 <= 85) || (LA46_0 >= 88 && LA46_0 <= 94)) )
            	    	    {
            	    	        alt46 = 1;
            	    	    }


            	    	    if (alt46 == 1)
            	    	    {
            	    	    	// Each entry is a command subtree, token 87, a frame_time subtree,
            	    	    	// token 45 and token 33, in that order. Each subrule call is again
            	    	    	// wrapped in a follow-set push and pop.
            	    	    	PushFollow(FOLLOW_command_in_schedule_table_def2561);
            	    	    	command176 = command();
            	    	    	state.followingStackPointer--;
            	    	    	adaptor.AddChild(root_0, command176.Tree);
            	    	    	char_literal180=(IToken)Match(input,87,FOLLOW_87_in_schedule_table_def2563); 	char_literal180_tree = (object)adaptor.Create(char_literal180);
            	    	    	adaptor.AddChild(root_0, char_literal180_tree);

            	    	    	// frame_time is parsed only after token 87 has been matched, so
            	    	    	// the command subrule must stop right before that token.
            	    	    	PushFollow(FOLLOW_frame_time_in_schedule_table_def2565);
            	    	    	frame_time178 = frame_time();
            	    	    	state.followingStackPointer--;
            	    	    	adaptor.AddChild(root_0, frame_time178.Tree);
            	    	    	// Tokens 45 and 33 must come right after frame_time. Any other
            	    	    	// token there is handled by Match's error path, not by the loop
            	    	    	// test.
            	    	    	char_literal181=(IToken)Match(input,45,FOLLOW_45_in_schedule_table_def2567); 	char_literal181_tree = (object)adaptor.Create(char_literal181);
            	    	    	adaptor.AddChild(root_0, char_literal181_tree);

            	    	    	char_literal183=(IToken)Match(input,33,FOLLOW_33_in_schedule_table_def2569); 	char_literal183_tree = (object)adaptor.Create(char_literal183);
            	    	    	adaptor.AddChild(root_0, char_literal183_tree);

            	    	    }
            	    	    else
            	    	    {
            	    	        // Leaving the entry loop is allowed only after at least one entry.
            	    	        // A group whose opening 41 is followed directly by 47 throws an
            	    	        // EarlyExitException, which the catch block handles as a
            	    	        // RecognitionException.
            	    	        if ( cnt46 >= 1 ) break;
            	    	        EarlyExitException eee46 =
            	    	            new EarlyExitException(46, input);
            	    	        throw eee46;
            	    	    }
            	    	    // The counter is incremented only after a complete entry, so a pass
            	    	    // that breaks out never counts.
            	    	    cnt46++;
            	    	} while (true);

            	    	// Token 47 closes the current group. Control then returns to the outer
            	    	// loop, which checks again whether another ID starts a new group.
            	    	char_literal184=(IToken)Match(input,47,FOLLOW_47_in_schedule_table_def2576); 	char_literal184_tree = (object)adaptor.Create(char_literal184);
            	    	adaptor.AddChild(root_0, char_literal184_tree);

            	    }
            	    else
            	    {
            	        // The same one-or-more rule applies to groups. For example, keyword 86 and
            	        // 41 followed directly by 47 leaves cnt47 at 0 and throws an
            	        // EarlyExitException instead of producing an empty section.
            	        if ( cnt47 >= 1 ) break;
            	        EarlyExitException eee47 =
            	            new EarlyExitException(47, input);
            	        throw eee47;
            	    }
            	    cnt47++;
            	} while (true);

            	// This final 47 closes the section opened by the 41 after keyword 86. It is
            	// matched once the outer loop sees a token other than ID.
            	char_literal185=(IToken)Match(input,47,FOLLOW_47_in_schedule_table_def2582); 	char_literal185_tree = (object)adaptor.Create(char_literal185);
            	adaptor.AddChild(root_0, char_literal185_tree);

            	// As in diag_frame_def, ValidateDupliate receives the section's leading keyword
            	// token and runs only if no exception escaped the loops above.
            	ValidateDupliate(string_literal173); 

            }

            // Stop is the last token consumed, normally the closing 47 of the section.
            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	// The token boundaries link the finished flat tree to the full input span, from
            	// keyword 86 to the closing 47.
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
    	{
            // An exception from a Match, an early loop exit or a subrule that threw ends up here.
            // The rest of the section is skipped, and ValidateDupliate is not called.
            ReportError(re);
            Recover(input,re);
    	// The error node spans from Start to the last token consumed while recovering, so a
    	// partially read schedule section is still represented in the caller's tree.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        // The caller receives the same kind of return object on success and on failure, and the
        // Tree shows which of the two happened.
        return retval;
    }
    // $ANTLR end "schedule_table_def"
}
