/*
 * Parses a token stream with ANTLR into an abstract syntax tree. script() reads a fixed header of
 * four tokens, a value from real_or_int_or_string(), and a closing token. It then reads one or
 * more node definitions up to end of input and places them under a ROOT node with a NODES child.
 * node_definition() reads the T__30 token, a name through node_name(), and a bracketed block of
 * sections in any order, and rebuilds them as a subtree grouped by section kind. After a node's
 * block it adds an error to ErrorsList for each of the five tracked section kinds that never
 * appeared.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using Stack = Antlr.Runtime.Collections.StackList;

using IDictionary = System.Collections.IDictionary;
using Antlr.Runtime.Tree;

public partial class NCFGrammarParser : Parser {

    /// <summary>
    /// Entry rule for a whole input: the header, at least one node definition, then EOF. Returns a
    /// ROOT tree, or an error node if a RecognitionException is caught.
    /// </summary>
    public NCFGrammarParser.script_return script() {
        NCFGrammarParser.script_return retval = new NCFGrammarParser.script_return();
        // The first token of the rule. It is used for the tree's token boundaries and as the start
        // of the error node's span.
        retval.Start = input.LT(1);
        object root_0 = null;
        IToken ROOT_COL_DOC1 = null;
        IToken TOOL1 = null;
        IToken USING1 = null;
        IToken CHAR_STRING3 = null;
        IToken EOF5 = null;
        NCFGrammarParser.real_or_int_or_string_return real_or_int_or_string2 = default(NCFGrammarParser.real_or_int_or_string_return);
        NCFGrammarParser.node_definition_return node_definition4 = default(NCFGrammarParser.node_definition_return);
        // The rewrite below reads only stream_node_definition. The header tokens and the
        // real_or_int_or_string value are matched to validate the input but are not placed in the
        // output tree.
        RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor, "token EOF");
        RewriteRuleTokenStream stream_26 = new RewriteRuleTokenStream(adaptor, "token 26");
        RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor, "token 27");
        RewriteRuleTokenStream stream_28 = new RewriteRuleTokenStream(adaptor, "token 28");
        RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor, "token 29");
        RewriteRuleSubtreeStream stream_node_definition = new RewriteRuleSubtreeStream(adaptor, "rule node_definition");
        RewriteRuleSubtreeStream stream_real_or_int_or_string = new RewriteRuleSubtreeStream(adaptor, "rule real_or_int_or_string");
        try {
            // The four header tokens must appear in exactly this order. Match consumes a token
            // only when its type is the expected one; otherwise the base Parser's error handling
            // takes over.
            ROOT_COL_DOC1 = (IToken)Match(input, T__26, FOLLOW_26_in_script210);
            stream_26.Add(ROOT_COL_DOC1);
            TOOL1 = (IToken)Match(input, T__27, FOLLOW_27_in_script212);
            stream_27.Add(TOOL1);
            USING1 = (IToken)Match(input, T__28, FOLLOW_28_in_script216);
            stream_28.Add(USING1);
            CHAR_STRING3 = (IToken)Match(input, T__29, FOLLOW_29_in_script218);
            stream_29.Add(CHAR_STRING3);
            // The follow set is pushed so that recovery inside the subrule knows which tokens may
            // come next. The decrement right after the call pops it again.
            PushFollow(FOLLOW_char_string_in_script220);
            real_or_int_or_string2 = real_or_int_or_string();
            state.followingStackPointer--;
            stream_real_or_int_or_string.Add(real_or_int_or_string2.Tree);
            EOF5 = (IToken)Match(input, T__27, FOLLOW_27_in_script222);
            stream_27.Add(EOF5);
            // cnt1 counts completed iterations so the loop can enforce one-or-more node
            // definitions.
            int cnt1 = 0;
            int alt1;
            do {
                // alt1 = 2 means stop. Only a T__30 lookahead starts another node_definition.
                alt1 = 2;
                int LA1_0 = input.LA(1);
                if ((LA1_0 == T__30)) {
                    alt1 = 1;
                }
                switch (alt1) {
                    case 1:
                        PushFollow(FOLLOW_node_definition_in_script227);
                        node_definition4 = node_definition();
                        state.followingStackPointer--;
                        stream_node_definition.Add(node_definition4.Tree);
                        break;
                    default:
                        // When the first lookahead after the header is not T__30, cnt1 is still 0
                        // and an EarlyExitException is raised. For example, a header followed
                        // directly by EOF is rejected because a script needs at least one node.
                        if (cnt1 < 1) {
                            EarlyExitException eee1 = new EarlyExitException(1, input);
                            throw eee1;
                        }
                        break;
                }
                cnt1++;
            } while (alt1 == 1);
            // Anything left after the last node that does not start with T__30 fails here, because
            // the input must end right after the node list.
            EOF5 = (IToken)Match(input, EOF, FOLLOW_EOF_in_script233);
            stream_EOF.Add(EOF5);
            retval.Tree = root_0;
            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
            // Builds ROOT(NODES(n1 n2 ...)) under a nil root. With two parsed nodes, NODES gets
            // two children in source order.
            root_0 = (object)adaptor.GetNilNode();
            {
                object root_1 = (object)adaptor.GetNilNode();
                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ROOT, "ROOT"), root_1);
                object root_2 = (object)adaptor.GetNilNode();
                root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(NODES, "NODES"), root_2);
                // The rewrite needs at least one collected node subtree, matching the one-or-more
                // rule above.
                if (!(stream_node_definition.HasNext())) {
                    throw new RewriteEarlyExitException();
                }
                while (stream_node_definition.HasNext()) {
                    adaptor.AddChild(root_2, stream_node_definition.NextTree());
                }
                // Reset rewinds the stream's cursor; the loop above has already drained it.
                stream_node_definition.Reset();
                adaptor.AddChild(root_1, root_2);
                adaptor.AddChild(root_0, root_1);
            }
            retval.Tree = root_0;
            retval.Tree = root_0;
            // LT(-1) is the last consumed token, which here is the EOF token.
            retval.Stop = input.LT(-1);
            // RulePostProcessing replaces a nil root that has a single child with that child, so
            // the returned tree is the ROOT node itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries((object)retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        } catch (RecognitionException e) {
            // ReportError records the problem, and Recover consumes tokens to resynchronise. The
            // rule then returns an error node spanning Start through the last consumed token
            // instead of throwing.
            ReportError(e);
            Recover(input, e);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
        }
        return retval;
    }

    /// <summary>
    /// Parses one node: T__30, a name, T__31, any mix of sections, then T__32. It returns a tree
    /// rooted at the T__30 token and reports missing required sections to ErrorsList.
    /// </summary>
    public NCFGrammarParser.node_definition_return node_definition() {
        NCFGrammarParser.node_definition_return retval = new NCFGrammarParser.node_definition_return();
        retval.Start = input.LT(1);
        object root_0 = null;
        IToken NODE_KEYWORD6 = null;
        IToken OPENING_BRACKET7 = null;
        IToken CLOSING_BRACKET15 = null;
        NCFGrammarParser.node_name_return node_name8 = default(NCFGrammarParser.node_name_return);
        NCFGrammarParser.general_definition_return general_definition9 = default(NCFGrammarParser.general_definition_return);
        NCFGrammarParser.diagnostic_definition_return diagnostic_definition10 = default(NCFGrammarParser.diagnostic_definition_return);
        NCFGrammarParser.frame_definition_return frame_definition11 = default(NCFGrammarParser.frame_definition_return);
        NCFGrammarParser.encoding_definition_return encoding_definition12 = default(NCFGrammarParser.encoding_definition_return);
        NCFGrammarParser.status_management_return status_management13 = default(NCFGrammarParser.status_management_return);
        NCFGrammarParser.free_text_definition_return free_text_definition14 = default(NCFGrammarParser.free_text_definition_return);
        RewriteRuleTokenStream stream_30 = new RewriteRuleTokenStream(adaptor, "token 30");
        RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor, "token 32");
        RewriteRuleTokenStream stream_31 = new RewriteRuleTokenStream(adaptor, "token 31");
        RewriteRuleSubtreeStream stream_general_definition = new RewriteRuleSubtreeStream(adaptor, "rule general_definition");
        RewriteRuleSubtreeStream stream_status_management = new RewriteRuleSubtreeStream(adaptor, "rule status_management");
        RewriteRuleSubtreeStream stream_free_text_definition = new RewriteRuleSubtreeStream(adaptor, "rule free_text_definition");
        RewriteRuleSubtreeStream stream_frame_definition = new RewriteRuleSubtreeStream(adaptor, "rule frame_definition");
        RewriteRuleSubtreeStream stream_node_name = new RewriteRuleSubtreeStream(adaptor, "rule node_name");
        RewriteRuleSubtreeStream stream_encoding_definition = new RewriteRuleSubtreeStream(adaptor, "rule encoding_definition");
        RewriteRuleSubtreeStream stream_diagnostic_definition = new RewriteRuleSubtreeStream(adaptor, "rule diagnostic_definition");

        // Special declaration:
        Dictionary<int, string> messageList = new Dictionary<int, string>();
        messageList.Add(0, string.Format(messageFormat, "general"));
        messageList.Add(1, string.Format(messageFormat, "diagnostic"));
        messageList.Add(2, string.Format(messageFormat, "frames"));
        messageList.Add(3, string.Format(messageFormat, "encoding"));
        messageList.Add(4, string.Format(messageFormat, "status_management"));

        try {
            NODE_KEYWORD6 = (IToken)Match(input, T__30, FOLLOW_30_in_node_definition272);
            stream_30.Add(NODE_KEYWORD6);
            PushFollow(FOLLOW_node_name_in_node_definition278);
            node_name8 = node_name();
            state.followingStackPointer--;
            stream_node_name.Add(node_name8.Tree);
            // curnNodeName is set before the block is parsed, so it already holds this node's name
            // while the section rules below run.
            this.curnNodeName = ((node_name8 != null) ? node_name8.Value : default(string));
            OPENING_BRACKET7 = (IToken)Match(input, T__31, FOLLOW_31_in_node_definition284);
            stream_31.Add(OPENING_BRACKET7);

            {
                int alt5;
                do {
                    // 7 is the exit alternative. Any lookahead other than the six section token
                    // types leaves alt5 at 7 and ends the loop, handing control to the
                    // closing-bracket match.
                    alt5 = 7;
                    switch (input.LA(1)) {
                        case 33:
                            {
                                alt5 = 1;
                            }
                            break;
                        case 46:
                            {
                                alt5 = 2;
                            }
                            break;
                        case 57:
                            {
                                alt5 = 3;
                            }
                            break;
                        case 68:
                            {
                                alt5 = 4;
                            }
                            break;
                        case 73:
                            {
                                alt5 = 5;
                            }
                            break;
                        case 76:
                            {
                                alt5 = 6;
                            }
                            break;

                    }
                    // Sections may appear zero or more times and in any order. Dictionary.Remove
                    // on a key that is already gone returns false without throwing, so a repeated
                    // section is harmless.
                    switch (alt5) {
                        case 1:
                            {
                                PushFollow(FOLLOW_general_definition_in_node_definition291);
                                general_definition9 = general_definition();
                                state.followingStackPointer--;
                                stream_general_definition.Add(general_definition9.Tree);
                                messageList.Remove(0);
                            }
                            break;
                        case 2:
                            {
                                PushFollow(FOLLOW_diagnostic_definition_in_node_definition300);
                                diagnostic_definition10 = diagnostic_definition();
                                state.followingStackPointer--;
                                stream_diagnostic_definition.Add(diagnostic_definition10.Tree);
                                messageList.Remove(1);
                            }
                            break;
                        case 3:
                            {
                                PushFollow(FOLLOW_frame_definition_in_node_definition309);
                                frame_definition11 = frame_definition();
                                state.followingStackPointer--;
                                stream_frame_definition.Add(frame_definition11.Tree);
                                messageList.Remove(2);
                            }
                            break;
                        case 4:
                            {
                                PushFollow(FOLLOW_encoding_definition_in_node_definition318);
                                encoding_definition12 = encoding_definition();
                                state.followingStackPointer--;
                                stream_encoding_definition.Add(encoding_definition12.Tree);
                                messageList.Remove(3);
                            }
                            break;
                        case 5:
                            {
                                PushFollow(FOLLOW_status_management_in_node_definition327);
                                status_management13 = status_management();
                                state.followingStackPointer--;
                                stream_status_management.Add(status_management13.Tree);
                                messageList.Remove(4);
                            }
                            break;
                        case 6:
                            {
                                // Free text sections are collected like the others but touch no
                                // messageList entry.
                                PushFollow(FOLLOW_free_text_definition_in_node_definition336);
                                free_text_definition14 = free_text_definition();
                                state.followingStackPointer--;
                                stream_free_text_definition.Add(free_text_definition14.Tree);
                            }
                            break;

                        default:
                            break;
                    }
                } while (alt5 != 7);

            }
            // The block must end with T__32. A stray token that ended the section loop fails here
            // instead.
            CLOSING_BRACKET15 = (IToken)Match(input, T__32, FOLLOW_32_in_node_definition342);
            stream_32.Add(CLOSING_BRACKET15);

            retval.Tree = root_0;
            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
            root_0 = (object)adaptor.GetNilNode();

            {
                object root_1 = (object)adaptor.GetNilNode();
                // The T__30 token becomes the subtree root, and its first child is NODENAME
                // wrapping the name subtree.
                root_1 = (object)adaptor.BecomeRoot((object)stream_30.NextNode(), root_1);
                object root_2 = (object)adaptor.GetNilNode();
                root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(NODENAME, "NODENAME"), root_2);
                adaptor.AddChild(root_2, stream_node_name.NextTree());
                adaptor.AddChild(root_1, root_2);
                // Sections are emitted grouped by kind in a fixed order, not in source order. For
                // example, source order frames, general, frames yields children NODENAME, general,
                // frames, frames.
                while (stream_general_definition.HasNext()) {
                    adaptor.AddChild(root_1, stream_general_definition.NextTree());
                }
                stream_general_definition.Reset();
                while (stream_diagnostic_definition.HasNext()) {
                    adaptor.AddChild(root_1, stream_diagnostic_definition.NextTree());
                }
                stream_diagnostic_definition.Reset();
                while (stream_frame_definition.HasNext()) {
                    adaptor.AddChild(root_1, stream_frame_definition.NextTree());
                }
                stream_frame_definition.Reset();
                while (stream_encoding_definition.HasNext()) {
                    adaptor.AddChild(root_1, stream_encoding_definition.NextTree());
                }
                stream_encoding_definition.Reset();
                while (stream_status_management.HasNext()) {
                    adaptor.AddChild(root_1, stream_status_management.NextTree());
                }
                stream_status_management.Reset();
                while (stream_free_text_definition.HasNext()) {
                    adaptor.AddChild(root_1, stream_free_text_definition.NextTree());
                }
                stream_free_text_definition.Reset();
                adaptor.AddChild(root_0, root_1);
            }
            retval.Tree = root_0;
            retval.Tree = root_0;
            retval.Stop = input.LT(-1);
            // A nil root with one child, the T__30 subtree, is collapsed to that child.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries((object)retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
            // Missing-section errors are added only on this success path; if a
            // RecognitionException escapes above, none are reported for this node. Example: a
            // block with only general and frames leaves keys 1, 3 and 4, so three errors are
            // added, none carrying a line position.
            foreach (KeyValuePair<int, string> message in messageList) {
                ErrorsList.Add(LIN_v1_30.CyCreateLINFileError.WithOutLinePosition(message.Value.ToString()));
            }

        } catch (RecognitionException e) {
            // Same recovery as in script(): report, resynchronise, and return an error node
            // covering the consumed span.
            ReportError(e);
            Recover(input, e);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
        }
        return retval;
    }

    /// <summary>
    /// Wraps identifier(): the identifier's subtree becomes this rule's tree, and its Value is
    /// passed up unchanged as the node's name.
    /// </summary>
    public NCFGrammarParser.node_name_return node_name() {
        NCFGrammarParser.node_name_return retval = new NCFGrammarParser.node_name_return();
        retval.Start = input.LT(1);
        object root_0 = null;
        NCFGrammarParser.identifier_return identifier16 = default(NCFGrammarParser.identifier_return);
        try {
            // A nil root with the identifier tree as its only child, collapsed by
            // RulePostProcessing below.
            root_0 = (object)adaptor.GetNilNode();
            PushFollow(FOLLOW_identifier_in_node_name390);
            identifier16 = identifier();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, identifier16.Tree);
            // If a RecognitionException occurs before this line, Value keeps its default of null
            // and the caller stores that in curnNodeName.
            retval.Value = ((identifier16 != null) ? identifier16.Value : default(string));
            retval.Stop = input.LT(-1);
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries((object)retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        } catch (RecognitionException e) {
            ReportError(e);
            Recover(input, e);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
        }
        return retval;
    }
}
