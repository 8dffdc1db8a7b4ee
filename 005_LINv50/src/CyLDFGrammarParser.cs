// $ANTLR 3.1.1 ..\\GarlaBexCustomizer\\LINFileParser\\Parser\\CyLDFGrammar.g 2009-10-26 23:16:02

// The variable 'variable' is assigned but its value is never used.
#pragma warning disable 168, 219
// Unreachable code detected.
#pragma warning disable 162


using System;
using Antlr.Runtime;using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;

namespace LIN_v5_0;
public partial class CyLDFGrammarParser : Parser {
    /// <summary>
    /// Parses a token stream of a LIN description file into a tree rooted at a ROOT node, and
    /// collects every problem it finds in ErrorsList instead of stopping at the first one. script
    /// reads the file header, then loops over top-level sections in any order, picking the sub-rule
    /// from the type of the next token, and finally requires end of input. It then builds the ROOT
    /// tree from the last occurrence of eleven kinds of section and adds an error for each required
    /// section that never appeared. Syntax errors reach ErrorsList through GetErrorMessage with a
    /// line and column, and the two ValidateDupliate overloads share DuplicateSection to flag
    /// repeated names. The integer constants are token types: named lexer tokens and literal tokens
    /// T__n, with each T__n equal to its own number.
    /// </summary>
    public const int T__50 = 50;
    public const int SIGNAL_SIZE = 5;
    public const int MINUS = 27;
    public const int T__59 = 59;
    public const int T__55 = 55;
    public const int T__56 = 56;
    public const int T__57 = 57;
    public const int T__58 = 58;
    /// <summary>
    /// Token type 28 is also the value that script's section switch maps to misc_assignment_def, so
    /// a line that starts with a plain identifier is read as a miscellaneous assignment.
    /// </summary>
    public const int ID = 28;
    public const int T__51 = 51;
    public const int T__52 = 52;
    public const int TYPE = 15;
    public const int T__53 = 53;
    public const int T__54 = 54;
    public const int T__60 = 60;
    public const int T__61 = 61;
    public const int SUBSCRIBED_BY = 8;
    public const int CONFIGURABLE_FRAMES = 13;
    public const int T__66 = 66;
    public const int T__67 = 67;
    public const int T__68 = 68;
    public const int T__69 = 69;
    public const int T__62 = 62;
    public const int T__63 = 63;
    public const int T__64 = 64;
    public const int T__65 = 65;
    public const int PUBLISHED_BY = 7;
    public const int FRAME_SIZE = 10;
    public const int SUPPLIER_ID = 18;
    public const int T__37 = 37;
    public const int T__38 = 38;
    public const int T__39 = 39;
    public const int CMT2 = 32;
    public const int T__33 = 33;
    public const int CMT1 = 31;
    public const int T__34 = 34;
    public const int T__35 = 35;
    public const int T__36 = 36;
    public const int SIGNAL_OFFSET = 12;
    public const int T__48 = 48;
    public const int T__49 = 49;
    public const int T__44 = 44;
    public const int T__45 = 45;
    public const int STRING = 23;
    public const int T__46 = 46;
    public const int T__47 = 47;
    public const int T__40 = 40;
    public const int T__41 = 41;
    public const int T__42 = 42;
    public const int T__43 = 43;
    public const int T__91 = 91;
    public const int T__100 = 100;
    public const int T__92 = 92;
    public const int T__93 = 93;
    public const int T__102 = 102;
    public const int T__94 = 94;
    public const int T__101 = 101;
    public const int ARRAY = 17;
    public const int T__90 = 90;
    public const int VALUE = 14;
    public const int VARIANT = 20;
    public const int T__99 = 99;
    public const int T__95 = 95;
    public const int T__96 = 96;
    public const int SCALAR = 16;
    public const int T__97 = 97;
    public const int T__98 = 98;
    public const int FUNCTION_ID = 19;
    public const int FRAMES = 22;
    public const int T__70 = 70;
    public const int T__71 = 71;
    public const int FLOAT = 26;
    public const int T__72 = 72;
    /// <summary>
    /// Imaginary token type with no lexer rule of its own; script creates the ROOT node with it as
    /// the parent of every section subtree it keeps.
    /// </summary>
    public const int ROOT = 4;
    public const int SCHEDULE_TABLE = 21;
    public const int INT = 24;
    public const int FRAME_ID = 9;
    public const int T__77 = 77;
    public const int T__78 = 78;
    public const int T__79 = 79;
    public const int T__73 = 73;
    public const int WS = 30;
    /// <summary>
    /// End-of-input type used by script's final Match; it is negative, so it can never clash with a
    /// real token type.
    /// </summary>
    public const int EOF = -1;
    public const int T__74 = 74;
    public const int T__75 = 75;
    public const int T__76 = 76;
    public const int T__80 = 80;
    public const int SPECIALSYMBOL = 29;
    public const int T__81 = 81;
    public const int INIT_VALUE = 6;
    public const int T__82 = 82;
    public const int T__83 = 83;
    public const int SIGNAL_NAME = 11;
    public const int T__88 = 88;
    public const int T__89 = 89;
    public const int T__107 = 107;
    public const int HEX = 25;
    public const int T__84 = 84;
    public const int T__104 = 104;
    public const int T__85 = 85;
    public const int T__103 = 103;
    public const int T__86 = 86;
    public const int T__106 = 106;
    public const int T__87 = 87;
    public const int T__105 = 105;



