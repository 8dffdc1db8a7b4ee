/*
 * Declares the result types that the CyLDFGrammarParser rules hand back, plus one prediction
 * object. Every *_return class derives from ParserRuleReturnScope, which carries a rule's start
 * and stop tokens, and adds a private tree slot exposed through the overridden Tree property, so a
 * caller can read the built AST through the base type. identifier_return is the one result that
 * also carries a string. DFA13 binds the static DFA13_* tables to decision 13. On each pass
 * through a repeated block of attribute entries, that decision picks the next entry to match or
 * leaves the loop.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using System.Collections;
using Antlr.Runtime.Tree;

public partial class CyLDFGrammarParser : Parser 
{

    /// <summary>
    /// Like the other results here, it adds only a tree slot, so two results differ only in their
    /// static type and not in any data they hold.
    /// </summary>
    public class script_return : ParserRuleReturnScope
    {
        /// <summary>
        /// Typed as object so any node type the parser builds fits here; it is null until Tree is
        /// assigned, so readers must allow for a null tree.
        /// </summary>
        object tree;
        /// <summary>
        /// The override routes the base class's Tree property to the private field, so code that
        /// holds only a ParserRuleReturnScope still reaches the built node.
        /// </summary>
        public override object Tree
        {
            // Returns the stored reference as is; no tree is built when the property is read.
            get { return tree; }
            // Keeps the reference without checking it, so a second assignment replaces the earlier
            // node and assigning null clears it.
            set { tree = value; }
        }
    };

    /// <summary>
    /// Same tree-slot shape as script_return; each result class that follows repeats this field and
    /// property unchanged, and only identifier_return adds a member.
    /// </summary>
    public class lin_description_file_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class lin_protocol_version_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class lin_language_version_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class lin_speed_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class channel_name_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class node_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class node_name_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class time_base_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class jitter_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class node_composition_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class configuration_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class configuration_name_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class composite_node_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class logical_node_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// The DFA13 loop uses this result for the response_error entry, and for every name in the
    /// comma-separated fault_state_signals list, where the += label collects one result per name.
    /// </summary>
    public class signal_name_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_size_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// None of init_value_return, init_value_scalar_return or init_value_array_return stores a flag
    /// for the value form, so any such distinction has to come from the tree each one holds.
    /// </summary>
    public class init_value_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class init_value_scalar_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class init_value_array_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_offset_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class published_by_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class subscribed_by_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class diag_signal_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class node_attributes_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class node_attributes_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// Holds the tree for the product_id entry of the DFA13 loop, which matches product_id_type
    /// between '=' and ';' without giving that value a label.
    /// </summary>
    public class product_id_type_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class supplier_id_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class function_id_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class variant_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// In the DFA13 loop this form is the last alternative and the only one with no t-label, so
    /// that loop keeps no named handle on its result.
    /// </summary>
    public class configurable_frames_20_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// Listed before the 20 form in the DFA13 loop and labelled t10, the last of the labelled
    /// entries.
    /// </summary>
    public class configurable_frames_21_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class message_id_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class frame_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class frame_size_body_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class frame_name_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class frame_id_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class frame_size_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class sporadic_frame_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class sporadic_frame_name_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class event_triggered_frame_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class event_triggered_frame_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class event_trig_frm_name_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class collision_resolving_schedule_table_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class diag_frame_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class schedule_table_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class schedule_table_name_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class command_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class frame_index_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class frame_PID_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class frame_time_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_groups_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_group_name_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class group_size_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class group_offset_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_encoding_type_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_encoding_type_name_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class logical_value_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_value_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class text_info_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class physical_range_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class min_value_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class max_value_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class scale_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class offset_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class signal_representation_def_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// In the DFA13 loop this result supplies the configured_NAD and initial_NAD values, each
    /// written as name '=' integer ';'.
    /// </summary>
    public class integer_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// Supplies the P2_min, ST_min, N_As_timeout and N_Cr_timeout values in the DFA13 loop; in each
    /// of those entries the literal 'ms' must follow the number before ';'.
    /// </summary>
    public class real_or_integer_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    public class real_or_int_or_string_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// Used in the DFA13 loop for the LIN_protocol value, the only entry there whose value is a
    /// char_string.
    /// </summary>
    public class char_string_return : ParserRuleReturnScope
    {
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// The only result class here with data beyond the tree. value lets a caller read the matched
    /// name as text without walking the tree.
    /// </summary>
    public class identifier_return : ParserRuleReturnScope
    {
        /// <summary>
        /// Public and not set anywhere in this class, so it reads as null unless assigned.
        /// </summary>
        public string value;
        object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    };

    /// <summary>
    /// Table-driven predictor for decision 13. The DFA base class supplies all the prediction
    /// logic, and this subclass supplies only the tables and the description text.
    /// </summary>
    protected class DFA13 : DFA
    {

        /// <summary>
        /// Storing the recognizer lets the base DFA reach the owning parser, for example when no
        /// alternative can be predicted.
        /// </summary>
        public DFA13( BaseRecognizer recognizer ) 
        {
            this.recognizer = recognizer;
            // Kept at 13 to agree with the DFA13_* tables loaded below, which belong to the same
            // decision.
            this.decisionNumber = 13;
            // eot and eof give the edge a state takes at end of token and at end of input; min and
            // max bound the token types each state has edges for.
            this.eot = DFA13_eot;
            this.eof = DFA13_eof;
            this.min = DFA13_min;
            this.max = DFA13_max;
            // accept gives the predicted alternative for an accepting state. special marks states
            // whose move needs extra code instead of a table lookup. transition holds each state's
            // edge targets, indexed from that state's min.
            this.accept = DFA13_accept;
            this.special = DFA13_special;
            this.transition = DFA13_transition;

        }

        /// <summary>
        /// This text names the grammar construct in a failed-prediction error, so the message shows
        /// more than a bare decision number.
        /// </summary>
        override public string Description
        {
            // Describes a ( ... )* group: each pass matches one entry such as LIN_protocol,
            // configured_NAD or one of the two configurable-frame blocks, or exits. For example,
            // 'P2_min = 50 ms ;' selects the seventh alternative, which needs 'ms' before ';'.
            get { return "()* loopback of 318:4: (t0= 'LIN_protocol' '=' s0= char_string ';' | t1= 'configured_NAD' '=' s1= integer ';' | t2= 'initial_NAD' '=' s2= integer ';' | t3= 'product_id' '=' product_id_type ';' | t4= 'response_error' '=' s3= signal_name ';' | t5= 'fault_state_signals' '=' s4+= signal_name ( ',' s4+= signal_name )* ';' | t6= 'P2_min' '=' s5= real_or_integer 'ms' ';' | t7= 'ST_min' '=' s6= real_or_integer 'ms' ';' | t8= 'N_As_timeout' '=' s7= real_or_integer 'ms' ';' | t9= 'N_Cr_timeout' '=' s8= real_or_integer 'ms' ';' | t10= configurable_frames_21_def | configurable_frames_20_def )*"; }
        }

    }


}
