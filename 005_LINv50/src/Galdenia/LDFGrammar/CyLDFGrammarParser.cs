namespace Galdenia.LDFGrammar {
using Antlr.Runtime;



using System.Text;using System.Collections.Generic;using Antlr.Runtime;using IToken = Antlr.Runtime.IToken;

using Galdenia.FB;
using Galdenia.LIN;
using Galdenia.BaseFrameworks;

public partial class CyLDFGrammarParser : Parser {

/// <summary>
/// Every rule gets its own return type. Each holds the rule's start and stop tokens plus an
/// optional tree, so callers can read the span a rule consumed.
/// </summary>
public class script_return : ParserRuleReturnScope {
	private object tree;
	/// <summary>
	/// The tree is null unless tree building is on. Callers should check for null before using it.
	/// </summary>
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class lin_description_file_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class lin_protocol_version_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class lin_language_version_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class ldf_file_revision_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class lin_speed_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class channel_name_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class misc_assignment_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class lin_sig_byte_order_big_endian_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class node_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class node_name_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class time_base_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class jitter_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class max_header_length_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class response_tolerance_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class node_composition_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class configuration_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class configuration_name_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class composite_node_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class logical_node_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_name_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_size_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class init_value_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class init_value_scalar_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// An init value can be an array as well as a scalar. The two rules stay apart so that callers can
/// tell which form was given.
/// </summary>
public class init_value_array_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_offset_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class published_by_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class subscribed_by_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class diag_signal_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// This wraps the whole attribute section. The per-node entries themselves are repeated in the loop
/// that dfa15 predicts.
/// </summary>
public class node_attributes_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class node_attributes_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class product_id_type_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class supplier_id_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class function_id_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class variant_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// The two configurable-frames forms are parsed by separate rules. Inside the node attribute loop,
/// the 2.1 form is tried first.
/// </summary>
public class configurable_frames_20_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// The attribute loop keeps this rule's result as a labelled element, while it does not label the
/// 2.0 form's result.
/// </summary>
public class configurable_frames_21_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class message_id_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_size_body_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_name_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_id_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_size_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class sporadic_frame_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class sporadic_frame_name_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class event_triggered_frame_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class event_triggered_frame_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class event_trig_frm_name_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class collision_resolving_schedule_table_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class diag_frame_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class schedule_table_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class schedule_table_name_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class command_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_index_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_PID_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_time_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_groups_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_group_name_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class group_size_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class group_offset_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_encoding_type_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_encoding_type_name_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class logical_value_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_value_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class text_info_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class physical_range_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class min_value_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class max_value_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class scale_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class offset_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_representation_def_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class integer_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// This is shared by attribute entries that allow either a real or an integer value, such as the
/// timeouts that carry a ms unit.
/// </summary>
public class real_or_integer_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// This is a separate rule from real_or_integer so that a leading sign can be accepted where the
/// format allows it.
/// </summary>
public class real_or_integer_sign_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class char_string_return : ParserRuleReturnScope {
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Besides the span, this rule hands back the matched name as text. Callers read value rather than
/// re-reading the tokens.
/// </summary>
public class identifier_return : ParserRuleReturnScope {
	/// <summary>
	/// This is null until the rule completes. After a failed match it may still be null.
	/// </summary>
	public string value;
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// The matched literal is kept as text whether it was real, integer or string, so number parsing is
/// left to the caller.
/// </summary>
public class real_or_int_or_string_return : ParserRuleReturnScope {
	/// <summary>
	/// Callers convert it themselves, so a malformed number shows up there and not in the parser.
	/// </summary>
	public string Value;
	private object tree;
	public override object Tree {
		get { return tree; }
		set { tree = value; }
	}
};


	/// <summary>
	/// Starts with fresh recognizer state. Pass a state object to the other constructor to share
	/// error and backtracking state across parsers.
	/// </summary>
	public CyLDFGrammarParser(ITokenStream input)
		: this(input, new RecognizerSharedState()) {
	}

	/// <summary>
	/// The base constructor runs first, so the token stream and shared state are in place before
	/// either initializer touches them.
	/// </summary>
	public CyLDFGrammarParser(ITokenStream input, RecognizerSharedState state)
		: base(input, state) {
		// This runs before InitDFAs. Any member it sets up is therefore available when the DFA is
		// built, and before any rule can run.
		InitializeCyDerivedMembers();
		// This must run before any rule method is called. The loop over node attributes asks dfa15
		// to predict, and with a null dfa15 that call would fail.
		InitDFAs();
	}
	

/// <summary>
/// There is one prediction object per parser. It keeps a back reference to this parser so that it
/// can read lookahead from the parser's own input.
/// </summary>
protected DFA15 dfa15;
/// <summary>
/// Only one decision in this grammar uses a table-driven DFA. Other decisions are settled by fixed
/// lookahead in the rule methods.
/// </summary>
private void InitDFAs() {
	dfa15 = new DFA15(this);
}

/// <summary>
/// Each entry is one state's outgoing edges in the runtime's packed run-length form. The runtime
/// unpacks it, so it must be changed only together with the grammar it came from.
/// </summary>
private static readonly string[] DFA15_transitionS = {
"\x3\x2\x1\x15\x17\x2\x1\x3\x1\x4\x2\x2\x1\x9\x1\x2\x1\x5\x1\x6\x1\x7\x1\x8"+
"\x1\x11\x1\x12\x1\x13\x1\x14\x1\x2\x1\xC\x1\xD\x1\xE\x1\xF\x1\x10\x2\x2\x1"+
"\xA\x1\xB\x4\x2\x1\x1\x1\x2\x1\x2\x1\x16",
"",
"",
"",
"\x1\x2\x2\x17\x1\x2\x4\x17\x11\x2\x1\x17\x1\x2\x3\x17\x1\x2\x1\x17\x1\x2"+
"\x2\x17\x7\x2",
"\x1\x18",
"\x1\x19",
"\x1\x1A",
"\x1\x1B",
"\x1\x1D",
"\x1\x1E\x1\x2\x1\x17\x5\x2\x16\x1E\x1\x2\x3\x17\x1\x1F\x1\x2\x1\x17\x1\x2"+
"\x2\x17\xC\x1F\x7\x17\x1\x2",
"\x1\x20",
"\x1\x21",
"\x1\x22",
"\x1\x23",
"\x1\x24\x1\x2\x1\x17\x5\x2\x16\x24\x1\x2\x3\x17\x1\x25\x1\x2\x1\x17\x1\x2"+
"\x2\x17\xC\x25\x7\x17\x1\x2",
"\x1\x26",
"\x1\x27",
"\x1\x28",
"\x1\x29",
"\x1\x2A",
"\x1\x2B",
"\x1\x2C",
"\x1\x2D",
"\x1\x2E",
"\x1\x2F",
"\x1\x30\x1\x2\x1\x17\x5\x2\x16\x30\x1\x2\x3\x17\x1\x31\x1\x2\x1\x17\x1\x2"+
"\x2\x17\xC\x31\x7\x17\x1\x2",
"\x1\x32\x1\x2\x1\x17\x5\x2\x16\x32\x1\x2\x3\x17\x1\x33\x1\x2\x1\x17\x1\x2"+
"\x2\x17\xC\x33\x7\x17\x1\x2",
"\x1\x34\x1\x2\x1\x17\x5\x2\x16\x34\x1\x2\x3\x17\x1\x35\x1\x2\x1\x17\x1\x2"+
"\x2\x17\xC\x35\x7\x17\x1\x2",
"\x1\x36\x1\x2\x1\x17\x5\x2\x16\x36\x1\x2\x3\x17\x1\x37\x1\x2\x1\x17\x1\x2"+
"\x2\x17\xC\x37\x7\x17\x1\x2",
"\x1\x50\x17\x2\x1\x3\x1\x4\x2\x2\x1\x9\x1\x2\x1\x5\x1\x6\x1\x7\x1\x8\x1"+
"\x11\x1\x12\x1\x13\x1\x14\x1\x2\x1\xC\x1\xD\x1\xE\x1\xF\x1\x10\x2\x2\x1"+
"\xA\x1\xB\x4\x2\x1\x1\x1\x2\x1\x2\x1\x16",
"\x1\x38",
"\x1\x39",
"\x1\x3A",
"\x1\x3B",
"\x1\x3C",
"\x1\x3D",
"\x1\x3E",
"\x1\x3F",
"\x1\x47\x5\x2\x16\x47",
"\x1\x48",
"\x1\x49",
"\x1\x4A",
"\x1\x4B",
"\x1\x4C",
"\x1\x4D",
"\x1\x4E",
"\x1\x4F",
"\x1\x51\x17\x2\x1\x3\x1\x4\x2\x2\x1\x9\x1\x2\x1\x5\x1\x6\x1\x7\x1\x8\x1"+
"\x11\x1\x12\x1\x13\x1\x14\x1\x2\x1\xC\x1\xD\x1\xE\x1\xF\x1\x10\x2\x2\x1"+
"\xA\x1\xB\x4\x2\x1\x1\x1\x2\x1\x2\x1\x16",
"\x1\x52\x1\x2\x1\x53\x5\x2\x16\x52",
"\x1\x54\x1\x2\x1\x55\x5\x2\x16\x54",
"\x1\x56\x1\x2\x1\x57\x5\x2\x16\x56",
"\x1\x58\x1\x2\x1\x59\x5\x2\x16\x58",
"\x1\x5A\x4\x2\x8\x2\x8\x5A\x10\x2\x1\x5A\x4\x2\x1\x5B\x42\x2\x7\x5A",
"\x1\x5C\x1\x2\x1\x5D\x5\x2\x16\x5C",
"\x1\x5E\x1\x2\x1\x5F\x5\x2\x16\x5E",
"\x1\x60\x1\x2\x1\x61\x5\x2\x16\x60",
"\x1\x62\x1\x2\x1\x63\x5\x2\x16\x62",
"\x1\x64\x1\x2\x1\x65\x5\x2\x16\x64",
"\x1\x66\x1\x2\x1\x67\x5\x2\x16\x66",
"\x1\x68\x1\x2\x1\x69\x5\x2\x16\x68",
"\x1\x6A\x1\x2\x1\x6B\x5\x2\x16\x6A",
"\x1\x6C\x1\x2\x1\x6D\x5\x2\x16\x6C",
"\x1\x6E\x1\x2\x1\x6F\x5\x2\x16\x6E",
"\x1\x70\x4\x2\x8\x2\x8\x70\x10\x2\x1\x70\x4\x2\x1\x71\x42\x2\x7\x70",
"\x1\x72",
"\x1\x73",
"\x1\x74",
"\x1\x75",
"\x1\x76",
"\x1\x77",
"\x1\x78",
"\x1\x79",
"\x1\x7A",
"\x1\x7B",
"\x1\x7C",
"\x1\x7D",
"\x1\x7E",
"\x1\x7F",
"\x1\x80",
"\x1\x81",
"\x1\x82",
"\x1\x83",
"\x1\x84",
"\x1\x85",
"\x1\x86",
"\x1\x87",
"\x1\x88",
"\x1\x89",
"\x1\x8A",
"\x1\x8B",
"\x1\x8C",
"\x1\x8D",
"\x1\x8E",
"\x1\x8F",
"\x1\x90",
"\x1\x91",
"\x1\x92",
"\x1\x93",
"\x1\x94",
"\x1\x95",
"\x1\x96",
"\x1\x97",
"\x1\x98",
"\x1\x99",
"\x1\x9A",
"\x1\x9B",
"\x1\x9C",
"\x1\x9D",
"\x1\x9E",
"\x1\x9F",
"\x1\xA0",
"\x1\xA1",
"\x1\xA2",
"\x1\xA3",
"",
"",
"\x1\xA4",
"\x1\x2\x2\x17\x1\x2\x4\x17\x4\x2\x8\x17\x8\x2\x8\x17\x10\x2\x1\x17\x1"+
"\x2\x3\x17\x1\x2\x1\x17\x1\x2\x2\x17\x7\x2",
"\x1\xA5",
"\x1\xA6",
"\x1\xA7",
"\x1\xA8",
"\x1\xA9",
"\x1\xAA",
"\x1\xAB",
"\x1\xAC",
"\x1\xAD",
"\x1\xAE",
"\x1\xAF",
"\x1\xB0",
"\x1\xB1",
"\x1\xB2",
"\x1\xB3",
"\x1\xB4",
"\x1\xB5",
"\x1\xB6",
"\x1\xB7",
"\x1\xB8",
"\x1\xB9",
"\x1\xBA",
"\x1\xBB",
"\x1\xBC",
"\x1\xBD",
"\x1\xBE",
"\x1\xBF",
"\x1\xC0",
"\x1\xC1",
"\x1\xC2",
"\x1\xC3",
"\x1\xC4",
"\x1\xC5",
"\x1\xC6",
"\x1\xC7",
"\x1\xC8",
"\x1\xC9",
"\x1\xCA",
"\x1\xCB",
"\x1\xCC",
"\x1\xCD",
"\x1\xCE",
"\x1\xCF",
"\x1\xD0",
"\x1\xD1",
"\x1\xD2",
"\x1\xD3",
"\x1\xD4",
"\x1\xD5",
"\x1\xD6",
"\x1\xD7",
"\x1\xD8",
"\x1\xD9",
"\x1\xDA",
"\x1\xDB",
"\x1\xDC",
"\x1\xDD",
"\x1\xDE",
"\x1\xDF",
"",
"\x1\xE0",
"\x1\xE1",
"\x1\xE2",
"\x1\xE3",
"\x1\xE4",
"\x1\xE5",
"\x1\xE6",
"\x1\xE7",
"\x1\xE8",
"\x1\xE9",
"\x1\xEA",
"\x1\xEB",
"\x1\xEC",
"\x1\xED",
"\x1\xEE",
"\x1\xEF",
"\x1\xF0",
"\x1\xF1",
"\x1\xF2",
"\x1\xF3",
"\x1\xF4",
"\x1\xF5",
"\x1\xF6",
"\x1\xF7",
"\x1\xF8",
"\x1\xF9",
"\x1\xFA",
"\x1\xFB",
"\x1\xFC",
"\x1\xFD",
"\x1\xFE",
"\x1\xFF",
"\x1\u0100",
"\x1\u0101",
"\x1\u0102",
"\x1\u0103",
"\x1\u0104",
"\x1\u0105",
"\x1\u0106",
"\x1\u0107",
"\x1\u0108",
"\x1\u0109",
"\x1\u010A",
"\x1\u010B",
"\x1\u010C",
"\x1\u010D",
"\x1\u010E",
"\x1\u010F",
"\x1\u0110",
"\x1\u0111",
"\x1\u0112",
"\x1\u0113",
"\x1\u0114",
"\x1\u0115",
"\x1\u0116",
"\x1\u0117",
"\x1\u0118",
"\x1\u0119",
"\x1\u011A",
"\x1\u011B",
"\x1\u011C",
"\x1\u011D",
"\x1\u011E",
"\x1\u011F",
"",
"\x1\u0120",
"\x1\u0121",
"\x1\u0122",
"\x1\u0123",
"\x1\u0124",
"\x1\u0125",
"\x1\u0126",
"\x1\u0127",
"\x1\u0128",
"\x1\u0129",
"\x1\u012A",
"\x1\u012B",
"\x1\u012C",
"\x1\u012D",
"\x1\u012E",
"\x1\u012F",
"\x1\u0130",
"\x1\u0131",
"\x1\u0132",
"\x1\u0133",
"\x1\u0134",
"\x1\u0135",
"\x1\u0136",
"\x1\u0137",
"\x1\u0138",
"\x1\u0139",
"\x1\u013A",
"\x1\u013B",
"\x1\u013C",
"\x1\u013D",
"\x1\u013E",
"\x1\u013F",
"\x1\u0140",
"\x1\u0141",
"\x1\u0142",
"\x1\u0143",
"\x1\u0144",
"\x1\u0145",
"\x1\u0146",
"\x1\u0147",
"\x1\u0148",
"\x1\u0149",
"\x1\u014A",
"\x1\u014B",
"\x1\u014C",
"\x1\u014D",
"\x1\u014E",
"\x1\u014F",
"\x1\u0150",
"\x1\u0151",
"\x1\u0152",
"\x1\u0153",
"\x1\u0154",
"\x1\u0155",
"\x1\u0156",
"\x1\u0157",
"\x1\u0158",
"\x1\u0159",
"\x1\u015A",
"\x1\u015B",
"\x1\u015C",
"\x1\u015D",
"\x1\u015E",
"\x1\u015F",
"\x1\u0160",
"\x1\u0161",
"\x1\u0162",
"",
"\x1\u0163",
"\x1\u0164",
"\x1\u0165",
"\x1\u0166",
"\x1\u0167",
"\x1\u0168",
"\x1\u0169",
"\x1\u016A",
"\x1\u016B",
"\x1\u016C",
"\x1\u016D",
"\x1\u016E",
"\x1\u016F",
"\x1\u0170",
"\x1\u0171",
"\x1\u0172",
"\x1\u0173",
"\x1\u0174",
"\x1\u0175",
"\x1\u0176",
"\x1\u0177",
"\x1\u0178",
"\x1\u0179",
"\x1\u017A",
"\x1\u017B",
"\x1\u017C",
"\x1\u017D",
"\x1\u017E",
"\x1\u017F",
"\x1\u0180",
"\x1\u0181",
"\x1\u0182",
"\x1\u0183",
"\x1\u0184",
"\x1\u0185",
"\x1\u0186",
"\x1\u0187",
"\x1\u0188",
"\x1\u0189",
"\x1\u018A",
"\x1\u018B",
"\x1\u018C",
"\x1\u018D",
"\x1\u018E",
"\x1\u018F",
"\x1\u0190",
"\x1\u0191",
"\x1\u0192",
"\x1\u0193",
"\x1\u0194",
"\x1\u0195",
"\x1\u0196",
"\x1\u0197",
"\x1\u0198",
"\x1\u0199",
"\x1\u019A",
"\x1\u019B",
"\x1\u019C",
"\x1\u019D",
"\x1\u019E",
"\x1\u019F",
"\x1\u01A0",
"\x1\u01A1",
"\x1\u01A2",
"\x1\u01A3",
"\x1\u01A4",
"\x1\u01A5",
"",
"\x1\u01A6",
"\x1\u01A7",
"\x1\u01A8",
"\x1\u01A9",
"\x1\u01AA",
"\x1\u01AB",
"\x1\u01AC",
"\x1\u01AD",
"\x1\u01AE",
"\x1\u01AF",
"\x1\u01B0",
"\x1\u01B1",
"\x1\u01B2",
"\x1\u01B3",
"\x1\u01B4",
"\x1\u01B5",
"\x1\u01B6",
"\x1\u01B7",
"\x1\u01B8",
"\x1\u01B9",
"\x1\u01BA",
"\x1\u01BB",
"\x1\u01BC",
"\x1\u01BD",
"\x1\u01BE",
"\x1\u01BF",
"\x1\u01C0",
"\x1\u01C1",
"\x1\u01C2",
"\x1\u01C3",
"\x1\u01C4",
"\x1\u01C5",
"\x1\u01C6",
"\x1\u01C7",
"\x1\u01C8",
"\x1\u01C9",
"\x1\u01CA",
"\x1\u01CB",
"\x1\u01CC",
"\x1\u01CD",
"\x1\u01CE",
"\x1\u01CF",
"\x1\u01D0",
"\x1\u01D1",
"\x1\u01D2",
"\x1\u01D3",
"\x1\u01D4",
"\x1\u01D5",
"\x1\u01D6",
"\x1\u01D7",
"\x1\u01D8",
"\x1\u01D9",
"\x1\u01DA",
"\x1\u01DB",
"\x1\u01DC",
"\x1\u01DD",
"\x1\u01DE",
"\x1\u01DF",
"\x1\u01E0",
"\x1\u01E1",
"\x1\u01E2",
"\x1\u01E3",
"\x1\u01E4",
"\x1\u01E5",
"",
"\x1\u01E6",
"\x1\u01E7",
"\x1\u01E8",
"\x1\u01E9",
"\x1\u01EA",
"\x1\u01EB",
"\x1\u01EC",
"\x1\u01ED",
"\x1\u01EE",
"\x1\u01EF",
"\x1\u01F0",
"\x1\u01F1",
"\x1\u01F2",
"\x1\u01F3",
"\x1\u01F4",
"\x1\u01F5",
"\x1\u01F6",
"\x1\u01F7",
"\x1\u01F8",
"\x1\u01F9",
"\x1\u01FA",
"\x1\u01FB",
"\x1\u01FC",
"\x1\u01FD",
"\x1\u01FE",
"\x1\u01FF",
"\x1\u0200",
"\x1\u0201",
"\x1\u0202",
"\x1\u0203",
"\x1\u0204",
"\x1\u0205",
"\x1\u0206",
"\x1\u0207",
"\x1\u0208",
"\x1\u0209",
"\x1\u020A",
"\x1\u020B",
"\x1\u020C",
"\x1\u020D",
"\x1\u020E",
"\x1\u020F",
"\x1\u0210",
"\x1\u0211",
"\x1\u0212",
"\x1\u0213",
"\x1\u0214",
"\x1\u0215",
"\x1\u0216",
"\x1\u0217",
"\x1\u0218",
"\x1\u0219",
"\x1\u021A",
"\x1\u021B",
"\x1\u021C",
"\x1\u021D",
"\x1\u021E",
"\x1\u021F",
"\x1\u0220",
"\x1\u0221",
"\x1\u0222",
"\x1\u0223",
"\x1\u0224",
"\x1\u0225",
"\x1\u0226",
"\x1\u0227",
"",
"\x1\u0228",
"\x1\u0229",
"\x1\u022A",
"\x1\u022B",
"\x1\u022C",
"\x1\u022D",
"\x1\u022E",
"\x1\u022F",
"\x1\u0230",
"\x1\u0231",
"\x1\u0232",
"\x1\u0233",
"\x1\u0234",
"\x1\u0235",
"\x1\u0236",
"\x1\u0237",
"\x1\u0238",
"\x1\u0239",
"\x1\u023A",
"\x1\u023B",
"\x1\u023C",
"\x1\u023D",
"\x1\u023E",
"\x1\u023F",
"\x1\u0240",
"\x1\u0241",
"\x1\u0242",
"\x1\u0243",
"\x1\u0244",
"\x1\u0245",
"\x1\u0246",
"\x1\u0247",
"\x1\u0248",
"\x1\u0249",
"\x1\u024A",
"\x1\u024B",
"\x1\u024C",
"\x1\u024D",
"\x1\u024E",
"\x1\u024F",
"\x1\u0250",
"\x1\u0251",
"\x1\u0252",
"\x1\u0253",
"\x1\u0254",
"\x1\u0255",
"\x1\u0256",
"\x1\u0257",
"\x1\u0258",
"\x1\u0259",
"\x1\u025A",
"\x1\u025B",
"\x1\u025C",
"\x1\u025D",
"\x1\u025E",
"\x1\u025F",
"\x1\u0260",
"\x1\u0261",
"\x1\u0262",
"\x1\u0263",
"\x1\u0264",
"\x1\u0265",
"\x1\u0266",
"\x1\u0267",
"\x1\u0268",
"\x1\u0269",
"\x1\u026A",
"\x1\u026B",
"",
"\x1\u026C",
"\x1\u026D",
"\x1\u026E",
"\x1\u026F",
"\x1\u0270",
"\x1\u0271",
"\x1\u0272",
"\x1\u0273",
"\x1\u0274",
"\x1\u0275",
"\x1\u0276",
"\x1\u0277",
"\x1\u0278",
"\x1\u0279",
"\x1\u027A",
"\x1\u027B",
"\x1\u027C",
"\x1\u027D",
"\x1\u027E",
"\x1\u027F",
"\x1\u0280",
"\x1\u0281",
"\x1\u0282",
"\x1\u0283",
"\x1\u0284",
"\x1\u0285",
"\x1\u0286",
"\x1\u0287",
"\x1\u0288",
"\x1\u0289",
"\x1\u028A",
"\x1\u028B",
"\x1\u028C",
"\x1\u028D",
"\x1\u028E",
"\x1\u028F",
"\x1\u0290",
"\x1\u0291",
"\x1\u0292",
"\x1\u0293",
"\x1\u0294",
"\x1\u0295",
"\x1\u0296",
"\x1\u0297",
"\x1\u0298",
"\x1\u0299",
"\x1\u029A",
"\x1\u029B",
"\x1\u029C",
"\x1\u029D",
"\x1\u029E",
"\x1\u029F",
"\x1\u02A0",
"\x1\u02A1",
"\x1\u02A2",
"\x1\u02A3",
"\x1\u02A4",
"\x1\u02A5",
"\x1\u02A6",
"\x1\u02A7",
"\x1\u02A8",
"\x1\u02A9",
"\x1\u02AA",
"\x1\u02AB",
"",
"\x1\u02AC",
"\x1\u02AD",
"\x1\u02AE",
"\x1\u02AF",
"\x1\u02B0",
"\x1\u02B1",
"\x1\u02B2",
"\x1\u02B3",
"\x1\u02B4",
"\x1\u02B5",
"\x1\u02B6",
"\x1\u02B7",
"\x1\u02B8",
"\x1\u02B9",
"\x1\u02BA",
"\x1\u02BB",
"\x1\u02BC",
"\x1\u02BD",
"\x1\u02BE",
"\x1\u02BF",
"\x1\u02C0",
"\x1\u02C1",
"\x1\u02C2",
"\x1\u02C3",
"\x1\u02C4",
"\x1\u02C5",
"\x1\u02C6",
"\x1\u02C7",
"\x1\u02C8",
"\x1\u02C9",
"\x1\u02CA",
"\x1\u02CB",
"\x1\u02CC",
"\x1\u02CD",
"\x1\u02CE",
"\x1\u02CF",
"\x1\u02D0",
"\x1\u02D1",
"\x1\u02D2",
"\x1\u02D3",
"\x1\u02D4",
"\x1\u02D5",
"\x1\u02D6",
"\x1\u02D7",
"\x1\u02D8",
"\x1\u02D9",
"\x1\u02DA",
"\x1\u02DB",
"\x1\u02DC",
"\x1\u02DD",
"\x1\u02DE",
"\x1\u02DF",
"\x1\u02E0",
"\x1\u02E1",
"\x1\u02E2",
"\x1\u02E3",
"\x1\u02E4",
"\x1\u02E5",
"\x1\u02E6",
"\x1\u02E7",
"\x1\u02E8",
"\x1\u02E9",
"\x1\u02EA",
"\x1\u02EB",
"\x1\u02EC",
"",
"\x1\u02ED",
"\x1\u02EE",
"\x1\u02EF",
"\x1\u02F0",
"\x1\u02F1",
"\x1\u02F2",
"\x1\u02F3",
"\x1\u02F4",
"\x1\u02F5",
"\x1\u02F6",
"\x1\u02F7",
"\x1\u02F8",
"\x1\u02F9",
"\x1\u02FA",
"\x1\u02FB",
"\x1\u02FC",
"\x1\u02FD",
"\x1\u02FE",
"\x1\u02FF",
"\x1\u0300",
"\x1\u0301",
"\x1\u0302",
"\x1\u0303",
"\x1\u0304",
"\x1\u0305",
"\x1\u0306",
"\x1\u0307",
"\x1\u0308",
"\x1\u0309",
"\x1\u030A",
"\x1\u030B",
"\x1\u030C",
"\x1\u030D",
"\x1\u030E",
"\x1\u030F",
"\x1\u0310",
"\x1\u0311",
"\x1\u0312",
"\x1\u0313",
"\x1\u0314",
"\x1\u0315",
"\x1\u0316",
"\x1\u0317",
"\x1\u0318",
"\x1\u0319",
"\x1\u031A",
"\x1\u031B",
"\x1\u031C",
"\x1\u031D",
"\x1\u031E",
"\x1\u031F",
"\x1\u0320",
"\x1\u0321",
"\x1\u0322",
"\x1\u0323",
"\x1\u0324",
"\x1\u0325",
"\x1\u0326",
"\x1\u0327",
"\x1\u0328",
"\x1\u0329",
"\x1\u032A",
"\x1\u032B",
"\x1\u032C",
"\x1\u032D",
"\x1\u032E",
"\x1\u032F",
"\x1\u0330",
"",
"\x1\u0331",
"\x1\u0332",
"\x1\u0333",
"\x1\u0334",
"\x1\u0335",
"\x1\u0336",
"\x1\u0337",
"\x1\u0338",
"\x1\u0339",
"\x1\u033A",
"\x1\u033B",
"\x1\u033C",
"\x1\u033D",
"\x1\u033E",
"\x1\u033F",
"\x1\u0340",
"\x1\u0341",
"\x1\u0342",
"\x1\u0343",
"\x1\u0344",
"\x1\u0345",
"\x1\u0346",
"\x1\u0347",
"\x1\u0348",
"\x1\u0349",
"\x1\u034A",
"\x1\u034B",
"\x1\u034C",
"\x1\u034D",
"\x1\u034E\x1C\xFFFF\x1\u034F",
"\x1\u0350",
"\x1\u0351",
"\x1\u0352",
"\x1\u0353",
"\x1\u0354",
"\x1\u0355",
"\x1\u0356",
"\x1\u0357",
"\x1\u0358",
"\x1\u0359",
"\x1\u035A",
"\x1\u035B",
"\x1\u035C",
"\x1\u035D",
"\x1\u035E",
"\x1\u035F",
"\x1\u0360",
"\x1\u0361",
"\x1\u0362",
"\x1\u0363",
"\x1\u0364",
"\x1\u0365",
"\x1\u0366",
"\x1\u0367",
"\x1\u0368",
"\x1\u0369",
"\x1\u036A",
"\x1\u036B",
"\x1\u036C",
"\x1\u036D",
"\x1\u036E",
"\x1\u036F",
"\x1\u0370",
"\x1\u0371",
"\x1\u0372",
"\x1\u0373",
"\x1\u0374",
"\x1\u0375",
"\x1\u0376",
"\x1\u0377",
"\x1\u0378",
"\x1\u0379",
"\x1\u037A",
"\x1\u037B",
"\x1\u037C",
"\x1\u037D",
"\x1\u037E",
"\x1\u037F",
"\x1\u0380",
"\x1\u0381",
"\x1\u0382",
"\x1\u0383",
"\x1\u0384",
"\x1\u0385",
"\x1\u0386",
"\x1\u0387",
"\x1\u0388",
"\x1\u0389",
"\x1\u038A",
"\x1\u038B",
"\x1\u038C",
"\x1\u038D",
"\x1\u038E",
"\x1\u038F",
"\x1\u0390",
"\x1\u0391",
"\x1\u0392",
"\x1\u0393",
"\x1\u0394",
"\x1\u0395",
"\x1\u0396",
"\x1\u0397",
"\x1\u0398",
"\x1\u0399",
"\x1\u039A",
"\x1\u039B",
"\x1\u039C",
"\x1\u039D",
"\x1\u039E",
"\x1\u039F",
"\x1\u03A0",
"\x1\u03A1",
"\x1\u03A2",
"\x1\u03A3",
"\x1\u03A4",
"\x1\u03A5",
"\x1\u03A6",
"\x1\u03A7",
"\x1\u03A8",
"\x1\u03A9",
"\x1\u03AA",
"\x1\u03AB",
"\x1\u03AC",
"\x1\u03AD",
"\x1\u03AE",
"\x1\u03AF",
"\x1\u03B0",
"\x1\u03B1",
"\x1\u03B2",
"\x1\u03B3",
"\x1\u03B4",
"\x1\u03B5",
"\x1\u03B6",
"\x1\u03B7",
"\x1\u03B8",
"\x1\u03B9",
"\x1\u03BA",
"\x1\u03BB",
"\x1\u03BC",
"\x1\u03BD",
"\x1\u03BE",
"\x1\u03BF",
"\x1\u03C0",
"\x1\u03C1",
"\x1\u03C2",
"\x1\u03C3",
"\x1\u03C4",
"\x1\u03C5",
"",
"\x1\u03C6",
"\x1\u03C7",
"",
"\x1\u03C8",
"\x1\u03C9",
"\x1\u03CA",
"\x1\u03CB",
"\x1\u03CC",
"\x1\u03CD",
"\x1\u03CE",
"\x1\u03CF",
"\x1\u03D0",
"\x1\u03D1",
"\x1\u03D2",
"\x1\u03D3",
"\x1\u03D4",
"\x1\u03D5",
"\x1\u03D6",
"\x1\u03D7",
"\x1\u03D8",
"\x1\u03D9",
"\x1\u03DA",
"\x1\u03DB",
"\x1\u03DC",
"\x1\u03DD",
"\x1\u03DE",
"\x1\u03DF",
"\x1\u03E0",
"\x1\u03E1",
"\x1\u03E2",
"\x1\u03E3",
"\x1\u03E4",
"\x1\u03E5",
"\x1\u03E6",
"\x1\u03E7",
"\x1\u03E8",
"\x1\u03E9",
"\x1\u03EA",
"\x1\u03EB",
"\x1\u03EC",
"\x1\u03ED",
"\x1\u03EE",
"\x1\u03EF",
"\x1\u03F0",
"\x1\u03F1",
"\x1\u03F2",
"\x1\u03F3",
"\x1\u03F4",
"\x1\u03F5",
"\x1\u03F6",
"\x1\u03F7",
"\x1\u03F8",
"\x1\u03F9",
"\x1\u03FA",
"\x1\u03FB",
"\x1\u03FC",
"\x1\u03FD",
"\x1\u03FE",
"\x1\u03FF",
"\x1\u0400",
"\x1\u0401",
"\x1\u0402",
"\x1\u0403",
"\x1\u0404",
"\x1\u0405",
"\x1\u0406",
"\x1\u0407",
"\x1\u0408",
"\x1\u0409",
"",
"\x1\u040A",
"\x1\u040B",
"\x1\u040C",
"\x1\u040D",
"\x1\u040E",
"\x1\u040F",
"\x1\u0410",
"\x1\u0411",
"\x1\u0412",
"\x1\u0413",
"\x1\u0414",
"\x1\u0415",
"\x1\u0416",
"\x1\u0417",
"\x1\u0418",
"\x1\u0419",
"\x1\u041A",
"\x1\u041B",
"\x1\u041C",
"\x1\u041D",
"\x1\u041E",
"\x1\u041F",
"\x1\u0420",
"\x1\u0421",
"\x1\u0422",
"\x1\u0423",
"\x1\u0424",
"\x1\u0425",
"\x1\u0426",
"\x1\u0427",
"\x1\u0428",
"\x1\u0429",
"\x1\u042A",
"\x1\u042B",
"\x1\u042C",
"\x1\u042D",
"\x1\u042E",
"\x1\u042F",
"\x1\u0430",
"\x1\u0431",
"\x1\u0432",
"\x1\u0433",
"\x1\u0434",
"\x1\u0435",
"\x1\u0436",
"\x1\u0437",
"\x1\u0438",
"\x1\u0439",
"\x1\u043A",
"\x1\u043B",
"\x1\u043C",
"\x1\u043D",
"\x1\u043E",
"\x1\u043F",
"\x1\u0440",
"\x1\u0441",
"\x1\u0442",
"\x1\u0443",
"\x1\u0444",
"\x1\u0445",
"\x1\u0446",
"\x1\u0447",
"\x1\u0448",
"\x1\u0449",
"\x1\u044A",
"\x1\u044B",
"\x1\u044C",
"\x1\u044D",
"\x1\u044E",
"\x1\u044F",
"\x1\u0450",
"\x1\u0451",
"\x1\u0452",
"\x1\u0453",
"\x1\u0454",
"\x1\u0455",
"\x1\u0456",
"\x1\u0457",
"\x1\u0458",
"\x1\u0459",
"\x1\u045A",
"\x1\u045B",
"\x1\u045C",
"\x1\u045D",
"\x1\u045E",
"\x1\u045F",
"\x1\u0460",
"\x1\u0461",
"\x1\u0462",
"\x1\u0463",
"\x1\u0464",
"\x1\u0465",
"\x1\u0466",
"\x1\u0467",
"\x1\u0468",
"\x1\u0469",
"\x1\u046A",
"\x1\u046B",
"\x1\u046C",
"\x1\u046D",
"\x1\u046E",
"\x1\u046F",
"\x1\u0470",
"\x1\u0471",
"\x1\u0472",
"\x1\u0473",
"\x1\u0474",
"\x1\u0475",
"\x1\u0476",
"\x1\u0477",
"\x1\u0478",
"\x1\u0479",
"\x1\u047A",
"\x1\u047B",
"\x1\u047C",
"\x1\u047D",
"\x1\u047E",
"\x1\u047F",
"\x1\u0480",
"\x1\u0481",
"\x1\u0482",
"",
"\x1\u0483",
"\x1\u0484",
"\x1\u0485",
"\x1\u0486",
"\x1\u0487",
"\x1\u0488",
"\x1\u0489",
"\x1\u048A",
"\x1\u048B",
"\x1\u048C",
"\x1\u048D",
"\x1\u048E",
"\x1\u048F",
"\x1\u0490",
"\x1\u0491",
"\x1\u0492",
"\x1\u0493",
"\x1\u0494",
"\x1\u0495",
"\x1\u0496",
"\x1\u0497",
"\x1\u0498",
"\x1\u0499",
"\x1\u049A",
"\x1\u049B",
"\x1\u049C",
"\x1\u049D",
"\x1\u049E",
"\x1\u049F",
"\x1\u04A0",
"\x1\u04A1",
"\x1\u04A2",
"\x1\u04A3",
"\x1\u04A4",
"\x1\u04A5",
"\x1\u04A6",
"\x1\u04A7",
"\x1\u04A8",
"\x1\u04A9",
"\x1\u04AA",
"\x1\u04AB",
"\x1\u04AC",
"\x1\u04AD",
"\x1\u04AE",
"\x1\u04AF",
"\x1\u04B0",
"\x1\u04B1",
"\x1\u04B2",
"\x1\u04B3",
"\x1\u04B4",
"\x1\u04B5",
"\x1\u04B6",
"\x1\u04B7",
"\x1\u04B8",
"\x1\u04B9",
"\x1\u04BA",
"\x1\u04BB",
"\x1\u04BC",
"\x1\u04BD",
"\x1\u04BE",
"\x1\u04BF",
"\x1\u04C0",
"\x1\u04C1",
"\x1\u04C2",
"\x1\u04C3",
"",
"\x1\u04C4",
"\x1\u04C5",
"\x1\u04C6",
"\x1\u04C7",
"\x1\u04C8",
"\x1\u04C9",
"\x1\u04CA",
"\x1\u04CB",
"\x1\u04CC",
"\x1\u04CD",
"\x1\u04CE",
"\x1\u04CF",
"\x1\u04D0",
"\x1\u04D1",
"\x1\u04D2",
"\x1\u04D3",
"\x1\u04D4",
"\x1\u04D5",
"\x1\u04D6",
"\x1\u04D7",
"\x1\u04D8",
"\x1\u04D9",
"\x1\u04DA",
"\x1\u04DB",
"\x1\u04DC",
"\x1\u04DD",
"\x1\u04DE",
"\x1\u04DF",
"\x1\u04E0",
"\x1\u04E1",
"\x1\u04E2",
"\x1\u04E3",
"\x1\u04E4",
"\x1\u04E5",
"\x1\u04E6",
"\x1\u04E7",
"\x1\u04E8",
"\x1\u04E9",
"\x1\u04EA",
"\x1\u04EB",
"\x1\u04EC",
"\x1\u04ED",
"\x1\u04EE",
"\x1\u04EF",
"\x1\u04F0",
"\x1\u04F1",
"\x1\u04F2",
"\x1\u04F3",
"\x1\u04F4",
"\x1\u04F5",
"\x1\u04F6",
"\x1\u04F7",
"\x1\u04F8",
"\x1\u04F9",
"\x1\u04FA",
"\x1\u04FB",
"\x1\u04FC",
"\x1\u04FD",
"\x1\u04FE",
"\x1\u04FF",
"\x1\u0500",
"\x1\u0501",
"\x1\u0502",
"\x1\u0503",
"\x1\u0504",
"",
"\x1\u0505",
"\x1\u0506",
"\x1\u0507",
"\x1\u0508",
"\x1\u0509",
"\x1\u050A",
"\x1\u050B",
"\x1\u050C",
"\x1\u050D",
"\x1\u050E",
"\x1\u050F",
"\x1\u0510",
"\x1\u0511",
"\x1\u0512",
"\x1\u0513",
"\x1\u0514",
"\x1\u0515",
"\x1\u0516",
"\x1\u0517",
"\x1\u0518",
"\x1\u0519",
"\x1\u051A",
"\x1\u051B",
"\x1\u051C",
"\x1\u051D",
"\x1\u051E",
"\x1\u051F",
"\x1\u0520",
"\x1\u0521",
"\x1\u0522",
"\x1\u0523",
"\x1\u0524",
"\x1\u0525",
"\x1\u0526",
"\x1\u0527",
"\x1\u0528",
"\x1\u0529",
"\x1\u052A",
"\x1\u052B",
"\x1\u052C",
"\x1\u052D",
"\x1\u052E",
"\x1\u052F",
"\x1\u0530",
"\x1\u0531",
"\x1\u0532",
"\x1\u0533",
"\x1\u0534",
"\x1\u0535",
"\x1\u0536",
"\x1\u0537",
"\x1\u0538",
"\x1\u0539",
"\x1\u053A",
"\x1\u053B",
"\x1\u053C",
"\x1\u053D",
"\x1\u053E",
"\x1\u053F",
"\x1\u0540",
"\x1\u0541",
"\x1\u0542",
"\x1\u0543",
"\x1\u0544",
"\x1\u0545",
"\x1\u0546",
"\x1\u0547",
"\x1\u0548",
"\x1\u0549",
"\x1\u054A",
"\x1\u054B",
"\x1\u054C",
"\x1\u054D",
"\x1\u054E",
"\x1\u054F",
"\x1\u0550",
"\x1\u0551",
"\x1\u0552",
"\x1\u0553",
"\x1\u0554",
"\x1\u0555",
"\x1\u0556",
"\x1\u0557",
"\x1\u0558",
"\x1\u0559",
"\x1\u055A",
"\x1\u055B",
"\x1\u055C",
"\x1\u055D",
"\x1\u055E",
"\x1\u055F",
"\x1\u0560",
"\x1\u0561",
"\x1\u0562",
"\x1\u0563",
"\x1\u0564",
"\x1\u0565",
"\x1\u0566",
"\x1\u0567",
"\x1\u0568",
"\x1\u0569",
"\x1\u056A",
"\x1\u056B",
"\x1\u056C",
"\x1\u056D",
"\x1\u056E",
"\x1\u056F",
"\x1\u0570",
"\x1\u0571",
"\x1\u0572",
"\x1\u0573",
"\x1\u0574",
"\x1\u0575",
"\x1\u0576",
"\x1\u0577",
"\x1\u0578",
"\x1\u0579",
"\x1\u057A",
"\x1\u057B",
"\x1\u057C",
"\x1\u057D",
"\x1\u057E",
"\x1\u057F",
"\x1\u0580",
"\x1\u0581",
"\x1\u0582",
"\x1\u0583",
"\x1\u0584",
"\x1\u0585",
"\x1\u0586",
"\x1\u0587",
"\x1\u0588",
"\x1\u0589",
"\x1\u058A",
"\x1\u058B",
"\x1\u058C",
"\x1\u058D",
"\x1\u058E",
"\x1\u058F",
"\x1\u0590",
"\x1\u0591",
"\x1\u0592",
"\x1\u0593",
"\x1\u0594",
"\x1\u0595",
"\x1\u0596",
"\x1\u0597",
"\x1\u0598",
"\x1\u0599",
"\x1\u059A",
"\x1\u059B",
"\x1\u059C",
"\x1\u059D",
"\x1\u059E",
"\x1\u059F",
"\x1\u05A0",
"\x1\u05A1",
"\x1\u05A2",
"\x1\u05A3",
"\x1\u05A4",
"\x1\u05A5",
"\x1\u05A6",
"\x1\u05A7",
"\x1\u05A8",
"\x1\u05A9",
"\x1\u05AA",
"\x1\u05AB",
"\x1\u05AC",
"\x1\u05AD",
"\x1\u05AE",
"\x1\u05AF",
"\x1\u05B0",
"\x1\u05B1",
"\x1\u05B2",
"\x1\u05B3",
"\x1\u05B4",
"\x1\u05B5",
"\x1\u05B6",
"\x1\u05B7",
"\x1\u05B8",
"\x1\u05B9",
"\x1\u05BA",
"\x1\u05BB",
"\x1\u05BC",
"\x1\u05BD",
"\x1\u05BE",
"\x1\u05BF",
"\x1\u05C0",
"\x1\u05C1",
"\x1\u05C2",
"\x1\u05C3",
"\x1\u05C4",
"\x1\u05C5",
"\x1\u05C6",
"\x1\u05C7",
"\x1\u05C8",
"\x1\u05C9",
"\x1\u05CA",
"\x1\u05CB",
"\x1\u05CC",
"\x1\u05CD",
"\x1\u05CE",
"\x1\u05CF",
"\x1\u05D0",
"\x1\u05D1",
"\x1\u05D2",
"\x1\u05D3",
"\x1\u05D4",
"\x1\u05D5",
"\x1\u05D6",
"\x1\u05D7",
"\x1\u05D8",
"\x1\u05D9",
"\x1\u05DA",
"\x1\u05DB",
"\x1\u05DC",
"\x1\u05DD",
"\x1\u05DE",
"\x1\u05DF",
"\x1\u05E0",
"\x1\u05E1",
"\x1\u05E2",
"\x1\u05E3",
"\x1\u05E4",
"\x1\u05E5",
"\x1\u05E6",
"\x1\u05E7",
"\x1\u05E8",
"\x1\u05E9",
"\x1\u05EA",
"\x1\u05EB",
"\x1\u05EC",
"\x1\u05ED",
"\x1\u05EE",
"\x1\u05EF",
"\x1\u05F0",
"\x1\u05F1",
"\x1\u05F2",
"\x1\u05F3",
"\x1\u05F4",
"\x1\u05F5",
"\x1\u05F6",
"",
"\x1\u05F7",
"\x1\u05F8",
"",
"\x1\u05F9",
"\x1\u05FA",
"\x1\u05FB",
"",
"\x1\u05FC",
"\x1\u05FD",
"\x1\u05FE",
"",
"\x1\u05FF",
"",
"\x1\u0600",
"\x1\u0601",
"\x1\u0602",
"",
"\x1\u0603",
"",
"\x1\u0604",
"\x1\u0605",
"\x1\u0606",
"",
"\x1\u0607",
"",
"\x1\u0608",
"\x1\u0609",
"\x1\u060A",
"",
"\x1\u060B",
"\x1\u060C",
"\x1\u060D",
"",
"\x1\u060E",
"",
"\x1\u060F",
"\x1\u0610",
"\x1\u0611",
"",
"\x1\u0612",
"",
"\x1\u0613",
"",
"\x1\u0614",
"",
"\x1\u0615",
"\x1\u0616",
"\x1\u0617",
"",
"\x1\u0618",
"\x1\u0619",
"\x1\u061A",
"",
"\x1\u061B",
"\x1\u061C",
"",
"\x1\u061D",
"\x1\u061E",
"",
"\x1\u061F",
"",
"\x1\u0620",
"\x1\u0621",
"\x1\u0622",
"",
"\x1\u0623",
"",
"\x1\u0624",
"\x1\u0625",
"\x1\u0626",
"",
"\x1\u0627",
"\x1\u0628",
"",
"\x1\u0629",
"\x1\u062A",
"\x1\u062B",
"",
"\x1\u062C",
"\x1\u062D",
"",
"",
"",
"\x1\u062E",
"",
"\x1\u062F",
"\x1\u0630",
"\x1\u0631",
"",
"\x1\u0632",
"\x1\u0633",
"\x1\u0634",
"",
"",
"\x1\u0635",
"",
"\x1\u0636",
"\x1\u0637",
"\x1\u0638",
"",
"",
"",
"",
"\x1\u0639",
"\x1\u063A",
"\x1\u063B",
"",
"",
"\x1\u063C",
"",
"\x1\u063D",
"",
"",
"\x1\u063E",
"\x1\u063F",
"\x1\u0640",
"",
"\x1\u0641",
"\x1\u0642",
"\x1\u0643",
"",
"\x1\u0644",
"",
"",
"\x1\u0645",
"",
"",
"\x1\u0646",
"\x1\u0647",
"\x1\u0648",
"",
"",
"",
"",
"\x1\u0649",
"",
"",
"\x1\u064A",
"\x1\u064B",
"\x1\u064C",
"",
"",
"\x1\u064D",
"\x1\u064E",
"\x1\u064F",
"",
"",
"",
"",
"\x1\u0650",
"",
"\x1\u0651",
"",
"",
"\x1\u0652",
"",
"\x1\u0653",
"\x1\u0654",
"",
"\x1\u0655",
"",
"\x1\u0656",
""
};

/// <summary>
/// These arrays are shared by every parser instance through DFA15. They are read-only by
/// convention, so writing into one would change prediction for all parsers in the process.
/// </summary>
private static readonly short[] DFA15_eot = DFA.UnpackEncodedString(DFA15_eotS);
private static readonly short[] DFA15_eof = DFA.UnpackEncodedString(DFA15_eofS);
/// <summary>
/// min and max bound the token types each state accepts. A lookahead token outside that range ends
/// prediction in that state.
/// </summary>
private static readonly char[] DFA15_min = DFA.UnpackEncodedStringToUnsignedChars(DFA15_minS);
private static readonly char[] DFA15_max = DFA.UnpackEncodedStringToUnsignedChars(DFA15_maxS);
/// <summary>
/// accept maps a state to the alternative it predicts. That is the branch the node-attribute loop
/// takes next.
/// </summary>
private static readonly short[] DFA15_accept = DFA.UnpackEncodedString(DFA15_acceptS);
/// <summary>
/// special marks states whose choice needs more than a table lookup.
/// </summary>
private static readonly short[] DFA15_special = DFA.UnpackEncodedString(DFA15_specialS);
/// <summary>
/// This is jagged and filled in the static constructor, not in an initializer, because each row
/// needs its own unpack call.
/// </summary>
private static readonly short[][] DFA15_transition;

/// <summary>
/// Fills the transition table once per process, before any parser instance exists. The static field
/// initializers above run before this body, so every table a DFA15 needs is ready when a
/// constructor first runs.
/// </summary>
static CyLDFGrammarParser() {
    // There is one encoded string per prediction state, so the row count here is the state count.
    // Adding or removing a row without rebuilding the other DFA15 tables would misalign state
    // numbers.
    int numStates = DFA15_transitionS.Length;
    DFA15_transition = new short[numStates][];
    for ( int i=0; i < numStates; i++ ) {
        // Each row is unpacked on its own so that rows can differ in length. A state with few
        // outgoing edges gets a short array, not a full-width one.
        DFA15_transition[i] = DFA.UnpackEncodedString(DFA15_transitionS[i]);
    }
}

/// <summary>
/// This decides, token by token, which node attribute entry comes next, or whether the attribute
/// loop ends. Fixed lookahead cannot make that choice because several entries begin alike.
/// </summary>
protected class DFA15 : DFA {

    /// <summary>
    /// The constructor only points at the shared static tables, so making one per parser costs
    /// almost nothing.
    /// </summary>
    public DFA15(BaseRecognizer recognizer) {
        this.recognizer = recognizer;
        // The decision number appears in no-viable-alternative errors. It is what ties a parse
        // failure back to this loop.
        this.decisionNumber = 15;
        this.eot = DFA15_eot;
        this.eof = DFA15_eof;
        this.min = DFA15_min;
        this.max = DFA15_max;
        this.accept = DFA15_accept;
        this.special = DFA15_special;
        this.transition = DFA15_transition;
    }
    /// <summary>
    /// This text is shown when prediction fails. It lists every attribute form the loop accepts, so
    /// a malformed entry can be matched to the form it tried to follow.
    /// </summary>
    override public string Description {
		// The loop may match zero entries, and any entry may repeat, because of the trailing star.
		// Neither duplicates nor missing attributes are rejected at this level.
		get { return "()* loopback of 346:4: (t0= 'LIN_protocol' '=' s0= real_or_int_or_string ';' | t1= 'configured_NAD' '=' s1= integer ';' | t2= 'initial_NAD' '=' s2= integer ';' | t3= 'product_id' '=' product_id_type ';' | t4= 'response_error' '=' s3= signal_name ';' | t5= 'fault_state_signals' '=' s4+= signal_name ( ',' s4+= signal_name )* ';' | t6= 'P2_min' '=' s5= real_or_integer 'ms' ';' | t7= 'ST_min' '=' s6= real_or_integer 'ms' ';' | t8= 'N_As_timeout' '=' s7= real_or_integer 'ms' ';' | t9= 'N_Cr_timeout' '=' s8= real_or_integer 'ms' ';' | t10= configurable_frames_21_def | configurable_frames_20_def | 'response_tolerance' '=' real_or_integer '%' ';' )*"; }
    }

}

 

}
}
