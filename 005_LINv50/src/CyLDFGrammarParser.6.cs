/*
 * Recognizes two block sections of a token stream and the small rules nested in them, building an
 * ANTLR 3 syntax tree as it goes. The two blocks are a T__101 signal-group block and a T__102
 * encoding-type block; the small rules cover names, sizes, offsets, values and frame time. Every
 * rule follows one pattern: record the first lookahead token, match tokens and call subrules in
 * order, and add each result under a nil root. It then records the last consumed token and
 * post-processes the root into the returned tree. All rules share the parser's input stream, tree
 * adaptor and follow-set stack. A sub-rule call is bracketed by PushFollow and state._fsp--, so
 * the stack stays balanced on success. On a RecognitionException a rule reports the error,
 * resynchronizes and returns an error node instead of throwing, so the caller keeps parsing.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace LIN_v5_0;
public partial class CyLDFGrammarParser : Parser
{
    /// <summary>
    /// Adds no tokens of its own: its tree is exactly the tree of real_or_integer, so frame time
    /// accepts whatever that rule accepts.
    /// </summary>
    public CyLDFGrammarParser.frame_time_return frame_time()
    {
        CyLDFGrammarParser.frame_time_return retval = new CyLDFGrammarParser.frame_time_return();
        // Start is taken before anything is consumed, so the token boundaries and any error node
        // cover the whole rule from its first token.
        retval.Start = input.LT(1);

        object root_0 = null;

        CyLDFGrammarParser.real_or_integer_return real_or_integer1 = null;

        try
        {
            // A nil root gathers children flat; with no rewrite, the tree is the sequence of
            // matched tokens and sub-rule trees in input order.
            root_0 = (object)adaptor.Nil();

            // The pushed follow set is what Recover uses to resynchronize if real_or_integer
            // fails; the decrement after the call pops it again, and the two must stay paired or
            // later recovery uses the wrong set.
            PushFollow(FOLLOW_real_or_integer_in_frame_time2986);
            real_or_integer1 = real_or_integer();
            state._fsp--;
            adaptor.AddChild(root_0, real_or_integer1.Tree);

            // LT(-1) is the last token already consumed, so Stop marks the rule's final token.
            retval.Stop = input.LT(-1);

            // If the nil root holds a single child, RulePostProcessing returns that child itself,
            // so this rule adds no extra tree level around real_or_integer.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            // Recovery consumes tokens until one in the follow set appears; the error node then
            // spans from Start to the last consumed token, and retval is still returned normally.
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Matches T__101 then T__44. Then come one or more groups: a name, T__46, a size, T__44, and
    /// one or more entries, each a signal name, T__47, an offset and T__34. Each group is closed by
    /// T__52, and a last T__52 closes the block.
    /// </summary>
    public CyLDFGrammarParser.signal_groups_def_return signal_groups_def()
    {
        CyLDFGrammarParser.signal_groups_def_return retval = new CyLDFGrammarParser.signal_groups_def_return();
        retval.Start = input.LT(1);

        object root_0 = null;

        // Token locals are numbered in grammar order; inside the loops each is overwritten, so
        // after parsing they hold only the last occurrence.
        IToken string_literal1 = null;
        IToken char_literal2 = null;
        IToken char_literal4 = null;
        IToken char_literal6 = null;
        IToken char_literal8 = null;
        IToken char_literal10 = null;
        IToken char_literal11 = null;
        IToken char_literal12 = null;
        CyLDFGrammarParser.signal_group_name_return signal_group_name3 = null;
        CyLDFGrammarParser.group_size_return group_size5 = null;
        CyLDFGrammarParser.signal_name_return signal_name7 = null;
        CyLDFGrammarParser.group_offset_return group_offset9 = null;

        object string_literal1_tree = null;
        object char_literal2_tree = null;
        object char_literal4_tree = null;
        object char_literal6_tree = null;
        object char_literal8_tree = null;
        object char_literal10_tree = null;
        object char_literal11_tree = null;
        object char_literal12_tree = null;

        try
        {
            root_0 = (object)adaptor.Nil();

            string_literal1 = (IToken)Match(input, T__101, FOLLOW_101_in_signal_groups_def3003);
            string_literal1_tree = (object)adaptor.Create(string_literal1);
            adaptor.AddChild(root_0, string_literal1_tree);

            char_literal2 = (IToken)Match(input, T__44, FOLLOW_44_in_signal_groups_def3007);
            char_literal2_tree = (object)adaptor.Create(char_literal2);
            adaptor.AddChild(root_0, char_literal2_tree);

            // cnt31 counts complete groups and enforces the one-or-more rule for the outer loop.
            int cnt31 = 0;
            while (true)
            {
                // One token of lookahead decides: ID starts another group, any other token ends
                // the list. Example: after the opening T__44, if T__52 comes next then cnt31 is 0
                // and EarlyExitException(31) rejects an empty block.
                int alt31 = 2;
                if (input.LA(1) == ID)
                {
                    alt31 = 1;
                }

                if (alt31 != 1)
                {
                    // Once at least one group is parsed, a non-ID token ends the loop without
                    // consuming it, leaving it for the T__52 match below.
                    if (cnt31 >= 1)
                    {
                        break;
                    }
                    throw new EarlyExitException(31, input);
                }

                PushFollow(FOLLOW_signal_group_name_in_signal_groups_def3013);
                signal_group_name3 = signal_group_name();
                state._fsp--;
                adaptor.AddChild(root_0, signal_group_name3.Tree);

                // The name and the size must be separated by T__46 and followed by T__44; a
                // missing token makes Match throw, which aborts the whole rule into the catch
                // below.
                char_literal4 = (IToken)Match(input, T__46, FOLLOW_46_in_signal_groups_def3015);
                char_literal4_tree = (object)adaptor.Create(char_literal4);
                adaptor.AddChild(root_0, char_literal4_tree);

                PushFollow(FOLLOW_group_size_in_signal_groups_def3017);
                group_size5 = group_size();
                state._fsp--;
                adaptor.AddChild(root_0, group_size5.Tree);

                char_literal6 = (IToken)Match(input, T__44, FOLLOW_44_in_signal_groups_def3023);
                char_literal6_tree = (object)adaptor.Create(char_literal6);
                adaptor.AddChild(root_0, char_literal6_tree);

                // Same one-or-more pattern for entries inside one group: a group that goes
                // straight to T__52 throws EarlyExitException(30).
                int cnt30 = 0;
                while (true)
                {
                    int alt30 = 2;
                    if (input.LA(1) == ID)
                    {
                        alt30 = 1;
                    }

                    if (alt30 != 1)
                    {
                        if (cnt30 >= 1)
                        {
                            break;
                        }
                        throw new EarlyExitException(30, input);
                    }

                    PushFollow(FOLLOW_signal_name_in_signal_groups_def3030);
                    signal_name7 = signal_name();
                    state._fsp--;
                    adaptor.AddChild(root_0, signal_name7.Tree);

                    // Each entry has the fixed order name, T__47, offset, T__34; no entry can omit
                    // its offset.
                    char_literal8 = (IToken)Match(input, T__47, FOLLOW_47_in_signal_groups_def3032);
                    char_literal8_tree = (object)adaptor.Create(char_literal8);
                    adaptor.AddChild(root_0, char_literal8_tree);

                    PushFollow(FOLLOW_group_offset_in_signal_groups_def3034);
                    group_offset9 = group_offset();
                    state._fsp--;
                    adaptor.AddChild(root_0, group_offset9.Tree);

                    char_literal10 = (IToken)Match(input, T__34, FOLLOW_34_in_signal_groups_def3036);
                    char_literal10_tree = (object)adaptor.Create(char_literal10);
                    adaptor.AddChild(root_0, char_literal10_tree);

                    cnt30++;
                }

                // T__52 closes the current group; the outer loop then looks again for an ID.
                // Example: T__101 T__44 g T__46 8 T__44 s T__47 0 T__34 T__52 T__52 yields cnt31 =
                // 1 and cnt30 = 1.
                char_literal11 = (IToken)Match(input, T__52, FOLLOW_52_in_signal_groups_def3043);
                char_literal11_tree = (object)adaptor.Create(char_literal11);
                adaptor.AddChild(root_0, char_literal11_tree);

                cnt31++;
            }

            // This second T__52 closes the whole block, after the group list has ended.
            char_literal12 = (IToken)Match(input, T__52, FOLLOW_52_in_signal_groups_def3049);
            char_literal12_tree = (object)adaptor.Create(char_literal12);
            adaptor.AddChild(root_0, char_literal12_tree);

            // ValidateDupliate gets the block's leading keyword token and runs only after the
            // whole block matched; if any match failed, control is already in the catch and this
            // call is skipped.
            ValidateDupliate(string_literal1);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// The tree is the identifier's tree; signal_groups_def only calls this after seeing an ID
    /// token as the next token.
    /// </summary>
    public CyLDFGrammarParser.signal_group_name_return signal_group_name()
    {
        CyLDFGrammarParser.signal_group_name_return retval = new CyLDFGrammarParser.signal_group_name_return();
        retval.Start = input.LT(1);

        object root_0 = null;

        CyLDFGrammarParser.identifier_return identifier1 = null;

        try
        {
            root_0 = (object)adaptor.Nil();

            PushFollow(FOLLOW_identifier_in_signal_group_name3064);
            identifier1 = identifier();
            state._fsp--;
            adaptor.AddChild(root_0, identifier1.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// The size is whatever integer accepts; no range check is made here.
    /// </summary>
    public CyLDFGrammarParser.group_size_return group_size()
    {
        CyLDFGrammarParser.group_size_return retval = new CyLDFGrammarParser.group_size_return();
        retval.Start = input.LT(1);

        object root_0 = null;

        CyLDFGrammarParser.integer_return integer1 = null;

        try
        {
            root_0 = (object)adaptor.Nil();

            PushFollow(FOLLOW_integer_in_group_size3075);
            integer1 = integer();
            state._fsp--;
            adaptor.AddChild(root_0, integer1.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// The offset is likewise parsed only as an integer, with no bounds check against the group
    /// size at this stage.
    /// </summary>
    public CyLDFGrammarParser.group_offset_return group_offset()
    {
        CyLDFGrammarParser.group_offset_return retval = new CyLDFGrammarParser.group_offset_return();
        retval.Start = input.LT(1);

        object root_0 = null;

        CyLDFGrammarParser.integer_return integer1 = null;

        try
        {
            root_0 = (object)adaptor.Nil();

            PushFollow(FOLLOW_integer_in_group_offset3084);
            integer1 = integer();
            state._fsp--;
            adaptor.AddChild(root_0, integer1.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Matches T__102 then T__44. Then come one or more encodings: a name, T__44, and one or more
    /// value items, each ended by T__34, with T__52 closing each encoding. A final T__52 closes the
    /// block.
    /// </summary>
    public CyLDFGrammarParser.signal_encoding_type_def_return signal_encoding_type_def()
    {
        CyLDFGrammarParser.signal_encoding_type_def_return retval = new CyLDFGrammarParser.signal_encoding_type_def_return();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken string_literal1 = null;
        IToken char_literal2 = null;
        IToken char_literal4 = null;
        IToken char_literal6 = null;
        IToken char_literal8 = null;
        IToken string_literal9 = null;
        IToken char_literal10 = null;
        IToken string_literal11 = null;
        IToken char_literal12 = null;
        IToken char_literal13 = null;
        IToken char_literal14 = null;
        CyLDFGrammarParser.signal_encoding_type_name_return signal_encoding_type_name3 = null;
        CyLDFGrammarParser.logical_value_return logical_value5 = null;
        CyLDFGrammarParser.physical_range_return physical_range7 = null;

        object string_literal1_tree = null;
        object char_literal2_tree = null;
        object char_literal4_tree = null;
        object char_literal6_tree = null;
        object char_literal8_tree = null;
        object string_literal9_tree = null;
        object char_literal10_tree = null;
        object string_literal11_tree = null;
        object char_literal12_tree = null;
        object char_literal13_tree = null;
        object char_literal14_tree = null;

        try
        {
            root_0 = (object)adaptor.Nil();

            string_literal1 = (IToken)Match(input, T__102, FOLLOW_102_in_signal_encoding_type_def3100);
            string_literal1_tree = (object)adaptor.Create(string_literal1);
            adaptor.AddChild(root_0, string_literal1_tree);

            char_literal2 = (IToken)Match(input, T__44, FOLLOW_44_in_signal_encoding_type_def3104);
            char_literal2_tree = (object)adaptor.Create(char_literal2);
            adaptor.AddChild(root_0, char_literal2_tree);

            // cnt33 counts encodings; as in signal_groups_def, an ID is needed to start each one,
            // and zero encodings throws EarlyExitException(33).
            int cnt33 = 0;
            while (true)
            {
                int alt33 = 2;
                if (input.LA(1) == ID)
                {
                    alt33 = 1;
                }

                if (alt33 != 1)
                {
                    if (cnt33 >= 1)
                    {
                        break;
                    }
                    throw new EarlyExitException(33, input);
                }

                PushFollow(FOLLOW_signal_encoding_type_name_in_signal_encoding_type_def3110);
                signal_encoding_type_name3 = signal_encoding_type_name();
                state._fsp--;
                adaptor.AddChild(root_0, signal_encoding_type_name3.Tree);

                // Unlike signal groups, the encoding name is followed directly by T__44, with no
                // size field.
                char_literal4 = (IToken)Match(input, T__44, FOLLOW_44_in_signal_encoding_type_def3115);
                char_literal4_tree = (object)adaptor.Create(char_literal4);
                adaptor.AddChild(root_0, char_literal4_tree);

                int cnt32 = 0;
                while (true)
                {
                    // alt32 starts at 5, meaning no alternative; the switch on the raw next token
                    // type picks one of four value kinds, and any other type leaves 5.
                    int alt32 = 5;
                    switch (input.LA(1))
                    {
                        case 105:
                            alt32 = 1;
                            break;
                        case 106:
                            alt32 = 2;
                            break;
                        case 103:
                            alt32 = 3;
                            break;
                        case 104:
                            alt32 = 4;
                            break;
                    }

                    // At least one value item is required: an encoding whose name and T__44 are
                    // followed straight by T__52 throws EarlyExitException(32).
                    if (alt32 == 5)
                    {
                        if (cnt32 >= 1)
                        {
                            break;
                        }
                        throw new EarlyExitException(32, input);
                    }

                    // Each pass parses one item, and the kinds may repeat and mix in any order;
                    // nothing here limits how many of each appear.
                    switch (alt32)
                    {
                        // logical_value matches T__105 as its first token, so it is entered for
                        // next token type 105.
                        case 1:
                            PushFollow(FOLLOW_logical_value_in_signal_encoding_type_def3122);
                            logical_value5 = logical_value();
                            state._fsp--;
                            adaptor.AddChild(root_0, logical_value5.Tree);

                            char_literal6 = (IToken)Match(input, T__34, FOLLOW_34_in_signal_encoding_type_def3124);
                            char_literal6_tree = (object)adaptor.Create(char_literal6);
                            adaptor.AddChild(root_0, char_literal6_tree);
                            break;
                        // Type 106 is handed to physical_range, and the item still has to end with
                        // T__34.
                        case 2:
                            PushFollow(FOLLOW_physical_range_in_signal_encoding_type_def3129);
                            physical_range7 = physical_range();
                            state._fsp--;
                            adaptor.AddChild(root_0, physical_range7.Tree);

                            char_literal8 = (IToken)Match(input, T__34, FOLLOW_34_in_signal_encoding_type_def3131);
                            char_literal8_tree = (object)adaptor.Create(char_literal8);
                            adaptor.AddChild(root_0, char_literal8_tree);
                            break;
                        // These two kinds are bare keyword tokens, T__103 or T__104, each followed
                        // only by T__34.
                        case 3:
                            string_literal9 = (IToken)Match(input, T__103, FOLLOW_103_in_signal_encoding_type_def3135);
                            string_literal9_tree = (object)adaptor.Create(string_literal9);
                            adaptor.AddChild(root_0, string_literal9_tree);

                            char_literal10 = (IToken)Match(input, T__34, FOLLOW_34_in_signal_encoding_type_def3137);
                            char_literal10_tree = (object)adaptor.Create(char_literal10);
                            adaptor.AddChild(root_0, char_literal10_tree);
                            break;
                        case 4:
                            string_literal11 = (IToken)Match(input, T__104, FOLLOW_104_in_signal_encoding_type_def3141);
                            string_literal11_tree = (object)adaptor.Create(string_literal11);
                            adaptor.AddChild(root_0, string_literal11_tree);

                            char_literal12 = (IToken)Match(input, T__34, FOLLOW_34_in_signal_encoding_type_def3143);
                            char_literal12_tree = (object)adaptor.Create(char_literal12);
                            adaptor.AddChild(root_0, char_literal12_tree);
                            break;
                    }

                    cnt32++;
                }

                // T__52 ends the current encoding's value list; the outer loop then checks for
                // another ID.
                char_literal13 = (IToken)Match(input, T__52, FOLLOW_52_in_signal_encoding_type_def3150);
                char_literal13_tree = (object)adaptor.Create(char_literal13);
                adaptor.AddChild(root_0, char_literal13_tree);

                cnt33++;
            }

            // This closing T__52 comes after the last encoding; together with the per-encoding
            // T__52, a single encoding block ends in two of them.
            char_literal14 = (IToken)Match(input, T__52, FOLLOW_52_in_signal_encoding_type_def3156);
            char_literal14_tree = (object)adaptor.Create(char_literal14);
            adaptor.AddChild(root_0, char_literal14_tree);

            // Called with the T__102 keyword token and only on a fully matched block, the same as
            // in signal_groups_def.
            ValidateDupliate(string_literal1);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    public CyLDFGrammarParser.signal_encoding_type_name_return signal_encoding_type_name()
    {
        CyLDFGrammarParser.signal_encoding_type_name_return retval = new CyLDFGrammarParser.signal_encoding_type_name_return();
        retval.Start = input.LT(1);

        object root_0 = null;

        CyLDFGrammarParser.identifier_return identifier1 = null;

        try
        {
            root_0 = (object)adaptor.Nil();

            PushFollow(FOLLOW_identifier_in_signal_encoding_type_name3169);
            identifier1 = identifier();
            state._fsp--;
            adaptor.AddChild(root_0, identifier1.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Matches T__105, T__47 and an integer value, then optionally T__47 and a text part.
    /// </summary>
    public CyLDFGrammarParser.logical_value_return logical_value()
    {
        CyLDFGrammarParser.logical_value_return retval = new CyLDFGrammarParser.logical_value_return();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken string_literal1 = null;
        IToken char_literal2 = null;
        IToken char_literal4 = null;
        CyLDFGrammarParser.signal_value_return signal_value3 = null;
        CyLDFGrammarParser.text_info_return text_info5 = null;

        object string_literal1_tree = null;
        object char_literal2_tree = null;
        object char_literal4_tree = null;

        try
        {
            root_0 = (object)adaptor.Nil();

            string_literal1 = (IToken)Match(input, T__105, FOLLOW_105_in_logical_value3179);
            string_literal1_tree = (object)adaptor.Create(string_literal1);
            adaptor.AddChild(root_0, string_literal1_tree);

            char_literal2 = (IToken)Match(input, T__47, FOLLOW_47_in_logical_value3181);
            char_literal2_tree = (object)adaptor.Create(char_literal2);
            adaptor.AddChild(root_0, char_literal2_tree);

            PushFollow(FOLLOW_signal_value_in_logical_value3183);
            signal_value3 = signal_value();
            state._fsp--;
            adaptor.AddChild(root_0, signal_value3.Tree);

            // The optional part is chosen by a single lookahead token. Example: with T__105 T__47
            // 3 T__34 as input, the token after the value is T__34, so alt34 stays 2. The T__34 is
            // left for the caller to match.
            int alt34 = 2;
            if (input.LA(1) == T__47)
            {
                alt34 = 1;
            }

            if (alt34 == 1)
            {
                // A second T__47 commits to the text part; from here text_info must succeed or the
                // rule goes to error recovery.
                char_literal4 = (IToken)Match(input, T__47, FOLLOW_47_in_logical_value3186);
                char_literal4_tree = (object)adaptor.Create(char_literal4);
                adaptor.AddChild(root_0, char_literal4_tree);

                PushFollow(FOLLOW_text_info_in_logical_value3188);
                text_info5 = text_info();
                state._fsp--;
                adaptor.AddChild(root_0, text_info5.Tree);
            }

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// The value is parsed only as an integer; its range is not checked here.
    /// </summary>
    public CyLDFGrammarParser.signal_value_return signal_value()
    {
        CyLDFGrammarParser.signal_value_return retval = new CyLDFGrammarParser.signal_value_return();
        retval.Start = input.LT(1);

        object root_0 = null;

        CyLDFGrammarParser.integer_return integer1 = null;

        try
        {
            root_0 = (object)adaptor.Nil();

            PushFollow(FOLLOW_integer_in_signal_value3200);
            integer1 = integer();
            state._fsp--;
            adaptor.AddChild(root_0, integer1.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// The text is whatever char_string accepts; its tree becomes this rule's tree unchanged.
    /// </summary>
    public CyLDFGrammarParser.text_info_return text_info()
    {
        CyLDFGrammarParser.text_info_return retval = new CyLDFGrammarParser.text_info_return();
        retval.Start = input.LT(1);

        object root_0 = null;

        CyLDFGrammarParser.char_string_return char_string1 = null;

        try
        {
            root_0 = (object)adaptor.Nil();

            PushFollow(FOLLOW_char_string_in_text_info3210);
            char_string1 = char_string();
            state._fsp--;
            adaptor.AddChild(root_0, char_string1.Tree);

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        return retval;
    }
}
