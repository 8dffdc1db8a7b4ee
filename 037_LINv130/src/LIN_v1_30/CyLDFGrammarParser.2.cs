/*
 * Parses a LIN description file into a syntax tree and collects every problem it finds in
 * ErrorsList. script() is the entry rule. It reads the file header, then a loop of sections chosen
 * by the next token's type, then end of input. After that it builds a tree with one ROOT node.
 * Parser recognition errors and missing required sections are added to the shared ErrorsList, and
 * the ValidateDupliate helpers can add duplicate-name errors to it. Entries accumulate for the
 * life of the parser instance, because nothing shown ever clears the list.
 */
namespace LIN_v1_30 {
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using Stack 		= Antlr.Runtime.Collections.StackList;
using CyEditorError = LIN_v1_30.GarlaBexFileError;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;
public partial class CyLDFGrammarParser : Parser {
    
        /// <summary>
        /// Uses a fresh RecognizerSharedState, so no error-recovery state or follow stack is
        /// carried over from another parser.
        /// </summary>
        public CyLDFGrammarParser( ITokenStream input )
    		: this(input, new RecognizerSharedState()) {
    }
    
    
    public CyLDFGrammarParser( ITokenStream input, RecognizerSharedState state )
    	: base(input, state) {
        // Sets up the cyclic DFA predictors in the constructor so they exist before any rule
        // method is called.
        InitializeCyclicDFAs();
    }
    
    /// <summary>
    /// Every rule creates, links and post-processes nodes through this adaptor. Assigning
    /// TreeAdaptor before calling script() changes the node type of the whole resulting tree.
    /// </summary>
    protected ITreeAdaptor adaptor = new CommonTreeAdaptor();

    public ITreeAdaptor TreeAdaptor {
    	get { return this.adaptor; }
    	set { this.adaptor = value; }
    }

    
    /// <summary>Contains the list of LIN file errors</summary>
    public List<GarlaBexFileError> ErrorsList = new List<GarlaBexFileError>();  

    public override string[] TokenNames {
		get { return CyLDFGrammarParser.tokenNames; }
    }

    public override string GrammarFileName {
		get { return "C:\\ANTLR\\LDFGrammar.g"; }
    }

    #region Error message
    
    /// <summary>Appends parser errors to CyEditorError list.</summary>
    /// <param name="e">Recognition exception.</param>
    /// <param name="tokenNames">Token name.</param>
    /// <returns>Returns error message.</returns>
    public override string GetErrorMessage(RecognitionException e, string[] tokenNames)
    {
        // The base recognizer calls this to format each recognition error it reports. The message
        // is recorded here with its line and column and is also returned for normal display.
        string msg = base.GetErrorMessage(e, tokenNames);
        ErrorsList.Add(CyCreateLINFileError.WithLinePosition(e.Line, e.CharPositionInLine, msg));

        return msg;
    }
    
    /// <summary>Collection having struct name as a key.</summary>
    private Collection<string> DuplicateSection = new Collection<string>();
    private Collection<string> AbsentSection = new Collection<string>();

    #endregion
    
	/// <summary>
	/// Function checks for duplicacy in grammar.
	/// </summary>
	/// <param name="token">Token whose position in document is to be reported if duplicacy occurs.</param>
	private void ValidateDupliate(IToken token)
	{
		// The first occurrence of a name is only remembered. Any later token with the same text is
		// reported at that later token's position, with the message built from error and the token
		// text.
		if (!DuplicateSection.Contains(token.Text))
        {
            DuplicateSection.Add(token.Text);
        }
        else
        {
            string msg = string.Format(error, token.Text);
            ErrorsList.Add(CyCreateLINFileError.WithLinePosition(token.Line, token.CharPositionInLine, msg));
        }
	}
	
	/// <summary>
	/// Function checks for duplicacy in grammar.
	/// </summary>
	/// <param name="nodeName">Node name prefixed to the key.</param>
	/// <param name="token">Token whose position in document is to be reported if duplicacy occurs.</param>
	private void ValidateDupliate(string nodeName, IToken token)
	{
		// The key is the node name, a space and the token text. For example, "Node1 Sig" and
		// "Node2 Sig" are different keys, so the same name under two nodes is not reported, while
		// a second "Node1 Sig" is.
		if (!DuplicateSection.Contains(nodeName + " " + token.Text))
        {
            DuplicateSection.Add(nodeName + " " + token.Text);
        }
        else
        {
            string msg = string.Format(error, token.Text);
            ErrorsList.Add(CyCreateLINFileError.WithLinePosition(token.Line, token.CharPositionInLine, msg));
        }
	}
	
