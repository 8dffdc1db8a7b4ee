/*
 * Parses one node block: the keyword token, a node name, a token 33, a run of section subrules in
 * any order, then a closing token 34. It builds a tree rooted at the keyword with a NODENAME
 * subtree and the sections grouped by kind. A dictionary of required sections starts full, and
 * each parsed section strikes its entry. After the tree is built, an error with no line position
 * is added to ErrorsList for every entry left. `node_name` wraps the `identifier` rule and passes
 * its tree and Value up to `node_definition`, which stores the name in curnNodeName before any
 * section is parsed.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace LIN_v5_0
{
    public partial class CyNCFGrammarParser : Parser
    {
        public node_definition_return node_definition()
        {
            node_definition_return retval = new node_definition_return();
            // Start is the first lookahead token; together with Stop it gives the token span
            // stamped on the finished tree and on any error node.
            retval.Start = input.LT(1);
            object root_0 = null;

            IToken string_literal25 = null;
            IToken char_literal27 = null;
            IToken char_literal36 = null;
            node_name_return node_name26 = null;

            general_definition_return general_definition28 = null;

            diagnostic_definition_return diagnostic_definition29 = null;

            frame_definition_return frame_definition30 = null;

            encoding_definition_return encoding_definition31 = null;

            status_management_return status_management32 = null;

            free_text_definition_return free_text_definition33 = null;


            object string_literal25_tree = null;
            object char_literal27_tree = null;
            object char_literal36_tree = null;
            // Each rewrite stream collects the tokens or subtrees matched for one element, so the
            // rewrite below can reassemble them in its own order.
            RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor, "token 33");
            RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor, "token 34");
            RewriteRuleTokenStream stream_32 = new RewriteRuleTokenStream(adaptor, "token 32");
            RewriteRuleSubtreeStream stream_frame_definition = new RewriteRuleSubtreeStream(adaptor, "rule frame_definition");
            RewriteRuleSubtreeStream stream_node_name = new RewriteRuleSubtreeStream(adaptor, "rule node_name");
            RewriteRuleSubtreeStream stream_general_definition = new RewriteRuleSubtreeStream(adaptor, "rule general_definition");
            RewriteRuleSubtreeStream stream_diagnostic_definition = new RewriteRuleSubtreeStream(adaptor, "rule diagnostic_definition");
            RewriteRuleSubtreeStream stream_encoding_definition = new RewriteRuleSubtreeStream(adaptor, "rule encoding_definition");
            RewriteRuleSubtreeStream stream_status_management = new RewriteRuleSubtreeStream(adaptor, "rule status_management");
            RewriteRuleSubtreeStream stream_free_text_definition = new RewriteRuleSubtreeStream(adaptor, "rule free_text_definition");

            // Keys are section slots and values are ready-made error messages built from
            // messageFormat and a section name. Only general, diagnostic, frames and
            // status_management are required. No entry is added for encoding or free text, so
            // leaving either out reports nothing.
            var sections = new Dictionary<int, string>();
            sections.Add(0, string.Format(messageFormat, "general"));
            sections.Add(1, string.Format(messageFormat, "diagnostic"));
            sections.Add(2, string.Format(messageFormat, "frames"));
            sections.Add(4, string.Format(messageFormat, "status_management"));

            try
            {
                // 'node' node_name ':' ( general_definition | diagnostic_definition | frame_definition | encoding_definition | status_management | free_text_definition )+ '}'
                {
                    // Match checks that the current token has type 32 and consumes it; on a
                    // mismatch it raises RecognitionException, which the catch below handles.
                    string_literal25 = (IToken)Match(input, 32, FOLLOW_32_in_node_definition336);
                    stream_32.Add(string_literal25);


                    // PushFollow records the follow set used for error recovery inside the
                    // subrule, and the _fsp decrement pops it once the subrule returns; every
                    // subrule call in this method is bracketed this way.
                    PushFollow(FOLLOW_node_name_in_node_definition342);
                    node_name26 = node_name();
                    state._fsp--;

                    stream_node_name.Add(node_name26.Tree);
                    // The name is stored on the parser before the sections are parsed, so
                    // curnNodeName already holds this node's name while those subrules run.
                    this.curnNodeName = node_name26 != null ? node_name26.Value : null;


                    char_literal27 = (IToken)Match(input, 33, FOLLOW_33_in_node_definition348);
                    stream_33.Add(char_literal27);

                    // ( general_definition | diagnostic_definition | frame_definition | encoding_definition | status_management | free_text_definition )+
                    bool loopDone = false;
                    do
                    {
                        // alt1 starts at 7, which no case handles. A lookahead token outside the
                        // six listed types therefore lands in the default branch and ends the
                        // loop. If the first token after the token 33 is not a section start, the
                        // loop exits at once with no section parsed.
                        int alt1 = 7;
                        // Each token type here is the first token of one section subrule, so a
                        // single token of lookahead picks the alternative.
                        switch (input.LA(1))
                        {
                            case 35:
                                {
                                    alt1 = 1;
                                }
                                break;
                            case 50:
                                {
                                    alt1 = 2;
                                }
                                break;
                            case 61:
                                {
                                    alt1 = 3;
                                }
                                break;
                            case 73:
                                {
                                    alt1 = 4;
                                }
                                break;
                            case 78:
                                {
                                    alt1 = 5;
                                }
                                break;
                            case 82:
                                {
                                    alt1 = 6;
                                }
                                break;
                        }

                        switch (alt1)
                        {
                            case 1:
                                {
                                    // general_definition
                                    {

                                        PushFollow(FOLLOW_general_definition_in_node_definition355);
                                        general_definition28 = general_definition();
                                        state._fsp--;

                                        stream_general_definition.Add(general_definition28.Tree);
                                        // Dictionary.Remove on an absent key just returns false,
                                        // so a second general section changes nothing further;
                                        // duplicates are accepted and all of their trees are kept.
                                        sections.Remove(0);

                                    }
                                    break;
                                }
                            case 2:
                                {
                                    // diagnostic_definition
                                    {

                                        PushFollow(FOLLOW_diagnostic_definition_in_node_definition364);
                                        diagnostic_definition29 = diagnostic_definition();
                                        state._fsp--;

                                        stream_diagnostic_definition.Add(diagnostic_definition29.Tree);
                                        sections.Remove(1);

                                    }
                                    break;
                                }
                            case 3:
                                {
                                    // frame_definition
                                    {

                                        PushFollow(FOLLOW_frame_definition_in_node_definition373);
                                        frame_definition30 = frame_definition();
                                        state._fsp--;

                                        stream_frame_definition.Add(frame_definition30.Tree);
                                        sections.Remove(2);

                                    }
                                    break;
                                }
                            case 4:
                                {
                                    // encoding_definition
                                    {

                                        PushFollow(FOLLOW_encoding_definition_in_node_definition382);
                                        encoding_definition31 = encoding_definition();
                                        state._fsp--;

                                        stream_encoding_definition.Add(encoding_definition31.Tree);
                                        // Key 3 is never added to the dictionary, so this removal
                                        // never finds an entry.
                                        sections.Remove(3);

                                    }
                                    break;
                                }
                            case 5:
                                {
                                    // status_management
                                    {

                                        PushFollow(FOLLOW_status_management_in_node_definition391);
                                        status_management32 = status_management();
                                        state._fsp--;

                                        stream_status_management.Add(status_management32.Tree);
                                        sections.Remove(4);

                                    }
                                    break;
                                }
                            case 6:
                                {
                                    // free_text_definition
                                    {

                                        PushFollow(FOLLOW_free_text_definition_in_node_definition400);
                                        free_text_definition33 = free_text_definition();
                                        state._fsp--;

                                        // Free-text sections are parsed and kept in the tree but
                                        // are not tracked in the dictionary.
                                        stream_free_text_definition.Add(free_text_definition33.Tree);
                                    }
                                    break;
                                }

                            default:
                                loopDone = true;
                                break;
                        }
                    } while (!loopDone);


                    // After the loop ends on a token that starts no section, that token must have
                    // type 34 or parsing fails here.
                    char_literal36 = (IToken)Match(input, 34, FOLLOW_34_in_node_definition406);
                    stream_34.Add(char_literal36);



                    // AST REWRITE
                    // elements:          diagnostic_definition, frame_definition, node_name, encoding_definition, general_definition, free_text_definition, status_management
                    // token labels:      
                    // rule labels:       retval
                    // token list labels: 
                    // rule list labels:  
                    // wildcard labels: 
                    retval.Tree = root_0;
                    // stream_retval is built from retval.Tree, which is still null at this point,
                    // and nothing below reads it.
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    // -> ^( 'node' ^( NODENAME node_name ) general_definition* diagnostic_definition* frame_definition* encoding_definition* status_management* free_text_definition* )
                    {
                        // ^( 'node' ^( NODENAME node_name ) general_definition* diagnostic_definition* frame_definition* encoding_definition* status_management* free_text_definition* )
                        {
                            object root_1 = (object)adaptor.Nil();
                            // BecomeRoot makes the node created from the matched keyword token the
                            // parent of everything added below.
                            root_1 = (object)adaptor.BecomeRoot(stream_32.NextNode(), root_1);

                            // ^( NODENAME node_name )
                            {
                                object root_2 = (object)adaptor.Nil();
                                // A synthetic NODENAME node is created here, with no input token,
                                // to wrap the name subtree.
                                root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(NODENAME, "NODENAME"), root_2);

                                adaptor.AddChild(root_2, stream_node_name.NextTree());

                                adaptor.AddChild(root_1, root_2);
                            }
                            // general_definition*
                            while (stream_general_definition.HasNext)
                            {
                                // The rewrite emits sections grouped by kind in a fixed order,
                                // regardless of their order in the input. For example, input with
                                // a frames section followed by a general section yields the
                                // children NODENAME, general, frames.
                                adaptor.AddChild(root_1, stream_general_definition.NextTree());

                            }
                            // Reset rewinds the stream after it has been drained; the same pattern
                            // follows each loop below.
                            stream_general_definition.Reset();
                            // diagnostic_definition*
                            while (stream_diagnostic_definition.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_diagnostic_definition.NextTree());

                            }
                            stream_diagnostic_definition.Reset();
                            // frame_definition*
                            while (stream_frame_definition.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_frame_definition.NextTree());

                            }
                            stream_frame_definition.Reset();
                            // encoding_definition*
                            while (stream_encoding_definition.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_encoding_definition.NextTree());

                            }
                            stream_encoding_definition.Reset();
                            // status_management*
                            while (stream_status_management.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_status_management.NextTree());

                            }
                            stream_status_management.Reset();
                            // free_text_definition*
                            while (stream_free_text_definition.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_free_text_definition.NextTree());

                            }
                            stream_free_text_definition.Reset();

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;






                    retval.Stop = input.LT(-1);

                    // RulePostProcessing collapses the nil wrapper root_0, leaving the keyword
                    // node as the returned root.
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);

                    // For a LIN 1.3 file the status_management entry is dropped, so a missing
                    // status section is not reported. Worked example: a node with only general and
                    // frames sections leaves keys 1 and 4. That gives two errors, or only the
                    // diagnostic error when isLIN13 is set.
                    if (this.isLIN13) sections.Remove(4);

                    // This report runs only when the whole rule parsed without an exception; a
                    // RecognitionException skips it, so no missing-section errors are added for a
                    // broken node.
                    foreach (var item in sections)
                    {
                        ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(item.Value.ToString()));
                    }
                }

            }
            catch (RecognitionException e)
            {
                // ReportError records the exception, Recover skips input tokens to resynchronise,
                // and the returned tree becomes an error node spanning Start to the last consumed
                // token.
                ReportError(e);
                Recover(input, e);
                // Conversion of the second argument necessary, but harmless
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);

            }
            finally
            {
            }
            return retval;
        }

        /// <summary>
        /// Wraps the identifier rule: the identifier tree becomes this rule's tree, and its Value
        /// is copied to retval.Value for node_definition to read.
        /// </summary>
        public node_name_return node_name()
        {
            node_name_return retval = new node_name_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            identifier_return identifier_result = null;

            try
            {
                // identifier
                {
                    // A nil root is used so the single identifier tree is collapsed into the root
                    // by RulePostProcessing instead of staying nested under an empty node.
                    root_0 = (object)adaptor.Nil();

                    PushFollow(FOLLOW_identifier_in_node_name454);
                    identifier_result = identifier();
                    state._fsp--;

                    adaptor.AddChild(root_0, identifier_result.Tree);
                    retval.Value = identifier_result != null ? identifier_result.Value : null;
                }

                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
            }
            catch (RecognitionException e)
            {
                // The same recovery as in node_definition applies; here Value stays unset when the
                // identifier fails to match.
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
            }
            finally
            {
            }
            return retval;
        }
    }

}
