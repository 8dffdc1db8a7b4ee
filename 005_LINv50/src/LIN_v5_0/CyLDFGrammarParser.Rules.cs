/*
 * Hand-written recursive-descent rules for the LDF parser on the ANTLR 3 runtime. Each public rule
 * records its first token, matches tokens and calls sub-rules, builds its piece of the syntax tree
 * through the tree adaptor, and returns that tree in its rule-return scope. The private helpers
 * share the parser's state: Sub pushes the call site's follow set around a sub-rule, Done fixes
 * the rule's token span and tidies its tree, and Failed turns a RecognitionException into an error
 * node, so a syntax error yields a marked subtree instead of ending the parse. Every loop and
 * option is decided by a single token of lookahead.
 */
using System;
using Antlr.Runtime;

namespace LIN_v5_0
{
    /// <summary>
    /// The LDF grammar rules that none of the parser's pieces holds, written from the grammar's
    /// FOLLOW sets (CyLDFGrammarParser.8.cs) and the tree CyLDFFileParser walks: a section is a
    /// tree rooted at its keyword; a signal is rooted at its name with SIGNAL_SIZE, INIT_VALUE
    /// (TYPE and VALUE), PUBLISHED_BY and SUBSCRIBED_BY children; an event-triggered frame at its
    /// name with SCHEDULE_TABLE, FRAME_ID and FRAMES.
    /// </summary>
    public partial class CyLDFGrammarParser
    {
        /// <summary>
        /// Match consumes the next token when it has the expected type. The follow set lets the
        /// runtime try its single-token recovery when the type does not match. The matched token is
        /// returned so callers can make tree nodes from it.
        /// </summary>
        private IToken MatchToken(int type, BitSet follow)
        {
            return (IToken)Match(input, type, follow);
        }

        /// <summary>
        /// The pushed follow set tells recovery inside the sub-rule which tokens may come after
        /// this call site, and decrementing _fsp pops it again. Only the sub-rule's tree is kept;
        /// its own token span is dropped.
        /// </summary>
        private object Sub(Func<IAstRuleReturnScope> rule, BitSet follow)
        {
            PushFollow(follow);
            IAstRuleReturnScope result = rule();
            state._fsp--;
            return result.Tree;
        }

        /// <summary>
        /// BecomeRoot of a fresh imaginary-token node over an empty nil list yields that node
        /// itself. Children are appended in order, and a child that is itself a nil list
        /// contributes its elements. Called with no children, it returns a bare node, which signal
        /// and event_triggered_frame fill in a loop.
        /// </summary>
        private object Node(int type, string text, params object[] children)
        {
            object root = adaptor.BecomeRoot(adaptor.Create(type, text), adaptor.Nil());
            foreach (object child in children)
                adaptor.AddChild(root, child);
            return root;
        }

        /// <summary>
        /// Stop is the last token consumed. RulePostProcessing collapses a nil root with exactly
        /// one child into that child, so what Wrap builds becomes the sub-rule's tree itself, while
        /// a nil root with several children stays a flat list.
        /// </summary>
        private object Done(ParserRuleReturnScope<IToken> retval, object root)
        {
            retval.Stop = input.LT(-1);
            object tree = adaptor.RulePostProcessing(root);
            adaptor.SetTokenBoundaries(tree, retval.Start, retval.Stop);
            return tree;
        }

        /// <summary>
        /// After the error is reported, Recover skips input to resynchronise. The error node spans
        /// from the rule's first token to the last one consumed, so the calling rule still receives
        /// a tree and keeps parsing.
        /// </summary>
        private object Failed(ParserRuleReturnScope<IToken> retval, RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            return adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }

        /// <summary>keyword '=' value ';' as ^(keyword value).</summary>
        private object KeywordValue(int keyword, BitSet keywordFollow, BitSet equalsFollow, Func<IAstRuleReturnScope> value, BitSet valueFollow, BitSet endFollow)
        {
            // Only the keyword and the value reach the tree; the '=' and ';' tokens are matched
            // and dropped.
            object root = adaptor.BecomeRoot(adaptor.Create(MatchToken(keyword, keywordFollow)), adaptor.Nil());
            MatchToken(T__36, equalsFollow);
            adaptor.AddChild(root, Sub(value, valueFollow));
            MatchToken(T__34, endFollow);
            return root;
        }