        /// <summary>
        /// Uses a fresh RecognizerSharedState, so this parser shares no error or follow-stack state
        /// with any other recognizer.
        /// </summary>
        public CyLDFGrammarParser(ITokenStream input)
    		: this(input, new RecognizerSharedState()) {
        }

        /// <summary>
        /// Lets a caller pass in a RecognizerSharedState, for example to share one state object
        /// with another recognizer; the base Parser constructor stores both the stream and the
        /// state.
        /// </summary>
        public CyLDFGrammarParser(ITokenStream input, RecognizerSharedState state)
    		: base(input, state) {
            // Called once for each construction, before any rule method can run, so any prediction
            // objects it sets up are ready when the first rule starts.
            InitializeCyclicDFAs();
            
        }
        
    /// <summary>
    /// Creates, links and post-processes every tree node in script; a CommonTreeAdaptor is used
    /// unless the TreeAdaptor property replaces it.
    /// </summary>
    protected ITreeAdaptor adaptor = new CommonTreeAdaptor();

    public ITreeAdaptor TreeAdaptor
    {
        get { return this.adaptor; }
        // A new adaptor must be set before script is called: script builds all of its rewrite
        // streams and nodes from the value of this field at that moment.
        set {
    	this.adaptor = value;
    	}
    }

    /// <summary>
    /// The ANTLR runtime reads these names when it formats messages, so the text that
    /// GetErrorMessage stores depends on them.
    /// </summary>
    override public string[] TokenNames {
    	get { return CyLDFGrammarParser.tokenNames; }
    }

    /// <summary>
    /// Returned to the runtime as the grammar's source path; no parsing step depends on it.
    /// </summary>
    override public string GrammarFileName {
    	get { return "..\\GarlaBexCustomizer\\LINFileParser\\Parser\\CyLDFGrammar.g"; }
    }


    	/// <summary>
    	/// Collects the diagnostics of one parse: syntax errors with a position, duplicate names
    	/// with a position, and absent required sections without one. Entries are only ever added
    	/// here, so callers read it after script returns.
    	/// </summary>
    	public System.Collections.Generic.List<LIN_v5_0.GarlaBexFileError> ErrorsList = new System.Collections.Generic.List<LIN_v5_0.GarlaBexFileError>();
    private const string errorFormat = "line {0} : {1} {2}";
    /// <summary>
    /// Takes one argument, the duplicated name. Both ValidateDupliate overloads use it, and for the
    /// composite key they fill in only the token text.
    /// </summary>
    private const string error = "Instance of \"{0}\" already present in file. Duplicates for such type of declaration are not allowed.";
        
        /// <summary>
        /// Collection to store duplication section
        /// e.g node composition or schedule table
        /// </summary>
        readonly System.Collections.ObjectModel.Collection<string> DuplicateSection = new System.Collections.ObjectModel.Collection<string>();
        
        /// <summary>
        /// Stores the absent section e.g lin_protocol
        /// </summary>
        readonly System.Collections.ObjectModel.Collection<string> AbsentSection = new System.Collections.ObjectModel.Collection<string>();
        
        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <param name="e">The exception.</param>
        /// <param name="tokenNames">The token names.</param>
        /// <returns></returns>
        public override string GetErrorMessage(RecognitionException e, string[] tokenNames)
        {
            // The base recognizer builds the readable text. The override keeps that text unchanged
            // and also records it with the exception's line and column, so reporting and recording
            // stay in step.
            string message = base.GetErrorMessage(e, tokenNames);
            // A RecognitionException carries the position of the token where matching failed; that
            // position goes into the stored error and not into the message string.
            this.ErrorsList.Add(LIN_v5_0.CyCreateLINFileError.WithLinePosition(e.Line,
                                                                               e.CharPositionInLine,
                                                                               message));
            // The message is returned unchanged, so the runtime's normal display of the error
            // still happens as well.
            return message;
        }
        
