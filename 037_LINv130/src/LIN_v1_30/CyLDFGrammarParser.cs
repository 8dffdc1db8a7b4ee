/*
 * Holds the fixed data behind an ANTLR 3 parser for the LDF grammar: the token type numbers it
 * shares with its lexer, the display names of those types, the packed tables for prediction
 * decision 13, and one follow set for each place where a rule or token is matched. Rule methods
 * compare each token's type with these numbers. Before each sub-rule call, ANTLR pushes the follow
 * set for that place, so a mismatch can be reported and recovery can skip to a token that may
 * legally come next. The tables are static readonly and shared by every instance, while dfa13
 * belongs to each instance.
 */
namespace LIN_v1_30 {
    using System.Windows.Forms;
    using Antlr.Runtime;
    using Antlr.Runtime.Tree;
    using Galdenia.Components.LINEditor.Database.LDF;
    using Galdenia.Components.LINEditor;
    using Galdenia.LBSystemParser;
    using Galdenia.Components.AbstractEditor;
    using Galdenia.Applications;
    using Galdenia.Components.LINEditor.Parser;
    using Galdenia.Components.LINEditor.Database;
    using Galdenia.Facilities;
    using Galdenia.UI;
    using Galdenia.Components.LINEditor.Database.PreProcessor;
    using Galdenia.Components.LINEditor.Database.JumpToDefinition;
    using Galdenia.Components.LINEditor.LINGenerator;
    
    
    public partial class CyLDFGrammarParser : Parser {
        
        /// <summary>
        /// Token type numbers, one per constant. The number is what a token's Type carries and what
        /// rule methods compare against. Changing any value breaks matching unless the lexer
        /// feeding this parser, and anything that reads its tokens, uses the same numbering. Names
        /// such as FUNCTION_ID, SUPPLIER_ID and VARIANT share wording with rules in the follow set
        /// names below, but only their numbers are defined here.
        /// </summary>
        public const int FUNCTION_ID = 19;
        
        public const int SUBSCRIBED_BY = 8;
        
        public const int FRAME_ID = 9;
        
        /// <summary>
        /// Equals the end-of-input type that ANTLR token streams report, so the script rule can
        /// require end of input after its last section, as FOLLOW_EOF_in_script341 records. With
        /// any other value, the end of a file would not match.
        /// </summary>
        public const int EOF = -1;
        
        public const int TYPE = 15;
        
        /// <summary>
        /// The T__ constants are the grammar's literal tokens, each named after its own type
        /// number. Together they cover every number from 32 to 101 with no gap. The literal text a
        /// type stands for is found by indexing tokenNames with the number, not from the constant's
        /// name.
        /// </summary>
        public const int T__93 = 93;
        
        public const int T__94 = 94;
        
        public const int T__91 = 91;
        
        public const int T__92 = 92;
        
        public const int T__90 = 90;
        
        /// <summary>
        /// SCALAR and ARRAY fall in the block of types from 4 to 22, together with ROOT and the
        /// other names that echo rule names. None of the follow sets below names any type in that
        /// block.
        /// </summary>
        public const int SCALAR = 16;
        
        public const int T__99 = 99;
        
        public const int T__98 = 98;
        
        public const int ARRAY = 17;
        
        public const int T__97 = 97;
        
        public const int T__96 = 96;
        
        public const int T__95 = 95;
        
        public const int SIGNAL_SIZE = 5;
        
        public const int SCHEDULE_TABLE = 21;
        
        public const int T__80 = 80;
        
        public const int T__81 = 81;
        
        public const int T__82 = 82;
        
        public const int T__83 = 83;
        
        public const int SUPPLIER_ID = 18;
        
        /// <summary>
        /// INT is named directly in the follow sets of diag_signal_def and diag_frame_def. Numbers
        /// in other places go through the integer rule instead, which matches one token out of a
        /// set of types.
        /// </summary>
        public const int INT = 23;
        
        public const int VARIANT = 20;
        
        public const int SPECIALSYMBOL = 28;
        
        public const int VALUE = 14;
        
        public const int T__85 = 85;
        
        public const int T__84 = 84;
        
        public const int T__87 = 87;
        
        public const int T__86 = 86;
        
        public const int T__89 = 89;
        
        public const int T__88 = 88;
        
        /// <summary>
        /// WS, CMT1 and CMT2 appear in no follow set below, so no grammar position recorded here
        /// expects one of them next.
        /// </summary>
        public const int WS = 29;
        
        public const int T__71 = 71;
        
        public const int PUBLISHED_BY = 7;
        
        public const int T__72 = 72;
        
        public const int T__70 = 70;
        
        public const int INIT_VALUE = 6;
        
        public const int CONFIGURABLE_FRAMES = 13;
        
        public const int SIGNAL_OFFSET = 12;
        
        public const int T__76 = 76;
        
        public const int T__75 = 75;
        
        public const int T__74 = 74;
        
        public const int T__73 = 73;
        
        public const int T__79 = 79;
        
        public const int T__78 = 78;
        
        public const int T__77 = 77;
        
        public const int T__68 = 68;
        
        public const int T__69 = 69;
        
        public const int T__66 = 66;
        
        public const int T__67 = 67;
        
        public const int T__64 = 64;
        
        public const int T__65 = 65;
        
        public const int T__62 = 62;
        
        public const int T__63 = 63;
        
        /// <summary>
        /// FLOAT is one of the two alternatives of real_or_integer, the other being the integer
        /// rule. Any position that calls real_or_integer, such as time_base, jitter, frame_time,
        /// scale and offset, therefore accepts either form.
        /// </summary>
        public const int FLOAT = 25;
        
        /// <summary>
        /// ID is the only token named in the identifier rule's follow set. The name rules below
        /// (node, signal, frame, table, group and encoding names) each match through identifier, so
        /// they all expect an ID token.
        /// </summary>
        public const int ID = 27;
        
        public const int T__61 = 61;
        
        public const int T__60 = 60;
        
        public const int T__55 = 55;
        
        public const int T__56 = 56;
        
        public const int T__57 = 57;
        
        public const int T__58 = 58;
        
        public const int T__51 = 51;
        
        public const int T__52 = 52;
        
        public const int T__53 = 53;
        
        public const int T__54 = 54;
        
        /// <summary>
        /// HEX appears in no follow set by name. The integer rule's follow set is keyed by a set of
        /// token types rather than a single type.
        /// </summary>
        public const int HEX = 24;
        
        public const int T__59 = 59;
        
        public const int FRAMES = 22;
        
        public const int T__50 = 50;
        
        public const int T__42 = 42;
        
        public const int T__43 = 43;
        
        public const int T__40 = 40;
        
        public const int T__41 = 41;
        
        public const int T__46 = 46;
        
        public const int T__47 = 47;
        
        public const int T__44 = 44;
        
        public const int T__45 = 45;
        
        public const int T__48 = 48;
        
        public const int T__49 = 49;
        
        public const int T__101 = 101;
        
        public const int T__100 = 100;
        
        /// <summary>
        /// ROOT takes 4, the first type number ANTLR leaves free after its reserved Invalid, EOR,
        /// DOWN and UP types, so all the types in this class start from it.
        /// </summary>
        public const int ROOT = 4;
        
