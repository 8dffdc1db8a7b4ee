/*
 * Defines the result types for each rule of a parser for LIN description files, along with the
 * prediction tables for one of that parser's decisions. Each result class extends ANTLR's
 * ParserRuleReturnScope, so it carries the first and last tokens the rule matched. Each also adds
 * a Tree slot, which IAstRuleReturnScope exposes for the AST the rule built, and two of them add a
 * public string as well. The static constructor unpacks the encoded DFA15 transition rows once.
 * DFA15 then hands all its shared tables to the ANTLR DFA base class, which uses them to predict
 * the next alternative in a repeated block of attribute assignments such as configured_NAD and
 * P2_min.
 */
namespace LIN_v5_0 {
using Antlr.Runtime;



using System.Text;using System.Collections.Generic;using Antlr.Runtime;using IToken = Antlr.Runtime.IToken;


public partial class CyLDFGrammarParser : Parser {

/// <summary>
/// Result of the script rule. Every result class in this block has this same shape: a private tree
/// field, a Tree accessor, and the Start and Stop tokens inherited from the base scope.
/// </summary>
public class script_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	/// <summary>
	/// Typed as object so the scope does not depend on a particular node type. Anyone reading Tree
	/// must cast it to the node type they expect, and because the field is never initialised it is
	/// null until something assigns Tree.
	/// </summary>
	private object tree;
	/// <summary>
	/// Plain get and set with no checks. Assigning twice replaces the earlier tree, and assigning
	/// null is accepted.
	/// </summary>
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Identical in shape to script_return. Only the class name tells which rule produced a result, so
/// code that inspects results must distinguish them by type rather than by any field.
/// </summary>
public class lin_description_file_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Holds the tree for the protocol version definition. Like the neighbouring version and revision
/// scopes, it exposes no parsed value of its own, so the value must be read from the tree or from
/// the Start and Stop tokens.
/// </summary>
public class lin_protocol_version_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class lin_language_version_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class ldf_file_revision_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class lin_speed_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class channel_name_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class misc_assignment_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Result for the big-endian byte order rule. It has the same layout as the others, so the byte
/// order is visible only as a tree or through the token range, not as a flag.
/// </summary>
public class lin_sig_byte_order_big_endian_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Result of the node definition rule. The node_name, time_base, jitter, max_header_length and
/// response_tolerance scopes that follow have the same shape, and each hands back only a tree and a
/// token range.
/// </summary>
public class node_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class node_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class time_base_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class jitter_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class max_header_length_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class response_tolerance_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class node_composition_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class configuration_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class configuration_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class composite_node_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Result for a logical node inside a composite node. The nesting shown in the class names is not
/// enforced by these types, since any scope can hold any tree object.
/// </summary>
public class logical_node_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_size_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class init_value_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// The scalar and array initial value scopes are separate types, so a caller that receives an
/// init_value result cannot tell which form matched from the class alone; it has to look at the
/// tree or tokens.
/// </summary>
public class init_value_scalar_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class init_value_array_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_offset_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class published_by_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class subscribed_by_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class diag_signal_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class node_attributes_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Result of the node attributes rule, whose repeated assignment block is the loop that DFA15
/// predicts.
/// </summary>
public class node_attributes_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class product_id_type_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class supplier_id_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class function_id_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class variant_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Two configurable frame scopes exist side by side. The DFA15 description lists both as separate
/// alternatives of the attribute loop, with the 2.1 form carrying a label and the 2.0 form not.
/// </summary>
public class configurable_frames_20_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class configurable_frames_21_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class message_id_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Result for a frame size body. Like the other frame scopes, it stores nothing numeric, so any
/// size value has to be taken from its tree or token range.
/// </summary>
public class frame_size_body_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_id_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_size_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class sporadic_frame_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class sporadic_frame_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class event_triggered_frame_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class event_triggered_frame_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class event_trig_frm_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Result for the collision-resolving schedule table reference of an event-triggered frame. It
/// follows the same pattern as the other scopes.
/// </summary>
public class collision_resolving_schedule_table_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class diag_frame_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class schedule_table_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class schedule_table_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class command_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_index_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// The frame_PID, frame_index and frame_time scopes are each separate result types, so a schedule
/// command's parts come back as independent trees.
/// </summary>
public class frame_PID_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class frame_time_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_groups_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_group_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class group_size_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class group_offset_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_encoding_type_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_encoding_type_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class logical_value_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_value_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class text_info_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class physical_range_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class min_value_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class max_value_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class scale_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class offset_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class signal_representation_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// The integer, real_or_integer and real_or_integer_sign scopes keep numbers only as trees and
/// tokens. No numeric conversion happens in these classes.
/// </summary>
public class integer_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class real_or_integer_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class real_or_integer_sign_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

public class char_string_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// The only scope here besides real_or_int_or_string_return that adds a data field. Code that
/// consumes it can read a string directly instead of walking the tree.
/// </summary>
public class identifier_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	/// <summary>
	/// Public field with a lower-case name. Inside the Tree setter below, the name value still
	/// refers to the setter's implicit parameter, because that parameter shadows this field; so
	/// assigning Tree never touches this string.
	/// </summary>
	public string value;
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};

/// <summary>
/// Used by the LIN_protocol alternative of the attribute loop (s0 in the DFA15 description), where
/// the right-hand side may be a real, an integer or a string.
/// </summary>
public class real_or_int_or_string_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
	/// <summary>
	/// Capitalised, unlike identifier_return.value, so it does not collide with the setter's
	/// implicit value parameter. Callers must use the exact casing of whichever class they hold.
	/// </summary>
	public string Value;
	private object tree;
	public object Tree {
		get { return tree; }
		set { tree = value; }
	}
};



	