    /// <summary>
    /// Carries the tree built by script(). Start and Stop come from ParserRuleReturnScope and are
    /// used to set the tree's token boundaries.
    /// </summary>
    public class script_return : ParserRuleReturnScope {
        private object tree;
        public override object Tree {
        	get { return tree; }
        	set { tree = value; }
        }
    };

    // $ANTLR start "script"
    /// <summary>
    /// Parses the file header and the sections that follow it in any order, then reports
    /// the required sections that are absent.
    /// </summary>
    /// <returns>The rule result holding the syntax tree.</returns>
    public CyLDFGrammarParser.script_return script() // throws RecognitionException [1]
    {   
        CyLDFGrammarParser.script_return retval = new CyLDFGrammarParser.script_return();
        // The first lookahead token is saved so that the finished tree, or the error node built in
        // the catch block, can span from here to the last consumed token.
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken EOF40 = null;
        CyLDFGrammarParser.lin_protocol_version_def_return lin_protocol_version_def2 = default(CyLDFGrammarParser.lin_protocol_version_def_return);

        CyLDFGrammarParser.lin_language_version_def_return lin_language_version_def3 = default(CyLDFGrammarParser.lin_language_version_def_return);

        CyLDFGrammarParser.lin_speed_def_return lin_speed_def4 = default(CyLDFGrammarParser.lin_speed_def_return);

        CyLDFGrammarParser.node_def_return node_def5 = default(CyLDFGrammarParser.node_def_return);

        CyLDFGrammarParser.node_attributes_def_return node_attributes_def6 = default(CyLDFGrammarParser.node_attributes_def_return);

        CyLDFGrammarParser.signal_def_return signal_def7 = default(CyLDFGrammarParser.signal_def_return);

        CyLDFGrammarParser.frame_def_return frame_def8 = default(CyLDFGrammarParser.frame_def_return);

        CyLDFGrammarParser.event_triggered_frame_def_return event_triggered_frame_def10 = default(CyLDFGrammarParser.event_triggered_frame_def_return);

        CyLDFGrammarParser.schedule_table_def_return schedule_table_def11 = default(CyLDFGrammarParser.schedule_table_def_return);

        CyLDFGrammarParser.lin_description_file_return lin_description_file1 = default(CyLDFGrammarParser.lin_description_file_return);

        CyLDFGrammarParser.channel_name_def_return channel_name_def9 = default(CyLDFGrammarParser.channel_name_def_return);

        CyLDFGrammarParser.node_composition_def_return node_composition_def12 = default(CyLDFGrammarParser.node_composition_def_return);

        CyLDFGrammarParser.diag_signal_def_return diag_signal_def13 = default(CyLDFGrammarParser.diag_signal_def_return);

        CyLDFGrammarParser.sporadic_frame_def_return sporadic_frame_def14 = default(CyLDFGrammarParser.sporadic_frame_def_return);

        CyLDFGrammarParser.diag_frame_def_return diag_frame_def15 = default(CyLDFGrammarParser.diag_frame_def_return);

        CyLDFGrammarParser.signal_groups_def_return signal_groups_def26 = default(CyLDFGrammarParser.signal_groups_def_return);

        CyLDFGrammarParser.signal_encoding_type_def_return signal_encoding_type_def27 = default(CyLDFGrammarParser.signal_encoding_type_def_return);

        CyLDFGrammarParser.signal_representation_def_return signal_representation_def28 = default(CyLDFGrammarParser.signal_representation_def_return);


        RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor,"token EOF");
        RewriteRuleSubtreeStream stream_signal_def = new RewriteRuleSubtreeStream(adaptor,"rule signal_def");
        RewriteRuleSubtreeStream stream_node_attributes_def = new RewriteRuleSubtreeStream(adaptor,"rule node_attributes_def");
        RewriteRuleSubtreeStream stream_event_triggered_frame_def = new RewriteRuleSubtreeStream(adaptor,"rule event_triggered_frame_def");
        RewriteRuleSubtreeStream stream_lin_speed_def = new RewriteRuleSubtreeStream(adaptor,"rule lin_speed_def");
        RewriteRuleSubtreeStream stream_signal_representation_def = new RewriteRuleSubtreeStream(adaptor,"rule signal_representation_def");
        RewriteRuleSubtreeStream stream_signal_encoding_type_def = new RewriteRuleSubtreeStream(adaptor,"rule signal_encoding_type_def");
        RewriteRuleSubtreeStream stream_lin_language_version_def = new RewriteRuleSubtreeStream(adaptor,"rule lin_language_version_def");
        RewriteRuleSubtreeStream stream_diag_frame_def = new RewriteRuleSubtreeStream(adaptor,"rule diag_frame_def");
        RewriteRuleSubtreeStream stream_lin_description_file = new RewriteRuleSubtreeStream(adaptor,"rule lin_description_file");
        RewriteRuleSubtreeStream stream_sporadic_frame_def = new RewriteRuleSubtreeStream(adaptor,"rule sporadic_frame_def");
        RewriteRuleSubtreeStream stream_signal_groups_def = new RewriteRuleSubtreeStream(adaptor,"rule signal_groups_def");
        RewriteRuleSubtreeStream stream_channel_name_def = new RewriteRuleSubtreeStream(adaptor,"rule channel_name_def");
        RewriteRuleSubtreeStream stream_node_def = new RewriteRuleSubtreeStream(adaptor,"rule node_def");
        RewriteRuleSubtreeStream stream_lin_protocol_version_def = new RewriteRuleSubtreeStream(adaptor,"rule lin_protocol_version_def");
        RewriteRuleSubtreeStream stream_schedule_table_def = new RewriteRuleSubtreeStream(adaptor,"rule schedule_table_def");
        RewriteRuleSubtreeStream stream_diag_signal_def = new RewriteRuleSubtreeStream(adaptor,"rule diag_signal_def");
        RewriteRuleSubtreeStream stream_frame_def = new RewriteRuleSubtreeStream(adaptor,"rule frame_def");
        RewriteRuleSubtreeStream stream_node_composition_def = new RewriteRuleSubtreeStream(adaptor,"rule node_composition_def");