        public const int T__32 = 32;
        
        public const int CMT1 = 30;
        
        public const int T__33 = 33;
        
        public const int T__34 = 34;
        
        public const int T__35 = 35;
        
        public const int T__36 = 36;
        
        public const int T__37 = 37;
        
        public const int T__38 = 38;
        
        public const int T__39 = 39;
        
        public const int CMT2 = 31;
        
        public const int SIGNAL_NAME = 11;
        
        public const int FRAME_SIZE = 10;
        
        /// <summary>
        /// STRING is what char_string matches. The protocol version, language version, channel
        /// name, the first string-valued node attribute and every text_info are therefore read as
        /// STRING tokens.
        /// </summary>
        public const int STRING = 26;
        
        private const string errorFormat = "line {0} : {1} {2}";
        
        /// <summary>
        /// Message for a kind of declaration that may appear only once per file. {0} takes the name
        /// of that kind, so formatting with "X" yields a message that begins Instance of "X".
        /// </summary>
        private const string error = "Instance of \"{0}\" already present in file. Duplicates for such type of declaration are not allowed.";
        
        /// <summary>
        /// Packed forms of the decision-13 tables. ANTLR's DFA unpacking helpers expand each packed
        /// string into the array of the same name without the trailing S. Because of that, each
        /// string and its array must be changed together.
        /// </summary>
        private const string DFA13_eotS = "\u0011\uffff";
        
        private const string DFA13_eofS = "\u0011\uffff";
        
        private const string DFA13_minS = "";
        
        private const string DFA13_maxS = "";
        
        private const string DFA13_acceptS = "";
        
        private const string DFA13_specialS = "\u0011\uffff}>";
        
        /// <summary>
        /// Display names indexed by token type, so tokenNames[INT] is the name shown for an INT
        /// token. The ANTLR base recognizer reads this array when it builds messages for mismatched
        /// tokens. It must therefore have an entry for every type up to 101.
        /// </summary>
        public static readonly string[] tokenNames;
        
        /// <summary>
        /// Per-instance predictor for decision 13. It reads upcoming tokens and walks the shared
        /// DFA13 arrays to pick which alternative the parser takes. On a lookahead with no path
        /// through the tables, it raises a NoViableAltException.
        /// </summary>
        protected DFA13 dfa13;
        
        /// <summary>
        /// One packed string per DFA state. Each string expands into that state's row of
        /// DFA13_transition.
        /// </summary>
        private static readonly string[] DFA13_transitionS;
        
        /// <summary>
        /// For each state, the state to move to on an end-of-token edge, or -1 when the state has
        /// no such edge.
        /// </summary>
        private static readonly short[] DFA13_eot;
        
        /// <summary>
        /// For each state, the state to move to when the lookahead is end of input, or -1 when end
        /// of input is not allowed there.
        /// </summary>
        private static readonly short[] DFA13_eof;
        
        /// <summary>
        /// For each state, the lowest token type that has an edge. A lookahead below it can only
        /// follow the end-of-token or end-of-input route, or the prediction fails.
        /// </summary>
        private static readonly char[] DFA13_min;
        
        /// <summary>
        /// For each state, the highest token type that has an edge. With DFA13_min it bounds the
        /// index used into that state's transition row.
        /// </summary>
        private static readonly char[] DFA13_max;
        
        /// <summary>
        /// For each state, the alternative it predicts. Entries of 1 or more mark accepting states,
        /// where prediction stops and that alternative number is returned.
        /// </summary>
        private static readonly short[] DFA13_accept;
        
        /// <summary>
        /// For each state, the number of a special-state handler, or -1 when the plain tables alone
        /// decide the next state.
        /// </summary>
        private static readonly short[] DFA13_special;
        
        /// <summary>
        /// One row per state, indexed by the lookahead type minus that state's DFA13_min. For
        /// example, with a minimum of 40 and a lookahead of type 44, the entry at index 4 holds the
        /// next state, or -1 for no edge.
        /// </summary>
        private static readonly short[][] DFA13_transition;
        
        /// <summary>
        /// Follow sets are named FOLLOW_&lt;element&gt;_in_&lt;rule&gt;&lt;n&gt;. Each holds the
        /// token types that may come right after that element at one place in that rule. The number
        /// tells apart several places where the same element appears, and it grows with each later
        /// place in the rule. ANTLR uses the set to resync after an error in the element, so
        /// editing a set changes only recovery, not what is accepted.
        /// </summary>
        public static readonly BitSet FOLLOW_lin_description_file_in_script183;
        
        public static readonly BitSet FOLLOW_lin_protocol_version_def_in_script192;
        
        public static readonly BitSet FOLLOW_lin_language_version_def_in_script204;
        
        public static readonly BitSet FOLLOW_lin_speed_def_in_script216;
        
        public static readonly BitSet FOLLOW_channel_name_def_in_script224;
        
        /// <summary>
        /// In script, node_def comes after the header, version, speed and channel sections.
        /// Node_attributes_def and node_composition_def follow it, then the signal, frame,
        /// schedule, group, encoding and representation sections.
        /// </summary>
        public static readonly BitSet FOLLOW_node_def_in_script234;
        
        public static readonly BitSet FOLLOW_node_attributes_def_in_script246;
        
        public static readonly BitSet FOLLOW_node_composition_def_in_script253;
        
        public static readonly BitSet FOLLOW_signal_def_in_script263;
        
        public static readonly BitSet FOLLOW_diag_signal_def_in_script271;
        
        public static readonly BitSet FOLLOW_frame_def_in_script281;
        
        public static readonly BitSet FOLLOW_sporadic_frame_def_in_script289;
        
        public static readonly BitSet FOLLOW_event_triggered_frame_def_in_script299;
        
        public static readonly BitSet FOLLOW_diag_frame_def_in_script305;
        
        public static readonly BitSet FOLLOW_schedule_table_def_in_script315;
        
        public static readonly BitSet FOLLOW_signal_groups_def_in_script323;
        
        public static readonly BitSet FOLLOW_signal_encoding_type_def_in_script329;
        
        public static readonly BitSet FOLLOW_signal_representation_def_in_script335;
        
        /// <summary>
        /// Used when script matches EOF after its last section. A complete file followed by further
        /// tokens is therefore a syntax error, and the extra tokens are not ignored.
        /// </summary>
        public static readonly BitSet FOLLOW_EOF_in_script341;
        
        /// <summary>
        /// lin_description_file matches exactly two literal tokens in sequence, 32 then 33, with no
        /// sub-rule between them.
        /// </summary>
        public static readonly BitSet FOLLOW_32_in_lin_description_file396;
        
        public static readonly BitSet FOLLOW_33_in_lin_description_file398;
        
        /// <summary>
        /// The protocol and language version statements share one shape: a keyword literal, 35, a
        /// char_string, then 33. They differ only in the keyword, 34 versus 36.
        /// </summary>
        public static readonly BitSet FOLLOW_34_in_lin_protocol_version_def411;
        
        public static readonly BitSet FOLLOW_35_in_lin_protocol_version_def413;
        
