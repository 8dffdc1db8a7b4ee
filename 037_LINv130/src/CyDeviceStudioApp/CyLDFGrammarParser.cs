/*
 * Parses the product-identifier and configurable-frame sections of the token stream into ANTLR
 * trees. Each rule reads tokens from the shared input and records what it matched in rewrite
 * streams, then builds its own output subtree from those streams. product_id_type calls
 * supplier_id, function_id and any number of variant rules, each of which wraps a single integer.
 * configurable_frames_20_def and configurable_frames_21_def read a keyword token, an opening
 * token, one or more frame entries and a closing token; the 20 form pairs each frame name with a
 * message_id. Every rule brackets sub-rule calls with PushFollow and a follow-stack decrement,
 * records its first and last tokens, and turns a RecognitionException into a reported error plus
 * an error node.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;

using System.Text.RegularExpressions;

namespace CyDeviceStudioApp
{
    public partial class CyLDFGrammarParser : global::Antlr.Runtime.Parser
    {
        /// <summary>
        /// Matches supplier_id, token 44 and function_id, then zero or more pairs of token 44 and
        /// variant. It returns a flat list of SUPPLIER_ID, FUNCTION_ID and one VARIANT node per
        /// variant, each wrapping the matching sub-rule tree. For input a 44 b 44 c 44 d the result
        /// has the children SUPPLIER_ID(a), FUNCTION_ID(b), VARIANT(c) and VARIANT(d).
        /// </summary>
        public CyDeviceStudioApp.CyLDFGrammarParser.product_id_type_return product_id_type()
        {
            CyDeviceStudioApp.CyLDFGrammarParser.product_id_type_return retval = new CyDeviceStudioApp.CyLDFGrammarParser.product_id_type_return();
            // Start is the first lookahead token; it bounds the tree's token range at the end and
            // in the error path.
            retval.Start = input.LT(1);
            object root_0 = null;

            global::Antlr.Runtime.IToken char_literal37 = null;
            global::Antlr.Runtime.IToken char_literal39 = null;
            // list_s2 stays null when no variant follows; the subtree stream built from it then
            // holds no elements, so the VARIANT loop below adds nothing.
            System.Collections.Generic.IList<object> list_s2 = null;
            CyDeviceStudioApp.CyLDFGrammarParser.supplier_id_return s0 = default(CyDeviceStudioApp.CyLDFGrammarParser.supplier_id_return);

            CyDeviceStudioApp.CyLDFGrammarParser.function_id_return s1 = default(CyDeviceStudioApp.CyLDFGrammarParser.function_id_return);

            CyDeviceStudioApp.CyLDFGrammarParser.variant_return s2 = default(CyDeviceStudioApp.CyLDFGrammarParser.variant_return);

            // These streams collect what the match phase consumes so the tree-building phase can
            // pull it back out in order.
            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_44 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 44");
            global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_supplier_id = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule supplier_id");
            global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_function_id = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule function_id");
            global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_variant = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule variant");
            try 
            {
                {
                    // PushFollow records the follow set that error recovery inside supplier_id
                    // uses, and the decrement after the call pops it. Each sub-rule call must be
                    // bracketed this way, or the follow stack gets out of step with the call
                    // depth.
                    PushFollow(FOLLOW_supplier_id_in_product_id_type1751);
                    s0 = supplier_id();
                    state.followingStackPointer--;

                    stream_supplier_id.Add(s0.Tree);
                    // Match throws a RecognitionException when the next token is not type 44,
                    // which sends control straight to the catch block.
                    char_literal37 = (global::Antlr.Runtime.IToken)Match(input,44,FOLLOW_44_in_product_id_type1753); 
                    stream_44.Add(char_literal37);

                    PushFollow(FOLLOW_function_id_in_product_id_type1759);
                    s1 = function_id();
                    state.followingStackPointer--;

                    stream_function_id.Add(s1.Tree);
                    // One token of lookahead decides each round: another token 44 starts a further
                    // variant, and anything else ends the list, so zero variants is accepted.
                    bool more6 = true;
                    do 
                    {
                        int alt6 = 2;
                        int LA6_0 = input.LA(1);

                        if ((LA6_0 == 44))
                        {
                            alt6 = 1;
                        }

                        switch (alt6) 
                        {
                            case 1 :
                                {
                                    // The separator is consumed before variant is called, so a
                                    // trailing token 44 with no valid variant after it fails
                                    // inside variant rather than ending the loop.
                                    char_literal39 = (global::Antlr.Runtime.IToken)Match(input,44,FOLLOW_44_in_product_id_type1762); 
                                    stream_44.Add(char_literal39);

                                    PushFollow(FOLLOW_variant_in_product_id_type1768);
                                    s2 = variant();
                                    state.followingStackPointer--;

                                    stream_variant.Add(s2.Tree);
                                    // Variant trees are also kept in list_s2 because the rewrite
                                    // below reads them from that list, not from stream_variant.
                                    if (list_s2 == null) list_s2 = new List<object>();
                                    list_s2.Add(s2.Tree);
                                }
                                break;

                            default: 
                                more6 = false;
                                break;
                        }
                    } while (more6);

                    retval.Tree = root_0;
                    // These streams wrap the child trees that were already built; s0 and s1 each
                    // supply exactly one element to the rewrite.
                    global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_s0 = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule s0", s0!=null ? s0.Tree : null);
                    global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
                    global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_s1 = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule s1", s1!=null ? s1.Tree : null);
                    global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_s2 = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "token s2", list_s2);

                    // A nil root lets the rewrite emit several sibling subtrees rather than one
                    // rooted tree.
                    root_0 = (object)adaptor.GetNilNode();
                    {
                        {
                        object root_1 = (object)adaptor.GetNilNode();
                        // BecomeRoot makes the new imaginary SUPPLIER_ID node the parent of the
                        // empty nil node, so the supplier tree added next becomes its only child.
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(SUPPLIER_ID, "SUPPLIER_ID"), root_1);

                        adaptor.AddChild(root_1, stream_s0.NextTree());

                        adaptor.AddChild(root_0, root_1);
                        }

                        {
                        // FUNCTION_ID is built the same way and appended after SUPPLIER_ID, so the
                        // two always appear in this order.
                        object root_1 = (object)adaptor.GetNilNode();
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(FUNCTION_ID, "FUNCTION_ID"), root_1);

                        adaptor.AddChild(root_1, stream_s1.NextTree());

                        adaptor.AddChild(root_0, root_1);
                        }

                        // One VARIANT node is created for each collected variant tree, in input
                        // order.
                        while ( stream_s2.HasNext() )
                        {
                            {
                            object root_1 = (object)adaptor.GetNilNode();
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VARIANT, "VARIANT"), root_1);

                            adaptor.AddChild(root_1, stream_s2.NextTree());

                            adaptor.AddChild(root_0, root_1);
                            }
                        }
                        // Reset only rewinds the stream's cursor; it does not remove the collected
                        // trees.
                        stream_s2.Reset();
                    }

                    retval.Tree = root_0;retval.Tree = root_0;

                    // Stop is the last consumed token, so the recorded boundaries cover everything
                    // this rule matched, trailing variants included.
                    retval.Stop = input.LT(-1);

                    // RulePostProcessing collapses a nil root that has a single child into that
                    // child. Here the root always gets at least SUPPLIER_ID and FUNCTION_ID, so a
                    // nil-rooted list of siblings is returned.
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
                }
            }
            catch (global::Antlr.Runtime.RecognitionException e)
            {
                // ReportError logs the problem and Recover skips tokens to resynchronise. The
                // returned tree is then an error node that spans Start to the last consumed token,
                // so the caller gets a result object instead of this exception.
                ReportError(e);
                Recover(input,e);
                retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);
            }
            return retval;
        }

        /// <summary>
        /// Parses one integer and hangs its tree under a nil root, which post-processing reduces,
        /// so the caller effectively receives the integer's tree. function_id, variant and
        /// message_id below take the same steps; only their follow sets differ.
        /// </summary>
        public CyDeviceStudioApp.CyLDFGrammarParser.supplier_id_return supplier_id()
        {
            CyDeviceStudioApp.CyLDFGrammarParser.supplier_id_return retval = new CyDeviceStudioApp.CyLDFGrammarParser.supplier_id_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyDeviceStudioApp.CyLDFGrammarParser.integer_return integer40 = default(CyDeviceStudioApp.CyLDFGrammarParser.integer_return);

            try 
            {
                {
                    // The nil root lets integer's tree be added as is, whether it is a single node
                    // or a list of siblings.
                    root_0 = (object)adaptor.GetNilNode();

                    PushFollow(FOLLOW_integer_in_supplier_id1803);
                    // The follow set pushed just before this call lets integer recover toward the
                    // tokens that may follow a supplier_id.
                    integer40 = integer();
                    state.followingStackPointer--;

                    adaptor.AddChild(root_0, integer40.Tree);

                    // With only one sub-rule, Start and Stop are the first and last tokens that
                    // integer consumed.
                    retval.Stop = input.LT(-1);

                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
                }
            }
            catch (global::Antlr.Runtime.RecognitionException e)
            {
                // On failure the caller still gets a result whose tree is an error node, and it
                // carries on with its own sequence.
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);
            }
            return retval;
        }

        /// <summary>
        /// Parses one integer as a function_id, with the same single-child tree shape and error
        /// handling as supplier_id.
        /// </summary>
        public CyDeviceStudioApp.CyLDFGrammarParser.function_id_return function_id()
        {
            CyDeviceStudioApp.CyLDFGrammarParser.function_id_return retval = new CyDeviceStudioApp.CyLDFGrammarParser.function_id_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyDeviceStudioApp.CyLDFGrammarParser.integer_return integer41 = default(CyDeviceStudioApp.CyLDFGrammarParser.integer_return);

            try 
            {
                {
                    // Empty nil root; integer's tree is added beneath it and unwrapped by
                    // post-processing.
                    root_0 = (object)adaptor.GetNilNode();

                    PushFollow(FOLLOW_integer_in_function_id1809);
                    integer41 = integer();
                    state.followingStackPointer--;

                    adaptor.AddChild(root_0, integer41.Tree);

                    retval.Stop = input.LT(-1);

                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
                }
            }
            catch (global::Antlr.Runtime.RecognitionException e)
            {
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);
            }
            return retval;
        }

        /// <summary>
        /// Parses one integer as a variant; product_id_type calls it once for each token 44 after
        /// function_id.
        /// </summary>
        public CyDeviceStudioApp.CyLDFGrammarParser.variant_return variant()
        {
            CyDeviceStudioApp.CyLDFGrammarParser.variant_return retval = new CyDeviceStudioApp.CyLDFGrammarParser.variant_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyDeviceStudioApp.CyLDFGrammarParser.integer_return integer42 = default(CyDeviceStudioApp.CyLDFGrammarParser.integer_return);

            try 
            {
                {
                    // Empty nil root; integer's tree is added beneath it and unwrapped by
                    // post-processing.
                    root_0 = (object)adaptor.GetNilNode();

                    PushFollow(FOLLOW_integer_in_variant1816);
                    integer42 = integer();
                    state.followingStackPointer--;

                    adaptor.AddChild(root_0, integer42.Tree);

                    retval.Stop = input.LT(-1);

                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
                }
            }
            catch (global::Antlr.Runtime.RecognitionException e)
            {
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);
            }
            return retval;
        }

        /// <summary>
        /// Matches token 79, token 41, then one or more entries of frame_name, token 35, message_id
        /// and token 33, then token 47. The rewrite makes the token-79 token the root, with one
        /// child per entry: the root of that entry's frame_name tree, holding its message_id tree.
        /// For entries A 35 1 33 and B 35 2 33 the shape is 79(A(1) B(2)).
        /// </summary>
        public CyDeviceStudioApp.CyLDFGrammarParser.configurable_frames_20_def_return configurable_frames_20_def()
        {
            CyDeviceStudioApp.CyLDFGrammarParser.configurable_frames_20_def_return retval = new CyDeviceStudioApp.CyLDFGrammarParser.configurable_frames_20_def_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            global::Antlr.Runtime.IToken string_literal43 = null;
            global::Antlr.Runtime.IToken char_literal44 = null;
            global::Antlr.Runtime.IToken char_literal46 = null;
            global::Antlr.Runtime.IToken char_literal48 = null;
            global::Antlr.Runtime.IToken char_literal50 = null;
            CyDeviceStudioApp.CyLDFGrammarParser.frame_name_return frame_name45 = default(CyDeviceStudioApp.CyLDFGrammarParser.frame_name_return);

            CyDeviceStudioApp.CyLDFGrammarParser.message_id_return message_id47 = default(CyDeviceStudioApp.CyLDFGrammarParser.message_id_return);

            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_79 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 79");
            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_41 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 41");
            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_47 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 47");
            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_35 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 35");
            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_33 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 33");
            global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_message_id = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule message_id");
            global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_frame_name = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule frame_name");
            try 
            {
                {
                    // The token-79 token is kept in stream_79 because the rewrite turns it into
                    // the root node.
                    string_literal43 = (global::Antlr.Runtime.IToken)Match(input,79,FOLLOW_79_in_configurable_frames_20_def1825); 
                    stream_79.Add(string_literal43);

                    char_literal44 = (global::Antlr.Runtime.IToken)Match(input,41,FOLLOW_41_in_configurable_frames_20_def1829); 
                    stream_41.Add(char_literal44);

                    // cnt7 counts completed entries. An ID token starts another entry, and any
                    // other token ends the loop only when at least one entry has been read.
                    int cnt7 = 0;
                    bool more7 = true;
                    do 
                    {
                        int alt7 = 2;
                        int LA7_0 = input.LA(1);

                        // Only an ID token opens an entry, so an empty section or a section that
                        // starts with any other token falls to the default branch.
                        if ((LA7_0 == ID))
                        {
                            alt7 = 1;
                        }

                        switch (alt7) 
                        {
                            case 1 :
                                {
                                    PushFollow(FOLLOW_frame_name_in_configurable_frames_20_def1835);
                                    frame_name45 = frame_name();
                                    state.followingStackPointer--;

                                    stream_frame_name.Add(frame_name45.Tree);
                                    char_literal46 = (global::Antlr.Runtime.IToken)Match(input,35,FOLLOW_35_in_configurable_frames_20_def1837); 
                                    stream_35.Add(char_literal46);

                                    PushFollow(FOLLOW_message_id_in_configurable_frames_20_def1839);
                                    message_id47 = message_id();
                                    state.followingStackPointer--;

                                    stream_message_id.Add(message_id47.Tree);
                                    char_literal48 = (global::Antlr.Runtime.IToken)Match(input,33,FOLLOW_33_in_configurable_frames_20_def1841); 
                                    stream_33.Add(char_literal48);
                                }
                                break;

                            default:
                                if(cnt7 >= 1)
                                {
                                    more7 = false;
                                    break;
                                }

                                // With no entry at all, an EarlyExitException tagged with decision
                                // 15 is thrown. It is a RecognitionException, so the catch block
                                // below reports it and returns an error node.
                                global::Antlr.Runtime.EarlyExitException eee7 =
                                    new global::Antlr.Runtime.EarlyExitException(15, input);
                                throw eee7;
                        }
                        cnt7++;
                    } while (more7);

                    // The closing token 47 must follow the last entry directly; any other token
                    // makes Match throw.
                    char_literal50 = (global::Antlr.Runtime.IToken)Match(input,47,FOLLOW_47_in_configurable_frames_20_def1847); 
                    stream_47.Add(char_literal50);

                    retval.Tree = root_0;
                    global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    root_0 = (object)adaptor.GetNilNode();
                    {
                        {
                        object root_1 = (object)adaptor.GetNilNode();
                        // The token-79 token becomes the single root, and all entries hang below
                        // it as children.
                        root_1 = (object)adaptor.BecomeRoot(stream_79.NextNode(), root_1);

                        if ( !(stream_frame_name.HasNext() || stream_message_id.HasNext()) ) {
                            throw new global::Antlr.Runtime.Tree.RewriteEarlyExitException();
                        }
                        // Frame names and message ids are drawn in step, so the Nth frame name
                        // becomes the parent of the Nth message_id tree. The match loop adds one
                        // of each per entry, so both streams hold the same count.
                        while ( stream_message_id.HasNext() || stream_frame_name.HasNext() )
                        {
                            {
                            object root_2 = (object)adaptor.GetNilNode();
                            // NextNode takes the root of the frame_name tree as a single node, so
                            // that the message_id can be attached beneath it.
                            root_2 = (object)adaptor.BecomeRoot(stream_frame_name.NextNode(), root_2);

                            adaptor.AddChild(root_2, stream_message_id.NextTree());

                            adaptor.AddChild(root_1, root_2);
                            }
                        }
                        // Both streams are rewound after the loop; the collected elements
                        // themselves are left in place.
                        stream_message_id.Reset();
                        stream_frame_name.Reset();

                        adaptor.AddChild(root_0, root_1);
                        }
                    }

                    retval.Tree = root_0;retval.Tree = root_0;

                    // Stop is the closing token 47, so the boundaries span the whole section from
                    // token 79 onward.
                    retval.Stop = input.LT(-1);

                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
                }
            }
            catch (global::Antlr.Runtime.RecognitionException e)
            {
                // Any match failure inside the section, including the early exit above, ends here
                // with an error node spanning from Start.
                ReportError(e);
                Recover(input,e);
                retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);
            }
            return retval;
        }

        /// <summary>
        /// Same shape as the 20 form, but each entry is only a frame_name followed by token 33,
        /// with no token 35 or message_id. The rewrite puts every frame_name tree directly under
        /// the token-79 node, so entries A 33 and B 33 give 79(A B).
        /// </summary>
        public CyDeviceStudioApp.CyLDFGrammarParser.configurable_frames_21_def_return configurable_frames_21_def()
        {
            CyDeviceStudioApp.CyLDFGrammarParser.configurable_frames_21_def_return retval = new CyDeviceStudioApp.CyLDFGrammarParser.configurable_frames_21_def_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            global::Antlr.Runtime.IToken string_literal51 = null;
            global::Antlr.Runtime.IToken char_literal52 = null;
            global::Antlr.Runtime.IToken char_literal54 = null;
            global::Antlr.Runtime.IToken char_literal55 = null;
            CyDeviceStudioApp.CyLDFGrammarParser.frame_name_return frame_name53 = default(CyDeviceStudioApp.CyLDFGrammarParser.frame_name_return);

            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_79 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 79");
            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_41 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 41");
            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_47 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 47");
            global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_33 = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token 33");
            global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_frame_name = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule frame_name");
            try 
            {
                {
                    string_literal51 = (global::Antlr.Runtime.IToken)Match(input,79,FOLLOW_79_in_configurable_frames_21_def1871); 
                    stream_79.Add(string_literal51);

                    char_literal52 = (global::Antlr.Runtime.IToken)Match(input,41,FOLLOW_41_in_configurable_frames_21_def1875); 
                    stream_41.Add(char_literal52);

                    // cnt8 counts entries. An ID token starts another one, and any other token
                    // ends the loop only after at least one entry has been read.
                    int cnt8 = 0;
                    bool more8 = true;
                    do 
                    {
                        int alt8 = 2;
                        int LA8_0 = input.LA(1);

                        if ((LA8_0 == ID))
                        {
                            alt8 = 1;
                        }

                        switch (alt8) 
                        {
                            case 1 :
                                {
                                    PushFollow(FOLLOW_frame_name_in_configurable_frames_21_def1881);
                                    frame_name53 = frame_name();
                                    state.followingStackPointer--;

                                    stream_frame_name.Add(frame_name53.Tree);
                                    char_literal54 = (global::Antlr.Runtime.IToken)Match(input,33,FOLLOW_33_in_configurable_frames_21_def1883); 
                                    stream_33.Add(char_literal54);
                                }
                                break;

                            default:
                                if(cnt8 >= 1)
                                {
                                    more8 = false;
                                    break;
                                }

                                // With no entry at all, an EarlyExitException tagged with decision
                                // 16 is thrown and handled by the catch block below.
                                global::Antlr.Runtime.EarlyExitException eee8 =
                                    new global::Antlr.Runtime.EarlyExitException(16, input);
                                throw eee8;
                        }
                        cnt8++;
                    } while (more8);

                    // The closing token 47 must follow the last entry's token 33.
                    char_literal55 = (global::Antlr.Runtime.IToken)Match(input,47,FOLLOW_47_in_configurable_frames_21_def1889); 
                    stream_47.Add(char_literal55);

                    retval.Tree = root_0;
                    global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    root_0 = (object)adaptor.GetNilNode();
                    {
                        {
                        object root_1 = (object)adaptor.GetNilNode();
                        root_1 = (object)adaptor.BecomeRoot(stream_79.NextNode(), root_1);

                        if ( !(stream_frame_name.HasNext()) ) {
                            throw new global::Antlr.Runtime.Tree.RewriteEarlyExitException();
                        }
                        // Each frame_name tree is added whole, in input order, as a child of the
                        // token-79 root.
                        while ( stream_frame_name.HasNext() )
                        {
                            adaptor.AddChild(root_1, stream_frame_name.NextTree());
                        }
                        stream_frame_name.Reset();

                        adaptor.AddChild(root_0, root_1);
                        }
                    }

                    retval.Tree = root_0;retval.Tree = root_0;

                    retval.Stop = input.LT(-1);

                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
                }
            }
            catch (global::Antlr.Runtime.RecognitionException e)
            {
                ReportError(e);
                Recover(input,e);
                retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);
            }
            return retval;
        }

        /// <summary>
        /// Parses one integer as a message_id; configurable_frames_20_def calls it once per entry,
        /// after token 35.
        /// </summary>
        public CyDeviceStudioApp.CyLDFGrammarParser.message_id_return message_id()
        {
            CyDeviceStudioApp.CyLDFGrammarParser.message_id_return retval = new CyDeviceStudioApp.CyLDFGrammarParser.message_id_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyDeviceStudioApp.CyLDFGrammarParser.integer_return integer56 = default(CyDeviceStudioApp.CyLDFGrammarParser.integer_return);

            try 
            {
                {
                    // Empty nil root; integer's tree is added beneath it and unwrapped by
                    // post-processing.
                    root_0 = (object)adaptor.GetNilNode();

                    PushFollow(FOLLOW_integer_in_message_id1910);
                    integer56 = integer();
                    state.followingStackPointer--;

                    adaptor.AddChild(root_0, integer56.Tree);

                    // Stop is the last token integer consumed, which sets the span of this
                    // message_id's tree.
                    retval.Stop = input.LT(-1);

                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
                }
            }
            catch (global::Antlr.Runtime.RecognitionException e)
            {
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);
            }
            return retval;
        }
    }
}