        /// <summary>
        /// Validates the node composition.and schedule_table for valid(not duplicate) name
        /// </summary>
        /// <param name="token">The token of the name.</param>
        private void ValidateDupliate(IToken token)
        {
            // DuplicateSection is a Collection, so Contains is a linear scan by ordinal string
            // equality. Names are therefore case-sensitive: "Table1" and "table1" do not count as
            // duplicates.
            if (!this.DuplicateSection.Contains(token.Text))
            {
                // The first occurrence of a name is only remembered and produces no error, so the
                // error lands on the second and on each later copy.
                this.DuplicateSection.Add(token.Text);
            }
            else
            {
                // Each repeat adds its own error at its own position. For example, three nodes
                // named "A" give two errors, one at each later "A".
                string errorMsg = string.Format(error, token.Text);
                this.ErrorsList.Add(LIN_v5_0.CyCreateLINFileError.WithLinePosition(token.Line, 
                                                                                   token.CharPositionInLine, 
                                                                                   errorMsg));
            }
        }

        /// <summary>
        ///  First arg (nodename) should be the token.text of declaration like
        ///  signal etc, depend on where func. is being called.
        ///  Second arg is the token of emun_name.
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="token"></param>
        private void ValidateDupliate(string nodeName, IToken token)
        {
            // The key joins the owning declaration's name and the token text with one space. For
            // example, nodeName "sig1" with token "E" stores "sig1 E", so "E" may reappear under
            // "sig2" without an error. Both overloads write into the same collection, so a bare
            // key from the other overload can equal a composite one.
            if (!this.DuplicateSection.Contains(nodeName + " " + token.Text))
            {
                this.DuplicateSection.Add(nodeName + " " + token.Text);
            }
            else
            {
                // Only the token text goes into the message, so the reported duplicate does not
                // name the declaration it belongs to.
                string errorMsg = string.Format(error, token.Text);
                this.ErrorsList.Add(LIN_v5_0.CyCreateLINFileError.WithLinePosition(token.Line,
                                                                                   token.CharPositionInLine,
                                                                                   errorMsg));
            }

        }


    
    // $ANTLR start "script"
    public CyLDFGrammarParser.script_return script() // throws RecognitionException [1]
    {   
        // script is the entry rule: it consumes the whole token stream and returns the tree and
        // the first and last tokens in retval.
        CyLDFGrammarParser.script_return retval = new CyLDFGrammarParser.script_return();
        // LT(1) looks at the first token without consuming it, so Start marks where the file
        // begins even if the header rule fails.
        retval.Start = input.LT(1);

        // Stays null until the rewrite phase. If an exception is thrown before then, the catch
        // block builds an error node instead.
        object root_0 = null;

        IToken EOF72 = null;
        CyLDFGrammarParser.lin_protocol_version_def_return lin_protocol_version_def2 = default(CyLDFGrammarParser.lin_protocol_version_def_return);

        CyLDFGrammarParser.lin_language_version_def_return lin_language_version_def3 = default(CyLDFGrammarParser.lin_language_version_def_return);

        CyLDFGrammarParser.ldf_file_revision_def_return ldf_file_revision_def4 = default(CyLDFGrammarParser.ldf_file_revision_def_return);

        CyLDFGrammarParser.lin_speed_def_return lin_speed_def5 = default(CyLDFGrammarParser.lin_speed_def_return);

        CyLDFGrammarParser.node_def_return node_def7 = default(CyLDFGrammarParser.node_def_return);

        CyLDFGrammarParser.node_attributes_def_return node_attributes_def8 = default(CyLDFGrammarParser.node_attributes_def_return);

        CyLDFGrammarParser.signal_def_return signal_def11 = default(CyLDFGrammarParser.signal_def_return);

        CyLDFGrammarParser.frame_def_return frame_def13 = default(CyLDFGrammarParser.frame_def_return);

        CyLDFGrammarParser.event_triggered_frame_def_return event_triggered_frame_def15 = default(CyLDFGrammarParser.event_triggered_frame_def_return);

        CyLDFGrammarParser.schedule_table_def_return schedule_table_def17 = default(CyLDFGrammarParser.schedule_table_def_return);

        CyLDFGrammarParser.lin_sig_byte_order_big_endian_return lin_sig_byte_order_big_endian22 = default(CyLDFGrammarParser.lin_sig_byte_order_big_endian_return);

        CyLDFGrammarParser.lin_description_file_return lin_description_file1 = default(CyLDFGrammarParser.lin_description_file_return);

        CyLDFGrammarParser.channel_name_def_return channel_name_def6 = default(CyLDFGrammarParser.channel_name_def_return);

        CyLDFGrammarParser.node_composition_def_return node_composition_def10 = default(CyLDFGrammarParser.node_composition_def_return);

        CyLDFGrammarParser.diag_signal_def_return diag_signal_def12 = default(CyLDFGrammarParser.diag_signal_def_return);

        CyLDFGrammarParser.sporadic_frame_def_return sporadic_frame_def14 = default(CyLDFGrammarParser.sporadic_frame_def_return);

        CyLDFGrammarParser.diag_frame_def_return diag_frame_def16 = default(CyLDFGrammarParser.diag_frame_def_return);

        CyLDFGrammarParser.signal_groups_def_return signal_groups_def18 = default(CyLDFGrammarParser.signal_groups_def_return);

        CyLDFGrammarParser.signal_encoding_type_def_return signal_encoding_type_def19 = default(CyLDFGrammarParser.signal_encoding_type_def_return);

        CyLDFGrammarParser.signal_representation_def_return signal_representation_def20 = default(CyLDFGrammarParser.signal_representation_def_return);

        CyLDFGrammarParser.misc_assignment_def_return misc_assignment_def21 = default(CyLDFGrammarParser.misc_assignment_def_return);


        object EOF72_tree=null;
        // Each stream collects the trees produced by one sub-rule, in the order the sections
        // appear in the file. The rewrite below is built from the separately labelled t streams.
        RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor,"token EOF");
        RewriteRuleSubtreeStream stream_channel_name_def = new RewriteRuleSubtreeStream(adaptor,"rule channel_name_def");
        RewriteRuleSubtreeStream stream_event_triggered_frame_def = new RewriteRuleSubtreeStream(adaptor,"rule event_triggered_frame_def");
        RewriteRuleSubtreeStream stream_signal_encoding_type_def = new RewriteRuleSubtreeStream(adaptor,"rule signal_encoding_type_def");
        RewriteRuleSubtreeStream stream_sporadic_frame_def = new RewriteRuleSubtreeStream(adaptor,"rule sporadic_frame_def");
        RewriteRuleSubtreeStream stream_lin_sig_byte_order_big_endian = new RewriteRuleSubtreeStream(adaptor,"rule lin_sig_byte_order_big_endian");
        RewriteRuleSubtreeStream stream_ldf_file_revision_def = new RewriteRuleSubtreeStream(adaptor,"rule ldf_file_revision_def");
        RewriteRuleSubtreeStream stream_diag_signal_def = new RewriteRuleSubtreeStream(adaptor,"rule diag_signal_def");
        RewriteRuleSubtreeStream stream_node_attributes_def = new RewriteRuleSubtreeStream(adaptor,"rule node_attributes_def");
        RewriteRuleSubtreeStream stream_diag_frame_def = new RewriteRuleSubtreeStream(adaptor,"rule diag_frame_def");
        RewriteRuleSubtreeStream stream_signal_representation_def = new RewriteRuleSubtreeStream(adaptor,"rule signal_representation_def");
        RewriteRuleSubtreeStream stream_lin_protocol_version_def = new RewriteRuleSubtreeStream(adaptor,"rule lin_protocol_version_def");
        RewriteRuleSubtreeStream stream_lin_language_version_def = new RewriteRuleSubtreeStream(adaptor,"rule lin_language_version_def");
        RewriteRuleSubtreeStream stream_schedule_table_def = new RewriteRuleSubtreeStream(adaptor,"rule schedule_table_def");
        RewriteRuleSubtreeStream stream_frame_def = new RewriteRuleSubtreeStream(adaptor,"rule frame_def");
        RewriteRuleSubtreeStream stream_node_composition_def = new RewriteRuleSubtreeStream(adaptor,"rule node_composition_def");
        RewriteRuleSubtreeStream stream_signal_def = new RewriteRuleSubtreeStream(adaptor,"rule signal_def");
        RewriteRuleSubtreeStream stream_misc_assignment_def = new RewriteRuleSubtreeStream(adaptor,"rule misc_assignment_def");
        RewriteRuleSubtreeStream stream_lin_description_file = new RewriteRuleSubtreeStream(adaptor,"rule lin_description_file");
        RewriteRuleSubtreeStream stream_lin_speed_def = new RewriteRuleSubtreeStream(adaptor,"rule lin_speed_def");
        RewriteRuleSubtreeStream stream_node_def = new RewriteRuleSubtreeStream(adaptor,"rule node_def");
        RewriteRuleSubtreeStream stream_signal_groups_def = new RewriteRuleSubtreeStream(adaptor,"rule signal_groups_def");
        // Format for the absence message. For example, "node_def" becomes "node_def struct is
        // absent".
        string AbsentErr="{0} struct is absent";
        // Holds one pending error for each required section. The loop removes a key as soon as
        // that section is parsed, so only sections never seen are left when the loop ends.
        System.Collections.Generic.Dictionary<int, string> absentSectionErrors = new System.Collections.Generic.Dictionary<int, string>();
          // The keys are labels shared with the Remove calls below and are not the alternative
          // numbers. For example, node_def is alternative 6 but key 4, and key 5 is not used.
          absentSectionErrors.Add(1,string.Format(AbsentErr,"lin_protocol_version_def"));
          absentSectionErrors.Add(2,string.Format(AbsentErr,"lin_language_version_def"));
          absentSectionErrors.Add(3,string.Format(AbsentErr,"lin_speed_def"));
          absentSectionErrors.Add(4,string.Format(AbsentErr,"node_def"));
          // Required sections are the protocol version, language version, speed, nodes, signals,
          // frames and schedule tables. Sections such as the file revision or channel name have no
          // entry here and may be left out without an error.
          absentSectionErrors.Add(6,string.Format(AbsentErr,"signal_def"));
          absentSectionErrors.Add(7,string.Format(AbsentErr,"frame_def"));
          absentSectionErrors.Add(8,string.Format(AbsentErr,"schedule_table_def"));