        public static readonly BitSet FOLLOW_char_string_in_lin_protocol_version_def419;
        
        public static readonly BitSet FOLLOW_33_in_lin_protocol_version_def421;
        
        public static readonly BitSet FOLLOW_36_in_lin_language_version_def445;
        
        public static readonly BitSet FOLLOW_35_in_lin_language_version_def447;
        
        public static readonly BitSet FOLLOW_char_string_in_lin_language_version_def453;
        
        public static readonly BitSet FOLLOW_33_in_lin_language_version_def455;
        
        /// <summary>
        /// lin_speed_def matches literal 37, then 35, then a real_or_integer, so the speed may be
        /// either integer or FLOAT. Literal 38 comes after the number, and 33 is the statement's
        /// last token.
        /// </summary>
        public static readonly BitSet FOLLOW_37_in_lin_speed_def479;
        
        public static readonly BitSet FOLLOW_35_in_lin_speed_def481;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_lin_speed_def483;
        
        public static readonly BitSet FOLLOW_38_in_lin_speed_def485;
        
        public static readonly BitSet FOLLOW_33_in_lin_speed_def487;
        
        /// <summary>
        /// channel_name_def follows the same four-step shape as the version statements, led by
        /// literal 39.
        /// </summary>
        public static readonly BitSet FOLLOW_39_in_channel_name_def510;
        
        public static readonly BitSet FOLLOW_35_in_channel_name_def512;
        
        public static readonly BitSet FOLLOW_char_string_in_channel_name_def514;
        
        public static readonly BitSet FOLLOW_33_in_channel_name_def516;
        
        /// <summary>
        /// node_def opens with 40 and 41. An entry led by 42 then takes a node_name, a time_base
        /// and a jitter, each number followed by 45, with 44 separating the parts. An entry led by
        /// 46 follows, and the rule's last token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_40_in_node_def547;
        
        public static readonly BitSet FOLLOW_41_in_node_def551;
        
        public static readonly BitSet FOLLOW_42_in_node_def562;
        
        public static readonly BitSet FOLLOW_43_in_node_def564;
        
        public static readonly BitSet FOLLOW_node_name_in_node_def569;
        
        public static readonly BitSet FOLLOW_44_in_node_def571;
        
        public static readonly BitSet FOLLOW_time_base_in_node_def573;
        
        public static readonly BitSet FOLLOW_45_in_node_def575;
        
        public static readonly BitSet FOLLOW_44_in_node_def577;
        
        public static readonly BitSet FOLLOW_jitter_in_node_def579;
        
        public static readonly BitSet FOLLOW_45_in_node_def581;
        
        public static readonly BitSet FOLLOW_33_in_node_def583;
        
        /// <summary>
        /// The 46 entry takes a node_name after 43. Another node_name position follows 44, and the
        /// entry's last token is 33.
        /// </summary>
        public static readonly BitSet FOLLOW_46_in_node_def596;
        
        public static readonly BitSet FOLLOW_43_in_node_def598;
        
        public static readonly BitSet FOLLOW_node_name_in_node_def603;
        
        public static readonly BitSet FOLLOW_44_in_node_def606;
        
        public static readonly BitSet FOLLOW_node_name_in_node_def610;
        
        public static readonly BitSet FOLLOW_33_in_node_def614;
        
        public static readonly BitSet FOLLOW_47_in_node_def622;
        
        /// <summary>
        /// node_name is a single identifier. time_base and jitter each go through real_or_integer,
        /// so both accept an integer or a FLOAT.
        /// </summary>
        public static readonly BitSet FOLLOW_identifier_in_node_name655;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_time_base664;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_jitter672;
        
        /// <summary>
        /// node_composition_def is literal 48, then 41, then configuration_def, and its last token
        /// is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_48_in_node_composition_def689;
        
        public static readonly BitSet FOLLOW_41_in_node_composition_def693;
        
        public static readonly BitSet FOLLOW_configuration_def_in_node_composition_def698;
        
        public static readonly BitSet FOLLOW_47_in_node_composition_def703;
        
        /// <summary>
        /// configuration_def takes 49 and a configuration_name, then 41 and a composite_node. After
        /// a second 41, it takes logical_node entries separated by 44 and ended by 33. Two separate
        /// 47 matches end the rule, at 760 and at 766.
        /// </summary>
        public static readonly BitSet FOLLOW_49_in_configuration_def722;
        
        public static readonly BitSet FOLLOW_configuration_name_in_configuration_def724;
        
        public static readonly BitSet FOLLOW_41_in_configuration_def729;
        
        public static readonly BitSet FOLLOW_composite_node_in_configuration_def735;
        
        public static readonly BitSet FOLLOW_41_in_configuration_def740;
        
        public static readonly BitSet FOLLOW_logical_node_in_configuration_def746;
        
        public static readonly BitSet FOLLOW_44_in_configuration_def749;
        
        public static readonly BitSet FOLLOW_logical_node_in_configuration_def751;
        
        public static readonly BitSet FOLLOW_33_in_configuration_def755;
        
        public static readonly BitSet FOLLOW_47_in_configuration_def760;
        
        public static readonly BitSet FOLLOW_47_in_configuration_def766;
        
        /// <summary>
        /// configuration_name, composite_node and logical_node all reduce to identifier, so each
        /// one is a single ID token.
        /// </summary>
        public static readonly BitSet FOLLOW_identifier_in_configuration_name777;
        
        public static readonly BitSet FOLLOW_identifier_in_composite_node786;
        
        public static readonly BitSet FOLLOW_identifier_in_logical_node795;
        
        /// <summary>
        /// signal_def is literal 50, then 41, then the signal rule, and its last token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_50_in_signal_def812;
        
        public static readonly BitSet FOLLOW_41_in_signal_def816;
        
        public static readonly BitSet FOLLOW_signal_in_signal_def821;
        
        public static readonly BitSet FOLLOW_47_in_signal_def826;
        
        /// <summary>
        /// signal reads signal_name, 43, signal_size, then init_value and published_by, each after
        /// a 44. Then comes a subscribed_by position after another 44, and the statement's last
        /// token is 33.
        /// </summary>
        public static readonly BitSet FOLLOW_signal_name_in_signal849;
        
        public static readonly BitSet FOLLOW_43_in_signal851;
        
        public static readonly BitSet FOLLOW_signal_size_in_signal853;
        
        public static readonly BitSet FOLLOW_44_in_signal855;
        
        public static readonly BitSet FOLLOW_init_value_in_signal857;
        
        public static readonly BitSet FOLLOW_44_in_signal859;
        
        public static readonly BitSet FOLLOW_published_by_in_signal861;
        
        public static readonly BitSet FOLLOW_44_in_signal864;
        
        public static readonly BitSet FOLLOW_subscribed_by_in_signal867;
        
        public static readonly BitSet FOLLOW_33_in_signal871;
        
        /// <summary>
        /// signal_name reduces to identifier and signal_size to integer, so a signal's size is
        /// never a FLOAT here.
        /// </summary>
        public static readonly BitSet FOLLOW_identifier_in_signal_name912;
        
        public static readonly BitSet FOLLOW_integer_in_signal_size921;
        
