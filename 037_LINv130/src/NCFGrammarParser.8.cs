/*
 * Declares the return scopes for the NCF grammar's rules inside the partial NCFGrammarParser
 * class, one nested class per rule. Each derives from ANTLR's ParserRuleReturnScope and inherits
 * its Start and Stop tokens. Each keeps the Tree property in a private object field. Seven of them
 * also carry a public Value string: node_name, frame_name, signal_name, encoding_name,
 * char_string, real_or_int_or_string and identifier. The rest carry only the tree and tokens.
 */
using Antlr.Runtime;

/// <summary>
/// Parser for ncf files: rule return scopes
/// </summary>
public partial class NCFGrammarParser : Parser
{
    /// <summary>
    /// This is the type of the script() call made by CyNCFFileParser, which stores the result but
    /// never reads it.
    /// </summary>
    public class script_return : ParserRuleReturnScope
    {
        /// <summary>
        /// Typed as object, so any tree representation fits and readers must cast it. It stays null
        /// until something assigns it.
        /// </summary>
        private object tree;
        /// <summary>
        /// Overrides the base property with a plain stored value. The getter returns exactly what
        /// was last set, with no conversion.
        /// </summary>
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class node_definition_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    /// <summary>
    /// Unlike most of these scopes, this one adds a text field beside the tree.
    /// </summary>
    public class node_name_return : ParserRuleReturnScope
    {
        /// <summary>
        /// A public field that is null until assigned. A caller reading it after a failed rule may
        /// get null.
        /// </summary>
        public string Value;
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class general_definition_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    /// <summary>
    /// Carries no bitrate data itself, only the tree and the inherited tokens.
    /// </summary>
    public class bitrate_definition_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class diagnostic_definition_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class nad_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    /// <summary>
    /// Has no field for array contents. Only the tree and the Start/Stop tokens come back through
    /// it.
    /// </summary>
    public class array_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class frame_definition_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    /// <summary>
    /// Holds no frame data of its own. Anything built while matching a frame must reach callers by
    /// another route.
    /// </summary>
    public class single_frame_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class frame_kind_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class frame_name_return : ParserRuleReturnScope
    {
        /// <summary>
        /// The only field here that callers can read as text. Like the other Value fields, it is
        /// null until assigned.
        /// </summary>
        public string Value;
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class signal_definition_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class signal_name_return : ParserRuleReturnScope
    {
        /// <summary>
        /// The only field here that callers can read as text. Like the other Value fields, it is
        /// null until assigned.
        /// </summary>
        public string Value;
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class signal_properties_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    /// <summary>
    /// This scope and the two that follow, scalar and array, are separate classes with the same
    /// shape: tree only, no Value.
    /// </summary>
    public class init_value_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class init_value_scalar_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class init_value_array_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class encoding_definition_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class encode_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class encoding_name_return : ParserRuleReturnScope
    {
        /// <summary>
        /// The only field here that callers can read as text. Like the other Value fields, it is
        /// null until assigned.
        /// </summary>
        public string Value;
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class logical_value_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class physical_range_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class bcd_value_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class ascii_value_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class status_management_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    /// <summary>
    /// The string and integer array scopes have no collection field, so any list they match is not
    /// handed back through these objects.
    /// </summary>
    public class arraystring_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class arrayinteger_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class free_text_definition_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    /// <summary>
    /// Has no numeric or text Value field, unlike real_or_int_or_string_return below. Only the tree
    /// and tokens are available from it.
    /// </summary>
    public class integer_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    /// <summary>
    /// Like integer_return, this carries no parsed number. Only the tree and the inherited tokens
    /// come back.
    /// </summary>
    public class real_or_integer_return : ParserRuleReturnScope
    {
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class char_string_return : ParserRuleReturnScope
    {
        /// <summary>
        /// Holds the matched string as text. It is null until assigned.
        /// </summary>
        public string Value;
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class real_or_int_or_string_return : ParserRuleReturnScope
    {
        /// <summary>
        /// One string field covers real, integer and string forms alike, so callers must interpret
        /// or convert the text themselves.
        /// </summary>
        public string Value;
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }

    public class identifier_return : ParserRuleReturnScope
    {
        /// <summary>
        /// Holds the matched identifier as text. It is null until assigned.
        /// </summary>
        public string Value;
        private object tree;
        public override object Tree
        {
            get { return tree; }
            set { tree = value; }
        }
    }
}