        try 
    	{
            // PushFollow records which tokens may follow this sub-rule, so error recovery inside
            // it knows where to resynchronise. The decrement of state._fsp right after the call
            // pops that entry, and the two must stay paired or the follow stack grows with each
            // section.
            this.PushFollow(FOLLOW_lin_description_file_in_script183);
            lin_description_file1 = lin_description_file();
            	state._fsp--;

            // The header must come first and exactly once. If the first token cannot start it, the
            // sub-rule reports the error and the section loop still runs on whatever follows.
            stream_lin_description_file.Add(lin_description_file1.Tree);


            // The remaining sections may follow in any order and may repeat.
            bool loop1Done = false;
            // Each pass parses one section. Sections may come in any order and any number of
            // times; a pass that finds no known starting token ends the loop.
            while (!loop1Done)
            {
                // 21 is one past the last alternative, so any lookahead not listed in the switch,
                // including end of input, falls through to the default case and ends the loop.
                int alt1 = 21;
                // LA(1) gives the type of the next token without consuming it. The decision rests
                // on that single token, so each section kind must start with its own token type.
                switch (input.LA(1))
                {
                    case 35 :
                        alt1 = 1;
                        break;
                    case 37 :
                        alt1 = 2;
                        break;
                    case 38 :
                        alt1 = 3;
                        break;
                    case 39 :
                        alt1 = 4;
                        break;
                    case 41 :
                        alt1 = 5;
                        break;
                    case 43 :
                        alt1 = 6;
                        break;
                    case 73 :
                        alt1 = 7;
                        break;
                    case 53 :
                        alt1 = 8;
                        break;
                    case 55 :
                        alt1 = 9;
                        break;
                    case 56 :
                        alt1 = 10;
                        break;
                    case 86 :
                        alt1 = 11;
                        break;
                    case 87 :
                        alt1 = 12;
                        break;
                    case 88 :
                        alt1 = 13;
                        break;
                    case 89 :
                        alt1 = 14;
                        break;
                    case 92 :
                        alt1 = 15;
                        break;
                    case 101 :
                        alt1 = 16;
                        break;
                    case 102 :
                        alt1 = 17;
                        break;
                    case 107 :
                        alt1 = 18;
                        break;
                    case 42 :
                        alt1 = 19;
                        break;
                    // Token type 28 is ID, the only alternative chosen by a named token rather
                    // than a literal T__n. It starts a miscellaneous assignment.
                    case 28 :
                        alt1 = 20;
                        break;
                }

                switch (alt1) 
                {
                    case 1 :
                        {
                        	this.PushFollow(FOLLOW_lin_protocol_version_def_in_script192);
                        	lin_protocol_version_def2 = lin_protocol_version_def();
                        	state._fsp--;

                        	stream_lin_protocol_version_def.Add(lin_protocol_version_def2.Tree);

                        	// Validate this newly added.
                        	 absentSectionErrors.Remove(1); 
                        }
                        // Removing a key that is already gone does nothing in a Dictionary, so
                        // repeated protocol-version sections are harmless here; only the last one
                        // reaches the tree.
                        break;
                    case 2 :
                        {
                        	this.PushFollow(FOLLOW_lin_language_version_def_in_script204);
                        	lin_language_version_def3 = lin_language_version_def();
                        	state._fsp--;

                        	stream_lin_language_version_def.Add(lin_language_version_def3.Tree);

                        	// Validate this newly added.
                        	 absentSectionErrors.Remove(2); 
                        }
                        break;
                    case 3 :
                        {
                        	this.PushFollow(FOLLOW_ldf_file_revision_def_in_script216);
                        	ldf_file_revision_def4 = ldf_file_revision_def();
                        	state._fsp--;

                        	// No Remove call follows, because the file revision is optional and
                        	// has no absence entry.
                        	stream_ldf_file_revision_def.Add(ldf_file_revision_def4.Tree);
                        }
                        break;
                    case 4 :
                        {
                        	this.PushFollow(FOLLOW_lin_speed_def_in_script226);
                        	lin_speed_def5 = lin_speed_def();
                        	state._fsp--;

                        	stream_lin_speed_def.Add(lin_speed_def5.Tree);

                        	// Validate this newly added.
                        	 absentSectionErrors.Remove(3); 
                        }
                        break;
                    case 5 :
                        {
                        	this.PushFollow(FOLLOW_channel_name_def_in_script234);
                        	channel_name_def6 = channel_name_def();
                        	state._fsp--;

                        	stream_channel_name_def.Add(channel_name_def6.Tree);
                        }
                        break;
                    case 6 :
                        {
                        	this.PushFollow(FOLLOW_node_def_in_script244);
                        	node_def7 = node_def();
                        	state._fsp--;

                        	stream_node_def.Add(node_def7.Tree);

                        	// Validate this newly added.
                        	 absentSectionErrors.Remove(4); 
                        }
                        break;
                    case 7 :
                        {
                        	this.PushFollow(FOLLOW_node_attributes_def_in_script256);
                        	node_attributes_def8 = node_attributes_def();
                        	state._fsp--;

                        	stream_node_attributes_def.Add(node_attributes_def8.Tree);
                        }
                        break;
                    case 8 :
                        {
                        	this.PushFollow(FOLLOW_node_composition_def_in_script263);
                        	node_composition_def10 = node_composition_def();
                        	state._fsp--;

                        	stream_node_composition_def.Add(node_composition_def10.Tree);
                        }
                        break;
                    case 9 :
                        {
                        	this.PushFollow(FOLLOW_signal_def_in_script273);
                        	signal_def11 = signal_def();
                        	state._fsp--;

                        	stream_signal_def.Add(signal_def11.Tree);

                        	// Validate this newly added.
                        	 absentSectionErrors.Remove(6); 
                        }
                        break;
                    case 10 :
                        {
                        	this.PushFollow(FOLLOW_diag_signal_def_in_script281);
                        	diag_signal_def12 = diag_signal_def();
                        	state._fsp--;

                        	stream_diag_signal_def.Add(diag_signal_def12.Tree);
                        }
                        break;
                    case 11 :
                        {
                        	this.PushFollow(FOLLOW_frame_def_in_script291);
                        	frame_def13 = frame_def();
                        	state._fsp--;

                        	stream_frame_def.Add(frame_def13.Tree);

                        	// Validate this newly added.
                        	 absentSectionErrors.Remove(7); 
                        }
                        break;
                    case 12 :
                        {
                        	this.PushFollow(FOLLOW_sporadic_frame_def_in_script299);
                        	sporadic_frame_def14 = sporadic_frame_def();
                        	state._fsp--;

                        	stream_sporadic_frame_def.Add(sporadic_frame_def14.Tree);
                        }
                        break;
                    case 13 :
                        {
                        	this.PushFollow(FOLLOW_event_triggered_frame_def_in_script309);
                        	event_triggered_frame_def15 = event_triggered_frame_def();
                        	state._fsp--;

                        	stream_event_triggered_frame_def.Add(event_triggered_frame_def15.Tree);
                        }
                        break;
                    case 14 :
                        {
                        	this.PushFollow(FOLLOW_diag_frame_def_in_script315);
                        	diag_frame_def16 = diag_frame_def();
                        	state._fsp--;

                        	stream_diag_frame_def.Add(diag_frame_def16.Tree);
                        }
                        break;
                    case 15 :
                        {
                        	this.PushFollow(FOLLOW_schedule_table_def_in_script325);
                        	schedule_table_def17 = schedule_table_def();
                        	state._fsp--;

                        	stream_schedule_table_def.Add(schedule_table_def17.Tree);

                        	// Validate this newly added.
                        	 absentSectionErrors.Remove(8); 
                        }
                        break;
                    case 16 :
                        {
                        	this.PushFollow(FOLLOW_signal_groups_def_in_script333);
                        	signal_groups_def18 = signal_groups_def();
                        	state._fsp--;

                        	stream_signal_groups_def.Add(signal_groups_def18.Tree);
                        }
                        break;
                    case 17 :
                        {
                        	this.PushFollow(FOLLOW_signal_encoding_type_def_in_script339);
                        	signal_encoding_type_def19 = signal_encoding_type_def();
                        	state._fsp--;

                        	stream_signal_encoding_type_def.Add(signal_encoding_type_def19.Tree);
                        }
                        break;
                    case 18 :
                        {
                        	this.PushFollow(FOLLOW_signal_representation_def_in_script345);
                        	signal_representation_def20 = signal_representation_def();
                        	state._fsp--;

                        	stream_signal_representation_def.Add(signal_representation_def20.Tree);
                        }
                        break;
                    case 19 :
                        {
                        	this.PushFollow(FOLLOW_lin_sig_byte_order_big_endian_in_script355);
                        	lin_sig_byte_order_big_endian22 = lin_sig_byte_order_big_endian();
                        	state._fsp--;

                        	stream_lin_sig_byte_order_big_endian.Add(lin_sig_byte_order_big_endian22.Tree);
                        }
                        break;
                    case 20 :
                        {
                        	this.PushFollow(FOLLOW_misc_assignment_def_in_script361);
                        	misc_assignment_def21 = misc_assignment_def();
                        	state._fsp--;

                        	stream_misc_assignment_def.Add(misc_assignment_def21.Tree);
                        }
                        break;
                    // Any token type not listed above arrives here, including EOF and tokens that
                    // cannot start a section, and the loop stops without consuming it.
                    default :
                        loop1Done = true;
                        break;
                }
            }

            	// After the loop, end of input is required. If a stray token stopped the loop
            	// instead, Match goes through the runtime's mismatch handling, which may raise the
            	// RecognitionException caught below.
            	EOF72=(IToken)Match(input,EOF,FOLLOW_EOF_in_script367);  
            	stream_EOF.Add(EOF72);

            // AST REWRITE
            // rule labels:       t1, t2, t3, t4, t5, t6, t8, t10, t12, t14, t15, retval
            retval.Tree = root_0;
            // Each labelled stream wraps the tree of the most recent occurrence of one section
            // kind, because the variable is overwritten on every pass of the loop. A variable
            // still at its default yields a stream with no elements, so that section adds no
            // child. For example, two signal sections give only the second one's tree under ROOT.
            RewriteRuleSubtreeStream stream_t4 = new RewriteRuleSubtreeStream(this.adaptor, "rule t4", lin_speed_def5!=null ? lin_speed_def5.Tree : null);
            RewriteRuleSubtreeStream stream_t5 = new RewriteRuleSubtreeStream(this.adaptor, "rule t5", node_def7!=null ? node_def7.Tree : null);
            RewriteRuleSubtreeStream stream_t6 = new RewriteRuleSubtreeStream(this.adaptor, "rule t6", node_attributes_def8!=null ? node_attributes_def8.Tree : null);
            RewriteRuleSubtreeStream stream_t10 = new RewriteRuleSubtreeStream(this.adaptor, "rule t10", frame_def13!=null ? frame_def13.Tree : null);
            RewriteRuleSubtreeStream stream_t12 = new RewriteRuleSubtreeStream(this.adaptor, "rule t12", event_triggered_frame_def15!=null ? event_triggered_frame_def15.Tree : null);
            RewriteRuleSubtreeStream stream_t8 = new RewriteRuleSubtreeStream(this.adaptor, "rule t8", signal_def11!=null ? signal_def11.Tree : null);
            RewriteRuleSubtreeStream stream_t14 = new RewriteRuleSubtreeStream(this.adaptor, "rule t14", schedule_table_def17!=null ? schedule_table_def17.Tree : null);
            RewriteRuleSubtreeStream stream_t15 = new RewriteRuleSubtreeStream(this.adaptor, "rule t15", lin_sig_byte_order_big_endian22!=null ? lin_sig_byte_order_big_endian22.Tree : null);
            // t1 to t15 skip t7, t9, t11 and t13, so channel name, node composition, diagnostic
            // signals, sporadic frames, diagnostic frames, signal groups, encoding types,
            // representations and miscellaneous assignments parse without adding a child to ROOT.
            RewriteRuleSubtreeStream stream_t1 = new RewriteRuleSubtreeStream(this.adaptor, "rule t1", lin_protocol_version_def2!=null ? lin_protocol_version_def2.Tree : null);
            RewriteRuleSubtreeStream stream_t2 = new RewriteRuleSubtreeStream(this.adaptor, "rule t2", lin_language_version_def3!=null ? lin_language_version_def3.Tree : null);
            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);
            RewriteRuleSubtreeStream stream_t3 = new RewriteRuleSubtreeStream(this.adaptor, "rule t3", ldf_file_revision_def4!=null ? ldf_file_revision_def4.Tree : null);
            // A nil node is a list holder with no token. RulePostProcessing later collapses it, so
            // the single ROOT subtree becomes the result.
            root_0 = (object)adaptor.Nil();
            // -> ^( ROOT ( $t1 )* ( $t2 )* ( $t3 )* ( $t4 )* ( $t5 )* ( $t6 )* ( $t8 )* ( $t10 )* ( $t12 )* ( $t14 )* ( $t15 )* )
            {
                {
                // Makes the ROOT node the parent of an empty list, giving a subtree that the loops
                // below fill in a fixed order.
                object root_1 = (object)adaptor.Nil();

                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ROOT, "ROOT"), root_1);