        /// <summary>
        /// init_value chooses between init_value_scalar and init_value_array. The scalar is one
        /// integer, while the array starts with 41 and holds integers separated by 44.
        /// </summary>
        public static readonly BitSet FOLLOW_init_value_scalar_in_init_value930;
        
        public static readonly BitSet FOLLOW_init_value_array_in_init_value935;
        
        public static readonly BitSet FOLLOW_integer_in_init_value_scalar945;
        
        public static readonly BitSet FOLLOW_41_in_init_value_array968;
        
        public static readonly BitSet FOLLOW_integer_in_init_value_array970;
        
        public static readonly BitSet FOLLOW_44_in_init_value_array973;
        
        public static readonly BitSet FOLLOW_integer_in_init_value_array975;
        
        /// <summary>
        /// The array form of an initial value is ended by 47 after its last integer.
        /// </summary>
        public static readonly BitSet FOLLOW_47_in_init_value_array980;
        
        /// <summary>
        /// signal_offset is an integer. published_by and subscribed_by are each an identifier that
        /// names a node.
        /// </summary>
        public static readonly BitSet FOLLOW_integer_in_signal_offset1004;
        
        public static readonly BitSet FOLLOW_identifier_in_published_by1013;
        
        public static readonly BitSet FOLLOW_identifier_in_subscribed_by1022;
        
        /// <summary>
        /// diag_signal_def opens with 51 and 41 and then has sixteen entries, one for each literal
        /// from 52 to 67. Each entry is: the literal, 43, INT, 44, INT, 33. Only INT tokens are
        /// expected in these places, while numbers elsewhere go through the integer rule's set of
        /// token types.
        /// </summary>
        public static readonly BitSet FOLLOW_51_in_diag_signal_def1039;
        
        public static readonly BitSet FOLLOW_41_in_diag_signal_def1043;
        
        public static readonly BitSet FOLLOW_52_in_diag_signal_def1048;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1050;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1052;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1054;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1056;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1058;
        
        public static readonly BitSet FOLLOW_53_in_diag_signal_def1063;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1065;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1067;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1069;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1071;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1073;
        
        public static readonly BitSet FOLLOW_54_in_diag_signal_def1078;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1080;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1082;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1084;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1086;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1088;
        
        public static readonly BitSet FOLLOW_55_in_diag_signal_def1093;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1095;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1097;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1099;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1101;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1103;
        
        public static readonly BitSet FOLLOW_56_in_diag_signal_def1108;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1110;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1112;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1114;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1116;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1118;
        
        /// <summary>
        /// The entries led by 57 to 67 keep the same five-step shape as the ones before them. Only
        /// the literal and the position numbers change.
        /// </summary>
        public static readonly BitSet FOLLOW_57_in_diag_signal_def1123;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1125;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1127;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1129;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1131;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1133;
        
        public static readonly BitSet FOLLOW_58_in_diag_signal_def1138;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1140;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1142;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1144;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1146;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1148;
        
        public static readonly BitSet FOLLOW_59_in_diag_signal_def1153;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1155;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1157;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1159;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1161;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1163;
        
        public static readonly BitSet FOLLOW_60_in_diag_signal_def1168;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1170;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1172;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1174;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1176;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1178;
        
        public static readonly BitSet FOLLOW_61_in_diag_signal_def1183;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1185;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1187;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1189;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1191;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1193;
        
        public static readonly BitSet FOLLOW_62_in_diag_signal_def1198;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1200;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1202;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1204;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1206;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1208;
        
        public static readonly BitSet FOLLOW_63_in_diag_signal_def1213;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1215;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1217;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1219;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1221;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1223;
        
        public static readonly BitSet FOLLOW_64_in_diag_signal_def1228;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1230;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1232;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1234;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1236;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1238;
        
        public static readonly BitSet FOLLOW_65_in_diag_signal_def1243;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1245;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1247;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1249;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1251;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1253;
        
        public static readonly BitSet FOLLOW_66_in_diag_signal_def1258;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1260;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1262;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1264;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1266;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1268;
        
        public static readonly BitSet FOLLOW_67_in_diag_signal_def1273;
        
        public static readonly BitSet FOLLOW_43_in_diag_signal_def1275;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1277;
        
        public static readonly BitSet FOLLOW_44_in_diag_signal_def1279;
        
        public static readonly BitSet FOLLOW_INT_in_diag_signal_def1281;
        
        public static readonly BitSet FOLLOW_33_in_diag_signal_def1283;
        
        /// <summary>
        /// After the entry led by 67, diag_signal_def ends with 47 at 1287.
        /// </summary>
        public static readonly BitSet FOLLOW_47_in_diag_signal_def1287;
        
        /// <summary>
        /// node_attributes_def is literal 68, then 41, then node_attributes, and its last token is
        /// 47.
        /// </summary>
        public static readonly BitSet FOLLOW_68_in_node_attributes_def1309;
        
        public static readonly BitSet FOLLOW_41_in_node_attributes_def1313;
        
        public static readonly BitSet FOLLOW_node_attributes_in_node_attributes_def1318;
        
        public static readonly BitSet FOLLOW_47_in_node_attributes_def1323;
        
        /// <summary>
        /// node_attributes starts with an identifier and 41. Each attribute then has a literal key,
        /// 35, a value and 33. Key 69 takes a char_string, keys 70 and 71 an integer, key 72 a
        /// product_id_type and key 73 a signal_name.
        /// </summary>
        public static readonly BitSet FOLLOW_identifier_in_node_attributes1364;
        
        public static readonly BitSet FOLLOW_41_in_node_attributes1368;
        
        public static readonly BitSet FOLLOW_69_in_node_attributes1379;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1381;
        
        public static readonly BitSet FOLLOW_char_string_in_node_attributes1387;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1389;
        
        public static readonly BitSet FOLLOW_70_in_node_attributes1402;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1404;
        
        public static readonly BitSet FOLLOW_integer_in_node_attributes1410;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1412;
        
        public static readonly BitSet FOLLOW_71_in_node_attributes1425;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1427;
        
        public static readonly BitSet FOLLOW_integer_in_node_attributes1433;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1435;
        
        public static readonly BitSet FOLLOW_72_in_node_attributes1448;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1450;
        
        public static readonly BitSet FOLLOW_product_id_type_in_node_attributes1452;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1454;
        
        public static readonly BitSet FOLLOW_73_in_node_attributes1468;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1470;
        
        public static readonly BitSet FOLLOW_signal_name_in_node_attributes1476;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1478;
        
        /// <summary>
        /// Key 74 takes a signal_name and then further signal_name positions, each after a 44,
        /// before the 33 that ends the attribute.
        /// </summary>
        public static readonly BitSet FOLLOW_74_in_node_attributes1491;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1493;
        
        public static readonly BitSet FOLLOW_signal_name_in_node_attributes1499;
        
        public static readonly BitSet FOLLOW_44_in_node_attributes1502;
        
        public static readonly BitSet FOLLOW_signal_name_in_node_attributes1508;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1512;
        
