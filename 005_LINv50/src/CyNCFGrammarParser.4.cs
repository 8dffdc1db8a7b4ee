#pragma warning disable 168, 219
#pragma warning disable 162

using Antlr.Runtime;

namespace LIN_v5_0;
public partial class CyNCFGrammarParser : Parser
{
    /// <summary>
    /// Each array index is a token type, so 27 reads back as "';'" and 82 as "'free_text'". Entries
    /// 0 to 3 are runtime markers, 4 to 25 are named token kinds, and 26 to 82 are quoted keywords
    /// and punctuation. Inserting or reordering an entry shifts every later name and breaks the
    /// bit-to-name reading of all the FOLLOW sets below.
    /// </summary>
    public static readonly string[] tokenNames = new string[] {
		"<invalid>",
		"<EOR>",
		"<DOWN>",
		"<UP>",
		"ROOT",
		"NODES",
		"NODENAME",
		"FRAMEKIND",
		"ENCODINGVALUE",
		"ENCODINGNAME",
		"BITRATE",
		"BITRATETYPE",
		"NONE",
		"TYPE",
		"VALUE",
		"SCALAR",
		"ARRAY",
		"STRING",
		"INT",
		"HEX",
		"FLOAT",
		"ID",
		"SPECIALSYMBOL",
		"WS",
		"CMT1",
		"CMT2",
		"'node_capability_file'",
		"';'",
		"'LIN_language_version'",
		"'='",
		"'NCF_file_revision'",
		"'LIN_sig_byte_order_big_endian'",
		"'node'",
		"'{'",
		"'}'",
		"'general'",
		"'LIN_protocol_version'",
		"'supplier'",
		"'function'",
		"'variant'",
		"'bitrate'",
		"'sends_wake_up_signal'",
		"'response_tolerance'",
		"'%'",
		"'automatic'",
		"'min'",
		"'kbps'",
		"'max'",
		"'select'",
		"','",
		"'diagnostic'",
		"'NAD'",
		"'diagnostic_class'",
		"'P2_min'",
		"'ms'",
		"'ST_min'",
		"'N_As_timeout'",
		"'N_Cr_timeout'",
		"'support_sid'",
		"'max_message_length'",
		"'to'",
		"'frames'",
		"'message_ID'",
		"'length'",
		"'min_period'",
		"'max_period'",
		"'event_triggered_frame'",
		"'publish'",
		"'subscribe'",
		"'signals'",
		"'init_value'",
		"'size'",
		"'offset'",
		"'encoding'",
		"'logical_value'",
		"'physical_value'",
		"'bcd_value'",
		"'ascii_value'",
		"'status_management'",
		"'fault_state_signals'",
		"'response_error'",
		"'error_response'",
		"'free_text'"
    };

