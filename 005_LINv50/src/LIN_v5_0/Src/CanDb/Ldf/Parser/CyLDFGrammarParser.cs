/*
 * Recursive-descent parser rules that turn two kinds of block, one opened by token type 86 and one
 * by token type 87, into ANTLR trees. frame_def and sporadic_frame_def each match their keyword
 * and token 44, loop over one or more entries while the lookahead is token type 28, then match a
 * closing token 52 and pass the keyword token to ValidateDupliate. The entry parts come from small
 * rules (frame_name, frame_id, frame_size, frame_size_body and the sporadic_frame_name wrapper),
 * whose trees the caller collects. frame_def and frame_size_body reshape what they collect into
 * labelled subtrees through rewrite streams, while sporadic_frame_def keeps every matched token as
 * a flat child. Each rule catches RecognitionException itself, reports it, recovers and returns an
 * error node as its tree.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;
namespace LIN_v5_0;

public partial class CyLDFGrammarParser : Antlr.Runtime.Parser
{
    /// <summary>
    /// Matches token 86 and token 44, then one or more entries of the form frame_name 46 frame_id
    /// 47 published_by 47 frame_size 44 frame_size_body 52, then a closing 52. The result tree has
    /// the token 86 node as its root, with one subtree per entry.
    /// </summary>
    public frame_def_return frame_def()
    {
        frame_def_return retval = new frame_def_return();
        // Start is the first token of this rule and Stop (set after a successful parse) is the
        // last consumed token. SetTokenBoundaries records this range on the finished tree.
        retval.Start = this.input.LT(1);
        object root_0 = null;
        IToken name1 = null;
        IToken char_literal4 = null;
        IToken char_literal6 = null;
        IToken char_literal8 = null;
        IToken char_literal11 = null;
        IToken char_literal12 = null;
        IToken char_literal13 = null;
        IToken char_literal15 = null;
        frame_name_return frame_name2 = null;
        frame_id_return frame_id3 = null;
        published_by_return published_by5 = null;
        frame_size_return frame_size7 = null;
        frame_size_body_return frame_size_body9 = null;
        object name1_tree = null;
        object char_literal4_tree = null;
        object char_literal6_tree = null;
        object char_literal8_tree = null;
        object char_literal11_tree = null;
        object char_literal12_tree = null;
        object char_literal13_tree = null;
        object char_literal15_tree = null;
        // The rewrite streams collect the matched tokens and sub-rule trees in order. The rewrite
        // section below takes them back out to build the output tree, so anything not added to a
        // stream does not appear in the result.
        RewriteRuleTokenStream stream_86 = new RewriteRuleTokenStream(this.adaptor, "token 86");
        RewriteRuleTokenStream stream_44 = new RewriteRuleTokenStream(this.adaptor, "token 44");
        RewriteRuleTokenStream stream_52 = new RewriteRuleTokenStream(this.adaptor, "token 52");
        RewriteRuleTokenStream stream_47 = new RewriteRuleTokenStream(this.adaptor, "token 47");
        RewriteRuleTokenStream stream_46 = new RewriteRuleTokenStream(this.adaptor, "token 46");
        RewriteRuleSubtreeStream stream_frame_name = new RewriteRuleSubtreeStream(this.adaptor, "rule frame_name");
        RewriteRuleSubtreeStream stream_frame_size = new RewriteRuleSubtreeStream(this.adaptor, "rule frame_size");
        RewriteRuleSubtreeStream stream_frame_id = new RewriteRuleSubtreeStream(this.adaptor, "rule frame_id");
        RewriteRuleSubtreeStream stream_frame_size_body = new RewriteRuleSubtreeStream(this.adaptor, "rule frame_size_body");
        RewriteRuleSubtreeStream stream_published_by = new RewriteRuleSubtreeStream(this.adaptor, "rule published_by");
        try
        {
          name1 = (IToken) this.Match(this.input, 86, CyLDFGrammarParser.FOLLOW_86_in_frame_def2084);
          stream_86.Add(name1);
          char_literal4 = (IToken) this.Match(this.input, 44, CyLDFGrammarParser.FOLLOW_44_in_frame_def2088);
          stream_44.Add(char_literal4);
          // cnt1 counts the entries parsed so far. If the lookahead is not token type 28 before
          // any entry has been read, an EarlyExitException (decision 19) is thrown, which the
          // catch below turns into an error node.
          int cnt1 = 0;
          while (true)
          {
            int alt1 = 2;
            if (this.input.LA(1) == 28)
              alt1 = 1;
            if (alt1 != 1)
            {
              if (cnt1 >= 1)
                break;
              throw new EarlyExitException(19, this.input);
            }
            // PushFollow puts the follow set on the stack used by error recovery, and decrementing
            // _fsp after the call pops it again. The push and pop must stay paired, or later
            // recovery would work from the wrong follow set.
            this.PushFollow(CyLDFGrammarParser.FOLLOW_frame_name_in_frame_def2094);
            frame_name2 = this.frame_name();
            --this.state._fsp;
            stream_frame_name.Add(frame_name2.Tree);
            char_literal8 = (IToken) this.Match(this.input, 46, CyLDFGrammarParser.FOLLOW_46_in_frame_def2096);
            stream_46.Add(char_literal8);
            this.PushFollow(CyLDFGrammarParser.FOLLOW_frame_id_in_frame_def2098);
            frame_id3 = this.frame_id();
            --this.state._fsp;
            stream_frame_id.Add(frame_id3.Tree);
            char_literal11 = (IToken) this.Match(this.input, 47, CyLDFGrammarParser.FOLLOW_47_in_frame_def2100);
            stream_47.Add(char_literal11);
            this.PushFollow(CyLDFGrammarParser.FOLLOW_published_by_in_frame_def2102);
            published_by5 = this.published_by();
            --this.state._fsp;
            stream_published_by.Add(published_by5.Tree);
            char_literal12 = (IToken) this.Match(this.input, 47, CyLDFGrammarParser.FOLLOW_47_in_frame_def2104);
            stream_47.Add(char_literal12);
            this.PushFollow(CyLDFGrammarParser.FOLLOW_frame_size_in_frame_def2106);
            frame_size7 = this.frame_size();
            --this.state._fsp;
            stream_frame_size.Add(frame_size7.Tree);
            char_literal13 = (IToken) this.Match(this.input, 44, CyLDFGrammarParser.FOLLOW_44_in_frame_def2108);
            stream_44.Add(char_literal13);
            this.PushFollow(CyLDFGrammarParser.FOLLOW_frame_size_body_in_frame_def2121);
            frame_size_body9 = this.frame_size_body();
            --this.state._fsp;
            stream_frame_size_body.Add(frame_size_body9.Tree);
            char_literal15 = (IToken) this.Match(this.input, 52, CyLDFGrammarParser.FOLLOW_52_in_frame_def2136);
            stream_52.Add(char_literal15);
            // Each entry adds exactly one element to each of the five rule streams, so the streams
            // keep equal lengths. The rewrite loop below depends on this, taking one element from
            // each stream per entry.
            ++cnt1;
          }
          char_literal6 = (IToken) this.Match(this.input, 52, CyLDFGrammarParser.FOLLOW_52_in_frame_def2142);
          stream_52.Add(char_literal6);
          // ValidateDupliate runs only after the whole block, including the closing token, has
          // matched. A RecognitionException thrown earlier skips it.
          this.ValidateDupliate(name1);
          retval.Tree = root_0;
          RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval != null ? retval.Tree : null);
          root_0 = this.adaptor.Nil();
          object current = this.adaptor.Nil();
          // The keyword token 86 becomes the root, and every entry subtree is later attached under
          // it.
          current = this.adaptor.BecomeRoot(stream_86.NextNode(), current);
          // The rewrite needs at least one entry. The parse loop has already required one, so the
          // streams are not empty here after a successful match.
          if (!stream_frame_name.HasNext && !stream_published_by.HasNext && !stream_frame_size.HasNext && !stream_frame_size_body.HasNext && !stream_frame_id.HasNext)
            throw new RewriteEarlyExitException();
          // For example, two entries A and B give 86(A(FRAME_ID id) (PUBLISHED_BY pub) (FRAME_SIZE
          // size) body, B(...)). Each frame name becomes the root of its own entry subtree.
          while (stream_frame_name.HasNext || stream_published_by.HasNext || stream_frame_size.HasNext || stream_frame_size_body.HasNext || stream_frame_id.HasNext)
          {
            object root_1 = this.adaptor.Nil();
            root_1 = this.adaptor.BecomeRoot(stream_frame_name.NextNode(), root_1);
            object root_2 = this.adaptor.Nil();
            // Imaginary nodes of token types 9, 7 and 10 label the frame id, publisher and size,
            // so later tree walkers can tell the two integer children apart by their parent.
            root_2 = this.adaptor.BecomeRoot(this.adaptor.Create(9, "FRAME_ID"), root_2);
            this.adaptor.AddChild(root_2, stream_frame_id.NextTree());
            this.adaptor.AddChild(root_1, root_2);
            object root_3 = this.adaptor.Nil();
            root_3 = this.adaptor.BecomeRoot(this.adaptor.Create(7, "PUBLISHED_BY"), root_3);
            this.adaptor.AddChild(root_3, stream_published_by.NextTree());
            this.adaptor.AddChild(root_1, root_3);
            object root_4 = this.adaptor.Nil();
            root_4 = this.adaptor.BecomeRoot(this.adaptor.Create(10, "FRAME_SIZE"), root_4);
            this.adaptor.AddChild(root_4, stream_frame_size.NextTree());
            this.adaptor.AddChild(root_1, root_4);
            // The body tree from frame_size_body has a nil root with two children. Adding a
            // nil-rooted tree adds its children, so SIGNAL_NAME and SIGNAL_OFFSET become direct
            // children of the frame name node.
            this.adaptor.AddChild(root_1, stream_frame_size_body.NextTree());
            this.adaptor.AddChild(current, root_1);
          }
          // Resetting rewinds the streams' cursors.
          stream_frame_name.Reset();
          stream_published_by.Reset();
          stream_frame_size.Reset();
          stream_frame_size_body.Reset();
          stream_frame_id.Reset();
          this.adaptor.AddChild(root_0, current);
          retval.Tree = root_0;
          retval.Tree = root_0;
          retval.Stop = this.input.LT(-1);
          // RulePostProcessing collapses a nil root with a single child into that child, so
          // callers receive the token 86 subtree directly.
          retval.Tree = this.adaptor.RulePostProcessing(root_0);
          this.adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re)
        {
          // ReportError records the problem and Recover skips input tokens. The returned error
          // node spans from the rule's first token to the last token consumed, and Stop is not set
          // on this path.
          this.ReportError(re);
          this.Recover(this.input, re);
          retval.Tree = this.adaptor.ErrorNode(this.input, (IToken) retval.Start, this.input.LT(-1), re);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Matches one or more groups of signal_name 47 signal_offset 34 while the lookahead is token
    /// type 28. Zero groups throws EarlyExitException (decision 20).
    /// </summary>
    public frame_size_body_return frame_size_body()
    {
        frame_size_body_return retval = new frame_size_body_return();
        retval.Start = this.input.LT(1);
        object root_0 = null;
        IToken char_literal17 = null;
        IToken char_literal20 = null;
        signal_name_return signal_name16 = null;
        signal_offset_return signal_offset18 = null;
        object char_literal17_tree = null;
        object char_literal20_tree = null;
        RewriteRuleTokenStream stream_47 = new RewriteRuleTokenStream(this.adaptor, "token 47");
        RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(this.adaptor, "token 34");
        RewriteRuleSubtreeStream stream_signal_offset = new RewriteRuleSubtreeStream(this.adaptor, "rule signal_offset");
        RewriteRuleSubtreeStream stream_signal_name = new RewriteRuleSubtreeStream(this.adaptor, "rule signal_name");
        try
        {
          int cnt2 = 0;
          while (true)
          {
            int alt2 = 2;
            if (this.input.LA(1) == 28)
              alt2 = 1;
            if (alt2 != 1)
            {
              if (cnt2 >= 1)
                break;
              throw new EarlyExitException(20, this.input);
            }
            this.PushFollow(CyLDFGrammarParser.FOLLOW_signal_name_in_frame_size_body2189);
            signal_name16 = this.signal_name();
            --this.state._fsp;
            stream_signal_name.Add(signal_name16.Tree);
            char_literal17 = (IToken) this.Match(this.input, 47, CyLDFGrammarParser.FOLLOW_47_in_frame_size_body2191);
            stream_47.Add(char_literal17);
            this.PushFollow(CyLDFGrammarParser.FOLLOW_signal_offset_in_frame_size_body2193);
            signal_offset18 = this.signal_offset();
            --this.state._fsp;
            stream_signal_offset.Add(signal_offset18.Tree);
            char_literal20 = (IToken) this.Match(this.input, 34, CyLDFGrammarParser.FOLLOW_34_in_frame_size_body2195);
            stream_34.Add(char_literal20);
            ++cnt2;
          }
          // The rewrite splits the groups into two parallel lists rather than keeping them paired.
          // For example, groups "a 47 0 34 b 47 8 34" give SIGNAL_NAME(a b) followed by
          // SIGNAL_OFFSET(0 8), where the i-th name belongs to the i-th offset.
          retval.Tree = root_0;
          RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval != null ? retval.Tree : null);
          root_0 = this.adaptor.Nil();
          object current = this.adaptor.Nil();
          current = this.adaptor.BecomeRoot(this.adaptor.Create(11, "SIGNAL_NAME"), current);
          // Each list needs at least one element. The parse loop already guarantees this, because
          // every group adds to both streams.
          if (!stream_signal_name.HasNext)
            throw new RewriteEarlyExitException();
          while (stream_signal_name.HasNext)
            this.adaptor.AddChild(current, stream_signal_name.NextTree());
          stream_signal_name.Reset();
          this.adaptor.AddChild(root_0, current);
          object root_1 = this.adaptor.Nil();
          root_1 = this.adaptor.BecomeRoot(this.adaptor.Create(12, "SIGNAL_OFFSET"), root_1);
          if (!stream_signal_offset.HasNext)
            throw new RewriteEarlyExitException();
          while (stream_signal_offset.HasNext)
            this.adaptor.AddChild(root_1, stream_signal_offset.NextTree());
          stream_signal_offset.Reset();
          // root_0 stays a nil node with two children. RulePostProcessing leaves a nil root that
          // has more than one child unchanged, so the caller receives a list of two siblings.
          this.adaptor.AddChild(root_0, root_1);
          retval.Tree = root_0;
          retval.Tree = root_0;
          retval.Stop = this.input.LT(-1);
          retval.Tree = this.adaptor.RulePostProcessing(root_0);
          this.adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re)
        {
          this.ReportError(re);
          this.Recover(this.input, re);
          retval.Tree = this.adaptor.ErrorNode(this.input, (IToken) retval.Start, this.input.LT(-1), re);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Thin wrapper around identifier. The nil root with one child is collapsed by
    /// RulePostProcessing, so the caller gets the identifier tree itself.
    /// </summary>
    public frame_name_return frame_name()
    {
        frame_name_return retval = new frame_name_return();
        retval.Start = this.input.LT(1);
        object root_0 = null;
        identifier_return identifier21 = null;
        try
        {
          root_0 = this.adaptor.Nil();
          this.PushFollow(CyLDFGrammarParser.FOLLOW_identifier_in_frame_name2224);
          identifier21 = this.identifier();
          --this.state._fsp;
          this.adaptor.AddChild(root_0, identifier21.Tree);
          retval.Stop = this.input.LT(-1);
          retval.Tree = this.adaptor.RulePostProcessing(root_0);
          this.adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re)
        {
          this.ReportError(re);
          this.Recover(this.input, re);
          retval.Tree = this.adaptor.ErrorNode(this.input, (IToken) retval.Start, this.input.LT(-1), re);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Same shape as frame_name but wraps integer. The frame_def rewrite places the result under a
    /// FRAME_ID node.
    /// </summary>
    public frame_id_return frame_id()
    {
        frame_id_return retval = new frame_id_return();
        retval.Start = this.input.LT(1);
        object root_0 = null;
        integer_return integer22 = null;
        try
        {
          root_0 = this.adaptor.Nil();
          this.PushFollow(CyLDFGrammarParser.FOLLOW_integer_in_frame_id2233);
          integer22 = this.integer();
          --this.state._fsp;
          this.adaptor.AddChild(root_0, integer22.Tree);
          retval.Stop = this.input.LT(-1);
          retval.Tree = this.adaptor.RulePostProcessing(root_0);
          this.adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re)
        {
          this.ReportError(re);
          this.Recover(this.input, re);
          retval.Tree = this.adaptor.ErrorNode(this.input, (IToken) retval.Start, this.input.LT(-1), re);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Wraps integer in the same way. frame_def places the result under a FRAME_SIZE node.
    /// </summary>
    public frame_size_return frame_size()
    {
        frame_size_return retval = new frame_size_return();
        retval.Start = this.input.LT(1);
        object root_0 = null;
        integer_return integer23 = null;
        try
        {
          root_0 = this.adaptor.Nil();
          this.PushFollow(CyLDFGrammarParser.FOLLOW_integer_in_frame_size2242);
          integer23 = this.integer();
          --this.state._fsp;
          this.adaptor.AddChild(root_0, integer23.Tree);
          retval.Stop = this.input.LT(-1);
          retval.Tree = this.adaptor.RulePostProcessing(root_0);
          this.adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re)
        {
          this.ReportError(re);
          this.Recover(this.input, re);
          retval.Tree = this.adaptor.ErrorNode(this.input, (IToken) retval.Start, this.input.LT(-1), re);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Matches token 87 and token 44, then one or more entries of sporadic_frame_name 46 followed
    /// by frame names separated by token 47 and ended by token 34, and finally token 52. No rewrite
    /// is used, so every matched token and sub-rule tree is added in input order to one nil root.
    /// </summary>
    public sporadic_frame_def_return sporadic_frame_def()
    {
        sporadic_frame_def_return retval = new sporadic_frame_def_return();
        retval.Start = this.input.LT(1);
        object root_0 = null;
        IToken __sporadic_frame_def1 = null;
        IToken char_literal24 = null;
        IToken char_literal26 = null;
        IToken char_literal27 = null;
        IToken char_literal29 = null;
        IToken char_literal30 = null;
        sporadic_frame_name_return sporadic_frame_name25 = null;
        frame_name_return frame_name31 = null;
        frame_name_return frame_name32 = null;
        object __sporadic_frame_def1_tree = null;
        object char_literal24_tree = null;
        object char_literal26_tree = null;
        object char_literal27_tree = null;
        object char_literal29_tree = null;
        object char_literal30_tree = null;
        try
        {
          root_0 = this.adaptor.Nil();
          __sporadic_frame_def1 = (IToken) this.Match(this.input, 87, CyLDFGrammarParser.FOLLOW_87_in_sporadic_frame_def2259);
          __sporadic_frame_def1_tree = this.adaptor.Create(__sporadic_frame_def1);
          this.adaptor.AddChild(root_0, __sporadic_frame_def1_tree);
          char_literal24 = (IToken) this.Match(this.input, 44, CyLDFGrammarParser.FOLLOW_44_in_sporadic_frame_def2263);
          char_literal24_tree = this.adaptor.Create(char_literal24);
          this.adaptor.AddChild(root_0, char_literal24_tree);
          // The outer loop requires at least one entry while the lookahead is token type 28, and
          // otherwise throws EarlyExitException (decision 22). The inner loop has no minimum, so
          // an entry lists one frame name plus any number of further names, each preceded by token
          // 47.
          int cnt3 = 0;
          while (true)
          {
            int alt3 = 2;
            if (this.input.LA(1) == 28)
              alt3 = 1;
            if (alt3 != 1)
            {
              if (cnt3 >= 1)
                break;
              throw new EarlyExitException(22, this.input);
            }
            this.PushFollow(CyLDFGrammarParser.FOLLOW_sporadic_frame_name_in_sporadic_frame_def2269);
            sporadic_frame_name25 = this.sporadic_frame_name();
            --this.state._fsp;
            this.adaptor.AddChild(root_0, sporadic_frame_name25.Tree);
            char_literal26 = (IToken) this.Match(this.input, 46, CyLDFGrammarParser.FOLLOW_46_in_sporadic_frame_def2271);
            char_literal26_tree = this.adaptor.Create(char_literal26);
            this.adaptor.AddChild(root_0, char_literal26_tree);
            this.PushFollow(CyLDFGrammarParser.FOLLOW_frame_name_in_sporadic_frame_def2273);
            frame_name31 = this.frame_name();
            --this.state._fsp;
            this.adaptor.AddChild(root_0, frame_name31.Tree);
            // Continues while the next token is 47. For example, "S 46 F1 47 F2 34" adds siblings
            // S, 46, F1, 47, F2 and 34, keeping the separators in the tree.
            while (true)
            {
              int alt4 = 2;
              if (this.input.LA(1) == 47)
                alt4 = 1;
              if (alt4 != 1)
                break;
              char_literal27 = (IToken) this.Match(this.input, 47, CyLDFGrammarParser.FOLLOW_47_in_sporadic_frame_def2276);
              char_literal27_tree = this.adaptor.Create(char_literal27);
              this.adaptor.AddChild(root_0, char_literal27_tree);
              this.PushFollow(CyLDFGrammarParser.FOLLOW_frame_name_in_sporadic_frame_def2278);
              frame_name32 = this.frame_name();
              --this.state._fsp;
              this.adaptor.AddChild(root_0, frame_name32.Tree);
            }
            char_literal29 = (IToken) this.Match(this.input, 34, CyLDFGrammarParser.FOLLOW_34_in_sporadic_frame_def2282);
            char_literal29_tree = this.adaptor.Create(char_literal29);
            this.adaptor.AddChild(root_0, char_literal29_tree);
            ++cnt3;
          }
          char_literal30 = (IToken) this.Match(this.input, 52, CyLDFGrammarParser.FOLLOW_52_in_sporadic_frame_def2288);
          char_literal30_tree = this.adaptor.Create(char_literal30);
          this.adaptor.AddChild(root_0, char_literal30_tree);
          // As in frame_def, ValidateDupliate is reached only when the whole block, including the
          // closing 52, has matched.
          this.ValidateDupliate(__sporadic_frame_def1);
          retval.Stop = this.input.LT(-1);
          // Because root_0 has several children here, RulePostProcessing keeps the nil root, and
          // the caller receives the flat token list rather than a single subtree.
          retval.Tree = this.adaptor.RulePostProcessing(root_0);
          this.adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re)
        {
          this.ReportError(re);
          this.Recover(this.input, re);
          retval.Tree = this.adaptor.ErrorNode(this.input, (IToken) retval.Start, this.input.LT(-1), re);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Thin wrapper around identifier. RulePostProcessing collapses its single-child nil root into
    /// the identifier tree.
    /// </summary>
    public sporadic_frame_name_return sporadic_frame_name()
    {
        sporadic_frame_name_return retval = new sporadic_frame_name_return();
        retval.Start = this.input.LT(1);
        object root_0 = null;
        identifier_return identifier33 = null;
        try
        {
          root_0 = this.adaptor.Nil();
          this.PushFollow(CyLDFGrammarParser.FOLLOW_identifier_in_sporadic_frame_name2301);
          identifier33 = this.identifier();
          --this.state._fsp;
          this.adaptor.AddChild(root_0, identifier33.Tree);
          retval.Stop = this.input.LT(-1);
          retval.Tree = this.adaptor.RulePostProcessing(root_0);
          this.adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re)
        {
          this.ReportError(re);
          this.Recover(this.input, re);
          retval.Tree = this.adaptor.ErrorNode(this.input, (IToken) retval.Start, this.input.LT(-1), re);
        }
        finally
        {
        }
        return retval;
    }
}