        /// <summary>
        /// Keys 75 to 78 each take a real_or_integer followed by 45, the same number-then-45 shape
        /// that node_def uses for time_base and jitter.
        /// </summary>
        public static readonly BitSet FOLLOW_75_in_node_attributes1525;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1527;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_node_attributes1533;
        
        public static readonly BitSet FOLLOW_45_in_node_attributes1535;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1537;
        
        public static readonly BitSet FOLLOW_76_in_node_attributes1550;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1552;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_node_attributes1558;
        
        public static readonly BitSet FOLLOW_45_in_node_attributes1560;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1562;
        
        public static readonly BitSet FOLLOW_77_in_node_attributes1575;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1577;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_node_attributes1583;
        
        public static readonly BitSet FOLLOW_45_in_node_attributes1585;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1587;
        
        public static readonly BitSet FOLLOW_78_in_node_attributes1600;
        
        public static readonly BitSet FOLLOW_35_in_node_attributes1602;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_node_attributes1608;
        
        public static readonly BitSet FOLLOW_45_in_node_attributes1610;
        
        public static readonly BitSet FOLLOW_33_in_node_attributes1612;
        
        /// <summary>
        /// node_attributes ends with one of two configurable_frames forms, and its last token is
        /// 47. Both forms start with 79, 41 and a frame_name, so telling them apart needs lookahead
        /// past the frame name: 35 for the _20 form, 33 for the _21 form.
        /// </summary>
        public static readonly BitSet FOLLOW_configurable_frames_21_def_in_node_attributes1625;
        
        public static readonly BitSet FOLLOW_configurable_frames_20_def_in_node_attributes1634;
        
        public static readonly BitSet FOLLOW_47_in_node_attributes1642;
        
        /// <summary>
        /// product_id_type is supplier_id and function_id separated by 44. A variant position
        /// follows a second 44. All three parts are integers.
        /// </summary>
        public static readonly BitSet FOLLOW_supplier_id_in_product_id_type1751;
        
        public static readonly BitSet FOLLOW_44_in_product_id_type1753;
        
        public static readonly BitSet FOLLOW_function_id_in_product_id_type1759;
        
        public static readonly BitSet FOLLOW_44_in_product_id_type1762;
        
        public static readonly BitSet FOLLOW_variant_in_product_id_type1768;
        
        public static readonly BitSet FOLLOW_integer_in_supplier_id1803;
        
        public static readonly BitSet FOLLOW_integer_in_function_id1809;
        
        public static readonly BitSet FOLLOW_integer_in_variant1816;
        
        /// <summary>
        /// In the _20 form, each entry is a frame_name, 35, a message_id and 33, and the rule's
        /// last token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_79_in_configurable_frames_20_def1825;
        
        public static readonly BitSet FOLLOW_41_in_configurable_frames_20_def1829;
        
        public static readonly BitSet FOLLOW_frame_name_in_configurable_frames_20_def1835;
        
        public static readonly BitSet FOLLOW_35_in_configurable_frames_20_def1837;
        
        public static readonly BitSet FOLLOW_message_id_in_configurable_frames_20_def1839;
        
        public static readonly BitSet FOLLOW_33_in_configurable_frames_20_def1841;
        
        public static readonly BitSet FOLLOW_47_in_configurable_frames_20_def1847;
        
        /// <summary>
        /// In the _21 form, each entry is only a frame_name and 33, and the rule's last token is
        /// 47.
        /// </summary>
        public static readonly BitSet FOLLOW_79_in_configurable_frames_21_def1871;
        
        public static readonly BitSet FOLLOW_41_in_configurable_frames_21_def1875;
        
        public static readonly BitSet FOLLOW_frame_name_in_configurable_frames_21_def1881;
        
        public static readonly BitSet FOLLOW_33_in_configurable_frames_21_def1883;
        
        public static readonly BitSet FOLLOW_47_in_configurable_frames_21_def1889;
        
        /// <summary>
        /// message_id is an integer, so configured frames in the _20 form carry a number, never a
        /// name.
        /// </summary>
        public static readonly BitSet FOLLOW_integer_in_message_id1910;
        
        /// <summary>
        /// frame_def opens with 80 and 41. Each frame then gives frame_name, 43, frame_id,
        /// published_by, frame_size, with 44 separating the parts, and 41 before the frame's body.
        /// Two 47 matches end it, at 1979 and 1985.
        /// </summary>
        public static readonly BitSet FOLLOW_80_in_frame_def1927;
        
        public static readonly BitSet FOLLOW_41_in_frame_def1931;
        
        public static readonly BitSet FOLLOW_frame_name_in_frame_def1937;
        
        public static readonly BitSet FOLLOW_43_in_frame_def1939;
        
        public static readonly BitSet FOLLOW_frame_id_in_frame_def1941;
        
        public static readonly BitSet FOLLOW_44_in_frame_def1943;
        
        public static readonly BitSet FOLLOW_published_by_in_frame_def1945;
        
        public static readonly BitSet FOLLOW_44_in_frame_def1947;
        
        public static readonly BitSet FOLLOW_frame_size_in_frame_def1949;
        
        public static readonly BitSet FOLLOW_41_in_frame_def1951;
        
        public static readonly BitSet FOLLOW_frame_size_body_in_frame_def1964;
        
        public static readonly BitSet FOLLOW_47_in_frame_def1979;
        
        public static readonly BitSet FOLLOW_47_in_frame_def1985;
        
        /// <summary>
        /// Each frame_size_body entry is signal_name, 44, signal_offset, 33, so every signal placed
        /// in a frame has an integer offset.
        /// </summary>
        public static readonly BitSet FOLLOW_signal_name_in_frame_size_body2032;
        
        public static readonly BitSet FOLLOW_44_in_frame_size_body2034;
        
        public static readonly BitSet FOLLOW_signal_offset_in_frame_size_body2036;
        
        public static readonly BitSet FOLLOW_33_in_frame_size_body2038;
        
        /// <summary>
        /// frame_name reduces to identifier. frame_id and frame_size reduce to integer.
        /// </summary>
        public static readonly BitSet FOLLOW_identifier_in_frame_name2067;
        
        public static readonly BitSet FOLLOW_integer_in_frame_id2074;
        
        public static readonly BitSet FOLLOW_integer_in_frame_size2083;
        
        /// <summary>
        /// sporadic_frame_def opens with 81 and 41. Each entry gives a sporadic_frame_name, 43, a
        /// frame_name and another frame_name position after 44, and ends with 33. The rule's last
        /// token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_81_in_sporadic_frame_def2100;
        
        public static readonly BitSet FOLLOW_41_in_sporadic_frame_def2104;
        
        public static readonly BitSet FOLLOW_sporadic_frame_name_in_sporadic_frame_def2110;
        
        public static readonly BitSet FOLLOW_43_in_sporadic_frame_def2112;
        
        public static readonly BitSet FOLLOW_frame_name_in_sporadic_frame_def2114;
        
        public static readonly BitSet FOLLOW_44_in_sporadic_frame_def2117;
        
        public static readonly BitSet FOLLOW_frame_name_in_sporadic_frame_def2119;
        
        public static readonly BitSet FOLLOW_33_in_sporadic_frame_def2123;
        
