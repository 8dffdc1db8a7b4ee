/*
 * Parses two list sections of a grammar into syntax trees: one of signal groups and one of signal
 * encoding types, plus the smaller rules they call, such as group sizes and offsets, logical
 * values, physical ranges and minimum values. Each rule method records its first token, hangs
 * every matched token and every sub-rule tree as a flat child of one nil root, and returns the
 * post-processed tree with its start and stop tokens. The two section rules loop over repeated
 * entries by peeking one token ahead and stop at the first token that cannot start another entry.
 * A RecognitionException is reported and recovered inside the rule that raised it, which then
 * returns an error node instead of a tree. Callers get a return object in either case and never
 * see the exception.
 */
#pragma warning disable 168, 219
#pragma warning disable 162
using System.Collections.Generic;
using NorleNo.Extensions.Parser;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using Stack 		= Antlr.Runtime.Collections.StackList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;
using stringstringDictionary 	  = System.Collections.Generic.IDictionary<string,string>;
using stringIList	= System.Collections.Generic.IList<string>;

public partial class CyLDFGrammarParser : Antlr.Runtime.Parser
{
    // $ANTLR start "signal_groups_def"
    public CyLDFGrammarParser.signal_groups_def_return signal_groups_def()
    {   
        // Matches the whole signal groups section: keyword, T__41, one or more groups and a
        // closing T__47. Each group is name T__43 size T__41, then one or more entries of the form
        // signal T__44 offset T__33, then T__47.
        CyLDFGrammarParser.signal_groups_def_return retval = new CyLDFGrammarParser.signal_groups_def_return();
        // Captured before any token is consumed, so it is the first token of this rule; the error
        // node in the catch block and SetTokenBoundaries both span from it.
        retval.Start = input.LT(1);
        // Stays null until the try block sets it, so an exception thrown by GetNilNode would leave
        // the catch block with no root; the catch block builds its tree from the tokens instead.
        object root_0 = null;

        IToken literal96 = null;
        IToken literal97 = null;
        IToken literal99 = null;
        IToken literal101 = null;
        IToken literal103 = null;
        IToken literal105 = null;
        IToken literal106 = null;
        IToken literal107 = null;
        CyLDFGrammarParser.signal_group_name_return signal_group_name98 = default(CyLDFGrammarParser.signal_group_name_return);

        CyLDFGrammarParser.group_size_return group_size100 = default(CyLDFGrammarParser.group_size_return);

        CyLDFGrammarParser.signal_name_return signal_name102 = default(CyLDFGrammarParser.signal_name_return);

        CyLDFGrammarParser.group_offset_return group_offset104 = default(CyLDFGrammarParser.group_offset_return);


        object literal96_tree=null;
        object literal97_tree=null;
        object literal99_tree=null;
        object literal101_tree=null;
        object literal103_tree=null;
        object literal105_tree=null;
        object literal106_tree=null;
        object literal107_tree=null;

        try 
        {
            // Nil root acting as a list holder: every child below is added to it directly, so the
            // result is a flat sequence of nodes in input order and not a nested tree.
            root_0 = (object)adaptor.GetNilNode();

            // Match consumes the token only if its type is T__95; otherwise it raises a
            // RecognitionException, which goes straight to the catch block. The FOLLOW set passed
            // in is what recovery uses to resynchronise.
            literal96=(IToken)Match(input,T__95,FOLLOW_95_in_signal_groups_def2840);
            literal96_tree = (object)adaptor.Create(literal96);
            adaptor.AddChild(root_0, literal96_tree);

            literal97=(IToken)Match(input,T__41,FOLLOW_41_in_signal_groups_def2844);
            literal97_tree = (object)adaptor.Create(literal97);
            adaptor.AddChild(root_0, literal97_tree);

            // Counts finished groups, so the loop can tell "no group at all", which is an error,
            // from "no more groups", which is a normal end.
            int cnt3 = 0;
            while (true)
            {
                // One token of lookahead picks the branch: an ID starts another group (alt3 = 1);
                // any other token leaves alt3 at 2 and ends or rejects the loop.
                int alt3 = 2;
                int LA3_0 = input.LA(1);

                if ( (LA3_0 == ID) )
                {
                    alt3 = 1;
                }

                if (alt3 == 1)
                {
                    // PushFollow and the decrement of followingStackPointer after the call form a
                    // pair around each sub-rule call. Dropping the decrement would leave stale
                    // follow sets on the stack and change how later errors are recovered.
                    PushFollow(FOLLOW_signal_group_name_in_signal_groups_def2850);
                    signal_group_name98 = signal_group_name();
                    state.followingStackPointer--;
                    // The sub-rule returns its own nil-rooted list; AddChild splices that list
                    // into root_0, so the group name's nodes sit beside the keyword tokens.
                    adaptor.AddChild(root_0, signal_group_name98.Tree);

                    // T__43 separates the group name from its size.
                    literal99=(IToken)Match(input,T__43,FOLLOW_43_in_signal_groups_def2852);
                    literal99_tree = (object)adaptor.Create(literal99);
                    adaptor.AddChild(root_0, literal99_tree);

                    PushFollow(FOLLOW_group_size_in_signal_groups_def2854);
                    group_size100 = group_size();
                    state.followingStackPointer--;
                    adaptor.AddChild(root_0, group_size100.Tree);

                    // T__41 opens this group's list of signals.
                    literal101=(IToken)Match(input,T__41,FOLLOW_41_in_signal_groups_def2860);
                    literal101_tree = (object)adaptor.Create(literal101);
                    adaptor.AddChild(root_0, literal101_tree);

                    // Declared inside the outer loop, so the count restarts at 0 for each group.
                    // With two groups of three signals each, cnt1 reaches 3 twice and cnt3 ends at
                    // 2.
                    int cnt1 = 0;
                    while (true)
                    {
                        int alt1 = 2;
                        int LA1_0 = input.LA(1);

                        // An ID starts another signal entry; anything else, such as the group's
                        // closing T__47, ends the inner loop.
                        if ( (LA1_0 == ID) )
                        {
                            alt1 = 1;
                        }

                        if (alt1 == 1)
                        {
                            PushFollow(FOLLOW_signal_name_in_signal_groups_def2867);
                            signal_name102 = signal_name();
                            state.followingStackPointer--;
                            // Each signal entry adds four items to the same flat root: the signal
                            // name tree, T__44, the offset tree and T__33.
                            adaptor.AddChild(root_0, signal_name102.Tree);

                            literal103=(IToken)Match(input,T__44,FOLLOW_44_in_signal_groups_def2869);
                            literal103_tree = (object)adaptor.Create(literal103);
                            adaptor.AddChild(root_0, literal103_tree);

                            PushFollow(FOLLOW_group_offset_in_signal_groups_def2871);
                            group_offset104 = group_offset();
                            state.followingStackPointer--;
                            adaptor.AddChild(root_0, group_offset104.Tree);

                            literal105=(IToken)Match(input,T__33,FOLLOW_33_in_signal_groups_def2873);
                            literal105_tree = (object)adaptor.Create(literal105);
                            adaptor.AddChild(root_0, literal105_tree);
                        }
                        else
                        {
                            // A group whose first lookahead is not an ID has no signals; it raises
                            // EarlyExitException, because at least one entry is required. After
                            // one or more entries the loop simply breaks.
                            if ( cnt1 >= 1 ) break;
                            EarlyExitException eee1 =
                                new EarlyExitException(ID, input);
                            throw eee1;
                        }
                        cnt1++;
                    }

                    // Closes the current group; this T__47 must follow the last signal entry
                    // before another group or the section end can be read.
                    literal106=(IToken)Match(input,T__47,FOLLOW_47_in_signal_groups_def2880);
                    literal106_tree = (object)adaptor.Create(literal106);
                    adaptor.AddChild(root_0, literal106_tree);
                }
                else
                {
                    // Same one-or-more rule for whole groups: with no group the section is
                    // rejected, otherwise the loop ends and the section's closing token is
                    // expected.
                    if ( cnt3 >= 1 ) break;
                    EarlyExitException eee3 =
                        new EarlyExitException(SPECIALSYMBOL, input);
                    throw eee3;
                }
                cnt3++;
            }

            // Second T__47, which closes the section itself. The inner one closes a group.
            literal107=(IToken)Match(input,T__47,FOLLOW_47_in_signal_groups_def2886);
            literal107_tree = (object)adaptor.Create(literal107);
            adaptor.AddChild(root_0, literal107_tree);

            // Runs only after the whole section matched, since any earlier RecognitionException
            // jumps over it. It receives the section's keyword token.
            ValidateDupliate(literal96);

            // LT(-1) is the last token consumed, here the closing T__47, which becomes the rule's
            // stop token.
            retval.Stop = input.LT(-1);

            // RulePostProcessing turns the nil-rooted list into the returned tree.
            // SetTokenBoundaries then ties that tree to the input span from the start token to the
            // stop token.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            // ReportError and Recover are called in this order, so the message describes the
            // position of the failure before Recover moves the input on.
            ReportError(re);
            Recover(input,re);
            // The error node spans from the rule's first token to the last token consumed,
            // including any tokens skipped by Recover. Callers therefore still receive a tree and
            // must check for error nodes themselves.
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "signal_groups_def"


    // $ANTLR start "signal_group_name"
    public CyLDFGrammarParser.signal_group_name_return signal_group_name()
    {   
        // Wraps a single identifier sub-rule: the returned list holds only the identifier's tree,
        // with this rule's own start and stop tokens.
        CyLDFGrammarParser.signal_group_name_return retval = new CyLDFGrammarParser.signal_group_name_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.identifier_return identifier110 = default(CyLDFGrammarParser.identifier_return);

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            // Has no lookahead of its own; a token that is not a valid identifier fails inside
            // identifier(), which reports, recovers and returns its own error node, so this rule
            // still completes normally.
            PushFollow(FOLLOW_identifier_in_signal_group_name2901);
            identifier110 = identifier();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, identifier110.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "signal_group_name"


    // $ANTLR start "group_size"
    public CyLDFGrammarParser.group_size_return group_size()
    {   
        // Parses a group size as one integer; the text is kept only as tree nodes and is not
        // converted to a number here.
        CyLDFGrammarParser.group_size_return retval = new CyLDFGrammarParser.group_size_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.integer_return integer111 = default(CyLDFGrammarParser.integer_return);

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            // If integer() fails, it recovers internally, and its error node becomes this rule's
            // only child.
            PushFollow(FOLLOW_integer_in_group_size2912);
            integer111 = integer();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, integer111.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "group_size"


    // $ANTLR start "group_offset"
    public CyLDFGrammarParser.group_offset_return group_offset()
    {   
        // Parses one group offset as an integer, in the same way as group_size; signal_groups_def
        // reads one after each signal name and T__44.
        CyLDFGrammarParser.group_offset_return retval = new CyLDFGrammarParser.group_offset_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.integer_return integer112 = default(CyLDFGrammarParser.integer_return);

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            // Follow set for this call is the one for an integer inside group_offset, so recovery
            // after a bad offset resynchronises on what may follow an offset.
            PushFollow(FOLLOW_integer_in_group_offset2921);
            integer112 = integer();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, integer112.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "group_offset"


    // $ANTLR start "signal_encoding_type_def"
    public CyLDFGrammarParser.signal_encoding_type_def_return signal_encoding_type_def()
    {   
        // Matches the signal encoding types section: keyword, T__41, then one or more named
        // encoding types. Each type is a name, T__41, one or more value entries, and T__47; a
        // further T__47 closes the section.
        CyLDFGrammarParser.signal_encoding_type_def_return retval = new CyLDFGrammarParser.signal_encoding_type_def_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken literal113 = null;
        IToken literal114 = null;
        IToken literal116 = null;
        IToken literal117 = null;
        IToken literal118 = null;
        IToken literal119 = null;
        IToken literal120 = null;
        IToken literal121 = null;
        IToken literal122 = null;
        IToken literal123 = null;
        IToken literal124 = null;
        CyLDFGrammarParser.logical_value_return l = default(CyLDFGrammarParser.logical_value_return);

        CyLDFGrammarParser.physical_range_return p = default(CyLDFGrammarParser.physical_range_return);

        CyLDFGrammarParser.signal_encoding_type_name_return signal_encoding_type_name115 = default(CyLDFGrammarParser.signal_encoding_type_name_return);


        object literal113_tree=null;
        object literal114_tree=null;
        object literal116_tree=null;
        object literal117_tree=null;
        object literal118_tree=null;
        object literal119_tree=null;
        object literal120_tree=null;
        object literal121_tree=null;
        object literal122_tree=null;
        object literal123_tree=null;
        object literal124_tree=null;

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            // The keyword token is kept in literal113 because ValidateDupliate receives it after
            // the section has fully matched.
            literal113=(IToken)Match(input,T__96,FOLLOW_96_in_signal_encoding_type_def2937);
            literal113_tree = (object)adaptor.Create(literal113);
            adaptor.AddChild(root_0, literal113_tree);

            literal114=(IToken)Match(input,T__41,FOLLOW_41_in_signal_encoding_type_def2941);
            literal114_tree = (object)adaptor.Create(literal114);
            adaptor.AddChild(root_0, literal114_tree);

            // Counts encoding types; zero types is an error, and one or more end the loop
            // normally.
            int cnt8 = 0;
            while (true)
            {
                int alt8 = 2;
                int LA8_0 = input.LA(1);

                // An ID starts another encoding type name; any other token ends the list of types.
                if ( (LA8_0 == ID) )
                {
                    alt8 = 1;
                }

                if (alt8 == 1)
                {
                    PushFollow(FOLLOW_signal_encoding_type_name_in_signal_encoding_type_def2947);
                    signal_encoding_type_name115 = signal_encoding_type_name();
                    state.followingStackPointer--;
                    adaptor.AddChild(root_0, signal_encoding_type_name115.Tree);

                    // T__41 opens the value list of the encoding type just named.
                    literal116=(IToken)Match(input,T__41,FOLLOW_41_in_signal_encoding_type_def2952);
                    literal116_tree = (object)adaptor.Create(literal116);
                    adaptor.AddChild(root_0, literal116_tree);

                    // Counts value entries for the current type; it is reset for each type because
                    // it is declared inside the outer loop.
                    int cnt7 = 0;
                    while (true)
                    {
                        // The default of 5 means "no entry starts here"; only the four token types
                        // in the switch set alt7 to a branch.
                        int alt7 = 5;
                        // The case values choose among four entry forms: a logical value, a
                        // physical range, or one of two single-token entries. Each form ends with
                        // T__33.
                        switch ( input.LA(1) ) 
                        {
                        case 99:
                            alt7 = 1;
                            break;
                        case 100:
                            alt7 = 2;
                            break;
                        case 97:
                            alt7 = 3;
                            break;
                        case 98:
                            alt7 = 4;
                            break;
                        }

                        // The logical value result is held in l; the rule tree is added like any
                        // other child, and no field of l is read here.
                        if (alt7 == 1)
                        {
                            PushFollow(FOLLOW_logical_value_in_signal_encoding_type_def2959);
                            l = logical_value();
                            state.followingStackPointer--;
                            adaptor.AddChild(root_0, l.Tree);

                            literal117=(IToken)Match(input,T__33,FOLLOW_33_in_signal_encoding_type_def2961);
                            literal117_tree = (object)adaptor.Create(literal117);
                            adaptor.AddChild(root_0, literal117_tree);
                        }
                        else if (alt7 == 2)
                        {
                            // Physical range result goes to p; like l, it is used only for its
                            // tree.
                            PushFollow(FOLLOW_physical_range_in_signal_encoding_type_def2966);
                            p = physical_range();
                            state.followingStackPointer--;
                            adaptor.AddChild(root_0, p.Tree);

                            literal118=(IToken)Match(input,T__33,FOLLOW_33_in_signal_encoding_type_def2968);
                            literal118_tree = (object)adaptor.Create(literal118);
                            adaptor.AddChild(root_0, literal118_tree);
                        }
                        else if (alt7 == 3)
                        {
                            // Single-token entry: the T__97 token and its T__33 terminator are
                            // both added as leaf nodes, with no sub-rule call.
                            literal119=(IToken)Match(input,T__97,FOLLOW_97_in_signal_encoding_type_def2972);
                            literal119_tree = (object)adaptor.Create(literal119);
                            adaptor.AddChild(root_0, literal119_tree);

                            literal120=(IToken)Match(input,T__33,FOLLOW_33_in_signal_encoding_type_def2974);
                            literal120_tree = (object)adaptor.Create(literal120);
                            adaptor.AddChild(root_0, literal120_tree);
                        }
                        else if (alt7 == 4)
                        {
                            // Second single-token entry form, handled like the T__97 case but with
                            // T__98.
                            literal121=(IToken)Match(input,T__98,FOLLOW_98_in_signal_encoding_type_def2978);
                            literal121_tree = (object)adaptor.Create(literal121);
                            adaptor.AddChild(root_0, literal121_tree);

                            literal122=(IToken)Match(input,T__33,FOLLOW_33_in_signal_encoding_type_def2980);
                            literal122_tree = (object)adaptor.Create(literal122);
                            adaptor.AddChild(root_0, literal122_tree);
                        }
                        else
                        {
                            // A type whose value list starts with none of the four entry forms
                            // raises EarlyExitException. After one or more entries, any other
                            // token ends the list, and T__47 is then required.
                            if ( cnt7 >= 1 ) break;
                            EarlyExitException eee7 =
                                new EarlyExitException(WS, input);
                            throw eee7;
                        }
                        // Reached only after a branch has matched, so cnt7 counts real entries.
                        // Three entries leave cnt7 at 3 when the break happens.
                        cnt7++;
                    }

                    // Closes the current encoding type's value list.
                    literal123=(IToken)Match(input,T__47,FOLLOW_47_in_signal_encoding_type_def2987);
                    literal123_tree = (object)adaptor.Create(literal123);
                    adaptor.AddChild(root_0, literal123_tree);
                }
                else
                {
                    if ( cnt8 >= 1 ) break;
                    EarlyExitException eee8 =
                        new EarlyExitException(CMT1, input);
                    throw eee8;
                }
                cnt8++;
            }

            // Closes the whole encoding types section after the last type.
            literal124=(IToken)Match(input,T__47,FOLLOW_47_in_signal_encoding_type_def2993);
            literal124_tree = (object)adaptor.Create(literal124);
            adaptor.AddChild(root_0, literal124_tree);

            // Called with the section keyword only on a full successful match, exactly as in
            // signal_groups_def.
            ValidateDupliate(literal113);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "signal_encoding_type_def"


    // $ANTLR start "signal_encoding_type_name"
    public CyLDFGrammarParser.signal_encoding_type_name_return signal_encoding_type_name()
    {   
        // Parses the encoding type's name as a single identifier, in the same way as
        // signal_group_name.
        CyLDFGrammarParser.signal_encoding_type_name_return retval = new CyLDFGrammarParser.signal_encoding_type_name_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.identifier_return identifier125 = default(CyLDFGrammarParser.identifier_return);

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            PushFollow(FOLLOW_identifier_in_signal_encoding_type_name3006);
            identifier125 = identifier();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, identifier125.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "signal_encoding_type_name"


    // $ANTLR start "logical_value"
    public CyLDFGrammarParser.logical_value_return logical_value()
    {   
        // Parses a logical value: T__99, T__44 and a signal value are required; T__44 followed by
        // text info is optional.
        CyLDFGrammarParser.logical_value_return retval = new CyLDFGrammarParser.logical_value_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken literal126 = null;
        IToken literal127 = null;
        IToken literal129 = null;
        CyLDFGrammarParser.signal_value_return signal_value128 = default(CyLDFGrammarParser.signal_value_return);

        CyLDFGrammarParser.text_info_return text_info130 = default(CyLDFGrammarParser.text_info_return);


        object literal126_tree=null;
        object literal127_tree=null;
        object literal129_tree=null;

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            // Match requires the token type T__99 here. signal_encoding_type_def enters this rule
            // from one of its switch cases, so a mismatch is reported from inside this rule.
            literal126=(IToken)Match(input,T__99,FOLLOW_99_in_logical_value3016);
            literal126_tree = (object)adaptor.Create(literal126);
            adaptor.AddChild(root_0, literal126_tree);

            literal127=(IToken)Match(input,T__44,FOLLOW_44_in_logical_value3018);
            literal127_tree = (object)adaptor.Create(literal127);
            adaptor.AddChild(root_0, literal127_tree);

            PushFollow(FOLLOW_signal_value_in_logical_value3020);
            signal_value128 = signal_value();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, signal_value128.Tree);

            // alt5 decides the optional tail: 1 if the next token is T__44, otherwise 2, and the
            // rule ends after the signal value.
            int alt5 = 2;
            int LA5_0 = input.LA(1);

            // One token of lookahead is enough. Take the token stream "T__99 T__44 5 T__44 text
            // T__33": after 5 the next token is T__44, so the tail is parsed and T__33 is left for
            // the caller. With "T__99 T__44 5 T__33" the tail is skipped.
            if ( (LA5_0 == T__44) )
            {
                alt5 = 1;
            }

            if (alt5 == 1)
            {
                // Commas and text info join the same flat root, so a logical value with text has
                // five items in its result list and one without has three.
                literal129=(IToken)Match(input,T__44,FOLLOW_44_in_logical_value3023);
                literal129_tree = (object)adaptor.Create(literal129);
                adaptor.AddChild(root_0, literal129_tree);

                PushFollow(FOLLOW_text_info_in_logical_value3025);
                text_info130 = text_info();
                state.followingStackPointer--;
                adaptor.AddChild(root_0, text_info130.Tree);
            }

            // Stop token is the signal value's last token when the optional tail is absent, or the
            // last token of text info when it is present.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "logical_value"


    // $ANTLR start "signal_value"
    public CyLDFGrammarParser.signal_value_return signal_value()
    {   
        // Parses a signal value as one integer, with the same wrapper pattern as min_value and
        // group_size.
        CyLDFGrammarParser.signal_value_return retval = new CyLDFGrammarParser.signal_value_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.integer_return integer131 = default(CyLDFGrammarParser.integer_return);

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            // Any failure inside integer() is recovered there, so this rule still sets its own
            // stop token and boundaries.
            PushFollow(FOLLOW_integer_in_signal_value3037);
            integer131 = integer();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, integer131.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "signal_value"


    // $ANTLR start "text_info"
    public CyLDFGrammarParser.text_info_return text_info()
    {   
        // Parses text info as one char_string; logical_value uses it optionally and physical_range
        // requires it.
        CyLDFGrammarParser.text_info_return retval = new CyLDFGrammarParser.text_info_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.char_string_return char_string132 = default(CyLDFGrammarParser.char_string_return);

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            PushFollow(FOLLOW_char_string_in_text_info3047);
            char_string132 = char_string();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, char_string132.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "text_info"


    // $ANTLR start "physical_range"
    public CyLDFGrammarParser.physical_range_return physical_range()
    {   
        // Parses a physical range: T__100, then minimum, maximum, scale, offset and text info,
        // with a T__44 before each of the five parts. None of the parts is optional.
        CyLDFGrammarParser.physical_range_return retval = new CyLDFGrammarParser.physical_range_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken literal133 = null;
        IToken literal134 = null;
        IToken literal136 = null;
        IToken literal138 = null;
        IToken literal140 = null;
        IToken literal142 = null;
        CyLDFGrammarParser.min_value_return min_value135 = default(CyLDFGrammarParser.min_value_return);

        CyLDFGrammarParser.max_value_return max_value137 = default(CyLDFGrammarParser.max_value_return);

        CyLDFGrammarParser.scale_return scale139 = default(CyLDFGrammarParser.scale_return);

        CyLDFGrammarParser.offset_return offset141 = default(CyLDFGrammarParser.offset_return);

        CyLDFGrammarParser.text_info_return text_info143 = default(CyLDFGrammarParser.text_info_return);


        object literal133_tree=null;
        object literal134_tree=null;
        object literal136_tree=null;
        object literal138_tree=null;
        object literal140_tree=null;
        object literal142_tree=null;

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            // First token must be T__100; a RecognitionException from any later Match also lands
            // in the catch block below and yields one error node for the whole range.
            literal133=(IToken)Match(input,T__100,FOLLOW_100_in_physical_range3057);
            literal133_tree = (object)adaptor.Create(literal133);
            adaptor.AddChild(root_0, literal133_tree);

            literal134=(IToken)Match(input,T__44,FOLLOW_44_in_physical_range3059);
            literal134_tree = (object)adaptor.Create(literal134);
            adaptor.AddChild(root_0, literal134_tree);

            // Minimum and maximum are parsed as separate integer sub-rules; nothing here compares
            // them, so a minimum larger than the maximum is accepted by this rule.
            PushFollow(FOLLOW_min_value_in_physical_range3061);
            min_value135 = min_value();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, min_value135.Tree);

            literal136=(IToken)Match(input,T__44,FOLLOW_44_in_physical_range3063);
            literal136_tree = (object)adaptor.Create(literal136);
            adaptor.AddChild(root_0, literal136_tree);

            PushFollow(FOLLOW_max_value_in_physical_range3065);
            max_value137 = max_value();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, max_value137.Tree);

            literal138=(IToken)Match(input,T__44,FOLLOW_44_in_physical_range3067);
            literal138_tree = (object)adaptor.Create(literal138);
            adaptor.AddChild(root_0, literal138_tree);

            // scale() and offset() have their own return types; their trees are added in order
            // after the maximum.
            PushFollow(FOLLOW_scale_in_physical_range3069);
            scale139 = scale();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, scale139.Tree);

            literal140=(IToken)Match(input,T__44,FOLLOW_44_in_physical_range3071);
            literal140_tree = (object)adaptor.Create(literal140);
            adaptor.AddChild(root_0, literal140_tree);

            PushFollow(FOLLOW_offset_in_physical_range3073);
            offset141 = offset();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, offset141.Tree);

            // Fifth T__44; unlike in logical_value, the text info after it is required, so a range
            // ending after the offset fails on this Match.
            literal142=(IToken)Match(input,T__44,FOLLOW_44_in_physical_range3076);
            literal142_tree = (object)adaptor.Create(literal142);
            adaptor.AddChild(root_0, literal142_tree);

            // The range's stop token is the last token of text info, so the error node and token
            // boundaries cover the whole range up to its text.
            PushFollow(FOLLOW_text_info_in_physical_range3078);
            text_info143 = text_info();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, text_info143.Tree);

            // A successful range produces ten items in its flat result list: five T__44 tokens and
            // five sub-rule trees, after the leading T__100 token that opened it.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "physical_range"


    // $ANTLR start "min_value"
    public CyLDFGrammarParser.min_value_return min_value()
    {   
        // Parses a range minimum as one integer and returns it as a flat list with the rule's
        // start and stop tokens.
        CyLDFGrammarParser.min_value_return retval = new CyLDFGrammarParser.min_value_return();
        retval.Start = input.LT(1);
        object root_0 = null;

        CyLDFGrammarParser.integer_return integer144 = default(CyLDFGrammarParser.integer_return);

        try 
        {
            root_0 = (object)adaptor.GetNilNode();

            // Follow set for an integer inside min_value; after an error, recovery resynchronises
            // on a token that may follow a minimum, such as the T__44 before the maximum.
            PushFollow(FOLLOW_integer_in_min_value3088);
            integer144 = integer();
            state.followingStackPointer--;
            adaptor.AddChild(root_0, integer144.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    // $ANTLR end "min_value"
}