    /// <summary>
    /// Field names read FOLLOW_&lt;token type or rule&gt;_in_&lt;rule&gt;&lt;position&gt;, and the
    /// value holds what may come next. After token 26 ('node_capability_file'), 134217728 = 2^27
    /// allows only token 27, the semicolon.
    /// </summary>
    public static readonly BitSet FOLLOW_26_in_script200 = new BitSet( new ulong[] { 134217728UL } );
    /// <summary>
    /// 268435456 = 2^28, so 'LIN_language_version' is the only token accepted after the opening
    /// semicolon.
    /// </summary>
    public static readonly BitSet FOLLOW_27_in_script202 = new BitSet( new ulong[] { 268435456UL } );
    public static readonly BitSet FOLLOW_28_in_script206 = new BitSet( new ulong[] { 536870912UL } );
    /// <summary>
    /// 1441792 = 2^20 + 2^18 + 2^17 admits FLOAT, INT or STRING, the three tokens the
    /// real_or_int_or_string rule can start with.
    /// </summary>
    public static readonly BitSet FOLLOW_29_in_script208 = new BitSet( new ulong[] { 1441792UL } );
    public static readonly BitSet FOLLOW_lin_language_version_in_script210 = new BitSet( new ulong[] { 134217728UL } );
    /// <summary>
    /// 7516192768 = 2^30 + 2^31 + 2^32 admits 'NCF_file_revision', 'LIN_sig_byte_order_big_endian'
    /// or 'node'. The revision and byte-order lines can therefore be absent, and a node can follow
    /// the version line directly.
    /// </summary>
    public static readonly BitSet FOLLOW_27_in_script212 = new BitSet( new ulong[] { 7516192768UL } );
    public static readonly BitSet FOLLOW_30_in_script217 = new BitSet( new ulong[] { 536870912UL } );
    /// <summary>
    /// 131072 = 2^17 admits only STRING as the revision value, matching the ncf_file_revision rule,
    /// which matches a single STRING.
    /// </summary>
    public static readonly BitSet FOLLOW_29_in_script219 = new BitSet( new ulong[] { 131072UL } );
    public static readonly BitSet FOLLOW_ncf_file_revision_in_script221 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_script223 = new BitSet( new ulong[] { 7516192768UL } );
    /// <summary>
    /// The byte-order line is followed by a semicolon and then the same three-way choice, so a node
    /// can come next.
    /// </summary>
    public static readonly BitSet FOLLOW_lin_sig_byte_order_big_endian_in_script236 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_script238 = new BitSet( new ulong[] { 7516192768UL } );
    /// <summary>
    /// After a node_definition the same three-token mask reappears, which lets the script loop take
    /// another node. End of input is not a bit in these masks; it is matched by the EOF element
    /// below.
    /// </summary>
    public static readonly BitSet FOLLOW_node_definition_in_script245 = new BitSet( new ulong[] { 7516192768UL } );
    /// <summary>
    /// 2UL sets only bit 1, the &lt;EOR&gt; entry, so nothing inside the script rule follows end of
    /// input.
    /// </summary>
    public static readonly BitSet FOLLOW_EOF_in_script251 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// Sets equal to 2UL, here and in other rules, sit after the last element of a rule, where the
    /// follow is left to the caller.
    /// </summary>
    public static readonly BitSet FOLLOW_real_or_int_or_string_in_lin_language_version292 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_STRING_in_ncf_file_revision299 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_31_in_lin_sig_byte_order_big_endian308 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// 2097152 = 2^21 admits only ID after 'node', because node_name is a single identifier.
    /// </summary>
    public static readonly BitSet FOLLOW_32_in_node_definition336 = new BitSet( new ulong[] { 2097152UL } );
    public static readonly BitSet FOLLOW_node_name_in_node_definition342 = new BitSet( new ulong[] { 8589934592UL } );
    /// <summary>
    /// The first word, 2306968960660144128, is 2^61 + 2^50 + 2^35 + 2^34: 'frames', 'diagnostic',
    /// 'general' and '}'. The second word, 279040, is 2^18 + 2^14 + 2^9, which gives types 82, 78
    /// and 73: 'free_text', 'status_management' and 'encoding'.
    /// </summary>
    public static readonly BitSet FOLLOW_33_in_node_definition348 = new BitSet( new ulong[] { 2306968960660144128UL, 279040UL } );
    /// <summary>
    /// Every section element of a node repeats the mask from the opening brace. The follow sets
    /// therefore allow sections in any order, and repeated, until the closing '}'.
    /// </summary>
    public static readonly BitSet FOLLOW_general_definition_in_node_definition355 = new BitSet( new ulong[] { 2306968960660144128UL, 279040UL } );
    public static readonly BitSet FOLLOW_diagnostic_definition_in_node_definition364 = new BitSet( new ulong[] { 2306968960660144128UL, 279040UL } );
    public static readonly BitSet FOLLOW_frame_definition_in_node_definition373 = new BitSet( new ulong[] { 2306968960660144128UL, 279040UL } );
    public static readonly BitSet FOLLOW_encoding_definition_in_node_definition382 = new BitSet( new ulong[] { 2306968960660144128UL, 279040UL } );
    public static readonly BitSet FOLLOW_status_management_in_node_definition391 = new BitSet( new ulong[] { 2306968960660144128UL, 279040UL } );
    public static readonly BitSet FOLLOW_free_text_definition_in_node_definition400 = new BitSet( new ulong[] { 2306968960660144128UL, 279040UL } );
    public static readonly BitSet FOLLOW_34_in_node_definition406 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_identifier_in_node_name454 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_35_in_general_definition485 = new BitSet( new ulong[] { 8589934592UL } );
    /// <summary>
    /// 8744553414656 = 2^42 + 2^41 + 2^40 + 2^39 + 2^38 + 2^37 + 2^36 + 2^34. It admits the seven
    /// general properties, tokens 36 to 42, or '}' to close the block.
    /// </summary>
    public static readonly BitSet FOLLOW_33_in_general_definition490 = new BitSet( new ulong[] { 8744553414656UL } );
    public static readonly BitSet FOLLOW_36_in_general_definition502 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_general_definition504 = new BitSet( new ulong[] { 1441792UL } );
    public static readonly BitSet FOLLOW_real_or_int_or_string_in_general_definition510 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_general_definition512 = new BitSet( new ulong[] { 8744553414656UL } );
    public static readonly BitSet FOLLOW_37_in_general_definition525 = new BitSet( new ulong[] { 536870912UL } );
    /// <summary>
    /// 786432 = 2^19 + 2^18 admits HEX or INT, the two token kinds the integer rule matches as a
    /// set.
    /// </summary>
    public static readonly BitSet FOLLOW_29_in_general_definition527 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_general_definition533 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_general_definition535 = new BitSet( new ulong[] { 8744553414656UL } );
    public static readonly BitSet FOLLOW_38_in_general_definition548 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_general_definition550 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_general_definition556 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_general_definition558 = new BitSet( new ulong[] { 8744553414656UL } );
    public static readonly BitSet FOLLOW_39_in_general_definition571 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_general_definition573 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_general_definition579 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_general_definition581 = new BitSet( new ulong[] { 8744553414656UL } );
    public static readonly BitSet FOLLOW_40_in_general_definition594 = new BitSet( new ulong[] { 536870912UL } );
    /// <summary>
    /// 299067164590080 = 2^48 + 2^44 + 2^20 + 2^19 + 2^18 admits 'select', 'automatic', FLOAT, HEX
    /// or INT, the possible starts of bitrate_definition.
    /// </summary>
    public static readonly BitSet FOLLOW_29_in_general_definition596 = new BitSet( new ulong[] { 299067164590080UL } );
    public static readonly BitSet FOLLOW_bitrate_definition_in_general_definition602 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_general_definition604 = new BitSet( new ulong[] { 8744553414656UL } );
    public static readonly BitSet FOLLOW_41_in_general_definition616 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_general_definition618 = new BitSet( new ulong[] { 131072UL } );
    /// <summary>
    /// 'sends_wake_up_signal' takes a char_string, which matches one STRING, and then needs the
    /// semicolon.
    /// </summary>
    public static readonly BitSet FOLLOW_char_string_in_general_definition624 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_general_definition626 = new BitSet( new ulong[] { 8744553414656UL } );
    public static readonly BitSet FOLLOW_42_in_general_definition641 = new BitSet( new ulong[] { 536870912UL } );
    /// <summary>
    /// The response_tolerance value uses the same mask as the bitrate value.
    /// </summary>
    public static readonly BitSet FOLLOW_29_in_general_definition643 = new BitSet( new ulong[] { 299067164590080UL } );
    /// <summary>
    /// 8796093022208 = 2^43, so a '%' sign must follow the tolerance number before the semicolon.
    /// </summary>
    public static readonly BitSet FOLLOW_real_or_integer_in_general_definition645 = new BitSet( new ulong[] { 8796093022208UL } );
    public static readonly BitSet FOLLOW_43_in_general_definition647 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_general_definition649 = new BitSet( new ulong[] { 8744553414656UL } );
    public static readonly BitSet FOLLOW_34_in_general_definition656 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// 175921860444162 = 2^47 + 2^45 + 2 admits 'max', 'min' or the end of the rule. Both bounds of
    /// the automatic form are therefore optional.
    /// </summary>
    public static readonly BitSet FOLLOW_44_in_bitrate_definition727 = new BitSet( new ulong[] { 175921860444162UL } );
    public static readonly BitSet FOLLOW_45_in_bitrate_definition730 = new BitSet( new ulong[] { 299067164590080UL } );
    /// <summary>
    /// 211106232532994 = 2^47 + 2^46 + 2: after the min number, a 'kbps' unit, the 'max' bound, or
    /// the end of the rule may follow.
    /// </summary>
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition736 = new BitSet( new ulong[] { 211106232532994UL } );
    /// <summary>
    /// 140737488355330 = 2^47 + 2: once 'kbps' is matched, only 'max' or the end of the rule
    /// remains.
    /// </summary>
    public static readonly BitSet FOLLOW_46_in_bitrate_definition738 = new BitSet( new ulong[] { 140737488355330UL } );
    public static readonly BitSet FOLLOW_47_in_bitrate_definition744 = new BitSet( new ulong[] { 299067164590080UL } );
    /// <summary>
    /// 70368744177666 = 2^46 + 2, so the unit after the max value is optional.
    /// </summary>
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition750 = new BitSet( new ulong[] { 70368744177666UL } );
    public static readonly BitSet FOLLOW_46_in_bitrate_definition752 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_48_in_bitrate_definition763 = new BitSet( new ulong[] { 8589934592UL } );
    public static readonly BitSet FOLLOW_33_in_bitrate_definition765 = new BitSet( new ulong[] { 299067164590080UL } );
    /// <summary>
    /// 633335877468160 = 2^49 + 2^46 + 2^34: inside select braces a number may be followed by ',',
    /// 'kbps' or '}'.
    /// </summary>
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition771 = new BitSet( new ulong[] { 633335877468160UL } );
    /// <summary>
    /// 562967133290496 = 2^49 + 2^34: after a unit, only a comma before the next rate or the
    /// closing brace is allowed.
    /// </summary>
    public static readonly BitSet FOLLOW_46_in_bitrate_definition773 = new BitSet( new ulong[] { 562967133290496UL } );
    public static readonly BitSet FOLLOW_49_in_bitrate_definition777 = new BitSet( new ulong[] { 299067164590080UL } );
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition783 = new BitSet( new ulong[] { 633335877468160UL } );
    public static readonly BitSet FOLLOW_46_in_bitrate_definition785 = new BitSet( new ulong[] { 562967133290496UL } );
    public static readonly BitSet FOLLOW_34_in_bitrate_definition790 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// This is the plain-number form of a bitrate, with the same optional 'kbps' (2^46) before the
    /// rule ends.
    /// </summary>
    public static readonly BitSet FOLLOW_real_or_integer_in_bitrate_definition802 = new BitSet( new ulong[] { 70368744177666UL } );
    public static readonly BitSet FOLLOW_46_in_bitrate_definition804 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_50_in_diagnostic_definition907 = new BitSet( new ulong[] { 8589934592UL } );
    /// <summary>
    /// 1132655323463548928 = 2^59 + 2^58 + 2^57 + 2^56 + 2^55 + 2^53 + 2^52 + 2^51 + 2^34. It
    /// admits tokens 51 to 59 except 54 ('ms'), or '}'.
    /// </summary>
    public static readonly BitSet FOLLOW_33_in_diagnostic_definition912 = new BitSet( new ulong[] { 1132655323463548928UL } );
    public static readonly BitSet FOLLOW_51_in_diagnostic_definition923 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition925 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_nad_in_diagnostic_definition931 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition934 = new BitSet( new ulong[] { 1132655323463548928UL } );
    public static readonly BitSet FOLLOW_52_in_diagnostic_definition947 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition949 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_diagnostic_definition955 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition957 = new BitSet( new ulong[] { 1132655323463548928UL } );
    public static readonly BitSet FOLLOW_53_in_diagnostic_definition970 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition972 = new BitSet( new ulong[] { 299067164590080UL } );
    /// <summary>
    /// 18014398509481984 = 2^54 makes 'ms' required after the P2_min value. The ST_min and both
    /// timeout entries below use the same mask.
    /// </summary>
    public static readonly BitSet FOLLOW_real_or_integer_in_diagnostic_definition979 = new BitSet( new ulong[] { 18014398509481984UL } );
    public static readonly BitSet FOLLOW_54_in_diagnostic_definition981 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition983 = new BitSet( new ulong[] { 1132655323463548928UL } );
    public static readonly BitSet FOLLOW_55_in_diagnostic_definition996 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition998 = new BitSet( new ulong[] { 299067164590080UL } );
    public static readonly BitSet FOLLOW_real_or_integer_in_diagnostic_definition1004 = new BitSet( new ulong[] { 18014398509481984UL } );
    public static readonly BitSet FOLLOW_54_in_diagnostic_definition1006 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition1008 = new BitSet( new ulong[] { 1132655323463548928UL } );
    public static readonly BitSet FOLLOW_56_in_diagnostic_definition1021 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition1023 = new BitSet( new ulong[] { 299067164590080UL } );
    public static readonly BitSet FOLLOW_real_or_integer_in_diagnostic_definition1029 = new BitSet( new ulong[] { 18014398509481984UL } );
    public static readonly BitSet FOLLOW_54_in_diagnostic_definition1031 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition1033 = new BitSet( new ulong[] { 1132655323463548928UL } );
    public static readonly BitSet FOLLOW_57_in_diagnostic_definition1046 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition1048 = new BitSet( new ulong[] { 299067164590080UL } );
    public static readonly BitSet FOLLOW_real_or_integer_in_diagnostic_definition1054 = new BitSet( new ulong[] { 18014398509481984UL } );
    public static readonly BitSet FOLLOW_54_in_diagnostic_definition1056 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition1058 = new BitSet( new ulong[] { 1132655323463548928UL } );
    /// <summary>
    /// 'support_sid' is followed directly by '{' (2^33), with no '=' between them, because the
    /// array rule starts with the brace.
    /// </summary>
    public static readonly BitSet FOLLOW_58_in_diagnostic_definition1071 = new BitSet( new ulong[] { 8589934592UL } );
    public static readonly BitSet FOLLOW_array_in_diagnostic_definition1077 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition1079 = new BitSet( new ulong[] { 1132655323463548928UL } );
    public static readonly BitSet FOLLOW_59_in_diagnostic_definition1092 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_diagnostic_definition1094 = new BitSet( new ulong[] { 786432UL } );
    /// <summary>
    /// max_message_length takes an integer, HEX or INT, and then the semicolon returns to the
    /// diagnostic property choice.
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_diagnostic_definition1101 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_diagnostic_definition1103 = new BitSet( new ulong[] { 1132655323463548928UL } );
    public static readonly BitSet FOLLOW_34_in_diagnostic_definition1111 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// 562949953421314 = 2^49 + 2 lets a NAD be an integer list: each value is followed by a comma
    /// or by the end of the rule.
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_nad1197 = new BitSet( new ulong[] { 562949953421314UL } );
    public static readonly BitSet FOLLOW_49_in_nad1200 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_nad1202 = new BitSet( new ulong[] { 562949953421314UL } );
    /// <summary>
    /// 1152921504606846976 = 2^60 is 'to', which gives the second NAD form, a range of two
    /// integers.
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_nad1221 = new BitSet( new ulong[] { 1152921504606846976UL } );
    public static readonly BitSet FOLLOW_60_in_nad1223 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_nad1225 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_33_in_array1242 = new BitSet( new ulong[] { 786432UL } );
    /// <summary>
    /// In array, after each integer the mask 562967133290496 (2^49 + 2^34) admits either a comma
    /// and another integer, or the closing brace.
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_array1244 = new BitSet( new ulong[] { 562967133290496UL } );
    public static readonly BitSet FOLLOW_49_in_array1247 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_array1249 = new BitSet( new ulong[] { 562967133290496UL } );
    public static readonly BitSet FOLLOW_34_in_array1253 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_61_in_frame_definition1277 = new BitSet( new ulong[] { 8589934592UL } );
    /// <summary>
    /// The first word is 0 and the second is 24 = 2^3 + 2^4, types 67 and 68, 'publish' or
    /// 'subscribe'. '}' is not in this mask, so it does not come straight after the opening brace
    /// of frames.
    /// </summary>
    public static readonly BitSet FOLLOW_33_in_frame_definition1281 = new BitSet( new ulong[] { 0UL, 24UL } );
    /// <summary>
    /// 17179869184 = 2^34 adds '}' to the publish/subscribe choice, so more frames may follow
    /// before the block closes.
    /// </summary>
    public static readonly BitSet FOLLOW_single_frame_in_frame_definition1286 = new BitSet( new ulong[] { 17179869184UL, 24UL } );
    public static readonly BitSet FOLLOW_34_in_frame_definition1291 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_frame_kind_in_single_frame1330 = new BitSet( new ulong[] { 2097152UL } );
    public static readonly BitSet FOLLOW_frame_name_in_single_frame1336 = new BitSet( new ulong[] { 8589934592UL } );
    /// <summary>
    /// 13835058072998903808 = 2^63 + 2^62 ('length', 'message_ID'). The second word is 39 = 2^5 +
    /// 2^2 + 2^1 + 2^0, types 69, 66, 65 and 64: 'signals', 'event_triggered_frame', 'max_period'
    /// and 'min_period'.
    /// </summary>
    public static readonly BitSet FOLLOW_33_in_single_frame1346 = new BitSet( new ulong[] { 13835058072998903808UL, 39UL } );
    public static readonly BitSet FOLLOW_62_in_single_frame1357 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_single_frame1359 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_single_frame1365 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_single_frame1367 = new BitSet( new ulong[] { 13835058072998903808UL, 39UL } );
    public static readonly BitSet FOLLOW_63_in_single_frame1378 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_single_frame1380 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_single_frame1386 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_single_frame1388 = new BitSet( new ulong[] { 13835058072998903808UL, 39UL } );
    /// <summary>
    /// min_period and max_period both take an integer followed by the required 'ms' (2^54).
    /// </summary>
    public static readonly BitSet FOLLOW_64_in_single_frame1401 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_single_frame1403 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_single_frame1409 = new BitSet( new ulong[] { 18014398509481984UL } );
    public static readonly BitSet FOLLOW_54_in_single_frame1411 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_single_frame1413 = new BitSet( new ulong[] { 13835058072998903808UL, 39UL } );
    public static readonly BitSet FOLLOW_65_in_single_frame1426 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_single_frame1428 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_single_frame1434 = new BitSet( new ulong[] { 18014398509481984UL } );
    public static readonly BitSet FOLLOW_54_in_single_frame1436 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_single_frame1438 = new BitSet( new ulong[] { 13835058072998903808UL, 39UL } );
    /// <summary>
    /// event_triggered_frame names its target with an identifier (ID, 2^21) rather than a number.
    /// </summary>
    public static readonly BitSet FOLLOW_66_in_single_frame1451 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_single_frame1453 = new BitSet( new ulong[] { 2097152UL } );
    public static readonly BitSet FOLLOW_identifier_in_single_frame1459 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_single_frame1461 = new BitSet( new ulong[] { 13835058072998903808UL, 39UL } );
    public static readonly BitSet FOLLOW_signal_definition_in_single_frame1479 = new BitSet( new ulong[] { 13835058072998903808UL, 39UL } );
    public static readonly BitSet FOLLOW_29_in_single_frame1491 = new BitSet( new ulong[] { 299067164590080UL } );
    public static readonly BitSet FOLLOW_real_or_integer_in_single_frame1493 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_single_frame1495 = new BitSet( new ulong[] { 13835058072998903808UL, 39UL } );
    public static readonly BitSet FOLLOW_34_in_single_frame1502 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// frame_kind matches 'publish' or 'subscribe' as one token set, so the only follow inside it
    /// is the end of the rule.
    /// </summary>
    public static readonly BitSet FOLLOW_set_in_frame_kind0 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_identifier_in_frame_name1589 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_69_in_signal_definition1601 = new BitSet( new ulong[] { 8589934592UL } );
    public static readonly BitSet FOLLOW_33_in_signal_definition1605 = new BitSet( new ulong[] { 2097152UL } );
    public static readonly BitSet FOLLOW_signal_name_in_signal_definition1615 = new BitSet( new ulong[] { 8589934592UL } );
    /// <summary>
    /// 17181966336 = 2^34 + 2^21 ('}', ID) in the first word. 960 = 2^6 + 2^7 + 2^8 + 2^9 in the
    /// second word gives types 70 to 73: 'init_value', 'size', 'offset' and 'encoding'.
    /// </summary>
    public static readonly BitSet FOLLOW_33_in_signal_definition1617 = new BitSet( new ulong[] { 17181966336UL, 960UL } );
    public static readonly BitSet FOLLOW_signal_properties_in_signal_definition1619 = new BitSet( new ulong[] { 17179869184UL } );
    /// <summary>
    /// After a signal's closing brace, ID starts the next signal name and '}' closes the signals
    /// block.
    /// </summary>
    public static readonly BitSet FOLLOW_34_in_signal_definition1622 = new BitSet( new ulong[] { 17181966336UL } );
    public static readonly BitSet FOLLOW_34_in_signal_definition1628 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_identifier_in_signal_name1659 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_70_in_signal_properties1689 = new BitSet( new ulong[] { 536870912UL } );
    /// <summary>
    /// 8590721024 = 2^33 + 2^19 + 2^18: an init value is either a braced array ('{') or a scalar
    /// integer (HEX or INT).
    /// </summary>
    public static readonly BitSet FOLLOW_29_in_signal_properties1691 = new BitSet( new ulong[] { 8590721024UL } );
    public static readonly BitSet FOLLOW_init_value_in_signal_properties1697 = new BitSet( new ulong[] { 134217728UL } );
    /// <summary>
    /// The mask (2097154, 960) admits ID (an encoding_name), the end of the rule, or another
    /// property keyword from 70 to 73. It is the same after every property.
    /// </summary>
    public static readonly BitSet FOLLOW_27_in_signal_properties1699 = new BitSet( new ulong[] { 2097154UL, 960UL } );
    public static readonly BitSet FOLLOW_71_in_signal_properties1711 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_signal_properties1713 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_signal_properties1719 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_signal_properties1721 = new BitSet( new ulong[] { 2097154UL, 960UL } );
    public static readonly BitSet FOLLOW_72_in_signal_properties1733 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_signal_properties1735 = new BitSet( new ulong[] { 299067164590080UL } );
    public static readonly BitSet FOLLOW_real_or_integer_in_signal_properties1741 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_signal_properties1743 = new BitSet( new ulong[] { 2097154UL, 960UL } );
    /// <summary>
    /// A bare encoding_name property is an identifier followed by a semicolon, unlike the
    /// keyword-led encoding_definition.
    /// </summary>
    public static readonly BitSet FOLLOW_encoding_name_in_signal_properties1755 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_signal_properties1757 = new BitSet( new ulong[] { 2097154UL, 960UL } );
    public static readonly BitSet FOLLOW_encoding_definition_in_signal_properties1769 = new BitSet( new ulong[] { 2097154UL, 960UL } );
    public static readonly BitSet FOLLOW_init_value_scalar_in_init_value1818 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_init_value_array_in_init_value1822 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_integer_in_init_value_scalar1831 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_33_in_init_value_array1854 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_init_value_array1856 = new BitSet( new ulong[] { 562967133290496UL } );
    public static readonly BitSet FOLLOW_49_in_init_value_array1859 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_init_value_array1861 = new BitSet( new ulong[] { 562967133290496UL } );
    public static readonly BitSet FOLLOW_34_in_init_value_array1866 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// 8592031744 = 2^33 + 2^21: after 'encoding' the next token is either '{' or an ID that starts
    /// an encode entry.
    /// </summary>
    public static readonly BitSet FOLLOW_73_in_encoding_definition1899 = new BitSet( new ulong[] { 8592031744UL } );
    public static readonly BitSet FOLLOW_33_in_encoding_definition1901 = new BitSet( new ulong[] { 8592031744UL } );
    /// <summary>
    /// 25906118658 = 2^34 + 2^33 + 2^27 + 2^21 + 2: after an encode entry, the next token may be
    /// '}', '{', ';', another ID, or the end of the rule.
    /// </summary>
    public static readonly BitSet FOLLOW_encode_in_encoding_definition1904 = new BitSet( new ulong[] { 25906118658UL } );
    /// <summary>
    /// 134217730 = 2^27 + 2 makes the semicolon after the closing brace optional.
    /// </summary>
    public static readonly BitSet FOLLOW_34_in_encoding_definition1907 = new BitSet( new ulong[] { 134217730UL } );
    public static readonly BitSet FOLLOW_27_in_encoding_definition1910 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_encoding_name_in_encode1935 = new BitSet( new ulong[] { 8589934592UL } );
    /// <summary>
    /// The second word, 15360 = 2^10 + 2^11 + 2^12 + 2^13, gives types 74 to 77: logical, physical,
    /// bcd and ascii value entries.
    /// </summary>
    public static readonly BitSet FOLLOW_33_in_encode1938 = new BitSet( new ulong[] { 0UL, 15360UL } );
    /// <summary>
    /// Each value entry is followed by '}' or by another value keyword, so an encode block holds
    /// one or more entries.
    /// </summary>
    public static readonly BitSet FOLLOW_logical_value_in_encode1943 = new BitSet( new ulong[] { 17179869184UL, 15360UL } );
    public static readonly BitSet FOLLOW_physical_range_in_encode1947 = new BitSet( new ulong[] { 17179869184UL, 15360UL } );
    public static readonly BitSet FOLLOW_bcd_value_in_encode1951 = new BitSet( new ulong[] { 17179869184UL, 15360UL } );
    public static readonly BitSet FOLLOW_ascii_value_in_encode1955 = new BitSet( new ulong[] { 17179869184UL, 15360UL } );
    public static readonly BitSet FOLLOW_34_in_encode1960 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_identifier_in_encoding_name1978 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// 562949953421312 = 2^49 requires a comma straight after 'logical_value'.
    /// </summary>
    public static readonly BitSet FOLLOW_74_in_logical_value1990 = new BitSet( new ulong[] { 562949953421312UL } );
    public static readonly BitSet FOLLOW_49_in_logical_value1992 = new BitSet( new ulong[] { 786432UL } );
    /// <summary>
    /// 562950087639040 = 2^49 + 2^27: after the integer, either ', text' or the terminating ';' may
    /// follow, so the text is optional.
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_logical_value1994 = new BitSet( new ulong[] { 562950087639040UL } );
    public static readonly BitSet FOLLOW_49_in_logical_value1997 = new BitSet( new ulong[] { 131072UL } );
    public static readonly BitSet FOLLOW_char_string_in_logical_value1999 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_logical_value2003 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_75_in_physical_range2014 = new BitSet( new ulong[] { 562949953421312UL } );
    public static readonly BitSet FOLLOW_49_in_physical_range2016 = new BitSet( new ulong[] { 786432UL } );
    /// <summary>
    /// physical_value takes two integers and then two real_or_integer values, each separated by a
    /// required comma (2^49).
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_physical_range2018 = new BitSet( new ulong[] { 562949953421312UL } );
    public static readonly BitSet FOLLOW_49_in_physical_range2020 = new BitSet( new ulong[] { 786432UL } );
    public static readonly BitSet FOLLOW_integer_in_physical_range2022 = new BitSet( new ulong[] { 562949953421312UL } );
    public static readonly BitSet FOLLOW_49_in_physical_range2024 = new BitSet( new ulong[] { 299067164590080UL } );
    public static readonly BitSet FOLLOW_real_or_integer_in_physical_range2026 = new BitSet( new ulong[] { 562949953421312UL } );
    public static readonly BitSet FOLLOW_49_in_physical_range2028 = new BitSet( new ulong[] { 299067164590080UL } );
    /// <summary>
    /// After the fourth number the same comma-or-semicolon mask as in logical_value makes the
    /// trailing text optional.
    /// </summary>
    public static readonly BitSet FOLLOW_real_or_integer_in_physical_range2030 = new BitSet( new ulong[] { 562950087639040UL } );
    public static readonly BitSet FOLLOW_49_in_physical_range2033 = new BitSet( new ulong[] { 131072UL } );
    public static readonly BitSet FOLLOW_char_string_in_physical_range2035 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_physical_range2039 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// bcd_value and ascii_value carry no arguments; 'bcd_value' or 'ascii_value' followed by ';'
    /// is the whole entry.
    /// </summary>
    public static readonly BitSet FOLLOW_76_in_bcd_value2050 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_bcd_value2052 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_77_in_ascii_value2061 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_ascii_value2063 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_78_in_status_management2092 = new BitSet( new ulong[] { 8589934592UL } );
    /// <summary>
    /// The second word, 229376 = 2^17 + 2^16 + 2^15, gives types 81, 80 and 79: 'error_response',
    /// 'response_error' and 'fault_state_signals'. The first word, 2^34, adds '}'.
    /// </summary>
    public static readonly BitSet FOLLOW_33_in_status_management2097 = new BitSet( new ulong[] { 17179869184UL, 229376UL } );
    public static readonly BitSet FOLLOW_response_error_def_in_status_management2116 = new BitSet( new ulong[] { 17179869184UL, 229376UL } );
    public static readonly BitSet FOLLOW_error_response_def_in_status_management2124 = new BitSet( new ulong[] { 17179869184UL, 229376UL } );
    public static readonly BitSet FOLLOW_79_in_status_management2141 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_status_management2143 = new BitSet( new ulong[] { 2097152UL } );
    /// <summary>
    /// fault_state_signals is followed by an arraystring of identifiers, which a semicolon ends.
    /// </summary>
    public static readonly BitSet FOLLOW_arraystring_in_status_management2145 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_status_management2147 = new BitSet( new ulong[] { 17179869184UL, 229376UL } );
    public static readonly BitSet FOLLOW_34_in_status_management2159 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_80_in_response_error_def2197 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_response_error_def2199 = new BitSet( new ulong[] { 2097152UL } );
    /// <summary>
    /// response_error takes a single identifier and a semicolon, and its rule ends there.
    /// </summary>
    public static readonly BitSet FOLLOW_identifier_in_response_error_def2201 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_response_error_def2203 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_81_in_error_response_def2224 = new BitSet( new ulong[] { 536870912UL } );
    public static readonly BitSet FOLLOW_29_in_error_response_def2226 = new BitSet( new ulong[] { 2097152UL } );
    public static readonly BitSet FOLLOW_identifier_in_error_response_def2228 = new BitSet( new ulong[] { 134217728UL } );
    public static readonly BitSet FOLLOW_27_in_error_response_def2230 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// 562949955518466 = 2^49 + 2^21 + 2: after a name, a comma, another ID, or the end of the rule
    /// may follow.
    /// </summary>
    public static readonly BitSet FOLLOW_identifier_in_arraystring2254 = new BitSet( new ulong[] { 562949955518466UL } );
    /// <summary>
    /// After a comma the same mask applies, so a further name, another comma, or the end of the
    /// rule is accepted.
    /// </summary>
    public static readonly BitSet FOLLOW_49_in_arraystring2256 = new BitSet( new ulong[] { 562949955518466UL } );
    /// <summary>
    /// 562949954207746 = 2^49 + 2^19 + 2^18 + 2: after an integer, a comma, another integer, or the
    /// end of the rule may follow.
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_arrayinteger2277 = new BitSet( new ulong[] { 562949954207746UL } );
    /// <summary>
    /// 786434 = 2^19 + 2^18 + 2: after a comma, an integer or the end of the rule may follow.
    /// </summary>
    public static readonly BitSet FOLLOW_49_in_arrayinteger2279 = new BitSet( new ulong[] { 786434UL } );
    public static readonly BitSet FOLLOW_82_in_free_text_definition2306 = new BitSet( new ulong[] { 8589934592UL } );
    /// <summary>
    /// free_text holds exactly one STRING (2^17) between its braces, and then 2^34 requires the
    /// closing '}'.
    /// </summary>
    public static readonly BitSet FOLLOW_33_in_free_text_definition2310 = new BitSet( new ulong[] { 131072UL } );
    public static readonly BitSet FOLLOW_char_string_in_free_text_definition2315 = new BitSet( new ulong[] { 17179869184UL } );
    public static readonly BitSet FOLLOW_34_in_free_text_definition2319 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// integer matches HEX or INT as one token set, so a HEX or INT value can appear wherever an
    /// integer is expected.
    /// </summary>
    public static readonly BitSet FOLLOW_set_in_integer2348 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// real_or_integer takes either the integer rule or a FLOAT token, and both alternatives end
    /// the rule.
    /// </summary>
    public static readonly BitSet FOLLOW_integer_in_real_or_integer2364 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_FLOAT_in_real_or_integer2368 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_STRING_in_char_string2382 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_ID_in_identifier2397 = new BitSet( new ulong[] { 2UL } );
    /// <summary>
    /// Each of the three alternatives of real_or_int_or_string is one token and ends the rule, so
    /// all three use 2UL.
    /// </summary>
    public static readonly BitSet FOLLOW_INT_in_real_or_int_or_string2417 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_FLOAT_in_real_or_int_or_string2427 = new BitSet( new ulong[] { 2UL } );
    public static readonly BitSet FOLLOW_STRING_in_real_or_int_or_string2437 = new BitSet( new ulong[] { 2UL } );

}