        public static readonly BitSet FOLLOW_47_in_sporadic_frame_def2129;
        
        /// <summary>
        /// sporadic_frame_name is a single identifier.
        /// </summary>
        public static readonly BitSet FOLLOW_identifier_in_sporadic_frame_name2142;
        
        /// <summary>
        /// event_triggered_frame_def is literal 82, then 41, then event_triggered_frame, and its
        /// last token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_82_in_event_triggered_frame_def2159;
        
        public static readonly BitSet FOLLOW_41_in_event_triggered_frame_def2163;
        
        public static readonly BitSet FOLLOW_event_triggered_frame_in_event_triggered_frame_def2168;
        
        public static readonly BitSet FOLLOW_47_in_event_triggered_frame_def2173;
        
        /// <summary>
        /// event_triggered_frame gives a name, 43, a collision_resolving_schedule_table and a
        /// frame_id, separated by 44. A frame_name position follows a further 44, and the entry's
        /// last token is 33.
        /// </summary>
        public static readonly BitSet FOLLOW_event_trig_frm_name_in_event_triggered_frame2198;
        
        public static readonly BitSet FOLLOW_43_in_event_triggered_frame2200;
        
        public static readonly BitSet FOLLOW_collision_resolving_schedule_table_in_event_triggered_frame2202;
        
        public static readonly BitSet FOLLOW_44_in_event_triggered_frame2204;
        
        public static readonly BitSet FOLLOW_frame_id_in_event_triggered_frame2206;
        
        public static readonly BitSet FOLLOW_44_in_event_triggered_frame2210;
        
        public static readonly BitSet FOLLOW_frame_name_in_event_triggered_frame2212;
        
        public static readonly BitSet FOLLOW_33_in_event_triggered_frame2216;
        
        /// <summary>
        /// event_trig_frm_name and collision_resolving_schedule_table both reduce to identifier.
        /// </summary>
        public static readonly BitSet FOLLOW_identifier_in_event_trig_frm_name2254;
        
        public static readonly BitSet FOLLOW_identifier_in_collision_resolving_schedule_table2263;
        
        /// <summary>
        /// diag_frame_def opens with 83 and 41. A block led by 84, 43, INT and 41 holds eight
        /// entries, one for each literal from 52 to 59. Each entry is the literal, 44, INT, 33.
        /// Unlike diag_signal_def, the literal here is followed by 44, not 43, and there is a
        /// single INT.
        /// </summary>
        public static readonly BitSet FOLLOW_83_in_diag_frame_def2279;
        
        public static readonly BitSet FOLLOW_41_in_diag_frame_def2283;
        
        public static readonly BitSet FOLLOW_84_in_diag_frame_def2288;
        
        public static readonly BitSet FOLLOW_43_in_diag_frame_def2290;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2292;
        
        public static readonly BitSet FOLLOW_41_in_diag_frame_def2297;
        
        public static readonly BitSet FOLLOW_52_in_diag_frame_def2303;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2305;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2307;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2309;
        
        public static readonly BitSet FOLLOW_53_in_diag_frame_def2315;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2317;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2319;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2321;
        
        public static readonly BitSet FOLLOW_54_in_diag_frame_def2327;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2329;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2331;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2333;
        
        public static readonly BitSet FOLLOW_55_in_diag_frame_def2339;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2341;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2343;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2345;
        
        public static readonly BitSet FOLLOW_56_in_diag_frame_def2351;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2353;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2355;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2357;
        
        public static readonly BitSet FOLLOW_57_in_diag_frame_def2363;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2365;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2367;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2369;
        
        public static readonly BitSet FOLLOW_58_in_diag_frame_def2375;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2377;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2379;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2381;
        
        public static readonly BitSet FOLLOW_59_in_diag_frame_def2387;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2389;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2391;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2393;
        
        /// <summary>
        /// 47 at 2398 ends the 84 block. A second block led by 85, 43, INT and 41 follows, with
        /// entries for literals 60 to 67.
        /// </summary>
        public static readonly BitSet FOLLOW_47_in_diag_frame_def2398;
        
        public static readonly BitSet FOLLOW_85_in_diag_frame_def2403;
        
        public static readonly BitSet FOLLOW_43_in_diag_frame_def2405;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2407;
        
        public static readonly BitSet FOLLOW_41_in_diag_frame_def2412;
        
        public static readonly BitSet FOLLOW_60_in_diag_frame_def2418;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2420;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2422;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2424;
        
        public static readonly BitSet FOLLOW_61_in_diag_frame_def2430;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2432;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2434;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2436;
        
        public static readonly BitSet FOLLOW_62_in_diag_frame_def2442;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2444;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2446;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2448;
        
        public static readonly BitSet FOLLOW_63_in_diag_frame_def2454;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2456;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2458;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2460;
        
        public static readonly BitSet FOLLOW_64_in_diag_frame_def2466;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2468;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2470;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2472;
        
        public static readonly BitSet FOLLOW_65_in_diag_frame_def2478;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2480;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2482;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2484;
        
        public static readonly BitSet FOLLOW_66_in_diag_frame_def2490;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2492;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2494;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2496;
        
        public static readonly BitSet FOLLOW_67_in_diag_frame_def2502;
        
        public static readonly BitSet FOLLOW_44_in_diag_frame_def2504;
        
        public static readonly BitSet FOLLOW_INT_in_diag_frame_def2506;
        
        public static readonly BitSet FOLLOW_33_in_diag_frame_def2508;
        
        /// <summary>
        /// Two 47 matches end diag_frame_def: the one at 2513 ends the 85 block, and the one at
        /// 2517 ends the rule.
        /// </summary>
        public static readonly BitSet FOLLOW_47_in_diag_frame_def2513;
        
        public static readonly BitSet FOLLOW_47_in_diag_frame_def2517;
        
        /// <summary>
        /// schedule_table_def opens with 86 and 41. Each table gives a schedule_table_name and 41,
        /// then entries of command, 87, frame_time, 45, 33. Two 47 matches end it, at 2576 and
        /// 2582.
        /// </summary>
        public static readonly BitSet FOLLOW_86_in_schedule_table_def2539;
        
        public static readonly BitSet FOLLOW_41_in_schedule_table_def2543;
        
        public static readonly BitSet FOLLOW_schedule_table_name_in_schedule_table_def2549;
        
        public static readonly BitSet FOLLOW_41_in_schedule_table_def2554;
        
        public static readonly BitSet FOLLOW_command_in_schedule_table_def2561;
        
        public static readonly BitSet FOLLOW_87_in_schedule_table_def2563;
        
        public static readonly BitSet FOLLOW_frame_time_in_schedule_table_def2565;
        
        public static readonly BitSet FOLLOW_45_in_schedule_table_def2567;
        
        public static readonly BitSet FOLLOW_33_in_schedule_table_def2569;
        
        public static readonly BitSet FOLLOW_47_in_schedule_table_def2576;
        
        public static readonly BitSet FOLLOW_47_in_schedule_table_def2582;
        
        public static readonly BitSet FOLLOW_identifier_in_schedule_table_name2595;
        