        /// <summary>
        /// Used by rules that are nothing but another rule: the single child is collapsed by Done,
        /// so for example signal_name returns identifier's tree unchanged.
        /// </summary>
        private object Wrap(Func<IAstRuleReturnScope> rule, BitSet follow)
        {
            object root = adaptor.Nil();
            adaptor.AddChild(root, Sub(rule, follow));
            return root;
        }

        public lin_description_file_return lin_description_file()
        {
            lin_description_file_return retval = new lin_description_file_return { Start = input.LT(1) };
            try
            {
                // A keyword followed by ';' and nothing else, so the tree is the keyword node
                // alone.
                object root = adaptor.BecomeRoot(adaptor.Create(MatchToken(T__33, FOLLOW_33_in_lin_description_file430)), adaptor.Nil());
                MatchToken(T__34, FOLLOW_34_in_lin_description_file432);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public lin_protocol_version_def_return lin_protocol_version_def()
        {
            lin_protocol_version_def_return retval = new lin_protocol_version_def_return { Start = input.LT(1) };
            try
            {
                // The same keyword-equals-value shape as the language version and channel name
                // rules; only the token type, the value rule and the follow sets differ.
                retval.Tree = Done(retval, KeywordValue(T__35, FOLLOW_35_in_lin_protocol_version_def445, FOLLOW_36_in_lin_protocol_version_def447,
                    real_or_int_or_string, FOLLOW_real_or_int_or_string_in_lin_protocol_version_def453, FOLLOW_34_in_lin_protocol_version_def455));
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public lin_language_version_def_return lin_language_version_def()
        {
            lin_language_version_def_return retval = new lin_language_version_def_return { Start = input.LT(1) };
            try
            {
                retval.Tree = Done(retval, KeywordValue(T__37, FOLLOW_37_in_lin_language_version_def479, FOLLOW_36_in_lin_language_version_def481,
                    real_or_int_or_string, FOLLOW_real_or_int_or_string_in_lin_language_version_def487, FOLLOW_34_in_lin_language_version_def489));
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public ldf_file_revision_def_return ldf_file_revision_def()
        {
            ldf_file_revision_def_return retval = new ldf_file_revision_def_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.BecomeRoot(adaptor.Create(MatchToken(T__38, FOLLOW_38_in_ldf_file_revision_def514)), adaptor.Nil());
                MatchToken(T__36, FOLLOW_36_in_ldf_file_revision_def516);
                // The revision must be a STRING token, matched directly and made the keyword's
                // only child, unlike the other versions, which go through real_or_int_or_string.
                adaptor.AddChild(root, adaptor.Create(MatchToken(STRING, FOLLOW_STRING_in_ldf_file_revision_def522)));
                MatchToken(T__34, FOLLOW_34_in_ldf_file_revision_def524);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public lin_speed_def_return lin_speed_def()
        {
            lin_speed_def_return retval = new lin_speed_def_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.BecomeRoot(adaptor.Create(MatchToken(T__39, FOLLOW_39_in_lin_speed_def549)), adaptor.Nil());
                MatchToken(T__36, FOLLOW_36_in_lin_speed_def551);
                // After the number, a further fixed token (type T__40) is required before ';'; it
                // is matched but left out of the tree, which is the keyword with the number as its
                // only child.
                adaptor.AddChild(root, Sub(real_or_integer, FOLLOW_real_or_integer_in_lin_speed_def553));
                MatchToken(T__40, FOLLOW_40_in_lin_speed_def555);
                MatchToken(T__34, FOLLOW_34_in_lin_speed_def558);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public channel_name_def_return channel_name_def()
        {
            channel_name_def_return retval = new channel_name_def_return { Start = input.LT(1) };
            try
            {
                retval.Tree = Done(retval, KeywordValue(T__41, FOLLOW_41_in_channel_name_def581, FOLLOW_36_in_channel_name_def583,
                    char_string, FOLLOW_char_string_in_channel_name_def585, FOLLOW_34_in_channel_name_def587));
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public misc_assignment_def_return misc_assignment_def()
        {
            misc_assignment_def_return retval = new misc_assignment_def_return { Start = input.LT(1) };
            try
            {
                // Here the root is the identifier's own tree, not a keyword, so an unknown
                // assignment is keyed by its name, with its value as the child.
                object root = adaptor.BecomeRoot(Sub(identifier, FOLLOW_identifier_in_misc_assignment_def601), adaptor.Nil());
                MatchToken(T__36, FOLLOW_36_in_misc_assignment_def603);
                adaptor.AddChild(root, Sub(real_or_int_or_string, FOLLOW_real_or_int_or_string_in_misc_assignment_def609));
                MatchToken(T__34, FOLLOW_34_in_misc_assignment_def611);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public lin_sig_byte_order_big_endian_return lin_sig_byte_order_big_endian()
        {
            lin_sig_byte_order_big_endian_return retval = new lin_sig_byte_order_big_endian_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.BecomeRoot(adaptor.Create(MatchToken(T__42, FOLLOW_42_in_lin_sig_byte_order_big_endian624)), adaptor.Nil());
                MatchToken(T__34, FOLLOW_34_in_lin_sig_byte_order_big_endian626);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'configuration' name '{' (composite_node '{' logical_node (',' logical_node)* ';' '}')* '}'</summary>
        public configuration_def_return configuration_def()
        {
            configuration_def_return retval = new configuration_def_return { Start = input.LT(1) };
            try
            {
                // The tree is the keyword with the configuration name first, then one subtree per
                // composite node.
                object root = adaptor.BecomeRoot(adaptor.Create(MatchToken(T__54, FOLLOW_54_in_configuration_def864)), adaptor.Nil());
                adaptor.AddChild(root, Sub(configuration_name, FOLLOW_configuration_name_in_configuration_def866));
                MatchToken(T__44, FOLLOW_44_in_configuration_def871);
                // Each composite entry starts with an ID token; any other token ends the loop, and
                // the closing '}' is then required.
                while (input.LA(1) == ID)
                {
                    // Each composite's tree is rooted at the composite node, with its logical
                    // nodes as children in order. For example, "c { a, b ; }" adds a subtree c
                    // with children a and b.
                    object composite = adaptor.BecomeRoot(Sub(composite_node, FOLLOW_composite_node_in_configuration_def877), adaptor.Nil());
                    MatchToken(T__44, FOLLOW_44_in_configuration_def882);
                    adaptor.AddChild(composite, Sub(logical_node, FOLLOW_logical_node_in_configuration_def888));
                    while (input.LA(1) == T__47)
                    {
                        MatchToken(T__47, FOLLOW_47_in_configuration_def891);
                        adaptor.AddChild(composite, Sub(logical_node, FOLLOW_logical_node_in_configuration_def893));
                    }
                    MatchToken(T__34, FOLLOW_34_in_configuration_def897);
                    MatchToken(T__52, FOLLOW_52_in_configuration_def902);
                    // The composite subtree is added only after its closing '}' has been matched.
                    adaptor.AddChild(root, composite);
                }
                MatchToken(T__52, FOLLOW_52_in_configuration_def908);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>
        /// Like the other one-line rules below, this takes its tree from the wrapped rule through
        /// Wrap and Done.
        /// </summary>
        public configuration_name_return configuration_name()
        {
            configuration_name_return retval = new configuration_name_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(identifier, FOLLOW_identifier_in_configuration_name919)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public composite_node_return composite_node()
        {
            composite_node_return retval = new composite_node_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(identifier, FOLLOW_identifier_in_composite_node928)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public logical_node_return logical_node()
        {
            logical_node_return retval = new logical_node_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(identifier, FOLLOW_identifier_in_logical_node937)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'Signals' '{' signal* '}'</summary>
        public signal_def_return signal_def()
        {
            signal_def_return retval = new signal_def_return { Start = input.LT(1) };
            try
            {
                // The keyword token is kept so it can be handed to ValidateDupliate once the whole
                // section has been read.
                IToken keyword = MatchToken(T__55, FOLLOW_55_in_signal_def954);
                object root = adaptor.BecomeRoot(adaptor.Create(keyword), adaptor.Nil());
                MatchToken(T__44, FOLLOW_44_in_signal_def958);
                // Each signal begins with an ID token; anything else ends the list, and '}' is
                // then required.
                while (input.LA(1) == ID)
                    adaptor.AddChild(root, Sub(signal, FOLLOW_signal_in_signal_def963));
                MatchToken(T__52, FOLLOW_52_in_signal_def968);
                // Runs after the closing '}' is matched and before the tree is finished, so a
                // mismatched brace throws before this call is reached.
                ValidateDupliate(keyword);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>signal_name ':' signal_size ',' init_value ',' published_by (',' subscribed_by)* ';'</summary>
        public signal_return signal()
        {
            signal_return retval = new signal_return { Start = input.LT(1) };
            try
            {
                // The signal's tree is rooted at its name's tree; each part below hangs under its
                // own imaginary node, so a reader can find the parts by node type.
                object root = adaptor.BecomeRoot(Sub(signal_name, FOLLOW_signal_name_in_signal991), adaptor.Nil());
                MatchToken(T__46, FOLLOW_46_in_signal993);
                adaptor.AddChild(root, Node(SIGNAL_SIZE, "SIGNAL_SIZE", Sub(signal_size, FOLLOW_signal_size_in_signal995)));
                MatchToken(T__47, FOLLOW_47_in_signal997);
                adaptor.AddChild(root, Node(INIT_VALUE, "INIT_VALUE", Sub(init_value, FOLLOW_init_value_in_signal999)));
                MatchToken(T__47, FOLLOW_47_in_signal1001);
                adaptor.AddChild(root, Node(PUBLISHED_BY, "PUBLISHED_BY", Sub(published_by, FOLLOW_published_by_in_signal1003)));
                // Subscribers are collected in a bare SUBSCRIBED_BY node that is attached only
                // when non-empty. For example, "s : 8, 0, m ;" has no such child, while "s : 8, 0,
                // m, a, b ;" gets one holding a and b.
                object subscribers = Node(SUBSCRIBED_BY, "SUBSCRIBED_BY");
                while (input.LA(1) == T__47)
                {
                    MatchToken(T__47, FOLLOW_47_in_signal1006);
                    adaptor.AddChild(subscribers, Sub(subscribed_by, FOLLOW_subscribed_by_in_signal1009));
                }
                if (adaptor.GetChildCount(subscribers) > 0)
                    adaptor.AddChild(root, subscribers);
                MatchToken(T__34, FOLLOW_34_in_signal1013);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public signal_name_return signal_name()
        {
            signal_name_return retval = new signal_name_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(identifier, FOLLOW_identifier_in_signal_name1054)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public signal_size_return signal_size()
        {
            signal_size_return retval = new signal_size_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(integer, FOLLOW_integer_in_signal_size1063)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>init_value_scalar | init_value_array, chosen by the opening brace.</summary>
        public init_value_return init_value()
        {
            init_value_return retval = new init_value_return { Start = input.LT(1) };
            try
            {
                // An opening '{' selects the array form; any other token is parsed as a scalar.
                // Either result is a flat TYPE/VALUE list, which the INIT_VALUE node in signal
                // then takes as its own two children.
                retval.Tree = Done(retval, input.LA(1) == T__44
                    ? Wrap(init_value_array, FOLLOW_init_value_array_in_init_value1077)
                    : Wrap(init_value_scalar, FOLLOW_init_value_scalar_in_init_value1072));
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>integer, as ^(TYPE SCALAR) ^(VALUE integer).</summary>
        public init_value_scalar_return init_value_scalar()
        {
            init_value_scalar_return retval = new init_value_scalar_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.Nil();
                // The integer is parsed first, but TYPE is added before VALUE, so the child order
                // is TYPE, VALUE whatever the parse order. The nil root keeps both children as a
                // list.
                object value = Sub(integer, FOLLOW_integer_in_init_value_scalar1087);
                adaptor.AddChild(root, Node(TYPE, "TYPE", adaptor.Create(SCALAR, "SCALAR")));
                adaptor.AddChild(root, Node(VALUE, "VALUE", value));
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'{' integer (',' integer)* '}', as ^(TYPE ARRAY) ^(VALUE integer+).</summary>
        public init_value_array_return init_value_array()
        {
            init_value_array_return retval = new init_value_array_return { Start = input.LT(1) };
            try
            {
                MatchToken(T__44, FOLLOW_44_in_init_value_array1110);
                // The first integer is required, and each ',' adds one more under the same VALUE
                // node. For example, "{1, 2, 3}" yields TYPE holding ARRAY, then VALUE with
                // children 1, 2 and 3.
                object values = Node(VALUE, "VALUE", Sub(integer, FOLLOW_integer_in_init_value_array1112));
                while (input.LA(1) == T__47)
                {
                    MatchToken(T__47, FOLLOW_47_in_init_value_array1115);
                    adaptor.AddChild(values, Sub(integer, FOLLOW_integer_in_init_value_array1117));
                }
                MatchToken(T__52, FOLLOW_52_in_init_value_array1122);
                object root = adaptor.Nil();
                adaptor.AddChild(root, Node(TYPE, "TYPE", adaptor.Create(ARRAY, "ARRAY")));
                adaptor.AddChild(root, values);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public signal_offset_return signal_offset()
        {
            signal_offset_return retval = new signal_offset_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(integer, FOLLOW_integer_in_signal_offset1146)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public published_by_return published_by()
        {
            published_by_return retval = new published_by_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(identifier, FOLLOW_identifier_in_published_by1155)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public subscribed_by_return subscribed_by()
        {
            subscribed_by_return retval = new subscribed_by_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(identifier, FOLLOW_identifier_in_subscribed_by1164)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>supplier_id ',' function_id (',' variant)?, as ^(SUPPLIER_ID ..) ^(FUNCTION_ID ..) ^(VARIANT ..).</summary>
        public product_id_type_return product_id_type()
        {
            product_id_type_return retval = new product_id_type_return { Start = input.LT(1) };
            try
            {
                // The result is a flat list: SUPPLIER_ID and FUNCTION_ID always, and VARIANT only
                // when a third comma-separated integer follows.
                object root = adaptor.Nil();
                adaptor.AddChild(root, Node(SUPPLIER_ID, "SUPPLIER_ID", Sub(supplier_id, FOLLOW_supplier_id_in_product_id_type1908)));
                MatchToken(T__47, FOLLOW_47_in_product_id_type1910);
                adaptor.AddChild(root, Node(FUNCTION_ID, "FUNCTION_ID", Sub(function_id, FOLLOW_function_id_in_product_id_type1916)));
                if (input.LA(1) == T__47)
                {
                    MatchToken(T__47, FOLLOW_47_in_product_id_type1919);
                    adaptor.AddChild(root, Node(VARIANT, "VARIANT", Sub(variant, FOLLOW_variant_in_product_id_type1925)));
                }
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public supplier_id_return supplier_id()
        {
            supplier_id_return retval = new supplier_id_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(integer, FOLLOW_integer_in_supplier_id1960)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public function_id_return function_id()
        {
            function_id_return retval = new function_id_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(integer, FOLLOW_integer_in_function_id1966)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public variant_return variant()
        {
            variant_return retval = new variant_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(integer, FOLLOW_integer_in_variant1973)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'configurable_frames' '{' (frame_name '=' message_id ';')* '}' (LIN 2.0)</summary>
        public configurable_frames_20_def_return configurable_frames_20_def()
        {
            configurable_frames_20_def_return retval = new configurable_frames_20_def_return { Start = input.LT(1) };
            try
            {
                // In this LIN 2.0 form, each entry is rooted at its frame name with the message id
                // as its child; the '=' and ';' are dropped.
                object root = adaptor.BecomeRoot(adaptor.Create(MatchToken(T__85, FOLLOW_85_in_configurable_frames_20_def1982)), adaptor.Nil());
                MatchToken(T__44, FOLLOW_44_in_configurable_frames_20_def1986);
                while (input.LA(1) == ID)
                {
                    object frame = adaptor.BecomeRoot(Sub(frame_name, FOLLOW_frame_name_in_configurable_frames_20_def1992), adaptor.Nil());
                    MatchToken(T__36, FOLLOW_36_in_configurable_frames_20_def1994);
                    adaptor.AddChild(frame, Sub(message_id, FOLLOW_message_id_in_configurable_frames_20_def1996));
                    MatchToken(T__34, FOLLOW_34_in_configurable_frames_20_def1998);
                    adaptor.AddChild(root, frame);
                }
                MatchToken(T__52, FOLLOW_52_in_configurable_frames_20_def2004);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'configurable_frames' '{' (frame_name ';')* '}' (LIN 2.1)</summary>
        public configurable_frames_21_def_return configurable_frames_21_def()
        {
            configurable_frames_21_def_return retval = new configurable_frames_21_def_return { Start = input.LT(1) };
            try
            {
                // This rule starts with the same token type T__85 as the LIN 2.0 rule, so which of
                // the two runs is decided by the caller, not here.
                object root = adaptor.BecomeRoot(adaptor.Create(MatchToken(T__85, FOLLOW_85_in_configurable_frames_21_def2028)), adaptor.Nil());
                MatchToken(T__44, FOLLOW_44_in_configurable_frames_21_def2032);
                while (input.LA(1) == ID)
                {
                    // Here the frame names themselves become the keyword's direct children,
                    // because an entry has no value.
                    adaptor.AddChild(root, Sub(frame_name, FOLLOW_frame_name_in_configurable_frames_21_def2038));
                    MatchToken(T__34, FOLLOW_34_in_configurable_frames_21_def2040);
                }
                MatchToken(T__52, FOLLOW_52_in_configurable_frames_21_def2046);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public message_id_return message_id()
        {
            message_id_return retval = new message_id_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(integer, FOLLOW_integer_in_message_id2067)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>'Event_triggered_frames' '{' event_triggered_frame* '}'</summary>
        public event_triggered_frame_def_return event_triggered_frame_def()
        {
            event_triggered_frame_def_return retval = new event_triggered_frame_def_return { Start = input.LT(1) };
            try
            {
                // Kept for ValidateDupliate after the section, as in signal_def.
                IToken keyword = MatchToken(T__88, FOLLOW_88_in_event_triggered_frame_def2318);
                object root = adaptor.BecomeRoot(adaptor.Create(keyword), adaptor.Nil());
                MatchToken(T__44, FOLLOW_44_in_event_triggered_frame_def2322);
                while (input.LA(1) == ID)
                    adaptor.AddChild(root, Sub(event_triggered_frame, FOLLOW_event_triggered_frame_in_event_triggered_frame_def2327));
                MatchToken(T__52, FOLLOW_52_in_event_triggered_frame_def2332);
                ValidateDupliate(keyword);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>
        /// name ':' (collision_resolving_schedule_table ',')? frame_id (',' frame_name)* ';'; the
        /// schedule table (LIN 2.2) is told from the frame id by being a name.
        /// </summary>
        public event_triggered_frame_return event_triggered_frame()
        {
            event_triggered_frame_return retval = new event_triggered_frame_return { Start = input.LT(1) };
            try
            {
                object root = adaptor.BecomeRoot(Sub(event_trig_frm_name, FOLLOW_event_trig_frm_name_in_event_triggered_frame2357), adaptor.Nil());
                MatchToken(T__46, FOLLOW_46_in_event_triggered_frame2359);
                // After ':', an ID token is taken as the collision-resolving schedule table name
                // followed by ','. Any other token is parsed as the frame id, so "e : t, 16, f ;"
                // and "e : 16, f ;" differ only in the SCHEDULE_TABLE child.
                if (input.LA(1) == ID)
                {
                    adaptor.AddChild(root, Node(SCHEDULE_TABLE, "SCHEDULE_TABLE", Sub(collision_resolving_schedule_table, FOLLOW_collision_resolving_schedule_table_in_event_triggered_frame2362)));
                    MatchToken(T__47, FOLLOW_47_in_event_triggered_frame2364);
                }
                adaptor.AddChild(root, Node(FRAME_ID, "FRAME_ID", Sub(frame_id, FOLLOW_frame_id_in_event_triggered_frame2368)));
                // The associated frames are collected in a bare FRAMES node that is attached only
                // when at least one ", frame_name" follows the frame id.
                object frames = Node(FRAMES, "FRAMES");
                while (input.LA(1) == T__47)
                {
                    MatchToken(T__47, FOLLOW_47_in_event_triggered_frame2372);
                    adaptor.AddChild(frames, Sub(frame_name, FOLLOW_frame_name_in_event_triggered_frame2374));
                }
                if (adaptor.GetChildCount(frames) > 0)
                    adaptor.AddChild(root, frames);
                MatchToken(T__34, FOLLOW_34_in_event_triggered_frame2378);
                retval.Tree = Done(retval, root);
            }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        public event_trig_frm_name_return event_trig_frm_name()
        {
            event_trig_frm_name_return retval = new event_trig_frm_name_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(identifier, FOLLOW_identifier_in_event_trig_frm_name2417)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }

        /// <summary>
        /// The schedule table name is a plain identifier, which is why event_triggered_frame can
        /// tell it apart from the frame id by checking for an ID token.
        /// </summary>
        public collision_resolving_schedule_table_return collision_resolving_schedule_table()
        {
            collision_resolving_schedule_table_return retval = new collision_resolving_schedule_table_return { Start = input.LT(1) };
            try { retval.Tree = Done(retval, Wrap(identifier, FOLLOW_identifier_in_collision_resolving_schedule_table2426)); }
            catch (RecognitionException re) { retval.Tree = Failed(retval, re); }
            return retval;
        }
    }
}
