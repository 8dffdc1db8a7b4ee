/*
 * Parses the signal section of an NCF description into an ANTLR tree. signal_definition matches
 * the 'signal' block and loops over named signal entries, calling signal_name and then
 * signal_properties with the enclosing frame name and the parsed signal name. signal_properties
 * loops over property clauses, and init_value chooses between the scalar and the array form. Each
 * method records its start and stop tokens, gathers sub-results in rewrite streams and reshapes
 * them into a tree. On a RecognitionException a method reports it, resynchronises and returns an
 * error node instead of throwing. All methods share `input`, `adaptor` and the follow stack in
 * `state`, so every PushFollow must be matched by a decrement of state._fsp.
 */
namespace LIN_v5_0 {
    using System.Collections.Generic;
    using Antlr.Runtime;
    using Hashtable = System.Collections.Hashtable;

    using Antlr.Runtime.Tree;

#pragma warning disable 168, 219
#pragma warning disable 162

    public partial class CyNCFGrammarParser : Parser {

        // $ANTLR start "signal_definition"
        // ../NCF/Grammar/NCF.g:92:1: signal_definition[string frameName] : 'signal' '{' ( signal_name '{' signal_properties[frameName, $signal_name.Value] '}' )+ '}' ;
        public CyNCFGrammarParser.signal_definition_return signal_definition(string frameName) {
            // The return object carries the first and last token the rule covered and the tree it
            // built. The caller reads the tree and, for signal_name, also the Value.
            CyNCFGrammarParser.signal_definition_return retval = new CyNCFGrammarParser.signal_definition_return();
            // LT(1) is the next unconsumed token, so Start is the first token of this rule even
            // though nothing has been matched yet. The catch block needs it to anchor an error
            // node.
            retval.Start = input.LT(1);
            object root_0 = null;

            IToken string_literal53 = null;
            IToken char_literal55 = null;
            IToken char_literal57 = null;
            IToken char_literal58 = null;
            IToken char_literal59 = null;
            CyNCFGrammarParser.signal_name_return signal_name54 = default(CyNCFGrammarParser.signal_name_return);

            CyNCFGrammarParser.signal_properties_return signal_properties56 = default(CyNCFGrammarParser.signal_properties_return);


            object string_literal53_tree = null;
            object char_literal55_tree = null;
            object char_literal57_tree = null;
            object char_literal58_tree = null;
            object char_literal59_tree = null;
            // Each rewrite stream collects, in parse order, every node of one kind matched below.
            // The tree rewrite later pulls them back in that same order. 33, 34 and 69 are the
            // token types matched as '{', '}' and 'signal'.
            RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor, "token 33");
            RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor, "token 34");
            RewriteRuleTokenStream stream_69 = new RewriteRuleTokenStream(adaptor, "token 69");
            // The two subtree streams are filled in step, one signal_name and one
            // signal_properties per loop pass. This keeps the nth name paired with the nth
            // property tree when the rewrite pairs them up again.
            RewriteRuleSubtreeStream stream_signal_properties = new RewriteRuleSubtreeStream(adaptor, "rule signal_properties");
            RewriteRuleSubtreeStream stream_signal_name = new RewriteRuleSubtreeStream(adaptor, "rule signal_name");
            try {
                // Match consumes the token if it has the given type and otherwise raises a
                // RecognitionException. That exception is handled by the catch at the end of this
                // method, not by the caller.
                string_literal53 = (IToken)Match(input, 69, FOLLOW_69_in_signal_definition1601);
                stream_69.Add(string_literal53);

                char_literal55 = (IToken)Match(input, 33, FOLLOW_33_in_signal_definition1605);
                stream_33.Add(char_literal55);

                    // cnt46 counts completed signal entries. The '+' in the grammar needs at least
                    // one, so the default branch uses the count to tell a normal end of the list
                    // from an empty list.
                    int cnt46 = 0;
                    do {
                        // The loop decides with one token of lookahead. An ID starts another
                        // signal entry; anything else, such as the closing '}', selects the
                        // default branch.
                        int alt46 = 2;
                        int LA46_0 = input.LA(1);

                        if ((LA46_0 == ID)) {
                            alt46 = 1;
                        }


                        switch (alt46) {
                            case 1:
                                // ../NCF/Grammar/NCF.g:93:5: signal_name '{' signal_properties[frameName, $signal_name.Value] '}'
                                {
                                    // PushFollow records which tokens may follow the sub-rule so
                                    // that error recovery inside it knows where to resynchronise.
                                    // The state._fsp decrement after the call pops that entry
                                    // again.
                                    PushFollow(FOLLOW_signal_name_in_signal_definition1615);
                                    signal_name54 = signal_name();

                                    state._fsp--;

                                    stream_signal_name.Add(signal_name54.Tree);
                                    char_literal57 = (IToken)Match(input, 33, FOLLOW_33_in_signal_definition1617);
                                    stream_33.Add(char_literal57);

                                    PushFollow(FOLLOW_signal_properties_in_signal_definition1619);
                                    // The signal name is handed down together with frameName, so
                                    // signal_properties can build a duplicate-check key for each
                                    // signal. If signal_name54 were null, null would be passed
                                    // instead of throwing.
                                    signal_properties56 = signal_properties(frameName, (signal_name54 != null ? signal_name54.Value : null));

                                    state._fsp--;

                                    // Only the sub-rule's tree is kept here. The name and property
                                    // trees wait in the streams until the rewrite below assembles
                                    // them.
                                    stream_signal_properties.Add(signal_properties56.Tree);
                                    char_literal58 = (IToken)Match(input, 34, FOLLOW_34_in_signal_definition1622);
                                    stream_34.Add(char_literal58);


                                }
                                break;

                            default:
                                // After at least one entry, any non-ID token ends the list
                                // normally. With zero entries, as in 'signal { }', an
                                // EarlyExitException is thrown for decision 21 and handled by the
                                // catch below.
                                if (cnt46 >= 1)
                                    goto loop46;

                                EarlyExitException eee46 =
                                    new EarlyExitException(21, input);
                                throw eee46;
                        }
                        cnt46++;
                    } while (true);

                    loop46:
                    ;   // Stops C# compiler whinging that label 'loop46' has no statements

                // This matches the '}' that closes the whole signal block; the '}' inside the loop
                // closes each signal's own property block.
                char_literal59 = (IToken)Match(input, 34, FOLLOW_34_in_signal_definition1628);
                stream_34.Add(char_literal59);



                // AST REWRITE
                // elements:          signal_properties, signal_name
                // token labels:
                // rule labels:       retval
                // token list labels:
                // rule list labels:
                // wildcard labels:
                retval.Tree = root_0;
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                // The rule's result is rebuilt from scratch. root_0 starts as a nil node, and the
                // braces and the 'signal' keyword are dropped except for the keyword, which
                // becomes the root.
                root_0 = (object)adaptor.Nil();
                // 97:9: -> ^( 'signal' ( ^( signal_name signal_properties ) )+ )
                {
                    // ../NCF/Grammar/NCF.g:97:13: ^( 'signal' ( ^( signal_name signal_properties ) )+ )
                    {
                        object root_1 = (object)adaptor.Nil();
                        // BecomeRoot makes the stored 'signal' token the parent of the nil list.
                        // Every name/property pair added below becomes a child of that node.
                        root_1 = (object)adaptor.BecomeRoot(stream_69.NextNode(), root_1);

                        // The '+' in the rewrite needs at least one pair. Empty streams can only
                        // mean the loop produced nothing, so this throws RewriteEarlyExitException
                        // rather than building a childless 'signal' node.
                        if (!(stream_signal_properties.HasNext || stream_signal_name.HasNext)) {
                            throw new RewriteEarlyExitException();
                        }
                        // Each pass takes the next name and the next property tree together. For
                        // two signals A and B this yields ^('signal' ^(A propsA) ^(B propsB)).
                        while (stream_signal_properties.HasNext || stream_signal_name.HasNext) {
                            // ../NCF/Grammar/NCF.g:98:17: ^( signal_name signal_properties )
                            {
                                object root_2 = (object)adaptor.Nil();
                                // The signal name node becomes the root of its pair, so a tree
                                // walker finds each signal's properties as the children of its
                                // name.
                                root_2 = (object)adaptor.BecomeRoot(stream_signal_name.NextNode(), root_2);

                                adaptor.AddChild(root_2, stream_signal_properties.NextTree());

                                adaptor.AddChild(root_1, root_2);
                            }

                        }
                        // Resetting rewinds the streams so they could be read again. Both are
                        // reset together to keep them aligned.
                        stream_signal_properties.Reset();
                        stream_signal_name.Reset();

                        adaptor.AddChild(root_0, root_1);
                    }

                }

                retval.Tree = root_0;
                retval.Tree = root_0;
                // LT(-1) is the last consumed token, the closing '}'. Together with Start it
                // bounds the text this rule covered.
                retval.Stop = input.LT(-1);

                // RulePostProcessing normalises the nil-rooted result before the token boundaries
                // are stamped onto it.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
            } catch (RecognitionException e) {
                // Recovery follows the usual ANTLR pattern: report the error, skip tokens until
                // one in the follow set, and replace this rule's tree with an error node spanning
                // Start to the last consumed token. Parsing then continues in the caller.
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
            } finally {
            }
            return retval;
        }

        // $ANTLR start "signal_name"
        // ../NCF/Grammar/NCF.g:102:1: signal_name returns [string Value] : identifier ;
        public CyNCFGrammarParser.signal_name_return signal_name() {
            // Wraps identifier so the signal's name text is available as Value to
            // signal_definition, which passes it on to signal_properties.
            CyNCFGrammarParser.signal_name_return retval = new CyNCFGrammarParser.signal_name_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyNCFGrammarParser.identifier_return identifier60 = default(CyNCFGrammarParser.identifier_return);



            try {
                // No rewrite is used here, so the identifier's tree is added to a nil root as is.
                root_0 = (object)adaptor.Nil();

                PushFollow(FOLLOW_identifier_in_signal_name1659);
                identifier60 = identifier();

                state._fsp--;

                adaptor.AddChild(root_0, identifier60.Tree);
                // Value is copied from identifier's own Value. This is the string that becomes
                // signalName in the duplicate-check key built by signal_properties.
                retval.Value = identifier60.Value;

                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
            } catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
            } finally {
            }
            return retval;
        }

        // $ANTLR end "signal_name"

        // $ANTLR start "signal_properties"
        // ../NCF/Grammar/NCF.g:105:1: signal_properties[string frameName, string signalName] : ( 'init_value' '=' s0= init_value ';' | 'size' '=' s1= integer ';' | 'offset' '=' s2= real_or_integer ';' | s3= encoding_name ';' | encoding_definition )* -> ^( 'init_value' $s0)* ^( 'size' $s1)* ^( 'offset' $s2)* ^( 'ENCODINGNAME' $s3)* ;
        public CyNCFGrammarParser.signal_properties_return signal_properties(string frameName, string signalName) {
            // Parses zero or more property clauses for one signal. It checks repeats through
            // ValidateDupliate and reports required properties that never appeared.
            CyNCFGrammarParser.signal_properties_return retval = new CyNCFGrammarParser.signal_properties_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            IToken string_literal61 = null;
            IToken char_literal62 = null;
            IToken char_literal64 = null;
            IToken string_literal65 = null;
            IToken char_literal66 = null;
            IToken char_literal68 = null;
            IToken string_literal69 = null;
            IToken char_literal70 = null;
            IToken char_literal72 = null;
            IToken char_literal74 = null;
            CyNCFGrammarParser.init_value_return init_value63 = default(CyNCFGrammarParser.init_value_return);

            CyNCFGrammarParser.integer_return integer67 = default(CyNCFGrammarParser.integer_return);

            CyNCFGrammarParser.real_or_integer_return real_or_integer71 = default(CyNCFGrammarParser.real_or_integer_return);

            CyNCFGrammarParser.encoding_name_return encoding_name73 = default(CyNCFGrammarParser.encoding_name_return);

            CyNCFGrammarParser.encoding_definition_return encoding_definition75 = default(CyNCFGrammarParser.encoding_definition_return);


            object string_literal61_tree = null;
            object char_literal62_tree = null;
            object char_literal64_tree = null;
            object string_literal65_tree = null;
            object char_literal66_tree = null;
            object char_literal68_tree = null;
            object string_literal69_tree = null;
            object char_literal70_tree = null;
            object char_literal72_tree = null;
            object char_literal74_tree = null;
            // 70, 71 and 72 are the token types matched as the keywords 'init_value', 'size' and
            // 'offset'; 29 is '=' and 27 is ';'.
            RewriteRuleTokenStream stream_72 = new RewriteRuleTokenStream(adaptor, "token 72");
            RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor, "token 27");
            RewriteRuleTokenStream stream_29 = new RewriteRuleTokenStream(adaptor, "token 29");
            RewriteRuleTokenStream stream_70 = new RewriteRuleTokenStream(adaptor, "token 70");
            RewriteRuleTokenStream stream_71 = new RewriteRuleTokenStream(adaptor, "token 71");
            RewriteRuleSubtreeStream stream_real_or_integer = new RewriteRuleSubtreeStream(adaptor, "rule real_or_integer");
            RewriteRuleSubtreeStream stream_encoding_name = new RewriteRuleSubtreeStream(adaptor, "rule encoding_name");
            RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor, "rule integer");
            RewriteRuleSubtreeStream stream_init_value = new RewriteRuleSubtreeStream(adaptor, "rule init_value");
            RewriteRuleSubtreeStream stream_encoding_definition = new RewriteRuleSubtreeStream(adaptor, "rule encoding_definition");

            	// Holds one message per required property, keyed 0 to 2, each formatted through
            	// messageFormat. A key is removed when its property is parsed, so whatever remains
            	// after the loop is a property that was missing.
            	Dictionary<int, string> propertyNames = new Dictionary<int, string>();
                propertyNames.Add( 0, string.Format(messageFormat, "init_value"));
                propertyNames.Add( 1, string.Format(messageFormat, "size"));
                propertyNames.Add( 2, string.Format(messageFormat, "offset"));
                
            try {
                    do {
                        // alt51 starts at 6, meaning no alternative. Any lookahead not listed
                        // below, for example the closing '}', leaves it at 6 and ends the loop, so
                        // an empty property list is accepted.
                        int alt51 = 6;
                        switch (input.LA(1)) {
                        case 70:
                        	alt51 = 1;
                            break;
                        case 71:
                        	alt51 = 2;
                            break;
                        case 72:
                        	alt51 = 3;
                            break;
                        // An ID at the start of a clause is treated as an encoding name followed
                        // by ';'.
                        case ID:
                        	alt51 = 4;
                            break;
                        // Token type 73 selects the encoding_definition alternative.
                        case 73:
                        	alt51 = 5;
                            break;
                        }

                        switch (alt51) {
                            case 1:
                                // ../NCF/Grammar/NCF.g:106:5: 'init_value' '=' init_value ';'
                                {
                                    // In each keyword alternative the keyword token is kept in its
                                    // own stream. It later becomes the root of the rewritten
                                    // property node, with the value tree as its child.
                                    string_literal61 = (IToken)Match(input, 70, FOLLOW_70_in_signal_properties1689);
                                    stream_70.Add(string_literal61);

                                    char_literal62 = (IToken)Match(input, 29, FOLLOW_29_in_signal_properties1691);
                                    stream_29.Add(char_literal62);

                                    PushFollow(FOLLOW_init_value_in_signal_properties1697);
                                    init_value63 = init_value();

                                    state._fsp--;

                                    stream_init_value.Add(init_value63.Tree);
                                    char_literal64 = (IToken)Match(input, 27, FOLLOW_27_in_signal_properties1699);
                                    stream_27.Add(char_literal64);

                                     // The key joins curnNodeName, frameName and signalName, so
                                     // two signals with the same name in the same frame share a
                                     // key. Removing key 0 marks init_value as present; removing
                                     // it again on a repeat leaves the dictionary unchanged,
                                     // because Dictionary.Remove just returns false.
                                     ValidateDupliate(curnNodeName + frameName + signalName, string_literal61); propertyNames.Remove(0);
                                }
                                break;
                            case 2:
                                // ../NCF/Grammar/NCF.g:107:9: 'size' '=' integer ';'
                                {
                                    string_literal65 = (IToken)Match(input, 71, FOLLOW_71_in_signal_properties1711);
                                    stream_71.Add(string_literal65);

                                    char_literal66 = (IToken)Match(input, 29, FOLLOW_29_in_signal_properties1713);
                                    stream_29.Add(char_literal66);

                                    PushFollow(FOLLOW_integer_in_signal_properties1719);
                                    integer67 = integer();

                                    state._fsp--;

                                    stream_integer.Add(integer67.Tree);
                                    char_literal68 = (IToken)Match(input, 27, FOLLOW_27_in_signal_properties1721);
                                    stream_27.Add(char_literal68);

                                     // Same pattern as for init_value, with key 1 for size. The
                                     // value must parse through the integer rule.
                                     ValidateDupliate(curnNodeName + frameName + signalName, string_literal65); propertyNames.Remove(1);
                                }
                                break;
                            case 3:
                                // ../NCF/Grammar/NCF.g:108:9: 'offset' '=' real_or_integer ';'
                                {
                                    string_literal69 = (IToken)Match(input, 72, FOLLOW_72_in_signal_properties1733);
                                    stream_72.Add(string_literal69);

                                    char_literal70 = (IToken)Match(input, 29, FOLLOW_29_in_signal_properties1735);
                                    stream_29.Add(char_literal70);

                                    PushFollow(FOLLOW_real_or_integer_in_signal_properties1741);
                                    real_or_integer71 = real_or_integer();

                                    state._fsp--;

                                    stream_real_or_integer.Add(real_or_integer71.Tree);
                                    char_literal72 = (IToken)Match(input, 27, FOLLOW_27_in_signal_properties1743);
                                    stream_27.Add(char_literal72);

                                     // Same pattern with key 2 for offset. Its value goes through
                                     // real_or_integer, so a non-integer number is accepted here
                                     // as well.
                                     ValidateDupliate(curnNodeName + frameName + signalName, string_literal69); propertyNames.Remove(2);
                                }
                                break;
                            case 4:
                                // ../NCF/Grammar/NCF.g:109:9: encoding_name ';'
                                {
                                    // Encoding clauses are neither checked for duplicates nor
                                    // tracked in propertyNames, so leaving them out never produces
                                    // a missing-property error.
                                    PushFollow(FOLLOW_encoding_name_in_signal_properties1755);
                                    encoding_name73 = encoding_name();

                                    state._fsp--;

                                    stream_encoding_name.Add(encoding_name73.Tree);
                                    char_literal74 = (IToken)Match(input, 27, FOLLOW_27_in_signal_properties1757);
                                    stream_27.Add(char_literal74);


                                }
                                break;
                            case 5:
                                // ../NCF/Grammar/NCF.g:110:9: encoding_definition
                                {
                                    // An encoding_definition is a whole clause on its own, with no
                                    // trailing ';' matched here.
                                    PushFollow(FOLLOW_encoding_definition_in_signal_properties1769);
                                    encoding_definition75 = encoding_definition();

                                    state._fsp--;

                                    stream_encoding_definition.Add(encoding_definition75.Tree);


                                }
                                break;

                            // Any lookahead without a matching alternative ends the property list.
                            // Whether the next token is valid there is left to the caller's next
                            // Match.
                            default:
                                goto loop51;
                        }
                    } while (true);

                    loop51:
                    ;   // Stops C# compiler whinging that label 'loop51' has no statements



                // AST REWRITE
                // elements:          init_value, integer, encoding_name, encoding_definition, real_or_integer
                // token labels:
                // rule labels:       retval
                // token list labels:
                // rule list labels:
                // wildcard labels:
                retval.Tree = root_0;
                // These streams are built from the labelled results. s0 to s3 refer to the last
                // init_value, integer, real_or_integer and encoding_name result, and are null if
                // that clause never occurred.
                RewriteRuleSubtreeStream stream_s3 = new RewriteRuleSubtreeStream(adaptor, "rule s3", encoding_name73 != null ? encoding_name73.Tree : null);
                RewriteRuleSubtreeStream stream_s0 = new RewriteRuleSubtreeStream(adaptor, "rule s0", init_value63 != null ? init_value63.Tree : null);
                RewriteRuleSubtreeStream stream_s1 = new RewriteRuleSubtreeStream(adaptor, "rule s1", integer67 != null ? integer67.Tree : null);
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                RewriteRuleSubtreeStream stream_s2 = new RewriteRuleSubtreeStream(adaptor, "rule s2", real_or_integer71 != null ? real_or_integer71.Tree : null);

                // The rewrite emits property nodes in a fixed order — init_value, size, offset,
                // then ENCODINGNAME — whatever order they had in the source. For example, 'offset
                // = 2; size = 8;' comes out as ^(size 8) ^(offset 2).
                root_0 = (object)adaptor.Nil();
                // 111:9: -> ^( 'init_value' $s0)* ^( 'size' $s1)* ^( 'offset' $s2)* ^( 'ENCODINGNAME' $s3)*
                {
                    // ../NCF/Grammar/NCF.g:112:17: ^( 'init_value' $s0)*
                    while (stream_s0.HasNext || stream_70.HasNext) {
                        {
                            // Each pass pairs the next 'init_value' keyword token with a value
                            // tree to form ^('init_value' value), added as a sibling under the nil
                            // root.
                            object root_2 = (object)adaptor.Nil();
                            root_2 = (object)adaptor.BecomeRoot(stream_70.NextNode(), root_2);

                            adaptor.AddChild(root_2, stream_s0.NextTree());

                            adaptor.AddChild(root_0, root_2);
                        }

                    }
                    // Both streams of a pair are reset together after their loop finishes.
                    stream_s0.Reset();
                    stream_70.Reset();
                    // ../NCF/Grammar/NCF.g:113:17: ^( 'size' $s1)*
                    while (stream_s1.HasNext || stream_71.HasNext) {
                        {
                            // Same shape for 'size': ^('size' integer), one node per stored
                            // keyword token.
                            object root_3 = (object)adaptor.Nil();
                            root_3 = (object)adaptor.BecomeRoot(stream_71.NextNode(), root_3);

                            adaptor.AddChild(root_3, stream_s1.NextTree());

                            adaptor.AddChild(root_0, root_3);
                        }

                    }
                    stream_s1.Reset();
                    stream_71.Reset();
                    // ../NCF/Grammar/NCF.g:114:17: ^( 'offset' $s2)*
                    while (stream_s2.HasNext || stream_72.HasNext) {
                        {
                            // Same shape for 'offset': ^('offset' number).
                            object root_4 = (object)adaptor.Nil();
                            root_4 = (object)adaptor.BecomeRoot(stream_72.NextNode(), root_4);

                            adaptor.AddChild(root_4, stream_s2.NextTree());

                            adaptor.AddChild(root_0, root_4);
                        }

                    }
                    stream_s2.Reset();
                    stream_72.Reset();
                    // ../NCF/Grammar/NCF.g:115:17: ^( 'ENCODINGNAME' $s3)*
                    while (stream_s3.HasNext) {
                        {
                            object root_5 = (object)adaptor.Nil();
                            // ENCODINGNAME has no source token. An imaginary node of that type is
                            // created here to act as the parent of each encoding name tree.
                            root_5 = (object)adaptor.BecomeRoot((object)adaptor.Create(ENCODINGNAME, "ENCODINGNAME"), root_5);

                            adaptor.AddChild(root_5, stream_s3.NextTree());

                            adaptor.AddChild(root_0, root_5);
                        }

                    }
                    stream_s3.Reset();

                }

                retval.Tree = root_0;
                retval.Tree = root_0;
                retval.Stop = input.LT(-1);

                // The result is a nil root whose children are the property nodes, so adding it to
                // a parent adds the properties as siblings under the signal name.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
                // This runs only when no RecognitionException was raised. For a signal that
                // declares only size, the init_value and offset messages remain and two errors are
                // added, both without line positions.
                foreach (KeyValuePair<int, string> kvp in propertyNames) {
                    ErrorsList.Add(LIN_v5_0.CyCreateLINFileError.WithOutLinePosition(kvp.Value.ToString()));
                }
            } catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
            } finally {
            }
            return retval;
        }

        // $ANTLR start "init_value"
        // ../NCF/Grammar/NCF.g:120:1: init_value : ( init_value_scalar | init_value_array );
        public CyNCFGrammarParser.init_value_return init_value() {
            // Dispatches to the scalar or the array form of an initial value after one token of
            // lookahead, adding no node of its own.
            CyNCFGrammarParser.init_value_return retval = new CyNCFGrammarParser.init_value_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyNCFGrammarParser.init_value_scalar_return init_value_scalar76 = default(CyNCFGrammarParser.init_value_scalar_return);

            CyNCFGrammarParser.init_value_array_return init_value_array77 = default(CyNCFGrammarParser.init_value_array_return);



            try {
                int alt52 = 2;
                int LA52_0 = input.LA(1);

                // Scalar starts are chosen by a range check on token types from INT through HEX.
                // This relies on every type numbered in that range being a number token; '{' (33)
                // starts an array.
                if (((LA52_0 >= INT && LA52_0 <= HEX))) {
                    alt52 = 1;
                } else if ((LA52_0 == 33)) {
                    alt52 = 2;
                } else {
                    // Any other token means neither form can start here. Decision 23 is raised as
                    // NoViableAltException and turned into an error node by the catch below.
                    NoViableAltException nvae_d52s0 =
                        new NoViableAltException("", 23, 0, input);

                    throw nvae_d52s0;
                }
                switch (alt52) {
                    case 1:
                        // ../NCF/Grammar/NCF.g:121:5: init_value_scalar
                        {
                            // Each branch places the chosen sub-rule's tree under a nil root, so
                            // the result flattens straight into signal_properties' value stream.
                            root_0 = (object)adaptor.Nil();

                            PushFollow(FOLLOW_init_value_scalar_in_init_value1818);
                            init_value_scalar76 = init_value_scalar();

                            state._fsp--;

                            adaptor.AddChild(root_0, init_value_scalar76.Tree);

                        }
                        break;
                    case 2:
                        // ../NCF/Grammar/NCF.g:122:5: init_value_array
                        {
                            root_0 = (object)adaptor.Nil();

                            PushFollow(FOLLOW_init_value_array_in_init_value1822);
                            init_value_array77 = init_value_array();

                            state._fsp--;

                            adaptor.AddChild(root_0, init_value_array77.Tree);

                        }
                        break;

                }
                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
            } catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
            } finally {
            }
            return retval;
        }

        // $ANTLR start "init_value_scalar"
        // ../NCF/Grammar/NCF.g:125:1: init_value_scalar : integer -> ^( VALUE integer ) ^( TYPE SCALAR ) ;
        public CyNCFGrammarParser.init_value_scalar_return init_value_scalar() {
            CyNCFGrammarParser.init_value_scalar_return retval = new CyNCFGrammarParser.init_value_scalar_return();
            retval.Start = input.LT(1);
            object root_0 = null;

            CyNCFGrammarParser.integer_return integer78 = default(CyNCFGrammarParser.integer_return);


            // Wraps an integer in a tagged pair so later stages can tell a scalar initial value
            // from an array without looking at the value itself.
            RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor, "rule integer");
            try {
                PushFollow(FOLLOW_integer_in_init_value_scalar1831);
                integer78 = integer();

                state._fsp--;

                stream_integer.Add(integer78.Tree);


                // AST REWRITE
                // elements:          integer
                // token labels:
                // rule labels:       retval
                // token list labels:
                // rule list labels:
                // wildcard labels:
                retval.Tree = root_0;
                RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                // The result is two sibling nodes under a nil root: ^(VALUE n) and ^(TYPE SCALAR).
                // For 'init_value = 5;' this yields VALUE with child 5 next to TYPE with child
                // SCALAR.
                root_0 = (object)adaptor.Nil();
                // 126:9: -> ^( VALUE integer ) ^( TYPE SCALAR )
                {
                    // ^( VALUE integer )
                    {
                        object root_1 = (object)adaptor.Nil();
                        // VALUE is an imaginary node created here, not matched from input; the
                        // integer tree taken from the stream becomes its only child.
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VALUE, "VALUE"), root_1);

                        adaptor.AddChild(root_1, stream_integer.NextTree());

                        adaptor.AddChild(root_0, root_1);
                    }
                    // ^( TYPE SCALAR )
                    {
                        // TYPE and SCALAR are both created with no source token. SCALAR is a fixed
                        // marker child that records which init_value form was parsed.
                        object root_1 = (object)adaptor.Nil();
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(TYPE, "TYPE"), root_1);

                        adaptor.AddChild(root_1, (object)adaptor.Create(SCALAR, "SCALAR"));

                        adaptor.AddChild(root_0, root_1);
                    }

                }

                retval.Tree = root_0;
                retval.Tree = root_0;
                retval.Stop = input.LT(-1);

                // Stop is the last token of the integer. The boundaries stamped here let error
                // messages and tree consumers map the VALUE/TYPE pair back to the source text.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
            } catch (RecognitionException e) {
                ReportError(e);
                Recover(input, e);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
            } finally {
            }
            return retval;
        }
    }
#pragma warning restore 168, 219
#pragma warning restore 162

}