        // Required sections; each one is removed from the list once it has been parsed.
        string absentFormat = "{0} struct is absent";
        // Keys 1 to 4 and 6 to 8 mark the required sections. A section's key is removed the first
        // time that section is parsed, and whatever remains after end of input is reported. For
        // example, a file with no schedule table keeps key 8 and gets the error
        // "schedule_table_def struct is absent".
        Dictionary<int, string> absentSections = new Dictionary<int, string>();
        absentSections.Add(1, string.Format(absentFormat, "lin_protocol_version_def"));
        absentSections.Add(2, string.Format(absentFormat, "lin_language_version_def"));
        absentSections.Add(3, string.Format(absentFormat, "lin_speed_def"));
        absentSections.Add(4, string.Format(absentFormat, "node_def"));
        absentSections.Add(6, string.Format(absentFormat, "signal_def"));
        absentSections.Add(7, string.Format(absentFormat, "frame_def"));
        absentSections.Add(8, string.Format(absentFormat, "schedule_table_def"));

		try 
    	{
        	// The follow set is pushed before each sub-rule call and popped right after it, so
        	// that error recovery inside the sub-rule knows which tokens may legally come next.
        	// The same push, call and decrement pattern is repeated for every section below.
        	PushFollow(FOLLOW_lin_description_file_in_script183);
        	lin_description_file1 = lin_description_file();
        	state.followingStackPointer--;
        	stream_lin_description_file.Add(lin_description_file1.Tree);

        	// Sections may follow in any order.
        	bool loop1 = true;
        	while (loop1)
        	{
        	    // The value 18 is the "no section" choice. A lookahead type missing from the
        	    // switch leaves 18 in place, and the default branch then ends the loop. For
        	    // example, type 34 selects case 1, and end of input selects 18.
        	    int alt1 = 18;
        	    int LA1_0 = input.LA(1);

        	    switch (LA1_0)
        	    {
        	    case 34: alt1 = 1; break;
        	    case 36: alt1 = 2; break;
        	    case 37: alt1 = 3; break;
        	    case 39: alt1 = 4; break;
        	    case 40: alt1 = 5; break;
        	    case 68: alt1 = 6; break;
        	    case 48: alt1 = 7; break;
        	    case 50: alt1 = 8; break;
        	    case 51: alt1 = 9; break;
        	    case 80: alt1 = 10; break;
        	    case 81: alt1 = 11; break;
        	    case 82: alt1 = 12; break;
        	    case 83: alt1 = 13; break;
        	    case 86: alt1 = 14; break;
        	    case 95: alt1 = 15; break;
        	    case 96: alt1 = 16; break;
        	    case 101: alt1 = 17; break;
        	    }

        		switch (alt1) 
        		{
        		case 1:
        		    PushFollow(FOLLOW_lin_protocol_version_def_in_script192);
        		    lin_protocol_version_def2 = lin_protocol_version_def();
        		    state.followingStackPointer--;
        		    stream_lin_protocol_version_def.Add(lin_protocol_version_def2.Tree);
        		    // Repeated sections are accepted. Removing a key that is already gone does
        		    // nothing, so a second protocol-version section changes nothing here.
        		    absentSections.Remove(1);
        		    break;

        		case 2:
        		    PushFollow(FOLLOW_lin_language_version_def_in_script204);
        		    lin_language_version_def3 = lin_language_version_def();
        		    state.followingStackPointer--;
        		    stream_lin_language_version_def.Add(lin_language_version_def3.Tree);
        		    absentSections.Remove(2);
        		    break;

        		case 3:
        		    PushFollow(FOLLOW_lin_speed_def_in_script216);
        		    lin_speed_def4 = lin_speed_def();
        		    state.followingStackPointer--;
        		    stream_lin_speed_def.Add(lin_speed_def4.Tree);
        		    absentSections.Remove(3);
        		    break;

        		case 4:
        		    PushFollow(FOLLOW_channel_name_def_in_script224);
        		    channel_name_def9 = channel_name_def();
        		    state.followingStackPointer--;
        		    stream_channel_name_def.Add(channel_name_def9.Tree);
        		    // Channel names, node attributes, node composition, diagnostic signals,
        		    // sporadic, event-triggered and diagnostic frames, signal groups, encoding
        		    // types and representations are optional, so their cases remove no key.
        		    break;

        		case 5:
        		    PushFollow(FOLLOW_node_def_in_script234);
        		    node_def5 = node_def();
        		    state.followingStackPointer--;
        		    stream_node_def.Add(node_def5.Tree);
        		    absentSections.Remove(4);
        		    break;

        		case 6:
        		    PushFollow(FOLLOW_node_attributes_def_in_script246);
        		    node_attributes_def6 = node_attributes_def();
        		    state.followingStackPointer--;
        		    stream_node_attributes_def.Add(node_attributes_def6.Tree);
        		    break;

        		case 7:
        		    PushFollow(FOLLOW_node_composition_def_in_script253);
        		    node_composition_def12 = node_composition_def();
        		    state.followingStackPointer--;
        		    stream_node_composition_def.Add(node_composition_def12.Tree);
        		    break;

        		case 8:
        		    PushFollow(FOLLOW_signal_def_in_script263);
        		    signal_def7 = signal_def();
        		    state.followingStackPointer--;
        		    stream_signal_def.Add(signal_def7.Tree);
        		    absentSections.Remove(6);
        		    break;

        		case 9:
        		    PushFollow(FOLLOW_diag_signal_def_in_script271);
        		    diag_signal_def13 = diag_signal_def();
        		    state.followingStackPointer--;
        		    stream_diag_signal_def.Add(diag_signal_def13.Tree);
        		    break;

        		case 10:
        		    PushFollow(FOLLOW_frame_def_in_script281);
        		    frame_def8 = frame_def();
        		    state.followingStackPointer--;
        		    stream_frame_def.Add(frame_def8.Tree);
        		    absentSections.Remove(7);
        		    break;

        		case 11:
        		    PushFollow(FOLLOW_sporadic_frame_def_in_script289);
        		    sporadic_frame_def14 = sporadic_frame_def();
        		    state.followingStackPointer--;
        		    stream_sporadic_frame_def.Add(sporadic_frame_def14.Tree);
        		    break;

        		case 12:
        		    PushFollow(FOLLOW_event_triggered_frame_def_in_script299);
        		    event_triggered_frame_def10 = event_triggered_frame_def();
        		    state.followingStackPointer--;
        		    stream_event_triggered_frame_def.Add(event_triggered_frame_def10.Tree);
        		    break;

        		case 13:
        		    PushFollow(FOLLOW_diag_frame_def_in_script305);
        		    diag_frame_def15 = diag_frame_def();
        		    state.followingStackPointer--;
        		    stream_diag_frame_def.Add(diag_frame_def15.Tree);
        		    break;

        		case 14:
        		    PushFollow(FOLLOW_schedule_table_def_in_script315);
        		    schedule_table_def11 = schedule_table_def();
        		    state.followingStackPointer--;
        		    stream_schedule_table_def.Add(schedule_table_def11.Tree);
        		    absentSections.Remove(8);
        		    break;

        		case 15:
        		    PushFollow(FOLLOW_signal_groups_def_in_script323);
        		    signal_groups_def26 = signal_groups_def();
        		    state.followingStackPointer--;
        		    stream_signal_groups_def.Add(signal_groups_def26.Tree);
        		    break;

        		case 16:
        		    PushFollow(FOLLOW_signal_encoding_type_def_in_script329);
        		    signal_encoding_type_def27 = signal_encoding_type_def();
        		    state.followingStackPointer--;
        		    stream_signal_encoding_type_def.Add(signal_encoding_type_def27.Tree);
        		    break;

        		case 17:
        		    PushFollow(FOLLOW_signal_representation_def_in_script335);
        		    signal_representation_def28 = signal_representation_def();
        		    state.followingStackPointer--;
        		    stream_signal_representation_def.Add(signal_representation_def28.Tree);
        		    break;

        		default:
        		    // The loop stops at the first token that starts no known section. That token
        		    // must then be end of input.
        		    loop1 = false;
        		    break;
        	    }
        	}

        	// If the token that stopped the loop is not end of input, Match handles it as a
        	// mismatched token through the recognition-error path.
        	EOF40=(IToken)Match(input,EOF,FOLLOW_EOF_in_script341);
        	stream_EOF.Add(EOF40);


        	// AST REWRITE
        	retval.Tree = root_0;

        	// Each stream is built from the variable holding the most recent result of that rule.
        	// If a section appears twice, only its last tree can reach ROOT. A section that never
        	// appeared leaves its variable null, which makes the stream empty.
        	RewriteRuleSubtreeStream stream_t3 = new RewriteRuleSubtreeStream(adaptor, "rule t3", lin_speed_def4!=null ? ((ParserRuleReturnScope)lin_speed_def4).Tree : null);
        	RewriteRuleSubtreeStream stream_t2 = new RewriteRuleSubtreeStream(adaptor, "rule t2", lin_language_version_def3!=null ? ((ParserRuleReturnScope)lin_language_version_def3).Tree : null);
        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
        	RewriteRuleSubtreeStream stream_t1 = new RewriteRuleSubtreeStream(adaptor, "rule t1", lin_protocol_version_def2!=null ? ((ParserRuleReturnScope)lin_protocol_version_def2).Tree : null);
        	RewriteRuleSubtreeStream stream_t10 = new RewriteRuleSubtreeStream(adaptor, "rule t10", frame_def8!=null ? ((ParserRuleReturnScope)frame_def8).Tree : null);
        	RewriteRuleSubtreeStream stream_t12 = new RewriteRuleSubtreeStream(adaptor, "rule t12", event_triggered_frame_def10!=null ? ((ParserRuleReturnScope)event_triggered_frame_def10).Tree : null);
        	RewriteRuleSubtreeStream stream_t14 = new RewriteRuleSubtreeStream(adaptor, "rule t14", schedule_table_def11!=null ? ((ParserRuleReturnScope)schedule_table_def11).Tree : null);
        	RewriteRuleSubtreeStream stream_t5 = new RewriteRuleSubtreeStream(adaptor, "rule t5", node_def5!=null ? ((ParserRuleReturnScope)node_def5).Tree : null);
        	RewriteRuleSubtreeStream stream_t6 = new RewriteRuleSubtreeStream(adaptor, "rule t6", node_attributes_def6!=null ? ((ParserRuleReturnScope)node_attributes_def6).Tree : null);
        	RewriteRuleSubtreeStream stream_t8 = new RewriteRuleSubtreeStream(adaptor, "rule t8", signal_def7!=null ? ((ParserRuleReturnScope)signal_def7).Tree : null);
        	root_0 = (object)adaptor.GetNilNode();
        	{
        	    object root_1 = (object)adaptor.GetNilNode();
        	    // ROOT becomes the parent of the nil list. The sections are then added in a fixed
        	    // order: protocol version, language version, speed, node, node attributes, signal,
        	    // frame, event-triggered frame, schedule table. The order in the file does not
        	    // matter. The header and the other optional sections are not added under ROOT.
        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ROOT, "ROOT"), root_1);