        /// <summary>
        /// command has ten alternatives, and each starts with a different token: an ID through
        /// frame_name, or one of the literals 84, 85 and 88 to 94. The first token therefore
        /// selects the alternative. 84 and 85 stand alone with no further tokens.
        /// </summary>
        public static readonly BitSet FOLLOW_frame_name_in_command2603;
        
        public static readonly BitSet FOLLOW_84_in_command2609;
        
        public static readonly BitSet FOLLOW_85_in_command2615;
        
        /// <summary>
        /// Literal 88 takes 41, one node_name, then 47, the same shape that literal 91 uses.
        /// </summary>
        public static readonly BitSet FOLLOW_88_in_command2621;
        
        public static readonly BitSet FOLLOW_41_in_command2623;
        
        public static readonly BitSet FOLLOW_node_name_in_command2625;
        
        public static readonly BitSet FOLLOW_47_in_command2627;
        
        /// <summary>
        /// Literal 89 takes 41, then six integers separated by 44, and its last token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_89_in_command2633;
        
        public static readonly BitSet FOLLOW_41_in_command2635;
        
        public static readonly BitSet FOLLOW_integer_in_command2637;
        
        public static readonly BitSet FOLLOW_44_in_command2639;
        
        public static readonly BitSet FOLLOW_integer_in_command2641;
        
        public static readonly BitSet FOLLOW_44_in_command2643;
        
        public static readonly BitSet FOLLOW_integer_in_command2645;
        
        public static readonly BitSet FOLLOW_44_in_command2647;
        
        public static readonly BitSet FOLLOW_integer_in_command2649;
        
        public static readonly BitSet FOLLOW_44_in_command2651;
        
        public static readonly BitSet FOLLOW_integer_in_command2653;
        
        public static readonly BitSet FOLLOW_44_in_command2655;
        
        public static readonly BitSet FOLLOW_integer_in_command2657;
        
        public static readonly BitSet FOLLOW_47_in_command2659;
        
        /// <summary>
        /// Literal 90 takes 41, a node_name, then five integers, each after a 44, and its last
        /// token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_90_in_command2665;
        
        public static readonly BitSet FOLLOW_41_in_command2667;
        
        public static readonly BitSet FOLLOW_node_name_in_command2669;
        
        public static readonly BitSet FOLLOW_44_in_command2671;
        
        public static readonly BitSet FOLLOW_integer_in_command2673;
        
        public static readonly BitSet FOLLOW_44_in_command2675;
        
        public static readonly BitSet FOLLOW_integer_in_command2677;
        
        public static readonly BitSet FOLLOW_44_in_command2679;
        
        public static readonly BitSet FOLLOW_integer_in_command2681;
        
        public static readonly BitSet FOLLOW_44_in_command2683;
        
        public static readonly BitSet FOLLOW_integer_in_command2685;
        
        public static readonly BitSet FOLLOW_44_in_command2687;
        
        public static readonly BitSet FOLLOW_integer_in_command2689;
        
        public static readonly BitSet FOLLOW_47_in_command2691;
        
        public static readonly BitSet FOLLOW_91_in_command2697;
        
        public static readonly BitSet FOLLOW_41_in_command2699;
        
        public static readonly BitSet FOLLOW_node_name_in_command2701;
        
        public static readonly BitSet FOLLOW_47_in_command2703;
        
        /// <summary>
        /// Literal 92 takes 41, a node_name and a frame_index, then four frame_PID positions, each
        /// after a 44, and its last token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_92_in_command2709;
        
        public static readonly BitSet FOLLOW_41_in_command2711;
        
        public static readonly BitSet FOLLOW_node_name_in_command2713;
        
        public static readonly BitSet FOLLOW_44_in_command2715;
        
        public static readonly BitSet FOLLOW_frame_index_in_command2717;
        
        public static readonly BitSet FOLLOW_44_in_command2720;
        
        public static readonly BitSet FOLLOW_frame_PID_in_command2722;
        
        public static readonly BitSet FOLLOW_44_in_command2724;
        
        public static readonly BitSet FOLLOW_frame_PID_in_command2726;
        
        public static readonly BitSet FOLLOW_44_in_command2728;
        
        public static readonly BitSet FOLLOW_frame_PID_in_command2730;
        
        public static readonly BitSet FOLLOW_44_in_command2732;
        
        public static readonly BitSet FOLLOW_frame_PID_in_command2734;
        
        public static readonly BitSet FOLLOW_47_in_command2738;
        
        /// <summary>
        /// Literal 93 takes 41, then eight integers separated by 44, and its last token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_93_in_command2744;
        
        public static readonly BitSet FOLLOW_41_in_command2746;
        
        public static readonly BitSet FOLLOW_integer_in_command2748;
        
        public static readonly BitSet FOLLOW_44_in_command2750;
        
        public static readonly BitSet FOLLOW_integer_in_command2752;
        
        public static readonly BitSet FOLLOW_44_in_command2754;
        
        public static readonly BitSet FOLLOW_integer_in_command2756;
        
        public static readonly BitSet FOLLOW_44_in_command2758;
        
        public static readonly BitSet FOLLOW_integer_in_command2760;
        
        public static readonly BitSet FOLLOW_44_in_command2762;
        
        public static readonly BitSet FOLLOW_integer_in_command2764;
        
        public static readonly BitSet FOLLOW_44_in_command2766;
        
        public static readonly BitSet FOLLOW_integer_in_command2768;
        
        public static readonly BitSet FOLLOW_44_in_command2770;
        
        public static readonly BitSet FOLLOW_integer_in_command2772;
        
        public static readonly BitSet FOLLOW_44_in_command2774;
        
        public static readonly BitSet FOLLOW_integer_in_command2776;
        
        public static readonly BitSet FOLLOW_47_in_command2778;
        
        /// <summary>
        /// Literal 94 takes 41, a node_name, 44 and a frame_name, and its last token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_94_in_command2784;
        
        public static readonly BitSet FOLLOW_41_in_command2786;
        
        public static readonly BitSet FOLLOW_node_name_in_command2788;
        
        public static readonly BitSet FOLLOW_44_in_command2790;
        
        public static readonly BitSet FOLLOW_frame_name_in_command2792;
        
        public static readonly BitSet FOLLOW_47_in_command2794;
        
        /// <summary>
        /// frame_index is an integer, frame_PID an identifier, and frame_time a real_or_integer, so
        /// schedule times may be integer or FLOAT.
        /// </summary>
        public static readonly BitSet FOLLOW_integer_in_frame_index2803;
        
        public static readonly BitSet FOLLOW_identifier_in_frame_PID2812;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_frame_time2823;
        
        /// <summary>
        /// signal_groups_def opens with 95 and 41. Each group gives signal_group_name, 43,
        /// group_size and 41, then entries of signal_name, 44, group_offset, 33. Two 47 matches end
        /// it, at 2880 and 2886.
        /// </summary>
        public static readonly BitSet FOLLOW_95_in_signal_groups_def2840;
        
        public static readonly BitSet FOLLOW_41_in_signal_groups_def2844;
        
        public static readonly BitSet FOLLOW_signal_group_name_in_signal_groups_def2850;
        
        public static readonly BitSet FOLLOW_43_in_signal_groups_def2852;
        
