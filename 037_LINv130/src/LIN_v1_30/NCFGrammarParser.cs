/*
 * Holds the token numbering and follow sets of an ANTLR 3 parser for node scripts built from
 * frames, signals, encodings and diagnostics, plus hand-written members that collect errors while
 * parsing. The constructors hand the token stream and recognizer state to the base Parser and
 * prepare the cyclic decision predictors before any rule is called. Syntax errors reach
 * GetErrorMessage through the base recognizer, which keeps the standard text and also appends a
 * line and column entry to ErrorsList. ValidateDupliate adds a second kind of entry to that list
 * when a section keyword repeats inside one node, using DuplicateSection to remember what it has
 * seen. After parsing, callers read ErrorsList to get both kinds of error together.
 */
namespace LIN_v1_30 {
using System;
using System.Drawing.Design;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using CyGrammar;

using System.Drawing.Design;
using NorleNo.Extensions.Gde;
using UIFramework.Product2.WinForms;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public partial class NCFGrammarParser : Parser
{
    /// <summary>
    /// Token type numbers shared with the lexer. Each T__NN stands for a literal token of the
    /// grammar and its value is its number, so T__68 is 68. These values must match the lexer's
    /// token types and the positions in tokenNames, or matching and error text will name the wrong
    /// token.
    /// </summary>
    public const int T__68 = 68;
    public const int T__69 = 69;
    public const int T__66 = 66;
    public const int T__67 = 67;
    public const int T__29 = 29;
    public const int T__64 = 64;
    public const int T__28 = 28;
    public const int T__65 = 65;
    public const int T__27 = 27;
    public const int T__62 = 62;
    public const int T__26 = 26;
    public const int T__63 = 63;
    public const int FLOAT = 19;
    public const int ID = 21;
    public const int T__61 = 61;
    /// <summary>
    /// EOF is -1, as in the ANTLR runtime. The script rule matches it last (see
    /// FOLLOW_EOF_in_script), so any input left after the last node is reported rather than
    /// silently dropped.
    /// </summary>
    public const int EOF = -1;
    public const int T__60 = 60;
    public const int TYPE = 13;
    public const int T__55 = 55;
    public const int T__56 = 56;
    public const int T__57 = 57;
    public const int T__58 = 58;
    public const int T__51 = 51;
    public const int T__52 = 52;
    public const int T__53 = 53;
    public const int T__54 = 54;
    public const int HEX = 18;
    public const int FRAMEKIND = 7;
    public const int T__59 = 59;
    public const int NODENAME = 6;
    public const int SCALAR = 15;
    public const int NODES = 5;
    public const int ENCODINGVALUE = 8;
    public const int BITRATETYPE = 11;
    public const int T__50 = 50;
    public const int ARRAY = 16;
    public const int T__42 = 42;
    public const int T__43 = 43;
    public const int T__40 = 40;
    public const int T__41 = 41;
    public const int T__46 = 46;
    public const int T__47 = 47;
    public const int T__44 = 44;
    public const int T__45 = 45;
    public const int BITRATE = 10;
    public const int T__48 = 48;
    public const int T__49 = 49;
    public const int INT = 17;
    public const int SPECIALSYMBOL = 22;
    public const int VALUE = 14;
    /// <summary>
    /// ANTLR 3 reserves token types 0 to 3 for itself, so the named types start at 4. ROOT to ARRAY
    /// take 4 to 16, INT to CMT2 take 17 to 25, and the literal tokens take 26 to 76.
    /// </summary>
    public const int ROOT = 4;
    public const int T__30 = 30;
    public const int T__31 = 31;
    public const int T__32 = 32;
    public const int CMT1 = 24;
    public const int WS = 23;
    public const int T__71 = 71;
    public const int T__33 = 33;
    public const int T__72 = 72;
    public const int T__34 = 34;
    public const int T__35 = 35;
    public const int T__70 = 70;
    public const int T__36 = 36;
    public const int T__37 = 37;
    public const int T__38 = 38;
    public const int T__39 = 39;
    public const int CMT2 = 25;
    public const int NONE = 12;
    public const int T__76 = 76;
    public const int T__75 = 75;
    public const int T__74 = 74;
    public const int T__73 = 73;
    public const int ENCODINGNAME = 9;
    public const int STRING = 20;

    /// <summary>
    /// Display names indexed by token type and returned through TokenNames. The base recognizer
    /// uses it to print tokens in error text, so index 21 must hold the name for ID, and so on for
    /// every type.
    /// </summary>
    public static readonly string[] tokenNames;

    /// <summary>
    /// Follow sets in the ANTLR 3 form: each field holds the token types that may come after the
    /// named element at that point in the named rule. Before a rule calls a subrule it pushes the
    /// matching set, and on a mismatch recovery uses the stacked sets to decide which tokens to
    /// skip. As these names show, script reads T__26, T__27, T__28, T__29, a char_string and T__27,
    /// then node definitions, then EOF.
    /// </summary>
    public static readonly BitSet FOLLOW_26_in_script210;
    public static readonly BitSet FOLLOW_27_in_script212;
    public static readonly BitSet FOLLOW_28_in_script216;
    public static readonly BitSet FOLLOW_29_in_script218;
    public static readonly BitSet FOLLOW_char_string_in_script220;
    public static readonly BitSet FOLLOW_27_in_script222;
    public static readonly BitSet FOLLOW_node_definition_in_script227;
    public static readonly BitSet FOLLOW_EOF_in_script233;
    /// <summary>
    /// node_definition reads T__30, a node name and T__31, then any of the general, diagnostic,
    /// frame, encoding, status and free text sections, and closes on T__32. Each section therefore
    /// has its own follow set inside this rule.
    /// </summary>
    public static readonly BitSet FOLLOW_30_in_node_definition272;
    public static readonly BitSet FOLLOW_node_name_in_node_definition278;
    public static readonly BitSet FOLLOW_31_in_node_definition284;
    public static readonly BitSet FOLLOW_general_definition_in_node_definition291;
    public static readonly BitSet FOLLOW_diagnostic_definition_in_node_definition300;
    public static readonly BitSet FOLLOW_frame_definition_in_node_definition309;
    public static readonly BitSet FOLLOW_encoding_definition_in_node_definition318;
    public static readonly BitSet FOLLOW_status_management_in_node_definition327;
    public static readonly BitSet FOLLOW_free_text_definition_in_node_definition336;
    public static readonly BitSet FOLLOW_32_in_node_definition342;
    public static readonly BitSet FOLLOW_identifier_in_node_name390;
    public static readonly BitSet FOLLOW_33_in_general_definition421;
    public static readonly BitSet FOLLOW_31_in_general_definition426;
    public static readonly BitSet FOLLOW_34_in_general_definition438;
    public static readonly BitSet FOLLOW_29_in_general_definition440;
    public static readonly BitSet FOLLOW_char_string_in_general_definition446;
    public static readonly BitSet FOLLOW_27_in_general_definition448;
    public static readonly BitSet FOLLOW_35_in_general_definition461;
    public static readonly BitSet FOLLOW_29_in_general_definition463;
    public static readonly BitSet FOLLOW_integer_in_general_definition469;
    public static readonly BitSet FOLLOW_27_in_general_definition471;
    public static readonly BitSet FOLLOW_36_in_general_definition484;
    public static readonly BitSet FOLLOW_29_in_general_definition486;
    public static readonly BitSet FOLLOW_integer_in_general_definition492;
    public static readonly BitSet FOLLOW_27_in_general_definition494;
    public static readonly BitSet FOLLOW_37_in_general_definition507;
    public static readonly BitSet FOLLOW_29_in_general_definition509;
    public static readonly BitSet FOLLOW_integer_in_general_definition515;
    public static readonly BitSet FOLLOW_27_in_general_definition517;
    public static readonly BitSet FOLLOW_38_in_general_definition530;
    public static readonly BitSet FOLLOW_29_in_general_definition532;
    public static readonly BitSet FOLLOW_bitrate_definition_in_general_definition538;
    public static readonly BitSet FOLLOW_27_in_general_definition540;
    public static readonly BitSet FOLLOW_39_in_general_definition552;
    public static readonly BitSet FOLLOW_29_in_general_definition554;
    public static readonly BitSet FOLLOW_char_string_in_general_definition560;
    public static readonly BitSet FOLLOW_27_in_general_definition562;
    public static readonly BitSet FOLLOW_32_in_general_definition576;
    /// <summary>
    /// Several alternatives of bitrate_definition each end in a real_or_integer followed by T__42.
    /// That is why the same pair of follow sets appears more than once here with different
    /// suffixes.
    /// </summary>
    public static readonly BitSet FOLLOW_40_in_bitrate_definition647;
    public static readonly BitSet FOLLOW_41_in_bitrate_definition650;
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition656;
    public static readonly BitSet FOLLOW_42_in_bitrate_definition658;
    public static readonly BitSet FOLLOW_43_in_bitrate_definition663;
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition669;
    public static readonly BitSet FOLLOW_42_in_bitrate_definition671;
    public static readonly BitSet FOLLOW_44_in_bitrate_definition681;
    public static readonly BitSet FOLLOW_31_in_bitrate_definition683;
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition689;
    public static readonly BitSet FOLLOW_42_in_bitrate_definition691;
    public static readonly BitSet FOLLOW_45_in_bitrate_definition694;
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition700;
    public static readonly BitSet FOLLOW_42_in_bitrate_definition702;
    public static readonly BitSet FOLLOW_32_in_bitrate_definition706;
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition718;
    public static readonly BitSet FOLLOW_42_in_bitrate_definition720;
    public static readonly BitSet FOLLOW_46_in_diagnostic_definition822;
    public static readonly BitSet FOLLOW_31_in_diagnostic_definition827;
    public static readonly BitSet FOLLOW_47_in_diagnostic_definition838;
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition840;
    public static readonly BitSet FOLLOW_nad_in_diagnostic_definition846;
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition849;
    public static readonly BitSet FOLLOW_48_in_diagnostic_definition862;
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition864;
    public static readonly BitSet FOLLOW_integer_in_diagnostic_definition870;
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition872;
    public static readonly BitSet FOLLOW_49_in_diagnostic_definition885;
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition887;
    public static readonly BitSet FOLLOW_real_or_integer_in_diagnostic_definition894;
    public static readonly BitSet FOLLOW_50_in_diagnostic_definition896;
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition898;
    public static readonly BitSet FOLLOW_51_in_diagnostic_definition911;
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition913;
    public static readonly BitSet FOLLOW_real_or_integer_in_diagnostic_definition919;
    public static readonly BitSet FOLLOW_50_in_diagnostic_definition921;
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition923;
    public static readonly BitSet FOLLOW_52_in_diagnostic_definition936;
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition938;
    public static readonly BitSet FOLLOW_real_or_integer_in_diagnostic_definition944;
    public static readonly BitSet FOLLOW_50_in_diagnostic_definition946;
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition948;
    public static readonly BitSet FOLLOW_53_in_diagnostic_definition961;
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition963;
    public static readonly BitSet FOLLOW_real_or_integer_in_diagnostic_definition969;
    public static readonly BitSet FOLLOW_50_in_diagnostic_definition971;
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition973;
    public static readonly BitSet FOLLOW_54_in_diagnostic_definition986;
    public static readonly BitSet FOLLOW_array_in_diagnostic_definition992;
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition994;
    public static readonly BitSet FOLLOW_55_in_diagnostic_definition1007;
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition1009;
    public static readonly BitSet FOLLOW_integer_in_diagnostic_definition1016;
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition1018;
    public static readonly BitSet FOLLOW_32_in_diagnostic_definition1026;
    /// <summary>
    /// nad takes two integers joined either by T__45 or by T__56. array is a list of integers split
    /// by T__45 and placed between T__31 and T__32.
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_nad1112;
    public static readonly BitSet FOLLOW_45_in_nad1115;
    public static readonly BitSet FOLLOW_integer_in_nad1117;
    public static readonly BitSet FOLLOW_integer_in_nad1136;
    public static readonly BitSet FOLLOW_56_in_nad1138;
    public static readonly BitSet FOLLOW_integer_in_nad1140;
    public static readonly BitSet FOLLOW_31_in_array1157;
    public static readonly BitSet FOLLOW_integer_in_array1159;
    public static readonly BitSet FOLLOW_45_in_array1162;
    public static readonly BitSet FOLLOW_integer_in_array1164;
    public static readonly BitSet FOLLOW_32_in_array1168;
    public static readonly BitSet FOLLOW_57_in_frame_definition1192;
    public static readonly BitSet FOLLOW_31_in_frame_definition1196;
    public static readonly BitSet FOLLOW_single_frame_in_frame_definition1201;
    public static readonly BitSet FOLLOW_32_in_frame_definition1206;
    public static readonly BitSet FOLLOW_frame_kind_in_single_frame1245;
    public static readonly BitSet FOLLOW_frame_name_in_single_frame1251;
    public static readonly BitSet FOLLOW_31_in_single_frame1269;
    public static readonly BitSet FOLLOW_58_in_single_frame1280;
    public static readonly BitSet FOLLOW_29_in_single_frame1282;
    public static readonly BitSet FOLLOW_integer_in_single_frame1288;
    public static readonly BitSet FOLLOW_27_in_single_frame1290;
    public static readonly BitSet FOLLOW_59_in_single_frame1303;
    public static readonly BitSet FOLLOW_29_in_single_frame1305;
    public static readonly BitSet FOLLOW_integer_in_single_frame1311;
    public static readonly BitSet FOLLOW_50_in_single_frame1313;
    public static readonly BitSet FOLLOW_27_in_single_frame1315;
    public static readonly BitSet FOLLOW_60_in_single_frame1328;
    public static readonly BitSet FOLLOW_29_in_single_frame1330;
    public static readonly BitSet FOLLOW_integer_in_single_frame1336;
    public static readonly BitSet FOLLOW_50_in_single_frame1338;
    public static readonly BitSet FOLLOW_27_in_single_frame1340;
    public static readonly BitSet FOLLOW_61_in_single_frame1353;
    public static readonly BitSet FOLLOW_29_in_single_frame1355;
    public static readonly BitSet FOLLOW_identifier_in_single_frame1361;
    public static readonly BitSet FOLLOW_27_in_single_frame1363;
    public static readonly BitSet FOLLOW_signal_definition_in_single_frame1386;
    public static readonly BitSet FOLLOW_32_in_single_frame1393;
    /// <summary>
    /// Sets named with "set_in" belong to set matches, where one token is accepted if its type is
    /// any of several types rather than one fixed type.
    /// </summary>
    public static readonly BitSet FOLLOW_set_in_frame_kind0;
    public static readonly BitSet FOLLOW_identifier_in_frame_name1472;
    public static readonly BitSet FOLLOW_64_in_signal_definition1485;
    public static readonly BitSet FOLLOW_31_in_signal_definition1489;
    public static readonly BitSet FOLLOW_signal_name_in_signal_definition1499;
    public static readonly BitSet FOLLOW_31_in_signal_definition1501;
    public static readonly BitSet FOLLOW_signal_properties_in_signal_definition1503;
    public static readonly BitSet FOLLOW_32_in_signal_definition1506;
    public static readonly BitSet FOLLOW_32_in_signal_definition1512;
    public static readonly BitSet FOLLOW_identifier_in_signal_name1543;
    public static readonly BitSet FOLLOW_65_in_signal_properties1575;
    public static readonly BitSet FOLLOW_29_in_signal_properties1577;
    public static readonly BitSet FOLLOW_init_value_in_signal_properties1583;
    public static readonly BitSet FOLLOW_27_in_signal_properties1585;
    public static readonly BitSet FOLLOW_66_in_signal_properties1597;
    public static readonly BitSet FOLLOW_29_in_signal_properties1599;
    public static readonly BitSet FOLLOW_integer_in_signal_properties1605;
    public static readonly BitSet FOLLOW_27_in_signal_properties1607;
    public static readonly BitSet FOLLOW_67_in_signal_properties1619;
    public static readonly BitSet FOLLOW_29_in_signal_properties1621;
    public static readonly BitSet FOLLOW_integer_in_signal_properties1627;
    public static readonly BitSet FOLLOW_27_in_signal_properties1629;
    public static readonly BitSet FOLLOW_encoding_name_in_signal_properties1641;
    public static readonly BitSet FOLLOW_27_in_signal_properties1643;
    public static readonly BitSet FOLLOW_init_value_scalar_in_init_value1689;
    public static readonly BitSet FOLLOW_init_value_array_in_init_value1693;
    public static readonly BitSet FOLLOW_integer_in_init_value_scalar1702;
    public static readonly BitSet FOLLOW_31_in_init_value_array1725;
    public static readonly BitSet FOLLOW_integer_in_init_value_array1727;
    public static readonly BitSet FOLLOW_45_in_init_value_array1730;
    public static readonly BitSet FOLLOW_integer_in_init_value_array1732;
    public static readonly BitSet FOLLOW_32_in_init_value_array1737;
    public static readonly BitSet FOLLOW_68_in_encoding_definition1770;
    public static readonly BitSet FOLLOW_31_in_encoding_definition1774;
    public static readonly BitSet FOLLOW_encode_in_encoding_definition1779;
    public static readonly BitSet FOLLOW_32_in_encoding_definition1784;
    public static readonly BitSet FOLLOW_encoding_name_in_encode1808;
    public static readonly BitSet FOLLOW_31_in_encode1813;
    public static readonly BitSet FOLLOW_logical_value_in_encode1818;
    public static readonly BitSet FOLLOW_physical_range_in_encode1822;
    public static readonly BitSet FOLLOW_bcd_value_in_encode1826;
    public static readonly BitSet FOLLOW_ascii_value_in_encode1830;
    public static readonly BitSet FOLLOW_32_in_encode1835;
    public static readonly BitSet FOLLOW_identifier_in_encoding_name1853;
    public static readonly BitSet FOLLOW_69_in_logical_value1865;
    public static readonly BitSet FOLLOW_45_in_logical_value1867;
    public static readonly BitSet FOLLOW_integer_in_logical_value1869;
    public static readonly BitSet FOLLOW_45_in_logical_value1872;
    public static readonly BitSet FOLLOW_char_string_in_logical_value1874;
    public static readonly BitSet FOLLOW_27_in_logical_value1878;
    public static readonly BitSet FOLLOW_70_in_physical_range1889;
    public static readonly BitSet FOLLOW_45_in_physical_range1891;
    public static readonly BitSet FOLLOW_integer_in_physical_range1893;
    public static readonly BitSet FOLLOW_45_in_physical_range1895;
    public static readonly BitSet FOLLOW_integer_in_physical_range1897;
    public static readonly BitSet FOLLOW_45_in_physical_range1899;
    public static readonly BitSet FOLLOW_real_or_integer_in_physical_range1901;
    public static readonly BitSet FOLLOW_45_in_physical_range1903;
    public static readonly BitSet FOLLOW_real_or_integer_in_physical_range1905;
    public static readonly BitSet FOLLOW_45_in_physical_range1908;
    public static readonly BitSet FOLLOW_char_string_in_physical_range1910;
    public static readonly BitSet FOLLOW_27_in_physical_range1914;
    public static readonly BitSet FOLLOW_71_in_bcd_value1925;
    public static readonly BitSet FOLLOW_27_in_bcd_value1927;
    public static readonly BitSet FOLLOW_72_in_ascii_value1936;
    public static readonly BitSet FOLLOW_27_in_ascii_value1938;
    public static readonly BitSet FOLLOW_73_in_status_management1967;
    public static readonly BitSet FOLLOW_31_in_status_management1972;
    public static readonly BitSet FOLLOW_74_in_status_management1983;
    public static readonly BitSet FOLLOW_29_in_status_management1985;
    public static readonly BitSet FOLLOW_identifier_in_status_management1987;
    public static readonly BitSet FOLLOW_27_in_status_management1989;
    public static readonly BitSet FOLLOW_75_in_status_management2002;
    public static readonly BitSet FOLLOW_29_in_status_management2004;
    public static readonly BitSet FOLLOW_arraystring_in_status_management2006;
    public static readonly BitSet FOLLOW_27_in_status_management2008;
    public static readonly BitSet FOLLOW_32_in_status_management2016;
    public static readonly BitSet FOLLOW_identifier_in_arraystring2053;
    public static readonly BitSet FOLLOW_45_in_arraystring2055;
    public static readonly BitSet FOLLOW_integer_in_arrayinteger2076;
    public static readonly BitSet FOLLOW_45_in_arrayinteger2078;
    public static readonly BitSet FOLLOW_76_in_free_text_definition2106;
    public static readonly BitSet FOLLOW_31_in_free_text_definition2110;
    public static readonly BitSet FOLLOW_char_string_in_free_text_definition2115;
    public static readonly BitSet FOLLOW_32_in_free_text_definition2119;
    public static readonly BitSet FOLLOW_set_in_integer2148;
    /// <summary>
    /// real_or_integer accepts either an integer or a FLOAT token. char_string and identifier each
    /// match a single STRING or ID token.
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_real_or_integer2164;
    public static readonly BitSet FOLLOW_FLOAT_in_real_or_integer2168;
    public static readonly BitSet FOLLOW_STRING_in_char_string2181;
    public static readonly BitSet FOLLOW_ID_in_identifier2196;

    #region constructor
    /// <summary>
    /// Exposes the adaptor field through a new property that hides the one inherited from Parser.
    /// Set it before parsing so that every result tree is built by the same adaptor.
    /// </summary>
    public new ITreeAdaptor TreeAdaptor
    {
        get
        {
            return this.adaptor;
        }
        set
        {
            this.adaptor = value;
        }
    }

    /// <summary>
    /// Starts from a fresh RecognizerSharedState, so this parser begins with an empty follow stack
    /// and cleared error flags.
    /// </summary>
    public NCFGrammarParser(ITokenStream input)
        : this(input, new RecognizerSharedState())
    {
    }

    /// <summary>
    /// Lets the caller supply the shared state object. The base recognizer keeps its follow stack
    /// and error-recovery flags there between rule calls.
    /// </summary>
    public NCFGrammarParser(ITokenStream input, RecognizerSharedState state)
        : base(input, state)
    {
        // Prepares the cyclic decision predictors in the constructor, because rule methods may
        // consult them from their very first call.
        InitializeCyclicDFAs();

    }
    #endregion constructor

    /// <summary>
    /// The default adaptor produces CommonTree nodes. It is an instance field, so each parser
    /// instance has its own adaptor.
    /// </summary>
    protected ITreeAdaptor adaptor = new CommonTreeAdaptor();

    /// <summary>
    /// Collects syntax errors from GetErrorMessage and duplicate-section errors from
    /// ValidateDupliate in the order they are found. Nothing here clears it, so a parser instance
    /// that is used again keeps its earlier entries.
    /// </summary>
    public List<GarlaBexFileError> ErrorsList = new List<GarlaBexFileError>();
    /// <summary>
    /// Holds keys made of a node name, a space and a section token's text, such as "N1 X". A key
    /// that is already present marks that section as repeated within that node.
    /// </summary>
    private Collection<string> DuplicateSection = new Collection<string>();
    private Collection<string> AbsentSection = new Collection<string>();

    /// <summary>
    /// Returns the shared static table, so every parser instance reports the same token names.
    /// </summary>
    public override string[] TokenNames
    {
        get { return tokenNames; }
    }

    /// <summary>
    /// A fixed grammar path reported through the recognizer API. It only names the source grammar
    /// and is not read here.
    /// </summary>
    public override string GrammarFileName
    {
        get { return "C:\\ANTLR\\NCFGrammar.g"; }
    }

    /// <summary>
    /// The base recognizer calls this when it reports a recognition error. ANTLR 3 does not report
    /// new errors while it is still recovering from an earlier one, so a burst of errors may add
    /// only one entry.
    /// </summary>
    public override string GetErrorMessage(RecognitionException e, string[] tokenNames)
    {
        // The base text depends on the kind of exception. For example, a mismatched token gives a
        // message that names the expected and found tokens, using tokenNames.
        string text = base.GetErrorMessage(e, tokenNames);

        // GarlaBexFileError is assigned field by field without a constructor call, so it is a struct;
        // all three fields must be set before it is added, or the compiler rejects the use of an
        // unassigned local.
        GarlaBexFileError error;
        // In ANTLR tokens the line is one-based and the column zero-based. An error at the first
        // character of the third line is therefore stored as 3 and 0.
        error.m_lineNumber = e.Line;
        error.m_charPositionInLine = e.CharPositionInLine;
        error.m_message = text;

        // The entry is recorded before returning, so it exists even if the caller throws the
        // returned text away.
        ErrorsList.Add(error);

        // Returning the text unchanged keeps the base display path working, so the message is
        // still shown as the runtime normally does.
        return text;
    }


    private const string errorFormat = "line {0} : {1} {2}";
    private const string messageFormat = "{0} struct is absent";

    private string curnNodeName;

    /// <summary>
    /// Message for a repeated section. Only {0} is filled, with the token text, so the node name
    /// from the key does not appear in the message.
    /// </summary>
    private const string error = "Instance of \"{0}\" already present in file. " +
                                 "Duplicates for such type of declaration are not allowed.";

    private const string duplicateNodeFormat = "Instance of \"{0}\" is already present " +
                                               "in file. Duplicates of such type of " +
                                               "declaration are not allowed.";

    /// <summary>
    /// Records the first time a section keyword appears in each node and reports every later one.
    /// Call it with the current node name and the section's keyword token each time a section
    /// starts. With nodeName "N1" and token text "X", the first call stores "N1 X" and the second
    /// adds an error at that token's line and column. The same keyword under another node name
    /// gives a different key and passes.
    /// </summary>
    private void ValidateDupliate(string nodeName, IToken token)
    {
        // Joining the two parts with a space makes the check per node: a section may repeat across
        // nodes but not inside one.
        if (!DuplicateSection.Contains(nodeName + " " + token.Text))
        {
            DuplicateSection.Add(nodeName + " " + token.Text);
        }
        else
        {

            // Uses the const named error. Inside GetErrorMessage a local with the same name hides
            // this const, but here the name refers to the message string.
            var errorString = String.Format(error, token.Text);
            GarlaBexFileError fileerror;
            fileerror.m_message = errorString;
            // The position comes from the repeated token itself, so the error points at the second
            // occurrence, not the first.
            fileerror.m_lineNumber = token.Line;
            fileerror.m_charPositionInLine = token.CharPositionInLine; ;
            // Goes into the same list as syntax errors, so callers see both kinds in one place, in
            // the order they were found.
            ErrorsList.Add(fileerror);
        }
    }
}
}