        	    // Each stream holds at most one tree, so each loop adds zero or one child. For
        	    // example, a file without node_def adds nothing in the stream_t5 loop.
        	    while ( stream_t1.HasNext() )
        	    {
        	        adaptor.AddChild(root_1, stream_t1.NextTree());
        	    }
        	    stream_t1.Reset();
        	    while ( stream_t2.HasNext() )
        	    {
        	        adaptor.AddChild(root_1, stream_t2.NextTree());
        	    }
        	    stream_t2.Reset();
        	    while ( stream_t3.HasNext() )
        	    {
        	        adaptor.AddChild(root_1, stream_t3.NextTree());
        	    }
        	    stream_t3.Reset();
        	    while ( stream_t5.HasNext() )
        	    {
        	        adaptor.AddChild(root_1, stream_t5.NextTree());
        	    }
        	    stream_t5.Reset();
        	    while ( stream_t6.HasNext() )
        	    {
        	        adaptor.AddChild(root_1, stream_t6.NextTree());
        	    }
        	    stream_t6.Reset();
        	    while ( stream_t8.HasNext() )
        	    {
        	        adaptor.AddChild(root_1, stream_t8.NextTree());
        	    }
        	    stream_t8.Reset();
        	    while ( stream_t10.HasNext() )
        	    {
        	        adaptor.AddChild(root_1, stream_t10.NextTree());
        	    }
        	    stream_t10.Reset();
        	    while ( stream_t12.HasNext() )
        	    {
        	        adaptor.AddChild(root_1, stream_t12.NextTree());
        	    }
        	    stream_t12.Reset();
        	    while ( stream_t14.HasNext() )
        	    {
        	        adaptor.AddChild(root_1, stream_t14.NextTree());
        	    }
        	    stream_t14.Reset();

