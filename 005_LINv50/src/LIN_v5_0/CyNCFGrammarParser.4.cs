/*
 * Parses one frame block and turns it into an ANTLR syntax tree rooted at the frame's name.
 * single_frame calls frame_kind and then frame_name, and requires token 33. It then loops over any
 * mix of keyword entries, signal definitions and bare value entries until a token appears that
 * starts none of them, and finally requires token 34. The name from frame_name becomes part of the
 * key passed to ValidateDupliate and is the argument to signal_definition, so it must be parsed
 * before the loop. All three methods share the parser's input stream, tree adaptor and follow-set
 * stack, and each turns a RecognitionException into a reported error and an error node.
 */
namespace LIN_v5_0
{
    #region import

    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
    using Antlr.Runtime;
    using Antlr.Runtime.Tree;
    using Hashtable = System.Collections.Hashtable;


    #endregion

    public partial class CyNCFGrammarParser : Parser
    {
        #region methods

        #region single_frame method

        /// <summary>
        /// Returns a tree shaped (name (FRAMEKIND kind) (keyword value)* signal*), built by a
        /// rewrite from the pieces collected while matching. Example: for a kind token, name F1,
        /// token 33, token 63, token 29, integer 8, token 27, token 34, the loop runs once with
        /// alt1 = 2. It then sees token 34 and exits, and the result is (F1 (FRAMEKIND kind)
        /// (token63 8)).
        /// </summary>
        public CyNCFGrammarParser.single_frame_return single_frame()
        {
            CyNCFGrammarParser.single_frame_return retval = new CyNCFGrammarParser.single_frame_return();
            // The first lookahead token is kept as the tree's start boundary, and as the start of
            // the error node if parsing fails.
            retval.Start = ((IToken)(input.LT(1)));
            object root_0 = null;
            Antlr.Runtime.IToken string_literal15 = null;
            Antlr.Runtime.IToken char_literal17 = null;
            Antlr.Runtime.IToken string_literal18 = null;
            Antlr.Runtime.IToken char_literal20 = null;
            Antlr.Runtime.IToken string_literal21 = null;
            Antlr.Runtime.IToken char_literal23 = null;
            Antlr.Runtime.IToken string_literal24 = null;
            Antlr.Runtime.IToken char_literal26 = null;
            Antlr.Runtime.IToken string_literal27 = null;
            Antlr.Runtime.IToken char_literal29 = null;
            Antlr.Runtime.IToken string_literal30 = null;
            Antlr.Runtime.IToken char_literal32 = null;
            Antlr.Runtime.IToken char_literal34 = null;
            Antlr.Runtime.IToken char_literal35 = null;
            Antlr.Runtime.IToken char_literal38 = null;
            Antlr.Runtime.IToken char_literal40 = null;
            Antlr.Runtime.IToken char_literal42 = null;
            Antlr.Runtime.IToken char_literal44 = null;
            Antlr.Runtime.IToken char_literal46 = null;
            Antlr.Runtime.IToken char_literal50 = null;
            Antlr.Runtime.IToken char_literal52 = null;
            CyNCFGrammarParser.frame_name_return frame_name16 = default(CyNCFGrammarParser.frame_name_return);

            // These results stay null unless their alternative runs. The rewrite below relies on
            // that to leave out entries that never appeared.
            CyNCFGrammarParser.integer_return integer19 = default(CyNCFGrammarParser.integer_return);

            CyNCFGrammarParser.integer_return integer22 = default(CyNCFGrammarParser.integer_return);

            CyNCFGrammarParser.integer_return integer25 = default(CyNCFGrammarParser.integer_return);

            CyNCFGrammarParser.integer_return integer28 = default(CyNCFGrammarParser.integer_return);

            CyNCFGrammarParser.identifier_return identifier31 = default(CyNCFGrammarParser.identifier_return);

            CyNCFGrammarParser.frame_kind_return frame_kind33 = default(CyNCFGrammarParser.frame_kind_return);

            CyNCFGrammarParser.signal_definition_return signal_definition36 = default(CyNCFGrammarParser.signal_definition_return);

            CyNCFGrammarParser.real_or_integer_return real_or_integer37 = default(CyNCFGrammarParser.real_or_integer_return);


            object string_literal15_tree = null;
            object char_literal17_tree = null;
            object string_literal18_tree = null;
            object char_literal20_tree = null;
            object string_literal21_tree = null;
            object char_literal23_tree = null;
            object string_literal24_tree = null;
            object char_literal26_tree = null;
            object string_literal27_tree = null;
            object char_literal29_tree = null;
            object string_literal30_tree = null;
            object char_literal32_tree = null;
            object char_literal34_tree = null;
            object char_literal35_tree = null;
            object char_literal38_tree = null;
            object char_literal40_tree = null;
            object char_literal42_tree = null;
            object char_literal44_tree = null;
            object char_literal46_tree = null;
            object char_literal50_tree = null;
            object char_literal52_tree = null;
            // Each matched token is added to the stream for its token type, so the rewrite can
            // take it back out in the shape of the output tree.
            RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor, "token 33");
            RewriteRuleTokenStream stream_66 = new RewriteRuleTokenStream(adaptor, "token 66");
            RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor, "token 34");
            RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor, "token 27");
            RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor, "token 29");
            RewriteRuleTokenStream stream_62 = new RewriteRuleTokenStream(adaptor, "token 62");
            RewriteRuleTokenStream stream_63 = new RewriteRuleTokenStream(adaptor, "token 63");
            RewriteRuleTokenStream stream_64 = new RewriteRuleTokenStream(adaptor, "token 64");
            RewriteRuleTokenStream stream_65 = new RewriteRuleTokenStream(adaptor, "token 65");
            RewriteRuleTokenStream stream_54 = new RewriteRuleTokenStream(adaptor, "token 54");
            // Sub-rule results are collected the same way, one stream per rule.
            RewriteRuleSubtreeStream stream_frame_name = new RewriteRuleSubtreeStream(adaptor, "rule frame_name");
            RewriteRuleSubtreeStream stream_identifier = new RewriteRuleSubtreeStream(adaptor, "rule identifier");
            RewriteRuleSubtreeStream stream_real_or_integer = new RewriteRuleSubtreeStream(adaptor, "rule real_or_integer");
            RewriteRuleSubtreeStream stream_frame_kind = new RewriteRuleSubtreeStream(adaptor, "rule frame_kind");
            RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor, "rule integer");
            RewriteRuleSubtreeStream stream_signal_definition = new RewriteRuleSubtreeStream(adaptor, "rule signal_definition");

            // Entries the frame must contain, keyed by number, each mapped to the error text
            // reported if the entry is still missing when the frame ends.
            Dictionary<int, string> requireStructs = new Dictionary<int, string>();

            // Only key 0 is registered, with messageFormat filled in with "length". Only the token
            // 63 alternative removes it.
            requireStructs.Add(0, String.Format(messageFormat, "length"));

            try
            {
                {
                    {
                        {
                            // PushFollow pushes the follow set the callee uses for error recovery.
                            // Decrementing state._fsp right after the call pops it again, so every
                            // sub-rule call must be paired this way or later recovery would use
                            // the wrong set.
                            PushFollow(FOLLOW_frame_kind_in_single_frame1330);
                            frame_kind33 = frame_kind();
                            state._fsp--;

                            stream_frame_kind.Add(frame_kind33.Tree);
                            PushFollow(FOLLOW_frame_name_in_single_frame1336);
                            frame_name16 = frame_name();
                            state._fsp--;

                            stream_frame_name.Add(frame_name16.Tree);
                            // Match throws a RecognitionException when the next token is not type
                            // 33. Control then jumps to the catch block and no rewrite takes
                            // place.
                            char_literal17 = (Antlr.Runtime.IToken)Match(input, 33, FOLLOW_33_in_single_frame1346);
                            stream_33.Add(char_literal17);
                            {
                                // Each pass picks one alternative from a single token of
                                // lookahead. Entries may come in any order, any number of times,
                                // or not at all.
                                bool matchNext = true;
                                do
                                {
                                    // 8 is not a case label below, so any token not listed leaves
                                    // alt1 at 8 and ends the loop. Tokens 67 and 68 are listed but
                                    // also leave it at 8.
                                    int alt1 = 8;
                                    switch (input.LA(1))
                                    {
                                        case 62:
                                            alt1 = 1;
                                            break;
                                        case 63:
                                            alt1 = 2;
                                            break;
                                        case 64:
                                            alt1 = 3;
                                            break;
                                        case 65:
                                            alt1 = 4;
                                            break;
                                        case 66:
                                            alt1 = 5;
                                            break;
                                        case 69:
                                            alt1 = 6;
                                            break;
                                        case 29:
                                            alt1 = 7;
                                            break;
                                        case 67:
                                            break;
                                        case 68:
                                            break;
                                    }

                                    switch (alt1)
                                    {
                                        case 1:
                                            {
                                                // Shape: token 62, token 29, integer, token 27.
                                                // Unlike alternatives 2 to 5, this one makes no
                                                // ValidateDupliate call.
                                                string_literal15 = (Antlr.Runtime.IToken)Match(input, 62, FOLLOW_62_in_single_frame1357);
                                                stream_62.Add(string_literal15);
                                                string_literal18 = (Antlr.Runtime.IToken)Match(input, 29, FOLLOW_29_in_single_frame1359);
                                                stream_29.Add(string_literal18);
                                                PushFollow(FOLLOW_integer_in_single_frame1365);
                                                integer19 = integer();
                                                state._fsp--;

                                                stream_integer.Add(integer19.Tree);
                                                char_literal20 = (Antlr.Runtime.IToken)Match(input, 27, FOLLOW_27_in_single_frame1367);
                                                stream_27.Add(char_literal20);

                                            }
                                            break;
                                        case 2:
                                            {
                                                string_literal21 = (Antlr.Runtime.IToken)Match(input, 63, FOLLOW_63_in_single_frame1378);
                                                stream_63.Add(string_literal21);
                                                char_literal23 = (Antlr.Runtime.IToken)Match(input, 29, FOLLOW_29_in_single_frame1380);
                                                stream_29.Add(char_literal23);
                                                PushFollow(FOLLOW_integer_in_single_frame1386);
                                                integer22 = integer();
                                                state._fsp--;

                                                stream_integer.Add(integer22.Tree);
                                                char_literal46 = (Antlr.Runtime.IToken)Match(input, 27, FOLLOW_27_in_single_frame1388);
                                                stream_27.Add(char_literal46);
                                                // The key is curnNodeName followed by the frame
                                                // name. For example, "N" and "F1" give "NF1". If the
                                                // name's Value is null, C# concatenation yields
                                                // curnNodeName alone.
                                                ValidateDupliate(curnNodeName + (frame_name16 != null ? frame_name16.Value : null), string_literal21);
                                                // Removing key 0 marks the required entry as seen.
                                                // Dictionary.Remove returns false on a missing key,
                                                // so a second token 63 entry does not throw here.
                                                requireStructs.Remove(0);

                                            }
                                            break;
                                        case 3:
                                            {
                                                string_literal24 = (Antlr.Runtime.IToken)Match(input, 64, FOLLOW_64_in_single_frame1401);
                                                stream_64.Add(string_literal24);
                                                char_literal26 = (Antlr.Runtime.IToken)Match(input, 29, FOLLOW_29_in_single_frame1403);
                                                stream_29.Add(char_literal26);
                                                PushFollow(FOLLOW_integer_in_single_frame1409);
                                                integer25 = integer();
                                                state._fsp--;

                                                stream_integer.Add(integer25.Tree);
                                                // Alternatives 3 and 4 need token 54 between the
                                                // integer and token 27. Tokens 54 are collected, but
                                                // the rewrite never emits stream_54.
                                                char_literal50 = (Antlr.Runtime.IToken)Match(input, 54, FOLLOW_54_in_single_frame1411);
                                                stream_54.Add(char_literal50);
                                                char_literal42 = (Antlr.Runtime.IToken)Match(input, 27, FOLLOW_27_in_single_frame1413);
                                                stream_27.Add(char_literal42);
                                                ValidateDupliate(curnNodeName + (frame_name16 != null ? frame_name16.Value : null), string_literal24);

                                            }
                                            break;
                                        case 4:
                                            {
                                                string_literal27 = (Antlr.Runtime.IToken)Match(input, 65, FOLLOW_65_in_single_frame1426);
                                                stream_65.Add(string_literal27);
                                                char_literal29 = (Antlr.Runtime.IToken)Match(input, 29, FOLLOW_29_in_single_frame1428);
                                                stream_29.Add(char_literal29);
                                                PushFollow(FOLLOW_integer_in_single_frame1434);
                                                integer28 = integer();
                                                state._fsp--;

                                                stream_integer.Add(integer28.Tree);
                                                char_literal52 = (Antlr.Runtime.IToken)Match(input, 54, FOLLOW_54_in_single_frame1436);
                                                stream_54.Add(char_literal52);
                                                char_literal44 = (Antlr.Runtime.IToken)Match(input, 27, FOLLOW_27_in_single_frame1438);
                                                stream_27.Add(char_literal44);
                                                // The keyword token itself is passed with the key,
                                                // so each keyword kind is checked against the same
                                                // frame key.
                                                ValidateDupliate(curnNodeName + (frame_name16 != null ? frame_name16.Value : null), string_literal27);

                                            }
                                            break;
                                        case 5:
                                            {
                                                // Same shape as the integer entries, but the value
                                                // is an identifier.
                                                string_literal30 = (Antlr.Runtime.IToken)Match(input, 66, FOLLOW_66_in_single_frame1451);
                                                stream_66.Add(string_literal30);
                                                char_literal32 = (Antlr.Runtime.IToken)Match(input, 29, FOLLOW_29_in_single_frame1453);
                                                stream_29.Add(char_literal32);
                                                PushFollow(FOLLOW_identifier_in_single_frame1459);
                                                identifier31 = identifier();
                                                state._fsp--;

                                                stream_identifier.Add(identifier31.Tree);
                                                char_literal34 = (Antlr.Runtime.IToken)Match(input, 27, FOLLOW_27_in_single_frame1461);
                                                stream_27.Add(char_literal34);
                                                ValidateDupliate(curnNodeName + (frame_name16 != null ? frame_name16.Value : null), string_literal30);

                                            }
                                            break;
                                        case 6:
                                            {
                                                PushFollow(FOLLOW_signal_definition_in_single_frame1479);
                                                // signal_definition receives the frame name. Its
                                                // whole tree is later appended under the frame node.
                                                signal_definition36 = signal_definition((frame_name16 != null ? frame_name16.Value : null));
                                                state._fsp--;

                                                stream_signal_definition.Add(signal_definition36.Tree);
                                            }
                                            break;
                                        case 7:
                                            {
                                                // A bare entry that starts directly with token 29.
                                                // Its value is parsed by real_or_integer, but
                                                // neither that value nor these tokens are placed in
                                                // the rewritten tree.
                                                char_literal35 = (Antlr.Runtime.IToken)Match(input, 29, FOLLOW_29_in_single_frame1491);
                                                stream_29.Add(char_literal35);
                                                PushFollow(FOLLOW_real_or_integer_in_single_frame1493);
                                                real_or_integer37 = real_or_integer();
                                                state._fsp--;

                                                stream_real_or_integer.Add(real_or_integer37.Tree);
                                                char_literal38 = (Antlr.Runtime.IToken)Match(input, 27, FOLLOW_27_in_single_frame1495);
                                                stream_27.Add(char_literal38);

                                            }
                                            break;

                                        default:
                                            // Any lookahead outside the cases above ends the loop.
                                            // The closing token is then required.
                                            matchNext = false;
                                            break;
                                    }
                                } while (matchNext);

                            }
                            // Token 34 must follow the last entry; otherwise Match throws and the
                            // catch block runs.
                            char_literal40 = (Antlr.Runtime.IToken)Match(input, 34, FOLLOW_34_in_single_frame1502);
                            stream_34.Add(char_literal40);


                        }

                        retval.Tree = root_0;
                        // Streams s0 to s4 each wrap only the last result of their alternative.
                        // When that alternative never ran, the variable is null and the stream is
                        // built without an element, so its loop below runs zero times.
                        RewriteRuleSubtreeStream stream_s3 = new RewriteRuleSubtreeStream(adaptor, "rule s3", integer28 != null ? (object)integer28.Tree : null);
                        RewriteRuleSubtreeStream stream_s4 = new RewriteRuleSubtreeStream(adaptor, "rule s4", identifier31 != null ? (object)identifier31.Tree : null);
                        RewriteRuleSubtreeStream stream_s0 = new RewriteRuleSubtreeStream(adaptor, "rule s0", integer19 != null ? (object)integer19.Tree : null);
                        RewriteRuleSubtreeStream stream_s1 = new RewriteRuleSubtreeStream(adaptor, "rule s1", integer22 != null ? (object)integer22.Tree : null);
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? (object)retval.Tree : null);
                        RewriteRuleSubtreeStream stream_s2 = new RewriteRuleSubtreeStream(adaptor, "rule s2", integer25 != null ? (object)integer25.Tree : null);

                        // root_0 is a nil list root. root_1 becomes the frame-name node, so
                        // everything else hangs under the name.
                        root_0 = (object)adaptor.Nil();
                        {
                            {
                                object root_1 = (object)adaptor.Nil();
                                root_1 = (object)adaptor.BecomeRoot(stream_frame_name.NextNode(), root_1);
                                {
                                    object root_2 = (object)adaptor.Nil();
                                    // Creates a new node of type 7 with text FRAMEKIND and puts
                                    // the frame_kind tree beneath it as the name node's first
                                    // child.
                                    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(7, "FRAMEKIND"), root_2);
                                    adaptor.AddChild(root_2, stream_frame_kind.NextTree());
                                    adaptor.AddChild(root_1, root_2);

                                }
                                // Each loop emits one (keyword value) subtree and runs while
                                // either of its paired streams has items left. The output groups
                                // entries by kind in the fixed order 62, 63, 64, 65, 66, then
                                // signals, whatever their order in the input.
                                while (stream_62.HasNext || stream_s0.HasNext)
                                {
                                    object root_2 = (object)adaptor.Nil();
                                    root_2 = (object)adaptor.BecomeRoot(stream_62.NextNode(), root_2);
                                    adaptor.AddChild(root_2, stream_s0.NextTree());
                                    adaptor.AddChild(root_1, root_2);

                                }
                                // Reset rewinds each stream after its loop, leaving it ready for
                                // reuse.
                                stream_62.Reset();
                                stream_s0.Reset();
                                while (stream_s1.HasNext || stream_63.HasNext)
                                {
                                    object root_2 = (object)adaptor.Nil();
                                    root_2 = (object)adaptor.BecomeRoot(stream_63.NextNode(), root_2);
                                    adaptor.AddChild(root_2, stream_s1.NextTree());
                                    adaptor.AddChild(root_1, root_2);

                                }
                                stream_s1.Reset();
                                stream_63.Reset();
                                while (stream_64.HasNext || stream_s2.HasNext)
                                {
                                    object root_2 = (object)adaptor.Nil();
                                    root_2 = (object)adaptor.BecomeRoot(stream_64.NextNode(), root_2);
                                    adaptor.AddChild(root_2, stream_s2.NextTree());
                                    adaptor.AddChild(root_1, root_2);

                                }
                                stream_64.Reset();
                                stream_s2.Reset();
                                while (stream_s3.HasNext || stream_65.HasNext)
                                {
                                    object root_2 = (object)adaptor.Nil();
                                    root_2 = (object)adaptor.BecomeRoot(stream_65.NextNode(), root_2);
                                    adaptor.AddChild(root_2, stream_s3.NextTree());
                                    adaptor.AddChild(root_1, root_2);

                                }
                                stream_s3.Reset();
                                stream_65.Reset();
                                while (stream_66.HasNext || stream_s4.HasNext)
                                {
                                    object root_2 = (object)adaptor.Nil();
                                    root_2 = (object)adaptor.BecomeRoot(stream_66.NextNode(), root_2);
                                    adaptor.AddChild(root_2, stream_s4.NextTree());
                                    adaptor.AddChild(root_1, root_2);

                                }
                                stream_66.Reset();
                                stream_s4.Reset();
                                // Signal definitions are appended last, in the order they were
                                // parsed.
                                while (stream_signal_definition.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_signal_definition.NextTree());

                                }
                                stream_signal_definition.Reset();

                                adaptor.AddChild(root_0, root_1);
                            }

                        }

                        retval.Tree = root_0;




                        retval.Tree = root_0;
                        // LT(-1) is the last token consumed, here token 34, and becomes the tree's
                        // stop boundary.
                        retval.Stop = ((IToken)(input.LT(-1)));

                        // RulePostProcessing removes the nil root when it has a single child, so
                        // the returned tree is the frame-name node itself.
                        retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                        adaptor.SetTokenBoundaries(retval.Tree, ((IToken)(retval.Start)), ((IToken)(retval.Stop)));
                        // Reached only when no exception occurred. Each requirement still left is
                        // reported without a line position. A frame lacking the token 63 entry
                        // therefore adds the "length" message once.
                        foreach (var reqstruct in requireStructs)
                        {
                            ErrorsList.Add(CyCreateLINFileError.WithOutLinePosition(reqstruct.Value.ToString()));
                        }
                    }

                }

            }
            catch (RecognitionException e)
            {
                // On a syntax error the error is reported and Recover skips input to
                // resynchronise. The result becomes an error node spanning from the start token to
                // the last consumed one, and the requireStructs check is skipped.
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
            }
            finally
            {
            }
            return retval;
        }
        #endregion

        #region frame_kind method

        /// <summary>
        /// Accepts exactly one token whose type is 67 or 68 and returns a tree holding a node for
        /// it.
        /// </summary>
        public CyNCFGrammarParser.frame_kind_return frame_kind()
        {
            CyNCFGrammarParser.frame_kind_return retval = new CyNCFGrammarParser.frame_kind_return();
            retval.Start = ((IToken)(input.LT(1)));
            object root_0 = null;
            Antlr.Runtime.IToken set45 = null;

            object set45_tree = null;

            try
            {
                {
                    root_0 = (object)adaptor.Nil();
                    set45 = (Antlr.Runtime.IToken)input.LT(1);
                    // One range comparison admits both allowed token types.
                    if (input.LA(1) >= 67 && input.LA(1) <= 68)
                    {
                        // Consume takes the matched token off the input before its node is added
                        // to the tree.
                        input.Consume();
                        adaptor.AddChild(root_0, adaptor.Create(set45));
                        // Clearing errorRecovery after a good match lets later errors be reported
                        // again.
                        state.errorRecovery = false;
                    }
                    else
                    {
                        // Any other token consumes nothing and throws. The catch below reports the
                        // error and returns an error node.
                        MismatchedSetException mse = new MismatchedSetException(null, input);
                        throw mse;
                    }



                    // LT(-1) is the kind token just consumed, which ends this one-token rule.
                    retval.Stop = ((IToken)(input.LT(-1)));

                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, ((IToken)(retval.Start)), ((IToken)(retval.Stop)));

                }

            }
            catch (RecognitionException e)
            {
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
            }
            finally
            {
            }
            return retval;
        }
        #endregion

        #region frame_name method

        /// <summary>
        /// Parses an identifier, returns its tree unchanged and copies its Value out, so that
        /// single_frame can read the frame's name text.
        /// </summary>
        public CyNCFGrammarParser.frame_name_return frame_name()
        {
            CyNCFGrammarParser.frame_name_return retval = new CyNCFGrammarParser.frame_name_return();
            retval.Start = ((IToken)(input.LT(1)));
            object root_0 = null;

            CyNCFGrammarParser.identifier_return identifier46 = default(CyNCFGrammarParser.identifier_return);


            try
            {
                {
                    root_0 = (object)adaptor.Nil();

                    // Same follow-set push and pop pairing as in single_frame.
                    PushFollow(FOLLOW_identifier_in_frame_name1589);
                    identifier46 = identifier();
                    state._fsp--;

                    adaptor.AddChild(root_0, identifier46.Tree);
                    // Value is only set on success. After an error it stays unset, and
                    // single_frame then passes a null name onward.
                    retval.Value = (identifier46 != null ? identifier46.Value : null);



                    retval.Stop = ((IToken)(input.LT(-1)));

                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, ((IToken)(retval.Start)), ((IToken)(retval.Stop)));

                }

            }
            catch (RecognitionException e)
            {
                // Same recovery as the other rules: report, resynchronise, then return an error
                // node for the consumed span.
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
            }
            finally
            {
            }
            return retval;
        }
        #endregion

        #endregion
    }
}
