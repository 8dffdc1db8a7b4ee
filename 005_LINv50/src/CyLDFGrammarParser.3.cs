/*
 * Parses one construct: a token of type T__73, then a token of type T__44, then one or more
 * node_attributes blocks, then a closing token of type T__52. It returns an ANTLR tree whose root
 * is the first token, with the attribute subtrees as its children. Matched tokens and subtrees are
 * first buffered in rewrite streams and only assembled into the tree once the whole construct has
 * matched. ValidateDupliate runs on the first token after the closing token is accepted. A
 * RecognitionException is not passed to the caller: it is reported, the parser recovers, and the
 * result carries an error node.
 */
namespace LIN_v5_0;
public partial class CyLDFGrammarParser : Antlr.Runtime.Parser
{
    public CyLDFGrammarParser.node_attributes_def_return node_attributes_def()
    {
        // Start is the current lookahead token, so the tree can later be tied to its first source
        // token.
        CyLDFGrammarParser.node_attributes_def_return a = new CyLDFGrammarParser.node_attributes_def_return();
        a.Start = (Antlr.Runtime.IToken)this.input.LT(1);
        object obj1 = (object)null;
        Antlr.Runtime.IToken token1 = (Antlr.Runtime.IToken)null;
        Antlr.Runtime.IToken token2 = (Antlr.Runtime.IToken)null;
        Antlr.Runtime.IToken token3 = (Antlr.Runtime.IToken)null;
        CyLDFGrammarParser.node_attributes_return attributesReturn = (CyLDFGrammarParser.node_attributes_return)null;
        // These streams hold matched tokens and subtrees until the rewrite step below builds the
        // output tree from them.
        Antlr.Runtime.Tree.RewriteRuleTokenStream ruleTokenStream1 = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token 44");
        Antlr.Runtime.Tree.RewriteRuleTokenStream ruleTokenStream2 = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token 73");
        Antlr.Runtime.Tree.RewriteRuleTokenStream ruleTokenStream3 = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token 52");
        Antlr.Runtime.Tree.RewriteRuleSubtreeStream ruleSubtreeStream = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule node_attributes");
        try
        {
            token1 = (Antlr.Runtime.IToken)this.Match(this.input, T__73, CyLDFGrammarParser.FOLLOW_73_in_node_attributes_def1451);
            ((Antlr.Runtime.Tree.RewriteRuleElementStream)ruleTokenStream2).Add(token1);
            token2 = (Antlr.Runtime.IToken)this.Match(this.input, T__44, CyLDFGrammarParser.FOLLOW_44_in_node_attributes_def1455);
            ((Antlr.Runtime.Tree.RewriteRuleElementStream)ruleTokenStream1).Add(token2);
            // num counts the attribute blocks read, so the loop can require at least one.
            int num = 0;
            while (true)
            {
                // One token of lookahead decides the loop: an ID starts another node_attributes
                // block, and any other token ends the list.
                int alt = 2;
                if (this.input.LA(1) == ID)
                    alt = 1;
                if (alt != 1)
                {
                    // If the list ends with no block read, an EarlyExitException is thrown and
                    // handled by the catch below.
                    if (num < 1)
                        throw new Antlr.Runtime.EarlyExitException(CONFIGURABLE_FRAMES, this.input);
                    break;
                }
                // PushFollow saves the follow set for error recovery during the sub-rule call, and
                // the decrement of _fsp below pops it again.
                this.PushFollow(CyLDFGrammarParser.FOLLOW_node_attributes_in_node_attributes_def1460);
                attributesReturn = this.node_attributes();
                --this.state._fsp;
                ((Antlr.Runtime.Tree.RewriteRuleElementStream)ruleSubtreeStream).Add((object)attributesReturn.Tree);
                ++num;
            }
            token3 = (Antlr.Runtime.IToken)this.Match(this.input, T__52, CyLDFGrammarParser.FOLLOW_52_in_node_attributes_def1465);
            ((Antlr.Runtime.Tree.RewriteRuleElementStream)ruleTokenStream3).Add(token3);
            // This runs only after the closing token has matched, and it receives the first token
            // of the construct.
            this.ValidateDupliate(token1);
            a.Tree = obj1;
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream ruleSubtreeStream1 = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule retval", (object)a != null ? (object)a.Tree : (object)null);
            obj1 = this.adaptor.Nil();
            // The first token becomes the root, and each attribute subtree is added in order, so
            // two blocks give a root with two children.
            object root = this.adaptor.Nil();
            object node = this.adaptor.BecomeRoot((object)ruleTokenStream2.NextNode(), root);
            // The loop above guarantees at least one subtree, so this check enforces the same
            // one-or-more rule a second time.
            if (!((Antlr.Runtime.Tree.RewriteRuleElementStream)ruleSubtreeStream).HasNext)
                throw new Antlr.Runtime.Tree.RewriteEarlyExitException();
            while (((Antlr.Runtime.Tree.RewriteRuleElementStream)ruleSubtreeStream).HasNext)
                this.adaptor.AddChild(node, (object)((Antlr.Runtime.Tree.RewriteRuleElementStream)ruleSubtreeStream).NextTree());
            ((Antlr.Runtime.Tree.RewriteRuleElementStream)ruleSubtreeStream).Reset();
            this.adaptor.AddChild(obj1, node);
            a.Tree = obj1;
            a.Tree = obj1;
            // LT(-1) is the last token consumed, so the tree's boundaries run from Start to the
            // closing token.
            a.Stop = (Antlr.Runtime.IToken)this.input.LT(-1);
            a.Tree = this.adaptor.RulePostProcessing(obj1);
            this.adaptor.SetTokenBoundaries((object)a.Tree, (Antlr.Runtime.IToken)a.Start, (Antlr.Runtime.IToken)a.Stop);
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            // After reporting, Recover resyncs the input and the tree becomes an error node
            // spanning from Start to the last token consumed, so a return object still comes back.
            this.ReportError(ex);
            this.Recover(this.input, ex);
            a.Tree = this.adaptor.ErrorNode(this.input, (Antlr.Runtime.IToken)a.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return a;
    }
}