        	    // root_0 is a nil node whose only child is the ROOT subtree. RulePostProcessing
        	    // then unwraps it, so the returned tree is ROOT itself.
        	    adaptor.AddChild(root_0, root_1);
        	}

        	retval.Tree = root_0;retval.Tree = root_0;

            // LT(-1) is the last token consumed, which here is the end-of-input token matched
            // above.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

            // This runs only when parsing reaches this point without a thrown
            // RecognitionException. Each remaining entry becomes an error with no line position,
            // because a missing section has no token to point at.
            foreach (KeyValuePair<int, string> pair in absentSections)
            {
                ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(pair.Value.ToString()));
            }
        }
        catch (RecognitionException re) 
    	{
            // ReportError passes the error through GetErrorMessage, so it also lands in
            // ErrorsList. Recover then skips tokens to resynchronise, and an error node covering
            // Start to the last consumed token becomes the returned tree.
            ReportError(re);
            Recover(input,re);
        retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;

    }
    // $ANTLR end "script"

    public class lin_description_file_return : ParserRuleReturnScope {
        private object tree;
        public override object Tree {
        	get { return tree; }
        	set { tree = value; }
        }
    };

    // $ANTLR start "lin_description_file"
    /// <summary>
    /// Parses the two tokens that open the file.
    /// </summary>
    /// <returns>The rule result holding the syntax tree.</returns>
    public CyLDFGrammarParser.lin_description_file_return lin_description_file() // throws RecognitionException [1]
    {   
        CyLDFGrammarParser.lin_description_file_return retval = new CyLDFGrammarParser.lin_description_file_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken string_literal29 = null;
        IToken string_literal30 = null;

        object string_literal29_tree=null;
        object string_literal30_tree=null;

		try 
    	{
        {
        	root_0 = (object)adaptor.GetNilNode();

        	// The header must be token type 32 followed by 33. Both are added directly to a nil
        	// root, with no rewrite.
        	string_literal29=(IToken)Match(input,32,FOLLOW_32_in_lin_description_file396);
        	string_literal29_tree = (object)adaptor.Create(string_literal29);
        	adaptor.AddChild(root_0, string_literal29_tree);
        	string_literal30=(IToken)Match(input,33,FOLLOW_33_in_lin_description_file398);
        	string_literal30_tree = (object)adaptor.Create(string_literal30);
        	adaptor.AddChild(root_0, string_literal30_tree);

        }

        retval.Stop = input.LT(-1);

        // With two children the nil root stays a flat list of the two token nodes. script() adds
        // that list to a stream but does not place it under ROOT.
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
    // $ANTLR end "lin_description_file"

    public class lin_protocol_version_def_return : ParserRuleReturnScope {
        private object tree;
        public override object Tree {
        	get { return tree; }
        	set { tree = value; }
        }
    };

    // $ANTLR start "lin_protocol_version_def"
    /// <summary>
    /// <para>
    /// lin_protocol_version_def : 'LIN_protocol_version' '=' s0= real_or_int_or_string ';' -> ^( 'LIN_protocol_version' $s0) ;
    /// </para>
    /// </summary>
    /// <returns>The rule result holding the syntax tree.</returns>
    public CyLDFGrammarParser.lin_protocol_version_def_return lin_protocol_version_def() // throws RecognitionException [1]
    {   
        CyLDFGrammarParser.lin_protocol_version_def_return retval = new CyLDFGrammarParser.lin_protocol_version_def_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken string_literal31 = null;
        IToken char_literal32 = null;
        IToken char_literal33 = null;
        CyLDFGrammarParser.real_or_int_or_string_return s0 = default(CyLDFGrammarParser.real_or_int_or_string_return);


        RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor,"token 33");
        RewriteRuleTokenStream stream_35 = new RewriteRuleTokenStream(adaptor,"token 35");
        RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor,"token 34");
        RewriteRuleSubtreeStream stream_real_or_int_or_string = new RewriteRuleSubtreeStream(adaptor,"rule real_or_int_or_string");
		try 
    	{
        {
        	// Token type 34 is the same lookahead that makes script() choose this rule. The order
        	// matched is type 34, type 35, a value, then type 33.
        	string_literal31=(IToken)Match(input,34,FOLLOW_34_in_lin_protocol_version_def411);
        	stream_34.Add(string_literal31);

        	char_literal32=(IToken)Match(input,35,FOLLOW_35_in_lin_protocol_version_def413);
        	stream_35.Add(char_literal32);

        	// The value sub-rule gets the same push, call and pop treatment as the sections in
        	// script(), and its tree is kept for the rewrite.
        	PushFollow(FOLLOW_char_string_in_lin_protocol_version_def419);
        	s0 = real_or_int_or_string();
        	state.followingStackPointer--;
        	stream_real_or_int_or_string.Add(s0.Tree);
        	char_literal33=(IToken)Match(input,33,FOLLOW_33_in_lin_protocol_version_def421);
        	stream_33.Add(char_literal33);



        	// AST REWRITE
        	retval.Tree = root_0;

        	// Wraps the parsed value so it can be attached once as the only child of the new root.
        	RewriteRuleSubtreeStream stream_s0 = new RewriteRuleSubtreeStream(adaptor, "rule s0", s0!=null ? ((ParserRuleReturnScope)s0).Tree : null);
        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
        	root_0 = (object)adaptor.GetNilNode();
        	// -> ^( 'LIN_protocol_version' $s0)
        	{
        	    object root_1 = (object)adaptor.GetNilNode();
        	    // The matched type-34 token node becomes the root. For example, a value of 2.1
        	    // produces a two-node tree with the keyword at the top and the value below it,
        	    // while the type-35 and type-33 tokens are dropped.
        	    root_1 = (object)adaptor.BecomeRoot(stream_34.NextNode(), root_1);

        	    adaptor.AddChild(root_1, stream_s0.NextTree());

        	    adaptor.AddChild(root_0, root_1);
        	}

        	retval.Tree = root_0;retval.Tree = root_0;
        }

        retval.Stop = input.LT(-1);

        // The nil root_0 holds a single child, so post-processing returns the keyword-rooted
        // subtree itself, with its boundaries set from Start and Stop.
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
    // $ANTLR end "lin_protocol_version_def"
}
}
