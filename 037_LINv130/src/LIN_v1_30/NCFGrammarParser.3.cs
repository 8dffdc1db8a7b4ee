/*
 * Builds, once per process, the static lookup data an ANTLR 3 parser needs for a grammar of node
 * capability files. It fills a table mapping each token type number to a printable name, and one
 * follow set per grammar position naming the token types allowed to come next. All of it happens
 * in a static constructor, which the runtime runs before the parser class is first used, so these
 * fields are ready before any parsing starts. Each follow set is a BitSet whose bit n stands for
 * token type n, the same number that indexes the name table, so the two must be kept in step.
 */
namespace LIN_v1_30 {
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Xml.XPath;
using System.Xml.Linq;
using UIFramework.Product2.WinForms;
using CANoe.Extensions;
using Com = Vector.CANoe.Extensions.InternalObjects;


using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using Stack 		= Antlr.Runtime.Collections.StackList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using System.Collections.Generic;

using System.Windows.Forms;
using System.Xml.Linq;


using System.Runtime.CompilerServices;
using System.Diagnostics.Contracts;




using Antlr.Runtime;

public partial class NCFGrammarParser : Parser {
    /// <summary>
    /// Runs once, before the first use of the class, and only assigns static fields from constants;
    /// nothing here depends on parser input. By C# rules, an exception thrown here would surface as
    /// a TypeInitializationException on first use of the parser.
    /// </summary>
    static NCFGrammarParser() {
        // The index in this array is the token type. Entries 0 to 3 are the ANTLR runtime's
        // reserved types (invalid, end of rule, tree down and tree up), 4 to 25 are named token
        // types, and from 26 on come the grammar's quoted literals, so ';' is type 27 and
        // 'free_text' is type 76. Error messages print these names, and every bit in the follow
        // sets below assumes exactly these positions, so inserting or reordering an entry shifts
        // their meaning.
        tokenNames = new string[] {
        	"<invalid>", "<EOR>", "<DOWN>", "<UP>", "ROOT", "NODES", "NODENAME", "FRAMEKIND", 
        	"ENCODINGVALUE", "ENCODINGNAME", "BITRATE", "BITRATETYPE", "NONE", "TYPE", 
        	"VALUE", "SCALAR", "ARRAY", "INT", "HEX", "FLOAT", "STRING", "ID", "SPECIALSYMBOL", 
        	"WS", "CMT1", "CMT2", "'node_capability_file'", "';'", "'LIN_language_version'", 
        	"'='", "'node'", "'{'", "'}'", "'general'", "'LIN_protocol_version'", 
        	"'supplier'", "'function'", "'variant'", "'bitrate'", "'sends_wake_up_signal'", 
        	"'automatic'", "'min'", "'kbps'", "'max'", "'select'", "','", "'diagnostic'", 
        	"'NAD'", "'diagnostic_class'", "'P2_min'", "'ms'", "'ST_min'", "'N_As_timeout'", 
        	"'N_Cr_timeout'", "'support_sid'", "'max_message_length'", "'to'", "'frames'", 
        	"'length'", "'min_period'", "'max_period'", "'event_triggered_frame'", 
        	"'publish'", "'subscribe'", "'signals'", "'init_value'", "'size'", "'offset'", 
        	"'encoding'", "'logical_value'", "'physical_value'", "'bcd_value'", "'ascii_value'", 
        	"'status_management'", "'response_error'", "'fault_state_signals'", "'free_text'"
        };
        // Each name pairs a grammar element with the rule it appears in; the value lists the token
        // types that may come right after it. One ulong covers types 0 to 63: 0x8000000 is 1
        // shifted left 27, type 27, so only ';' may follow 'node_capability_file'. In the ANTLR 3
        // runtime such sets are consulted on a mismatch, to decide whether a token can be skipped
        // or assumed missing and where to resynchronize.
        FOLLOW_26_in_script210 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_script212 = new BitSet(new ulong[]{0x10000000});
        FOLLOW_28_in_script216 = new BitSet(new ulong[]{0x20000000});
        // 0x100000 is bit 20, STRING, so the language version after '=' must be a single string
        // token, then ';'.
        FOLLOW_29_in_script218 = new BitSet(new ulong[]{0x100000});
        FOLLOW_char_string_in_script220 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_script222 = new BitSet(new ulong[]{0x40000000});
        // After a node definition the follow is 0x40000000, bit 30 or 'node', the same as after
        // the header's ';', so the script reads a run of node blocks; once anything other than
        // 'node' comes, only EOF is expected.
        FOLLOW_node_definition_in_script227 = new BitSet(new ulong[]{0x40000000});
        // 0x2 is bit 1, the end-of-rule type: nothing inside this rule comes next, so recovery
        // falls back to what the calling rule expects. A set of just 0x2 marks the last element of
        // a rule or of one of its alternatives.
        FOLLOW_EOF_in_script233 = new BitSet(new ulong[]{0x2});
        FOLLOW_30_in_node_definition272 = new BitSet(new ulong[]{0x200000});
        FOLLOW_node_name_in_node_definition278 = new BitSet(new ulong[]{0x80000000});
        // Two words cover types 0 to 127; bit k of the second word is type 64 + k. First word
        // 0x200400300000000 sets bits 32, 33, 46 and 57 ('}', 'general', 'diagnostic', 'frames');
        // second word 0x1210 sets bits 4, 9 and 12, types 68, 73 and 76 ('encoding',
        // 'status_management', 'free_text'). So after '{' the node body may open any of the six
        // sections or close.
        FOLLOW_31_in_node_definition284 = new BitSet(new ulong[]{0x200400300000000UL,0x1210});
        // The identical set after every section lets sections come in any order and repeat, with
        // '}' ending the loop; editing one copy alone would make recovery differ from section to
        // section.
        FOLLOW_general_definition_in_node_definition291 = new BitSet(new ulong[]{0x200400300000000UL,0x1210});
        FOLLOW_diagnostic_definition_in_node_definition300 = new BitSet(new ulong[]{0x200400300000000UL,0x1210});
        FOLLOW_frame_definition_in_node_definition309 = new BitSet(new ulong[]{0x200400300000000UL,0x1210});
        FOLLOW_encoding_definition_in_node_definition318 = new BitSet(new ulong[]{0x200400300000000UL,0x1210});
        FOLLOW_status_management_in_node_definition327 = new BitSet(new ulong[]{0x200400300000000UL,0x1210});
        FOLLOW_free_text_definition_in_node_definition336 = new BitSet(new ulong[]{0x200400300000000UL,0x1210});
        FOLLOW_32_in_node_definition342 = new BitSet(new ulong[]{0x2});
        FOLLOW_identifier_in_node_name390 = new BitSet(new ulong[]{0x2});
        FOLLOW_33_in_general_definition421 = new BitSet(new ulong[]{0x80000000});
        // 0xfd00000000 sets bit 32 and bits 34 to 39: '}' plus the six general keywords from
        // 'LIN_protocol_version' to 'sends_wake_up_signal'. Bit 33, 'general' itself, is not set.
        // The same set recurs after each statement's ';', so statements may come in any order.
        FOLLOW_31_in_general_definition426 = new BitSet(new ulong[]{0xfd00000000UL});
        FOLLOW_34_in_general_definition438 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_general_definition440 = new BitSet(new ulong[]{0x100000});
        FOLLOW_char_string_in_general_definition446 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_general_definition448 = new BitSet(new ulong[]{0xfd00000000UL});
        FOLLOW_35_in_general_definition461 = new BitSet(new ulong[]{0x20000000});
        // 0x60000 sets bits 17 and 18, INT and HEX, the two token types the integer rule matches.
        FOLLOW_29_in_general_definition463 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_general_definition469 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_general_definition471 = new BitSet(new ulong[]{0xfd00000000UL});
        FOLLOW_36_in_general_definition484 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_general_definition486 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_general_definition492 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_general_definition494 = new BitSet(new ulong[]{0xfd00000000UL});
        FOLLOW_37_in_general_definition507 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_general_definition509 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_general_definition515 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_general_definition517 = new BitSet(new ulong[]{0xfd00000000UL});
        FOLLOW_38_in_general_definition530 = new BitSet(new ulong[]{0x20000000});
        // 0x1100000e0000 sets bits 17 to 19 (INT, HEX, FLOAT) and bits 40 and 44 ('automatic',
        // 'select'): the three ways a bitrate_definition can begin, a number or one of the two
        // keywords.
        FOLLOW_29_in_general_definition532 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_bitrate_definition_in_general_definition538 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_general_definition540 = new BitSet(new ulong[]{0xfd00000000UL});
        FOLLOW_39_in_general_definition552 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_general_definition554 = new BitSet(new ulong[]{0x100000});
        FOLLOW_char_string_in_general_definition560 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_general_definition562 = new BitSet(new ulong[]{0xfd00000000UL});
        FOLLOW_32_in_general_definition576 = new BitSet(new ulong[]{0x2});
        // 0xa0000000002 sets bit 1 plus bits 41 and 43, so 'automatic' may end the rule at once or
        // be followed by a 'min' or 'max' clause.
        FOLLOW_40_in_bitrate_definition647 = new BitSet(new ulong[]{0xa0000000002UL});
        FOLLOW_41_in_bitrate_definition650 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_real_or_integer_in_bitrate_definition656 = new BitSet(new ulong[]{0x40000000000UL});
        // After the min clause's 'kbps', 0x80000000002 allows 'max' (bit 43) or the end of the
        // rule, so the max clause stays optional.
        FOLLOW_42_in_bitrate_definition658 = new BitSet(new ulong[]{0x80000000002UL});
        FOLLOW_43_in_bitrate_definition663 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_real_or_integer_in_bitrate_definition669 = new BitSet(new ulong[]{0x40000000000UL});
        FOLLOW_42_in_bitrate_definition671 = new BitSet(new ulong[]{0x2});
        // 'select' must be followed by '{' (bit 31) and a braced list of rates, each ending in
        // 'kbps'.
        FOLLOW_44_in_bitrate_definition681 = new BitSet(new ulong[]{0x80000000});
        FOLLOW_31_in_bitrate_definition683 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_real_or_integer_in_bitrate_definition689 = new BitSet(new ulong[]{0x40000000000UL});
        // 0x200100000000 sets bits 32 and 45: after each rate, ',' leads to another rate or '}'
        // closes the list.
        FOLLOW_42_in_bitrate_definition691 = new BitSet(new ulong[]{0x200100000000UL});
        FOLLOW_45_in_bitrate_definition694 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_real_or_integer_in_bitrate_definition700 = new BitSet(new ulong[]{0x40000000000UL});
        FOLLOW_42_in_bitrate_definition702 = new BitSet(new ulong[]{0x200100000000UL});
        FOLLOW_32_in_bitrate_definition706 = new BitSet(new ulong[]{0x2});
        // The bare-number alternative: a value followed by 'kbps' (0x40000000000, bit 42) and then
        // the end of the rule.
        FOLLOW_real_or_integer_in_bitrate_definition718 = new BitSet(new ulong[]{0x40000000000UL});
        FOLLOW_42_in_bitrate_definition720 = new BitSet(new ulong[]{0x2});
        FOLLOW_46_in_diagnostic_definition822 = new BitSet(new ulong[]{0x80000000});
        // 0xfb800100000000 sets bit 32 ('}'), bit 47 ('NAD'), bits 48, 49 and 51, and bits 52 to
        // 55: the eight statement keywords of this block. Bit 50, the 'ms' unit, is left out. The
        // same set follows each statement, so they may come in any order.
        FOLLOW_31_in_diagnostic_definition827 = new BitSet(new ulong[]{0xfb800100000000UL});
        FOLLOW_47_in_diagnostic_definition838 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_diagnostic_definition840 = new BitSet(new ulong[]{0x60000});
        FOLLOW_nad_in_diagnostic_definition846 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_diagnostic_definition849 = new BitSet(new ulong[]{0xfb800100000000UL});
        FOLLOW_48_in_diagnostic_definition862 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_diagnostic_definition864 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_diagnostic_definition870 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_diagnostic_definition872 = new BitSet(new ulong[]{0xfb800100000000UL});
        FOLLOW_49_in_diagnostic_definition885 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_diagnostic_definition887 = new BitSet(new ulong[]{0x1100000e0000UL});
        // 0x4000000000000 is bit 50, 'ms': each of the four real_or_integer entries in this block
        // must carry that unit before ';'.
        FOLLOW_real_or_integer_in_diagnostic_definition894 = new BitSet(new ulong[]{0x4000000000000UL});
        FOLLOW_50_in_diagnostic_definition896 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_diagnostic_definition898 = new BitSet(new ulong[]{0xfb800100000000UL});
        FOLLOW_51_in_diagnostic_definition911 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_diagnostic_definition913 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_real_or_integer_in_diagnostic_definition919 = new BitSet(new ulong[]{0x4000000000000UL});
        FOLLOW_50_in_diagnostic_definition921 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_diagnostic_definition923 = new BitSet(new ulong[]{0xfb800100000000UL});
        FOLLOW_52_in_diagnostic_definition936 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_diagnostic_definition938 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_real_or_integer_in_diagnostic_definition944 = new BitSet(new ulong[]{0x4000000000000UL});
        FOLLOW_50_in_diagnostic_definition946 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_diagnostic_definition948 = new BitSet(new ulong[]{0xfb800100000000UL});
        FOLLOW_53_in_diagnostic_definition961 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_diagnostic_definition963 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_real_or_integer_in_diagnostic_definition969 = new BitSet(new ulong[]{0x4000000000000UL});
        FOLLOW_50_in_diagnostic_definition971 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_diagnostic_definition973 = new BitSet(new ulong[]{0xfb800100000000UL});
        // 'support_sid' is followed directly by '{' (0x80000000), with no '=', because its value
        // is the braced array rule.
        FOLLOW_54_in_diagnostic_definition986 = new BitSet(new ulong[]{0x80000000});
        FOLLOW_array_in_diagnostic_definition992 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_diagnostic_definition994 = new BitSet(new ulong[]{0xfb800100000000UL});
        FOLLOW_55_in_diagnostic_definition1007 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_diagnostic_definition1009 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_diagnostic_definition1016 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_diagnostic_definition1018 = new BitSet(new ulong[]{0xfb800100000000UL});
        FOLLOW_32_in_diagnostic_definition1026 = new BitSet(new ulong[]{0x2});
        // A NAD takes one of two forms: a list of integers, where 0x200000000002 allows ',' or the
        // rule's end after each, or a range, where 'to' (0x100000000000000, bit 56) joins two
        // integers.
        FOLLOW_integer_in_nad1112 = new BitSet(new ulong[]{0x200000000002UL});
        FOLLOW_45_in_nad1115 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_nad1117 = new BitSet(new ulong[]{0x200000000002UL});
        FOLLOW_integer_in_nad1136 = new BitSet(new ulong[]{0x100000000000000UL});
        FOLLOW_56_in_nad1138 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_nad1140 = new BitSet(new ulong[]{0x2});
        // Braced integer list: after each integer, ',' continues the list and '}' closes it, the
        // 0x200100000000 pair.
        FOLLOW_31_in_array1157 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_array1159 = new BitSet(new ulong[]{0x200100000000UL});
        FOLLOW_45_in_array1162 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_array1164 = new BitSet(new ulong[]{0x200100000000UL});
        FOLLOW_32_in_array1168 = new BitSet(new ulong[]{0x2});
        FOLLOW_57_in_frame_definition1192 = new BitSet(new ulong[]{0x80000000});
        // 0xc000000000000000 sets bits 62 and 63, 'publish' and 'subscribe', the two frame kinds;
        // after each frame the set adds '}' so the list can close.
        FOLLOW_31_in_frame_definition1196 = new BitSet(new ulong[]{0xc000000000000000UL});
        FOLLOW_single_frame_in_frame_definition1201 = new BitSet(new ulong[]{0xc000000100000000UL});
        FOLLOW_32_in_frame_definition1206 = new BitSet(new ulong[]{0x2});
        FOLLOW_frame_kind_in_single_frame1245 = new BitSet(new ulong[]{0x200000});
        FOLLOW_frame_name_in_single_frame1251 = new BitSet(new ulong[]{0x80000000});
        // Bit 32 '}', bits 58 to 61 ('length', 'min_period', 'max_period',
        // 'event_triggered_frame') and second-word bit 0, type 64 'signals': the frame body's
        // statements, repeated after each so they may appear in any order.
        FOLLOW_31_in_single_frame1269 = new BitSet(new ulong[]{0x3c00000100000000UL,0x1});
        FOLLOW_58_in_single_frame1280 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_single_frame1282 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_single_frame1288 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_single_frame1290 = new BitSet(new ulong[]{0x3c00000100000000UL,0x1});
        FOLLOW_59_in_single_frame1303 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_single_frame1305 = new BitSet(new ulong[]{0x60000});
        // After min_period and max_period the integer must be followed by 'ms' (bit 50); the
        // length integer goes straight to ';'.
        FOLLOW_integer_in_single_frame1311 = new BitSet(new ulong[]{0x4000000000000UL});
        FOLLOW_50_in_single_frame1313 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_single_frame1315 = new BitSet(new ulong[]{0x3c00000100000000UL,0x1});
        FOLLOW_60_in_single_frame1328 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_single_frame1330 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_single_frame1336 = new BitSet(new ulong[]{0x4000000000000UL});
        FOLLOW_50_in_single_frame1338 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_single_frame1340 = new BitSet(new ulong[]{0x3c00000100000000UL,0x1});
        FOLLOW_61_in_single_frame1353 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_single_frame1355 = new BitSet(new ulong[]{0x200000});
        FOLLOW_identifier_in_single_frame1361 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_single_frame1363 = new BitSet(new ulong[]{0x3c00000100000000UL,0x1});
        FOLLOW_signal_definition_in_single_frame1386 = new BitSet(new ulong[]{0x3c00000100000000UL,0x1});
        FOLLOW_32_in_single_frame1393 = new BitSet(new ulong[]{0x2});
        // A set-match element accepts any one of several token types in a single step;
        // frame_kind's follow is only the end marker because that one token is the whole rule.
        FOLLOW_set_in_frame_kind0 = new BitSet(new ulong[]{0x2});
        FOLLOW_identifier_in_frame_name1472 = new BitSet(new ulong[]{0x2});
        // 'signals' opens a block with '{'; each signal is an identifier with its own braced
        // property block.
        FOLLOW_64_in_signal_definition1485 = new BitSet(new ulong[]{0x80000000});
        FOLLOW_31_in_signal_definition1489 = new BitSet(new ulong[]{0x200000});
        FOLLOW_signal_name_in_signal_definition1499 = new BitSet(new ulong[]{0x80000000});
        // 0x100200000 sets bits 21 (ID) and 32 ('}'); second word 0xe sets types 65 to 67
        // ('init_value', 'size', 'offset'). A property list may start with any of these keywords
        // or with an encoding name, which is an ID.
        FOLLOW_31_in_signal_definition1501 = new BitSet(new ulong[]{0x100200000UL,0xe});
        FOLLOW_signal_properties_in_signal_definition1503 = new BitSet(new ulong[]{0x100000000UL});
        // After a signal's closing '}', the set is ID or '}': either the next signal name or the
        // end of the signals block.
        FOLLOW_32_in_signal_definition1506 = new BitSet(new ulong[]{0x100200000UL});
        FOLLOW_32_in_signal_definition1512 = new BitSet(new ulong[]{0x2});
        FOLLOW_identifier_in_signal_name1543 = new BitSet(new ulong[]{0x2});
        FOLLOW_65_in_signal_properties1575 = new BitSet(new ulong[]{0x20000000});
        // 0x80060000 sets '{', INT and HEX, the first tokens of the array and scalar forms of
        // init_value, so the next token decides which alternative applies.
        FOLLOW_29_in_signal_properties1577 = new BitSet(new ulong[]{0x80060000});
        FOLLOW_init_value_in_signal_properties1583 = new BitSet(new ulong[]{0x8000000});
        // 0x200002 with 0xe: bit 1 (end), bit 21 (ID) and types 65 to 67, so properties may follow
        // one another in any order, or the list may end.
        FOLLOW_27_in_signal_properties1585 = new BitSet(new ulong[]{0x200002,0xe});
        FOLLOW_66_in_signal_properties1597 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_signal_properties1599 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_signal_properties1605 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_signal_properties1607 = new BitSet(new ulong[]{0x200002,0xe});
        FOLLOW_67_in_signal_properties1619 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_signal_properties1621 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_signal_properties1627 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_signal_properties1629 = new BitSet(new ulong[]{0x200002,0xe});
        FOLLOW_encoding_name_in_signal_properties1641 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_signal_properties1643 = new BitSet(new ulong[]{0x200002,0xe});
        FOLLOW_init_value_scalar_in_init_value1689 = new BitSet(new ulong[]{0x2});
        FOLLOW_init_value_array_in_init_value1693 = new BitSet(new ulong[]{0x2});
        FOLLOW_integer_in_init_value_scalar1702 = new BitSet(new ulong[]{0x2});
        // Array form of init_value: '{', then integers separated by ',', then '}', the same shape
        // as the diagnostic array but a separate rule.
        FOLLOW_31_in_init_value_array1725 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_init_value_array1727 = new BitSet(new ulong[]{0x200100000000UL});
        FOLLOW_45_in_init_value_array1730 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_init_value_array1732 = new BitSet(new ulong[]{0x200100000000UL});
        FOLLOW_32_in_init_value_array1737 = new BitSet(new ulong[]{0x2});
        // 'encoding' opens a braced block of encode entries, each starting with an ID as its name.
        FOLLOW_68_in_encoding_definition1770 = new BitSet(new ulong[]{0x80000000});
        FOLLOW_31_in_encoding_definition1774 = new BitSet(new ulong[]{0x200000,0xe});
        FOLLOW_encode_in_encoding_definition1779 = new BitSet(new ulong[]{0x100200000UL,0xe});
        FOLLOW_32_in_encoding_definition1784 = new BitSet(new ulong[]{0x2});
        FOLLOW_encoding_name_in_encode1808 = new BitSet(new ulong[]{0x80000000});
        // {0x0, 0x1e0}: no type from the first word; second-word bits 5 to 8 are types 69 to 72,
        // the four value kinds. Right after '{' an encode body expects a value entry; '}' only
        // joins the set after the first entry.
        FOLLOW_31_in_encode1813 = new BitSet(new ulong[]{0x0,0x1e0});
        FOLLOW_logical_value_in_encode1818 = new BitSet(new ulong[]{0x100000000UL,0x1e0});
        FOLLOW_physical_range_in_encode1822 = new BitSet(new ulong[]{0x100000000UL,0x1e0});
        FOLLOW_bcd_value_in_encode1826 = new BitSet(new ulong[]{0x100000000UL,0x1e0});
        FOLLOW_ascii_value_in_encode1830 = new BitSet(new ulong[]{0x100000000UL,0x1e0});
        FOLLOW_32_in_encode1835 = new BitSet(new ulong[]{0x2});
        FOLLOW_identifier_in_encoding_name1853 = new BitSet(new ulong[]{0x2});
        // 'logical_value' is followed by ',' (bit 45) and an integer; then 0x200008000000 allows
        // ',' with a text string or ';' directly, so the text is optional.
        FOLLOW_69_in_logical_value1865 = new BitSet(new ulong[]{0x200000000000UL});
        FOLLOW_45_in_logical_value1867 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_logical_value1869 = new BitSet(new ulong[]{0x200008000000UL});
        FOLLOW_45_in_logical_value1872 = new BitSet(new ulong[]{0x100000});
        FOLLOW_char_string_in_logical_value1874 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_logical_value1878 = new BitSet(new ulong[]{0x2});
        // physical_value takes comma-separated parts: two integers, then two real_or_integer
        // values, then an optional text in the same ',' or ';' pattern as logical_value.
        FOLLOW_70_in_physical_range1889 = new BitSet(new ulong[]{0x200000000000UL});
        FOLLOW_45_in_physical_range1891 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_physical_range1893 = new BitSet(new ulong[]{0x200000000000UL});
        FOLLOW_45_in_physical_range1895 = new BitSet(new ulong[]{0x60000});
        FOLLOW_integer_in_physical_range1897 = new BitSet(new ulong[]{0x200000000000UL});
        FOLLOW_45_in_physical_range1899 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_real_or_integer_in_physical_range1901 = new BitSet(new ulong[]{0x200000000000UL});
        FOLLOW_45_in_physical_range1903 = new BitSet(new ulong[]{0x1100000e0000UL});
        FOLLOW_real_or_integer_in_physical_range1905 = new BitSet(new ulong[]{0x200008000000UL});
        FOLLOW_45_in_physical_range1908 = new BitSet(new ulong[]{0x100000});
        FOLLOW_char_string_in_physical_range1910 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_physical_range1914 = new BitSet(new ulong[]{0x2});
        // bcd_value and ascii_value take no arguments: the keyword is followed directly by ';'.
        FOLLOW_71_in_bcd_value1925 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_bcd_value1927 = new BitSet(new ulong[]{0x2});
        FOLLOW_72_in_ascii_value1936 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_ascii_value1938 = new BitSet(new ulong[]{0x2});
        FOLLOW_73_in_status_management1967 = new BitSet(new ulong[]{0x80000000});
        // 0x100000000 with 0xc00: '}' plus types 74 and 75, 'response_error' and
        // 'fault_state_signals', repeated after each statement.
        FOLLOW_31_in_status_management1972 = new BitSet(new ulong[]{0x100000000UL,0xc00});
        FOLLOW_74_in_status_management1983 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_status_management1985 = new BitSet(new ulong[]{0x200000});
        FOLLOW_identifier_in_status_management1987 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_status_management1989 = new BitSet(new ulong[]{0x100000000UL,0xc00});
        FOLLOW_75_in_status_management2002 = new BitSet(new ulong[]{0x20000000});
        FOLLOW_29_in_status_management2004 = new BitSet(new ulong[]{0x200000});
        FOLLOW_arraystring_in_status_management2006 = new BitSet(new ulong[]{0x8000000});
        FOLLOW_27_in_status_management2008 = new BitSet(new ulong[]{0x100000000UL,0xc00});
        FOLLOW_32_in_status_management2016 = new BitSet(new ulong[]{0x2});
        // arraystring: 0x200000200002 after each identifier, and after each ',', sets bits 45
        // (','), 21 (ID) and 1 (end).
        FOLLOW_identifier_in_arraystring2053 = new BitSet(new ulong[]{0x200000200002UL});
        FOLLOW_45_in_arraystring2055 = new BitSet(new ulong[]{0x200000200002UL});
        // arrayinteger follows the same pattern with INT and HEX in place of ID; after ',' its set
        // 0x60002 holds INT, HEX and the end marker.
        FOLLOW_integer_in_arrayinteger2076 = new BitSet(new ulong[]{0x200000060002UL});
        FOLLOW_45_in_arrayinteger2078 = new BitSet(new ulong[]{0x60002});
        // free_text is a braced single string: '{', one char_string, then '}'.
        FOLLOW_76_in_free_text_definition2106 = new BitSet(new ulong[]{0x80000000});
        FOLLOW_31_in_free_text_definition2110 = new BitSet(new ulong[]{0x100000});
        FOLLOW_char_string_in_free_text_definition2115 = new BitSet(new ulong[]{0x100000000UL});
        FOLLOW_32_in_free_text_definition2119 = new BitSet(new ulong[]{0x2});
        // integer is a set match over INT and HEX, so the rule ends right after that one token.
        FOLLOW_set_in_integer2148 = new BitSet(new ulong[]{0x2});
        FOLLOW_integer_in_real_or_integer2164 = new BitSet(new ulong[]{0x2});
        // real_or_integer either delegates to integer or matches a FLOAT token; both alternatives
        // end the rule.
        FOLLOW_FLOAT_in_real_or_integer2168 = new BitSet(new ulong[]{0x2});
        FOLLOW_STRING_in_char_string2181 = new BitSet(new ulong[]{0x2});
        // identifier matches a single ID token, just as char_string matches a single STRING token.
        FOLLOW_ID_in_identifier2196 = new BitSet(new ulong[]{0x2});
    }
}
}
