/*
 * Parses a token stream into an abstract syntax tree using the ANTLR 3 runtime, and collects
 * problems in a list instead of letting exceptions escape. The entry rule, script, expects a fixed
 * run of header tokens and a language version. An optional revision string and an optional
 * byte-order marker may follow, then one or more node definitions, then end of input. Each
 * sub-rule returns its own subtree, and script gathers these in rewrite streams before assembling
 * a single ROOT tree. Recognition errors go through the overridden GetErrorMessage, which records
 * line, column and text in ErrorsList.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using Antlr.Runtime;  
using Stack = System.Collections.Stack;
using IDictionary	= System.Collections.IDictionary;
using Hashtable		= System.Collections.Hashtable;


using Antlr.Runtime.Tree;
using LIN_v5_0;

namespace LIN_v5_0;
public partial class CyNCFGrammarParser : Parser 
{

	private string curnNodeName;
	/// <summary>
	/// Token type numbers that Match and LA compare against; they must stay identical to the
	/// numbering the lexer assigns. EOF is -1 as in the ANTLR runtime, and the T__ entries are the
	/// grammar's literal tokens.
	/// </summary>
	public const int T__50 = 50;
	public const int ARRAY = 16;
	public const int VALUE = 14;
	public const int T__59 = 59;
	public const int T__55 = 55;
	public const int T__56 = 56;
	public const int T__57 = 57;
	public const int T__58 = 58;
	public const int ID = 21;
	public const int T__51 = 51;
	public const int NONE = 12;
	public const int T__52 = 52;
	public const int TYPE = 13;
	public const int SCALAR = 15;
	public const int T__53 = 53;
	public const int T__54 = 54;
	public const int T__60 = 60;
	public const int T__61 = 61;
	public const int NODENAME = 6;
	public const int T__26 = 26;
	public const int T__27 = 27;
	public const int T__28 = 28;
	public const int T__29 = 29;
	public const int T__66 = 66;
	public const int T__67 = 67;
	public const int T__68 = 68;
	public const int T__69 = 69;
	public const int BITRATETYPE = 11;
	public const int T__62 = 62;
	public const int T__63 = 63;
	public const int T__64 = 64;
	public const int T__65 = 65;
	public const int T__70 = 70;
	public const int FRAMEKIND = 7;
	public const int T__71 = 71;
	public const int FLOAT = 20;
	public const int T__72 = 72;
	public const int ROOT = 4;
	public const int INT = 18;
	public const int T__37 = 37;
	public const int T__38 = 38;
	public const int T__39 = 39;
	public const int CMT2 = 25;
	public const int T__33 = 33;
	public const int T__77 = 77;
	public const int CMT1 = 24;
	public const int T__34 = 34;
	public const int T__78 = 78;
	public const int T__35 = 35;
	public const int T__79 = 79;
	public const int ENCODINGNAME = 9;
	public const int T__36 = 36;
	public const int T__73 = 73;
	public const int WS = 23;
	public const int EOF = -1;
	public const int T__30 = 30;
	public const int T__74 = 74;
	public const int T__31 = 31;
	public const int T__75 = 75;
	public const int T__32 = 32;
	public const int T__76 = 76;
	public const int ENCODINGVALUE = 8;
	public const int T__80 = 80;
	public const int SPECIALSYMBOL = 22;
	public const int T__81 = 81;
	public const int NODES = 5;
	public const int T__82 = 82;
	public const int T__48 = 48;
	public const int T__49 = 49;
	public const int T__44 = 44;
	public const int T__45 = 45;
	public const int STRING = 17;
	public const int T__46 = 46;
	public const int HEX = 19;
	public const int T__47 = 47;
	public const int T__40 = 40;
	public const int T__41 = 41;
	public const int T__42 = 42;
	public const int BITRATE = 10;
	public const int T__43 = 43;

	const string errorFormat = "line {0} : {1} {2}";
	const string messageFormat = "{0} struct is absent";
	/// <summary>
	/// Format shared by both duplicate checks; {0} becomes the offending token text, or the fixed
	/// text response_error in ValidateErrSigDupliate.
	/// </summary>
	const string error = "Instance of \"{0}\" already present in file. Duplicates for such type of declaration are not allowed.";
	const string duplicateNodeFormat = "Instance of \"{0}\" is already present in file. Duplicates of such type of declaration are not allowed.";
	#region Member Variables
	/// <summary>
	/// Every rule method and rewrite stream builds nodes through this adaptor, so assign a
	/// replacement through TreeAdaptor before calling script.
	/// </summary>
	protected ITreeAdaptor adaptor = new CommonTreeAdaptor();
	/// <summary>
	/// Receives one entry per recognition error that reaches GetErrorMessage and one per duplicate
	/// detected; callers inspect it after script returns.
	/// </summary>
	public List<GarlaBexFileError> ErrorsList = new List<GarlaBexFileError>();

	/// <summary>
	/// DuplicateSection stores keys of the form node name, space, token text;
	/// DuplicateErrSigSection stores bare node names.
	/// </summary>
	private Collection<string> DuplicateSection = new System.Collections.ObjectModel.Collection<string>();
	private Collection<string> DuplicateErrSigSection = new System.Collections.ObjectModel.Collection<string>();
	private Collection<string> AbsentSection = new System.Collections.ObjectModel.Collection<string>();
	private bool isLIN13 = false;
	#endregion


    #region Constructor

	/// <summary>
	/// Delegates with a fresh RecognizerSharedState, so no recovery or follow-stack state is shared
	/// with another recognizer.
	/// </summary>
	public CyNCFGrammarParser(ITokenStream input)
		: this(input, new RecognizerSharedState())
	{
	}

	public CyNCFGrammarParser(ITokenStream input, RecognizerSharedState state) : base(input, state)
    {

	    // Prepares the prediction tables used by rules, so it must run before any rule method is
	    // called.
	    InitializeCyclicDFAs();
    }
    #endregion

    #region Properties
    public ITreeAdaptor TreeAdaptor
    {
    	get { return this.adaptor; }
    	set {
    		this.adaptor = value;
    	}
    }

    override public string[] TokenNames {
		get { return CyNCFGrammarParser.tokenNames; }
    }

    override public string GrammarFileName {
		// Returns the grammar file path as a fixed string.
		get { return "..\\GarlaBexCustomizer\\LINFileParser\\Parser\\CyNCFGrammar.g";} 
    }
    #endregion

    #region Error handling
	/// <summary>
	/// The base ReportError formats messages through this method, so each displayed error is also
	/// appended here. Errors raised while the base class is already in recovery mode are suppressed
	/// before this point and never reach ErrorsList.
	/// </summary>
	public override string GetErrorMessage(RecognitionException e, string[] tokenNames)
	{
		string message = base.GetErrorMessage(e, tokenNames);
		GarlaBexFileError lineError = new GarlaBexFileError();
		lineError.m_lineNumber = e.Line;
		lineError.m_charPositionInLine = e.CharPositionInLine;
		lineError.m_message = message;
		ErrorsList.Add(lineError);
		return message;
	}

	/// <summary>
	/// The first occurrence of a key is remembered and later ones become errors. For example, node
	/// name slave1 with token text bitrate gives the key "slave1 bitrate", and a second such token
	/// adds an error positioned at that token's line and column.
	/// </summary>
	private void ValidateDupliate(string nodeName, IToken token)
	{
		if (!DuplicateSection.Contains(nodeName + " " + token.Text))
		{
			DuplicateSection.Add(nodeName + " " + token.Text);
		}
		else
		{
			string message = string.Format(error, token.Text);
			GarlaBexFileError lineError = new GarlaBexFileError();
			lineError.m_message = message;
			lineError.m_lineNumber = token.Line;
			lineError.m_charPositionInLine = token.CharPositionInLine;
			ErrorsList.Add(lineError);
		}
	}

	/// <summary>
	/// Keyed on the node name alone and given no token, so a repeated name yields an error with
	/// line and column both set to -1.
	/// </summary>
	private void ValidateErrSigDupliate(string nodeName)
	{
		if (!DuplicateErrSigSection.Contains(nodeName))
		{
			DuplicateErrSigSection.Add(nodeName);
		}
		else
		{
			string message = string.Format(error, "response_error");
			GarlaBexFileError lineError = new GarlaBexFileError();
			lineError.m_message = message;
			lineError.m_lineNumber = -1;
			lineError.m_charPositionInLine = -1;
			ErrorsList.Add(lineError);
		}
	}
    #endregion

	// $ANTLR start "script"
	public CyNCFGrammarParser.script_return script()
	{   
		CyNCFGrammarParser.script_return retval = new CyNCFGrammarParser.script_return();
		// Start is the first lookahead token; it later bounds the finished tree and any error node
		// built in the catch block.
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken string_literal29 = null;
		IToken char_literal30 = null;
		IToken string_literal31 = null;
		IToken char_literal32 = null;
		IToken char_literal34 = null;
		IToken string_literal35 = null;
		IToken char_literal36 = null;
		IToken char_literal38 = null;
		IToken char_literal40 = null;
		IToken EOF42 = null;
		CyNCFGrammarParser.lin_language_version_return lin_language_version33 = default(CyNCFGrammarParser.lin_language_version_return);
		CyNCFGrammarParser.ncf_file_revision_return ncf_file_revision37 = default(CyNCFGrammarParser.ncf_file_revision_return);
		CyNCFGrammarParser.lin_sig_byte_order_big_endian_return lin_sig_byte_order_big_endian39 = default(CyNCFGrammarParser.lin_sig_byte_order_big_endian_return);
		CyNCFGrammarParser.node_definition_return node_definition41 = default(CyNCFGrammarParser.node_definition_return);

		// Matched tokens and sub-rule trees are buffered here and are only turned into the output
		// tree after the whole input has been matched.
		RewriteRuleTokenStream stream_26 = new RewriteRuleTokenStream(adaptor,"token 26");
		RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor,"token 27");
		RewriteRuleTokenStream stream_28 = new RewriteRuleTokenStream(adaptor,"token 28");
		RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor,"token 29");
		RewriteRuleTokenStream stream_30 = new RewriteRuleTokenStream(adaptor,"token 30");
		RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor,"token EOF");
		RewriteRuleSubtreeStream stream_ncf_file_revision = new RewriteRuleSubtreeStream(adaptor,"rule ncf_file_revision");
		RewriteRuleSubtreeStream stream_lin_language_version = new RewriteRuleSubtreeStream(adaptor,"rule lin_language_version");
		RewriteRuleSubtreeStream stream_lin_sig_byte_order_big_endian = new RewriteRuleSubtreeStream(adaptor,"rule lin_sig_byte_order_big_endian");
		RewriteRuleSubtreeStream stream_node_definition = new RewriteRuleSubtreeStream(adaptor,"rule node_definition");
		try 
    	{
			{
			// The header tokens 26, 27, 28 and 29 must appear in this order; a mismatch that Match
			// cannot repair throws and is handled by the catch block.
			string_literal29=(IToken)Match(input,26,FOLLOW_26_in_script200);
			stream_26.Add(string_literal29);

			char_literal30=(IToken)Match(input,27,FOLLOW_27_in_script202);
			stream_27.Add(char_literal30);

			string_literal31=(IToken)Match(input,28,FOLLOW_28_in_script206);
			stream_28.Add(string_literal31);

			char_literal32=(IToken)Match(input,29,FOLLOW_29_in_script208);
			stream_29.Add(char_literal32);

			// PushFollow and the following _fsp decrement must stay paired, because the follow
			// stack they maintain guides error recovery in the called rule.
			PushFollow(FOLLOW_lin_language_version_in_script210);
			lin_language_version33 = lin_language_version();
			state._fsp--;
			stream_lin_language_version.Add(lin_language_version33.Tree);
			char_literal34=(IToken)Match(input,27,FOLLOW_27_in_script212);
			stream_27.Add(char_literal34);

			int alt1 = 2;
			int LA1_0 = input.LA(1);

			// A single token of lookahead decides the optional revision block: it is parsed only
			// when the next token type is 30.
			if ( (LA1_0 == 30) )
			{
				alt1 = 1;
			}
			switch (alt1) 
			{
			    case 1 :
			        {
			        	string_literal35=(IToken)Match(input,30,FOLLOW_30_in_script217);
			        	stream_30.Add(string_literal35);

			        	char_literal36=(IToken)Match(input,29,FOLLOW_29_in_script219);
			        	stream_29.Add(char_literal36);

			        	PushFollow(FOLLOW_ncf_file_revision_in_script221);
			        	ncf_file_revision37 = ncf_file_revision();
			        	state._fsp--;
			        	stream_ncf_file_revision.Add(ncf_file_revision37.Tree);
			        	char_literal38=(IToken)Match(input,27,FOLLOW_27_in_script223);
			        	stream_27.Add(char_literal38);


			        }
			        break;

			}

			int alt2 = 2;
			int LA2_0 = input.LA(1);

			// The byte-order block is entered only on token 31, which the called rule itself
			// consumes.
			if ( (LA2_0 == 31) )
			{
				alt2 = 1;
			}
			switch (alt2) 
			{
			    case 1 :
			        {
			        	PushFollow(FOLLOW_lin_sig_byte_order_big_endian_in_script236);
			        	lin_sig_byte_order_big_endian39 = lin_sig_byte_order_big_endian();
			        	state._fsp--;
			        	stream_lin_sig_byte_order_big_endian.Add(lin_sig_byte_order_big_endian39.Tree);
			        	char_literal40=(IToken)Match(input,27,FOLLOW_27_in_script238);
			        	stream_27.Add(char_literal40);


			        }
			        break;

			}

			// One-or-more loop where cnt3 counts parsed definitions. If the first lookahead is not
			// 32, EarlyExitException aborts the rule; otherwise the loop stops at the first non-32
			// token. Two definitions followed by EOF leave cnt3 at 2.
			int cnt3 = 0;
			while (true) 
			{
				int alt3 = 2;
				int LA3_0 = input.LA(1);

				if ( (LA3_0 == 32) )
				{
					alt3 = 1;
				}

				if ( alt3 != 1 )
				{
					if ( cnt3 >= 1 ) break;
					EarlyExitException eee =
						new EarlyExitException(3, input);
					throw eee;
				}

				PushFollow(FOLLOW_node_definition_in_script245);
				node_definition41 = node_definition();
				state._fsp--;
				stream_node_definition.Add(node_definition41.Tree);

		        cnt3++;
			}

			// Anything left before end of input fails this match and is reported instead of
			// silently ignored.
			EOF42=(IToken)Match(input, EOF, FOLLOW_EOF_in_script251);
			stream_EOF.Add(EOF42);



			{
			    // AST REWRITE
			    retval.Tree = root_0;
			    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			    // Output shape is ROOT with children: a token-28 node holding the version, an
			    // optional token-30 node holding the revision, an optional byte-order node, and a
			    // NODES node holding every definition.
			    root_0 = (object)adaptor.Nil();
			    {
			        object root_1 = (object)adaptor.Nil();
			        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ROOT, "ROOT"), root_1);

			        {
			        object root_2 = (object)adaptor.Nil();
			        root_2 = (object)adaptor.BecomeRoot(stream_28.NextNode(), root_2);

			        adaptor.AddChild(root_2, stream_lin_language_version.NextTree());

			        adaptor.AddChild(root_1, root_2);
			        }
			        // Token 30 and the revision tree are added together in the optional block, so
			        // both streams hold an element or neither does.
			        if ( stream_30.HasNext || stream_ncf_file_revision.HasNext )
			        {
			            {
			            object root_2 = (object)adaptor.Nil();
			            root_2 = (object)adaptor.BecomeRoot(stream_30.NextNode(), root_2);

			            adaptor.AddChild(root_2, stream_ncf_file_revision.NextTree());

			            adaptor.AddChild(root_1, root_2);
			            }

			        }
			        // Reset rewinds the streams so these buffered elements are not treated as
			        // still available later in the rewrite.
			        stream_30.Reset();
			        stream_ncf_file_revision.Reset();
			        if ( stream_lin_sig_byte_order_big_endian.HasNext )
			        {
			            object root_2 = (object)adaptor.Nil();
			            root_2 = (object)adaptor.BecomeRoot(stream_lin_sig_byte_order_big_endian.NextNode(), root_2);

			            adaptor.AddChild(root_1, root_2);

			        }
			        stream_lin_sig_byte_order_big_endian.Reset();
			        {
			        object root_2 = (object)adaptor.Nil();
			        root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(NODES, "NODES"), root_2);

			        // NODES requires at least one child. The parsing loop above already guarantees
			        // one, so this throws only if the stream is empty.
			        if ( !(stream_node_definition.HasNext) ) {
			            throw new RewriteEarlyExitException();
			        }
			        while ( stream_node_definition.HasNext )
			        {
			            adaptor.AddChild(root_2, stream_node_definition.NextTree());

			        }
			        stream_node_definition.Reset();

			        adaptor.AddChild(root_1, root_2);
			        }

			        adaptor.AddChild(root_0, root_1);
			    }

				retval.Tree = root_0;retval.Tree = root_0;}
			}

			// Stop is the last consumed token, giving the tree its token range together with
			// Start.
			retval.Stop = input.LT(-1);

			// RulePostProcessing returns the single child when the nil root holds exactly one, so
			// the result is the ROOT node itself.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

		catch (RecognitionException re) 
    	{
    		// Reporting records the error through GetErrorMessage, and Recover skips tokens to
    		// resynchronise. The returned tree becomes an error node spanning Start to the last
    		// consumed token, so the caller receives a result rather than an exception.
    		ReportError(re);
    		Recover(input,re);
		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
        return retval;
    }
	// $ANTLR end "script"

	// $ANTLR start "lin_language_version"
	public CyNCFGrammarParser.lin_language_version_return lin_language_version()
	{   
		CyNCFGrammarParser.lin_language_version_return retval = new CyNCFGrammarParser.lin_language_version_return();
		retval.Start = input.LT(1);
		object root_0 = null;

		CyNCFGrammarParser.real_or_int_or_string_return real_or_int_or_string41 = default(CyNCFGrammarParser.real_or_int_or_string_return);



		try 
    	{
			{
			// The nil root holds one child, so post-processing hands back the value subtree
			// directly as this rule's tree.
			root_0 = (object)adaptor.Nil();

			PushFollow(FOLLOW_real_or_int_or_string_in_lin_language_version292);
			// Accepts whatever real_or_int_or_string accepts; the version is not checked against
			// particular values here.
			real_or_int_or_string41 = real_or_int_or_string();
			state._fsp--;
			adaptor.AddChild(root_0, real_or_int_or_string41.Tree);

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
	// $ANTLR end "lin_language_version"

	// $ANTLR start "ncf_file_revision"
	public CyNCFGrammarParser.ncf_file_revision_return ncf_file_revision()
	{   
		CyNCFGrammarParser.ncf_file_revision_return retval = new CyNCFGrammarParser.ncf_file_revision_return();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken STRING42 = null;

		object STRING42_tree=null;

		try 
    	{
			{
			root_0 = (object)adaptor.Nil();

			// Only a STRING token is accepted; its node becomes the whole subtree that script
			// places under the token-30 node.
			STRING42=(IToken)Match(input,STRING,FOLLOW_STRING_in_ncf_file_revision299);
			STRING42_tree = (object)adaptor.Create(STRING42);
			adaptor.AddChild(root_0, STRING42_tree);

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
	// $ANTLR end "ncf_file_revision"

	// $ANTLR start "lin_sig_byte_order_big_endian"
	public CyNCFGrammarParser.lin_sig_byte_order_big_endian_return lin_sig_byte_order_big_endian()
	{   
		CyNCFGrammarParser.lin_sig_byte_order_big_endian_return retval = new CyNCFGrammarParser.lin_sig_byte_order_big_endian_return();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken string_literal43 = null;

		object string_literal43_tree=null;

		try 
    	{
			{
			root_0 = (object)adaptor.Nil();

			// The token-31 node returned here becomes the root of the byte-order subtree in
			// script's rewrite.
			string_literal43=(IToken)Match(input,31,FOLLOW_31_in_lin_sig_byte_order_big_endian308);
			string_literal43_tree = (object)adaptor.Create(string_literal43);
			adaptor.AddChild(root_0, string_literal43_tree);

			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

		catch (RecognitionException re) 
    	{
    		// Same recovery pattern as the other rules: the error is recorded, input is
    		// resynchronised, and an error node replaces the tree.
    		ReportError(re);
    		Recover(input,re);
		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
        return retval;
    }
	// $ANTLR end "lin_sig_byte_order_big_endian"

}