        public static readonly BitSet FOLLOW_group_size_in_signal_groups_def2854;
        
        public static readonly BitSet FOLLOW_41_in_signal_groups_def2860;
        
        public static readonly BitSet FOLLOW_signal_name_in_signal_groups_def2867;
        
        public static readonly BitSet FOLLOW_44_in_signal_groups_def2869;
        
        public static readonly BitSet FOLLOW_group_offset_in_signal_groups_def2871;
        
        public static readonly BitSet FOLLOW_33_in_signal_groups_def2873;
        
        public static readonly BitSet FOLLOW_47_in_signal_groups_def2880;
        
        public static readonly BitSet FOLLOW_47_in_signal_groups_def2886;
        
        /// <summary>
        /// signal_group_name is an identifier. group_size and group_offset are both integers.
        /// </summary>
        public static readonly BitSet FOLLOW_identifier_in_signal_group_name2901;
        
        public static readonly BitSet FOLLOW_integer_in_group_size2912;
        
        public static readonly BitSet FOLLOW_integer_in_group_offset2921;
        
        /// <summary>
        /// signal_encoding_type_def opens with 96 and 41. Each type gives a name and 41, then
        /// entries ended by 33: logical_value, physical_range, or the bare literals 97 or 98. Two
        /// 47 matches end it.
        /// </summary>
        public static readonly BitSet FOLLOW_96_in_signal_encoding_type_def2937;
        
        public static readonly BitSet FOLLOW_41_in_signal_encoding_type_def2941;
        
        public static readonly BitSet FOLLOW_signal_encoding_type_name_in_signal_encoding_type_def2947;
        
        public static readonly BitSet FOLLOW_41_in_signal_encoding_type_def2952;
        
        public static readonly BitSet FOLLOW_logical_value_in_signal_encoding_type_def2959;
        
        public static readonly BitSet FOLLOW_33_in_signal_encoding_type_def2961;
        
        public static readonly BitSet FOLLOW_physical_range_in_signal_encoding_type_def2966;
        
        public static readonly BitSet FOLLOW_33_in_signal_encoding_type_def2968;
        
        public static readonly BitSet FOLLOW_97_in_signal_encoding_type_def2972;
        
        public static readonly BitSet FOLLOW_33_in_signal_encoding_type_def2974;
        
        public static readonly BitSet FOLLOW_98_in_signal_encoding_type_def2978;
        
        public static readonly BitSet FOLLOW_33_in_signal_encoding_type_def2980;
        
        public static readonly BitSet FOLLOW_47_in_signal_encoding_type_def2987;
        
        public static readonly BitSet FOLLOW_47_in_signal_encoding_type_def2993;
        
        /// <summary>
        /// signal_encoding_type_name is an identifier. signal_representation_def uses the same rule
        /// to refer back to these names.
        /// </summary>
        public static readonly BitSet FOLLOW_identifier_in_signal_encoding_type_name3006;
        
        /// <summary>
        /// logical_value is literal 99, 44, a signal_value, then a text_info position after a
        /// second 44.
        /// </summary>
        public static readonly BitSet FOLLOW_99_in_logical_value3016;
        
        public static readonly BitSet FOLLOW_44_in_logical_value3018;
        
        public static readonly BitSet FOLLOW_signal_value_in_logical_value3020;
        
        public static readonly BitSet FOLLOW_44_in_logical_value3023;
        
        public static readonly BitSet FOLLOW_text_info_in_logical_value3025;
        
        /// <summary>
        /// signal_value is an integer and text_info a char_string, so each value's text is a STRING
        /// token.
        /// </summary>
        public static readonly BitSet FOLLOW_integer_in_signal_value3037;
        
        public static readonly BitSet FOLLOW_char_string_in_text_info3047;
        
        /// <summary>
        /// physical_range is literal 100, then min_value, max_value, scale and offset, each after a
        /// 44. A text_info position follows a further 44.
        /// </summary>
        public static readonly BitSet FOLLOW_100_in_physical_range3057;
        
        public static readonly BitSet FOLLOW_44_in_physical_range3059;
        
        public static readonly BitSet FOLLOW_min_value_in_physical_range3061;
        
        public static readonly BitSet FOLLOW_44_in_physical_range3063;
        
        public static readonly BitSet FOLLOW_max_value_in_physical_range3065;
        
        public static readonly BitSet FOLLOW_44_in_physical_range3067;
        
        public static readonly BitSet FOLLOW_scale_in_physical_range3069;
        
        public static readonly BitSet FOLLOW_44_in_physical_range3071;
        
        public static readonly BitSet FOLLOW_offset_in_physical_range3073;
        
        public static readonly BitSet FOLLOW_44_in_physical_range3076;
        
        public static readonly BitSet FOLLOW_text_info_in_physical_range3078;
        
        /// <summary>
        /// min_value and max_value are integers, while scale and offset go through real_or_integer.
        /// Only the latter two may be FLOAT.
        /// </summary>
        public static readonly BitSet FOLLOW_integer_in_min_value3088;
        
        public static readonly BitSet FOLLOW_integer_in_max_value3097;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_scale3106;
        
        public static readonly BitSet FOLLOW_real_or_integer_in_offset3114;
        
        /// <summary>
        /// signal_representation_def opens with 101 and 41. Each entry gives an encoding type name,
        /// 43, a signal_name and further signal_name positions after 44, and ends with 33. The
        /// rule's last token is 47.
        /// </summary>
        public static readonly BitSet FOLLOW_101_in_signal_representation_def3131;
        
        public static readonly BitSet FOLLOW_41_in_signal_representation_def3135;
        
        public static readonly BitSet FOLLOW_signal_encoding_type_name_in_signal_representation_def3141;
        
        public static readonly BitSet FOLLOW_43_in_signal_representation_def3143;
        
        public static readonly BitSet FOLLOW_signal_name_in_signal_representation_def3145;
        
        public static readonly BitSet FOLLOW_44_in_signal_representation_def3148;
        
        public static readonly BitSet FOLLOW_signal_name_in_signal_representation_def3150;
        
        public static readonly BitSet FOLLOW_33_in_signal_representation_def3154;
        
        public static readonly BitSet FOLLOW_47_in_signal_representation_def3160;
        
        /// <summary>
        /// integer matches one token whose type belongs to a set, not to a single type, so this
        /// follow set is keyed by that set match instead of by a token name.
        /// </summary>
        public static readonly BitSet FOLLOW_set_in_integer3178;
        
        /// <summary>
        /// real_or_integer has two follow sets, one for each alternative: the integer rule or a
        /// FLOAT token.
        /// </summary>
        public static readonly BitSet FOLLOW_integer_in_real_or_integer3194;
        
        public static readonly BitSet FOLLOW_FLOAT_in_real_or_integer3198;
        
        /// <summary>
        /// char_string matches a single STRING token.
        /// </summary>
        public static readonly BitSet FOLLOW_STRING_in_char_string3208;
        
        /// <summary>
        /// identifier matches a single ID token, and every name rule above reduces to it.
        /// </summary>
        public static readonly BitSet FOLLOW_ID_in_identifier3220;
    }
}