/// <summary>
/// Encoded transition rows for decision 15, one string per DFA state. There are 18 entries here, so
/// the static constructor builds 18 rows. A row string built from two literals joined with + still
/// counts as a single state.
/// </summary>
private static readonly string[] DFA15_transitionS = {
"\u0001\u0001\u0015\uffff\u0001\u0002\u0001\u0003\u0001\u0004\u0001\u0005\u0001\u0006\u0001\u0007"+
"\u0001\u0008\u0001\u0009\u0001\u000a\u0001\u000b\u0001\u000c\u0001\u000d",
"",
"",
"",
"",
"",
"",
"",
"",
"",
"",
"",
"",
"\u0001\u000e",
"\u0001\u000f\u0017\uffff\u0001\u0010",
"\u0001\u0010\u0001\uffff\u0001\u0011",
"",
""
};

/// <summary>
/// These five tables are unpacked through the ANTLR DFA helpers when the class is first
/// initialised. Their encoded sources are read-only strings, and the unpacked arrays are shared by
/// every DFA15 instance.
/// </summary>
private static readonly short[] DFA15_eot = DFA.UnpackEncodedString(DFA15_eotS);
private static readonly short[] DFA15_eof = DFA.UnpackEncodedString(DFA15_eofS);
/// <summary>
/// min and max are unpacked as unsigned chars rather than shorts because the DFA base class
/// compares them directly with token types to bound each state's transition range.
/// </summary>
private static readonly char[] DFA15_min = DFA.UnpackEncodedStringToUnsignedChars(DFA15_minS);
private static readonly char[] DFA15_max = DFA.UnpackEncodedStringToUnsignedChars(DFA15_maxS);
private static readonly short[] DFA15_accept = DFA.UnpackEncodedString(DFA15_acceptS);
private static readonly short[] DFA15_special = DFA.UnpackEncodedString(DFA15_specialS);
/// <summary>
/// Left without an initialiser because each row must be unpacked separately. The static constructor
/// fills it, which is allowed for a readonly static field.
/// </summary>
private static readonly short[][] DFA15_transition;

/// <summary>
/// Static field initialisers run before this body, in textual order, so DFA15_transitionS is
/// already populated when the loop reads its Length.
/// </summary>
static CyLDFGrammarParser() {
    // For the table above this is 18, which makes DFA15_transition a jagged array of 18 rows whose
    // lengths come from each row's own encoding.
    int numStates = DFA15_transitionS.Length;
    DFA15_transition = new short[numStates][];
    // Row i of the decoded table corresponds to row i of the encoded strings. The DFA base class
    // indexes states by this position, so the two arrays must stay in the same order.
    for ( int i=0; i < numStates; i++ ) {
        DFA15_transition[i] = DFA.UnpackEncodedString(DFA15_transitionS[i]);
    }
}

/// <summary>
/// Prediction automaton for decision 15. It owns no tables of its own; it points the DFA base class
/// at the static arrays above and names the decision for error reporting.
/// </summary>
protected class DFA15 : DFA {

    /// <summary>
    /// The recognizer passed in is the parser this DFA predicts for. The base class reads the
    /// parser's input stream through it when predicting.
    /// </summary>
    public DFA15(BaseRecognizer recognizer) {
        this.recognizer = recognizer;
        // Identifies this decision within the parser. The number appears in prediction errors and
        // must match the decision that the parser's rule code asks this DFA to predict.
        this.decisionNumber = 15;
        // These assignments copy references to the shared static arrays, not their contents. Every
        // DFA15 instance therefore reads the same tables, and nothing here copies or resizes them.
        this.eot = DFA15_eot;
        this.eof = DFA15_eof;
        this.min = DFA15_min;
        this.max = DFA15_max;
        this.accept = DFA15_accept;
        this.special = DFA15_special;
        this.transition = DFA15_transition;
    }
    /// <summary>
    /// Returned as the human-readable name of this decision. The ANTLR runtime includes it when no
    /// alternative of the loop matches the input.
    /// </summary>
    override public string Description {
		// The text lists thirteen alternatives inside a ()* loop: ten labelled t0 to t9 that
		// assign protocol, NAD, product, error signal, fault signal and timing values; t10 for
		// configurable_frames_21_def; an unlabelled configurable_frames_20_def; and
		// response_tolerance with a percent sign. The loop's exit is the fourteenth choice the DFA
		// can predict.
		get { return "()* loopback of 346:4: (t0= 'LIN_protocol' '=' s0= real_or_int_or_string ';' | t1= 'configured_NAD' '=' s1= integer ';' | t2= 'initial_NAD' '=' s2= integer ';' | t3= 'product_id' '=' product_id_type ';' | t4= 'response_error' '=' s3= signal_name ';' | t5= 'fault_state_signals' '=' s4+= signal_name ( ',' s4+= signal_name )* ';' | t6= 'P2_min' '=' s5= real_or_integer 'ms' ';' | t7= 'ST_min' '=' s6= real_or_integer 'ms' ';' | t8= 'N_As_timeout' '=' s7= real_or_integer 'ms' ';' | t9= 'N_Cr_timeout' '=' s8= real_or_integer 'ms' ';' | t10= configurable_frames_21_def | configurable_frames_20_def | 'response_tolerance' '=' real_or_integer '%' ';' )*"; }
    }

}

 

}
}
