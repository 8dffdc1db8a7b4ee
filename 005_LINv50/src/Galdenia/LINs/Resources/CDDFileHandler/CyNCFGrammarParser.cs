/*
 * Defines the result holders returned by the CyNCFGrammarParser rules. Each one derives from the
 * ANTLR runtime's ParserRuleReturnScope<IToken>, which carries the Start and Stop tokens of the
 * matched input, and implements IAstRuleReturnScope, which exposes the tree built for that match
 * through an object-typed Tree property. The holders are passive: each getter returns exactly what
 * the last setter stored, with no validation, copying or conversion. Some of the holders also have
 * a public string Value field next to the tree, so a plain string result travels with the tree and
 * the token span.
 */
namespace LIN_v5_0 {

    using Antlr.Runtime;

    public partial class CyNCFGrammarParser : Parser {
        /// <summary>
        /// Carries the token span inherited from the base class plus the tree. Because it is nested
        /// inside the parser, code outside the parser has to name it
        /// CyNCFGrammarParser.script_return.
        /// </summary>
        public class script_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            /// <summary>
            /// Has no initializer, so Tree reads null until a setter runs; code that reads a result
            /// whose tree was never assigned must allow for null.
            /// </summary>
            private object tree;
            /// <summary>
            /// Typed as object to satisfy IAstRuleReturnScope, so a caller has to cast it to the
            /// node type that was stored, and nothing here checks that type.
            /// </summary>
            public object Tree {
                get {
                    // Returns the stored reference itself rather than a copy, so any change made
                    // through it is seen by every holder of the same result object.
                    return this.tree;
                }
                set {
                    // Replaces any earlier tree without keeping it, so after two assignments only
                    // the second value is reachable.
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Has the same members as script_return, but the two are distinct types. Neither can be
        /// assigned to a variable of the other, so code that handles results uniformly has to use
        /// IAstRuleReturnScope or ParserRuleReturnScope&lt;IToken&gt;.
        /// </summary>
        public class lin_language_version_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Exposes nothing beyond the token span and the tree, so any revision text has to be read
        /// from those.
        /// </summary>
        public class ncf_file_revision_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Carries no flag or enum of its own; a consumer learns that this result was produced only
        /// from the holder's type, its tokens and its tree.
        /// </summary>
        public class lin_sig_byte_order_big_endian_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Like the other tree-only holders, it keeps no link to child results, so nested structure
        /// is reachable only through the object stored in Tree.
        /// </summary>
        public class node_definition_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Unlike the tree-only holders, it adds a string field, so a string result can be read
        /// directly without walking the tree.
        /// </summary>
        public class node_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            /// <summary>
            /// Is a public mutable field with no initializer: it reads null until assigned, and any
            /// code holding this object can overwrite it.
            /// </summary>
            public string Value;
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class general_definition_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class bitrate_definition_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class diagnostic_definition_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class nad_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Has the same shape as the other tree-only holders; changing the shape of one does not
        /// affect the others, because they share no common definition beyond the base class and the
        /// interface.
        /// </summary>
        public class array_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class frame_definition_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class single_frame_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class frame_kind_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Has the same pair of members as node_name_return: a Value string and the tree.
        /// </summary>
        public class frame_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            /// <summary>
            /// Starts as null, like node_name_return.Value; a consumer that reads it should test
            /// for null rather than assume a string was stored.
            /// </summary>
            public string Value;
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class signal_definition_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Has the same pair of members as node_name_return and frame_name_return: a Value string
        /// and the tree.
        /// </summary>
        public class signal_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            /// <summary>
            /// Is set and read independently of Tree, so the two can disagree if only one of them
            /// is updated.
            /// </summary>
            public string Value;
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class signal_properties_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class init_value_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Has the same shape as init_value_array_return and init_value_return. Only the type tells
        /// these three apart, so a consumer that branches on the kind of result has to test the
        /// concrete class.
        /// </summary>
        public class init_value_scalar_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class init_value_array_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class encoding_definition_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class encode_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Adds a Value string like the other name holders, while encoding_definition_return and
        /// encode_return carry only the tree.
        /// </summary>
        public class encoding_name_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            /// <summary>
            /// Starts as null; nothing in this class fills it from the tokens, so it holds only
            /// what was assigned to it directly.
            /// </summary>
            public string Value;
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class logical_value_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class physical_range_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class bcd_value_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class ascii_value_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class status_management_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class response_error_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class error_response_def_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class arraystring_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class arrayinteger_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        public class free_text_definition_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Carries no numeric field, so an integer result has to be recovered from the Start and
        /// Stop tokens or from the tree.
        /// </summary>
        public class integer_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Also has no numeric field; whether the match was real or integer can only be seen in the
        /// tokens or the tree.
        /// </summary>
        public class real_or_integer_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Unlike the numeric holders, it carries its result as a string in Value as well as in the
        /// tree.
        /// </summary>
        public class char_string_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            /// <summary>
            /// Null until assigned; being a plain field, it cannot run any check or conversion when
            /// it is written.
            /// </summary>
            public string Value;
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Has the same Value and tree pair as char_string_return, but it is a separate type, so
        /// neither can be used where the other is expected.
        /// </summary>
        public class identifier_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            public string Value;
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }

        /// <summary>
        /// Value is typed string even though the holder's name also covers numeric forms, so a
        /// consumer that needs a number has to parse Value itself and handle text that does not
        /// parse.
        /// </summary>
        public class real_or_int_or_string_return : ParserRuleReturnScope<IToken>, IAstRuleReturnScope {
            /// <summary>
            /// Null until assigned, like the other Value fields; code that passes it to a number
            /// parser must deal with null first.
            /// </summary>
            public string Value;
            private object tree;
            public object Tree {
                get {
                    return this.tree;
                }
                set {
                    this.tree = value;
                }
            }
        }
    }
}