                // Children are added in label order (protocol, language, revision, speed, nodes,
                // node attributes, signals, frames, event-triggered frames, schedule tables, byte
                // order), whatever their order in the file. For example, a file with frames before
                // signals still yields the signal child first.
                while ( stream_t1.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t1.NextTree());

                }
                // Reset rewinds the stream so it could be read again. Each loop empties its own
                // stream once, so no section is added twice.
                stream_t1.Reset();
                while ( stream_t2.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t2.NextTree());

                }
                stream_t2.Reset();
                while ( stream_t3.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t3.NextTree());

                }
                stream_t3.Reset();
                while ( stream_t4.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t4.NextTree());

                }
                stream_t4.Reset();
                while ( stream_t5.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t5.NextTree());

                }
                stream_t5.Reset();
                while ( stream_t6.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t6.NextTree());

                }
                stream_t6.Reset();
                while ( stream_t8.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t8.NextTree());

                }
                stream_t8.Reset();
                while ( stream_t10.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t10.NextTree());

                }
                stream_t10.Reset();
                while ( stream_t12.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t12.NextTree());

                }
                stream_t12.Reset();
                while ( stream_t14.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t14.NextTree());

                }
                stream_t14.Reset();
                while ( stream_t15.HasNext )
                {
                    adaptor.AddChild(root_1, stream_t15.NextTree());

                }
                stream_t15.Reset();

                // ROOT is attached under the nil holder even when it has no children, so a file
                // with only a header still returns a ROOT node.
                adaptor.AddChild(root_0, root_1);
                }

            }

            retval.Tree = root_0;retval.Tree = root_0;
            	// After Match consumes EOF, LT(-1) is the last consumed token, so the tree spans
            	// the whole input.
            	retval.Stop = input.LT(-1);

            // Turns the nil holder with its one child into that child, so retval.Tree is the ROOT
            // node itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Stores the token range on the tree so later code can map the root back to the input
            // span between Start and Stop.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        		//Validate for Absence of sections
                        foreach(System.Collections.Generic.KeyValuePair<int,string> pair in absentSectionErrors)
                        {
                                // These errors have no line because they describe something
                                // absent. For example, a file without any schedule table section
                                // adds exactly "schedule_table_def struct is absent". Because this
                                // runs inside the try block, a parse that ends in a caught
                                // RecognitionException records no absence errors.
                                ErrorsList.Add(LIN_v5_0.CyCreateLINFileError.WithOutLinePosition(pair.Value.ToString()));
                        }
        }
        	
            catch (RecognitionException re) 
    	{
    		// ReportError goes through the overridden GetErrorMessage, so the syntax error is
    		// added to ErrorsList with its position.
    		ReportError(re);
    		// Recover skips input tokens until it reaches one in the current follow set, so the
    		// parser ends at a consistent position.
    		Recover(input,re);
    	// Instead of a ROOT tree the caller gets an error node covering the tokens from Start to
    	// the last consumed one, so code that reads the tree must expect that node type.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        // The return value is never null. It holds either the rewritten ROOT tree or an error
        // node, and ErrorsList tells whether the parse was clean.
        return retval;
    }
    // $ANTLR end "script"

    #region DFA
    protected CyLDFGrammarParser.DFA15 dfa15;


    /// <summary>
    /// The DFA15 strings are encoded tables that describe a prediction automaton. They must be kept
    /// exactly as they are, and the tables must keep the same state count, since the decoding
    /// depends on each position.
    /// </summary>
    const string DFA15_eotS =
        "\x12\uffff";
    const string DFA15_eofS =
        "\x12\uffff";
    /// <summary>
    /// The minimum and maximum strings pair up by position, giving the range of token types each
    /// state of the automaton accepts.
    /// </summary>
    const string DFA15_minS =
        "\u0001\u0034\u000c\u0000\u0001\u002c\u0001\u001c\u0001\u0022\u0002\u0000";
    const string DFA15_maxS =
        "\u0001\u0055\u000c\u0000\u0001\u002c\u0001\u0034\u0001\u0024\u0002\u0000";
    /// <summary>
    /// The accept table gives, for each state, the alternative predicted when the automaton stops
    /// there; a change to the alternatives of the matching decision needs new tables.
    /// </summary>
    const string DFA15_acceptS =
        "\u0001\uffff\u0001\u000e\u0001\u0001\u0001\u0002\u0001\u0003\u0001\u0004\u0001\u0005\u0001\u0006\u0001\u0007\u0001\u0008\u0001\u0009\u0001\u000a\u0001\u000d\u0003\uffff\u0001\u000b\u0001\u000c";
    const string DFA15_specialS =
        "\x12\uffff";

    #endregion

}
