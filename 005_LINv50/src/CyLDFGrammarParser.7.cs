/*
 * Recognises the numeric and text pieces of the grammar and builds a syntax tree for each: a range
 * entry with minimum, maximum, scale, offset and optional text; a block that maps encoding names
 * to lists of signals; and the integer, real, signed, string and identifier terminals they rest
 * on. Every rule method records its first lookahead token and builds a nil-rooted tree through the
 * shared adaptor. Sub-rules are called between PushFollow and a decrement of state._fsp so the
 * follow stack stays balanced, and each tree is then stamped with its start and stop tokens.
 * Choices are made by peeking at the next token type with LA(1), which consumes nothing. On a
 * RecognitionException each rule reports it, resynchronises the shared input and returns an error
 * node in place of a tree, so the caller gets a return object rather than the exception.
 */
using Antlr.Runtime;

namespace LIN_v5_0;
public partial class CyLDFGrammarParser : Parser
{
    /// <summary>
    /// Parses T__106 and then four values, each preceded by a T__47 token, in the order min_value,
    /// max_value, scale, offset, followed by an optional T__47 plus text_info. Every token and
    /// every sub-rule tree is added to one nil root. For input T__106, T__47, 0, T__47, 255, T__47,
    /// 0.5, T__47, -10, the results therefore sit side by side under that root rather than nested
    /// inside each other.
    /// </summary>
    public CyLDFGrammarParser.physical_range_return physical_range()
    {
        CyLDFGrammarParser.physical_range_return retval = new CyLDFGrammarParser.physical_range_return();
        // Captured before any token is consumed, so that SetTokenBoundaries and ErrorNode can both
        // use it as the left edge of the span this rule covers.
        retval.Start = this.input.LT(1);
        object root = null;
        IToken keywordToken = null;
        IToken comma1 = null;
        IToken comma2 = null;
        IToken comma3 = null;
        IToken comma4 = null;
        IToken comma5 = null;
        CyLDFGrammarParser.min_value_return minValue = null;
        CyLDFGrammarParser.max_value_return maxValue = null;
        CyLDFGrammarParser.scale_return scaleValue = null;
        CyLDFGrammarParser.offset_return offsetValue = null;
        CyLDFGrammarParser.text_info_return textInfo = null;
        object keywordTree = null;
        object comma1Tree = null;
        object comma2Tree = null;
        object comma3Tree = null;
        object comma4Tree = null;
        object comma5Tree = null;
        try
        {
            // A nil root acts as a list, so children added to it stay flat. RulePostProcessing
            // later collapses it to its child when it holds exactly one.
            root = this.adaptor.Nil();
            // Match consumes the token only when its type is T__106. Otherwise it raises a
            // RecognitionException, which skips the rest of the try block and lands in the catch.
            keywordToken = (IToken)this.Match(this.input, T__106, CyLDFGrammarParser.FOLLOW_106_in_physical_range3220);
            keywordTree = this.adaptor.Create(keywordToken);
            this.adaptor.AddChild(root, keywordTree);
            comma1 = (IToken)this.Match(this.input, T__47, CyLDFGrammarParser.FOLLOW_47_in_physical_range3222);
            comma1Tree = this.adaptor.Create(comma1);
            this.adaptor.AddChild(root, comma1Tree);
            // The follow set pushed here tells error recovery inside min_value which tokens may
            // legally come next. The decrement of state._fsp right after the call pops it again;
            // the two must stay paired, or later recovery would consult the wrong set.
            this.PushFollow(CyLDFGrammarParser.FOLLOW_min_value_in_physical_range3224);
            minValue = this.min_value();
            this.state._fsp--;
            // Only the sub-rule's tree is kept. The returned object itself is not stored anywhere
            // on retval.
            this.adaptor.AddChild(root, minValue.Tree);
            comma2 = (IToken)this.Match(this.input, T__47, CyLDFGrammarParser.FOLLOW_47_in_physical_range3226);
            comma2Tree = this.adaptor.Create(comma2);
            this.adaptor.AddChild(root, comma2Tree);
            this.PushFollow(CyLDFGrammarParser.FOLLOW_max_value_in_physical_range3228);
            maxValue = this.max_value();
            this.state._fsp--;
            this.adaptor.AddChild(root, maxValue.Tree);
            comma3 = (IToken)this.Match(this.input, T__47, CyLDFGrammarParser.FOLLOW_47_in_physical_range3230);
            comma3Tree = this.adaptor.Create(comma3);
            this.adaptor.AddChild(root, comma3Tree);
            this.PushFollow(CyLDFGrammarParser.FOLLOW_scale_in_physical_range3232);
            scaleValue = this.scale();
            this.state._fsp--;
            this.adaptor.AddChild(root, scaleValue.Tree);
            comma4 = (IToken)this.Match(this.input, T__47, CyLDFGrammarParser.FOLLOW_47_in_physical_range3234);
            comma4Tree = this.adaptor.Create(comma4);
            this.adaptor.AddChild(root, comma4Tree);
            this.PushFollow(CyLDFGrammarParser.FOLLOW_offset_in_physical_range3236);
            offsetValue = this.offset();
            this.state._fsp--;
            this.adaptor.AddChild(root, offsetValue.Tree);
            // One token of lookahead decides the optional tail: alt stays 2 unless the next type
            // is T__47. LA does not consume, so nothing is lost when the tail is absent.
            int alt = 2;
            int nextType = this.input.LA(1);
            if (nextType == T__47)
                alt = 1;
            int choice = alt;
            if (choice == 1)
            {
                // The separator seen by the peek is matched here for real, so Match both consumes
                // it and yields the token its node is built from.
                comma5 = (IToken)this.Match(this.input, T__47, CyLDFGrammarParser.FOLLOW_47_in_physical_range3239);
                comma5Tree = this.adaptor.Create(comma5);
                this.adaptor.AddChild(root, comma5Tree);
                this.PushFollow(CyLDFGrammarParser.FOLLOW_text_info_in_physical_range3241);
                textInfo = this.text_info();
                this.state._fsp--;
                this.adaptor.AddChild(root, textInfo.Tree);
            }
            // LT(-1) is the last token consumed, so Start..Stop spans exactly what this rule took.
            // When the optional tail is skipped, Stop is the last token of the offset.
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            // The error is reported first. Recover then discards input until it reaches a token
            // from the follow sets, and the tree becomes an error node covering Start through the
            // last token consumed after recovery.
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Wraps a single call to integer, so it accepts exactly the token types integer accepts and
    /// adds only its own start and stop bounds.
    /// </summary>
    public CyLDFGrammarParser.min_value_return min_value()
    {
        CyLDFGrammarParser.min_value_return retval = new CyLDFGrammarParser.min_value_return();
        retval.Start = this.input.LT(1);
        object root = null;
        CyLDFGrammarParser.integer_return integerValue = null;
        try
        {
            root = this.adaptor.Nil();
            this.PushFollow(CyLDFGrammarParser.FOLLOW_integer_in_min_value3252);
            integerValue = this.integer();
            this.state._fsp--;
            this.adaptor.AddChild(root, integerValue.Tree);
            retval.Stop = this.input.LT(-1);
            // When the nil root holds just integer's node, RulePostProcessing returns that node
            // itself instead of the empty root.
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Same shape as min_value, but with its own follow set, so recovery inside integer
    /// resynchronises on the tokens that may follow a maximum.
    /// </summary>
    public CyLDFGrammarParser.max_value_return max_value()
    {
        CyLDFGrammarParser.max_value_return retval = new CyLDFGrammarParser.max_value_return();
        retval.Start = this.input.LT(1);
        object root = null;
        CyLDFGrammarParser.integer_return integerValue = null;
        try
        {
            root = this.adaptor.Nil();
            this.PushFollow(CyLDFGrammarParser.FOLLOW_integer_in_max_value3261);
            integerValue = this.integer();
            this.state._fsp--;
            this.adaptor.AddChild(root, integerValue.Tree);
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Accepts whatever real_or_integer accepts, either a token in the INT..HEX range or a FLOAT;
    /// no leading MINUS is allowed here.
    /// </summary>
    public CyLDFGrammarParser.scale_return scale()
    {
        CyLDFGrammarParser.scale_return retval = new CyLDFGrammarParser.scale_return();
        retval.Start = this.input.LT(1);
        object root = null;
        CyLDFGrammarParser.real_or_integer_return numberValue = null;
        try
        {
            root = this.adaptor.Nil();
            this.PushFollow(CyLDFGrammarParser.FOLLOW_real_or_integer_in_scale3270);
            numberValue = this.real_or_integer();
            this.state._fsp--;
            this.adaptor.AddChild(root, numberValue.Tree);
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Unlike scale, this goes through real_or_integer_sign, so a leading MINUS is accepted. For
    /// -10 the returned tree holds the MINUS node and the integer's tree as siblings.
    /// </summary>
    public CyLDFGrammarParser.offset_return offset()
    {
        CyLDFGrammarParser.offset_return retval = new CyLDFGrammarParser.offset_return();
        retval.Start = this.input.LT(1);
        object root = null;
        CyLDFGrammarParser.real_or_integer_sign_return numberValue = null;
        try
        {
            root = this.adaptor.Nil();
            this.PushFollow(CyLDFGrammarParser.FOLLOW_real_or_integer_sign_in_offset3278);
            numberValue = this.real_or_integer_sign();
            this.state._fsp--;
            this.adaptor.AddChild(root, numberValue.Tree);
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Parses T__107 and T__44, then one or more entries, then T__52. Each entry is
    /// signal_encoding_type_name, T__46, one signal_name, any number of further T__47 signal_name
    /// pairs, and T__34. For example, name T__46 a T__47 b T__47 c T__34 makes three signal_name
    /// calls within one entry.
    /// </summary>
    public CyLDFGrammarParser.signal_representation_def_return signal_representation_def()
    {
        CyLDFGrammarParser.signal_representation_def_return retval = new CyLDFGrammarParser.signal_representation_def_return();
        retval.Start = this.input.LT(1);
        object root = null;
        IToken keywordToken = null;
        IToken openBrace = null;
        IToken colon = null;
        IToken comma = null;
        IToken semicolon = null;
        IToken closeBrace = null;
        CyLDFGrammarParser.signal_encoding_type_name_return encodingName = null;
        CyLDFGrammarParser.signal_name_return firstSignal = null;
        CyLDFGrammarParser.signal_name_return nextSignal = null;
        object keywordTree = null;
        object openBraceTree = null;
        object colonTree = null;
        object commaTree = null;
        object semicolonTree = null;
        object closeBraceTree = null;
        try
        {
            root = this.adaptor.Nil();
            keywordToken = (IToken)this.Match(this.input, T__107, CyLDFGrammarParser.FOLLOW_107_in_signal_representation_def3295);
            keywordTree = this.adaptor.Create(keywordToken);
            this.adaptor.AddChild(root, keywordTree);
            openBrace = (IToken)this.Match(this.input, T__44, CyLDFGrammarParser.FOLLOW_44_in_signal_representation_def3299);
            openBraceTree = this.adaptor.Create(openBrace);
            this.adaptor.AddChild(root, openBraceTree);
            // Counts completed entries. The exit branch checks this count, which is what makes the
            // loop require at least one entry.
            int entryCount = 0;
            while (true)
            {
                int alt = 2;
                int nextType = this.input.LA(1);
                // Only an ID as the next token starts another entry. Any other token ends the
                // list, or fails the rule if no entry has been parsed yet.
                if (nextType == ID)
                    alt = 1;
                int choice = alt;
                if (choice == 1)
                {
                    this.PushFollow(CyLDFGrammarParser.FOLLOW_signal_encoding_type_name_in_signal_representation_def3305);
                    // encodingName, firstSignal and nextSignal are overwritten on each pass. Their
                    // trees have already been added to root, and that is all that is kept of them.
                    encodingName = this.signal_encoding_type_name();
                    this.state._fsp--;
                    this.adaptor.AddChild(root, encodingName.Tree);
                    colon = (IToken)this.Match(this.input, T__46, CyLDFGrammarParser.FOLLOW_46_in_signal_representation_def3307);
                    colonTree = this.adaptor.Create(colon);
                    this.adaptor.AddChild(root, colonTree);
                    this.PushFollow(CyLDFGrammarParser.FOLLOW_signal_name_in_signal_representation_def3309);
                    firstSignal = this.signal_name();
                    this.state._fsp--;
                    this.adaptor.AddChild(root, firstSignal.Tree);
                    while (true)
                    {
                        // The inner loop continues while the next token is T__47, so a list of n
                        // names consumes n-1 separators. It exits on the token that must then
                        // match T__34.
                        int innerAlt = 2;
                        int innerType = this.input.LA(1);
                        if (innerType == T__47)
                            innerAlt = 1;
                        int innerChoice = innerAlt;
                        if (innerChoice == 1)
                        {
                            comma = (IToken)this.Match(this.input, T__47, CyLDFGrammarParser.FOLLOW_47_in_signal_representation_def3312);
                            commaTree = this.adaptor.Create(comma);
                            this.adaptor.AddChild(root, commaTree);
                            this.PushFollow(CyLDFGrammarParser.FOLLOW_signal_name_in_signal_representation_def3314);
                            nextSignal = this.signal_name();
                            this.state._fsp--;
                            this.adaptor.AddChild(root, nextSignal.Tree);
                        }
                        else
                            break;
                    }
                    // A missing T__34 after the last name throws here. The whole block, including
                    // entries already parsed, is then replaced by an error node.
                    semicolon = (IToken)this.Match(this.input, T__34, CyLDFGrammarParser.FOLLOW_34_in_signal_representation_def3318);
                    semicolonTree = this.adaptor.Create(semicolon);
                    this.adaptor.AddChild(root, semicolonTree);
                    // Incremented only after the closing T__34 has matched, so a half-parsed entry
                    // is never counted.
                    entryCount++;
                }
                else if (entryCount >= 1)
                {
                    // At least one entry has been parsed, so a token other than ID means the list
                    // is over, and control moves on to the closing T__52.
                    break;
                }
                else
                {
                    // No entry at all was found, but the rule needs at least one. An
                    // EarlyExitException carrying T__37 as its decision number is raised, and the
                    // catch below handles it like any other recognition error.
                    EarlyExitException earlyExitException = new EarlyExitException(T__37, this.input);
                    throw earlyExitException;
                }
            }
            closeBrace = (IToken)this.Match(this.input, T__52, CyLDFGrammarParser.FOLLOW_52_in_signal_representation_def3324);
            closeBraceTree = this.adaptor.Create(closeBrace);
            this.adaptor.AddChild(root, closeBraceTree);
            // ValidateDupliate is reached only after the whole block, including T__52, has
            // matched. It receives the T__107 token, not the block's content, and is skipped
            // whenever an earlier Match throws.
            this.ValidateDupliate(keywordToken);
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Accepts one token whose type lies in the inclusive range INT..HEX. Every token type numbered
    /// between those two constants is therefore treated as an integer.
    /// </summary>
    public CyLDFGrammarParser.integer_return integer()
    {
        CyLDFGrammarParser.integer_return retval = new CyLDFGrammarParser.integer_return();
        retval.Start = this.input.LT(1);
        object root = null;
        IToken numberToken = null;
        object numberTree = null;
        try
        {
            root = this.adaptor.Nil();
            numberToken = this.input.LT(1);
            // LA(1) is read twice here, but reading does not consume, so both reads see the same
            // token.
            if (this.input.LA(1) >= INT && this.input.LA(1) <= HEX)
            {
                // The token was saved from LT(1) before Consume is called, so the node built next
                // is for the consumed token and not for the one after it.
                this.input.Consume();
                this.adaptor.AddChild(root, this.adaptor.Create(numberToken));
                // A successful match clears errorRecovery, so errors found after this point are
                // reported again instead of being suppressed as part of an earlier recovery.
                this.state.errorRecovery = false;
            }
            else
            {
                // The expected set is passed as null, so the exception carries the offending input
                // position but no list of expected types.
                MismatchedSetException mismatchedSetException = new MismatchedSetException((BitSet)null, this.input);
                throw mismatchedSetException;
            }
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Chooses between integer and FLOAT by the next token type. The range test runs first, so any
    /// token type inside INT..HEX goes to integer.
    /// </summary>
    public CyLDFGrammarParser.real_or_integer_return real_or_integer()
    {
        CyLDFGrammarParser.real_or_integer_return retval = new CyLDFGrammarParser.real_or_integer_return();
        retval.Start = this.input.LT(1);
        object root = null;
        IToken floatToken = null;
        CyLDFGrammarParser.integer_return integerValue = null;
        object floatTree = null;
        try
        {
            root = this.adaptor.Nil();
            int alt = 2;
            int nextType = this.input.LA(1);
            if (nextType >= INT && nextType <= HEX)
            {
                alt = 1;
            }
            else
            {
                // A type outside the range that is not FLOAT fails with NoViableAltException,
                // tagged with T__38, before any token has been consumed.
                if (nextType != FLOAT)
                {
                    NoViableAltException noViableAltException = new NoViableAltException("", T__38, 0, this.input);
                    throw noViableAltException;
                }
                alt = 2;
            }
            switch (alt)
            {
                case 1:
                    // integer repeats the range check, and that check cannot fail here, because
                    // the same lookahead token has just passed it.
                    this.PushFollow(CyLDFGrammarParser.FOLLOW_integer_in_real_or_integer3358);
                    integerValue = this.integer();
                    this.state._fsp--;
                    this.adaptor.AddChild(root, integerValue.Tree);
                    break;
                case 2:
                    floatToken = (IToken)this.Match(this.input, FLOAT, CyLDFGrammarParser.FOLLOW_FLOAT_in_real_or_integer3362);
                    floatTree = this.adaptor.Create(floatToken);
                    this.adaptor.AddChild(root, floatTree);
                    break;
            }
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// An optional MINUS followed by the same integer-or-FLOAT choice as in real_or_integer. For
    /// input MINUS 5, the first block consumes MINUS and the second block sees 5.
    /// </summary>
    public CyLDFGrammarParser.real_or_integer_sign_return real_or_integer_sign()
    {
        CyLDFGrammarParser.real_or_integer_sign_return retval = new CyLDFGrammarParser.real_or_integer_sign_return();
        retval.Start = this.input.LT(1);
        object root = null;
        IToken minusToken = null;
        IToken floatToken = null;
        CyLDFGrammarParser.integer_return integerValue = null;
        object minusTree = null;
        object floatTree = null;
        try
        {
            root = this.adaptor.Nil();
            int signAlt = 2;
            int signType = this.input.LA(1);
            // Only MINUS triggers the sign branch. Any other token leaves signAlt at 2 and is
            // judged by the number test below.
            if (signType == MINUS)
                signAlt = 1;
            int signChoice = signAlt;
            if (signChoice == 1)
            {
                minusToken = (IToken)this.Match(this.input, MINUS, CyLDFGrammarParser.FOLLOW_MINUS_in_real_or_integer_sign3375);
                minusTree = this.adaptor.Create(minusToken);
                this.adaptor.AddChild(root, minusTree);
            }
            int numberAlt = 2;
            // Peeked again after the optional MINUS, so when a sign was present this sees the
            // token that follows it.
            int numberType = this.input.LA(1);
            if (numberType >= INT && numberType <= HEX)
            {
                numberAlt = 1;
            }
            else
            {
                if (numberType != FLOAT)
                {
                    // A MINUS with no number after it fails here, after the MINUS has already been
                    // consumed, so the error node spans from the MINUS onward.
                    NoViableAltException noViableAltException = new NoViableAltException("", T__40, 0, this.input);
                    throw noViableAltException;
                }
                numberAlt = 2;
            }
            switch (numberAlt)
            {
                case 1:
                    this.PushFollow(CyLDFGrammarParser.FOLLOW_integer_in_real_or_integer_sign3379);
                    integerValue = this.integer();
                    this.state._fsp--;
                    this.adaptor.AddChild(root, integerValue.Tree);
                    break;
                case 2:
                    floatToken = (IToken)this.Match(this.input, FLOAT, CyLDFGrammarParser.FOLLOW_FLOAT_in_real_or_integer_sign3383);
                    floatTree = this.adaptor.Create(floatToken);
                    this.adaptor.AddChild(root, floatTree);
                    break;
            }
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Matches exactly one STRING token and returns its node. Unlike identifier, this rule assigns
    /// no text to retval.
    /// </summary>
    public CyLDFGrammarParser.char_string_return char_string()
    {
        CyLDFGrammarParser.char_string_return retval = new CyLDFGrammarParser.char_string_return();
        retval.Start = this.input.LT(1);
        object root = null;
        IToken stringToken = null;
        object stringTree = null;
        try
        {
            root = this.adaptor.Nil();
            // There is no lookahead choice here: any token type other than STRING makes Match
            // throw straight into the catch.
            stringToken = (IToken)this.Match(this.input, STRING, CyLDFGrammarParser.FOLLOW_STRING_in_char_string3395);
            stringTree = this.adaptor.Create(stringToken);
            this.adaptor.AddChild(root, stringTree);
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Matches one ID and also copies its text into retval.value, so a caller can read the name
    /// without walking the tree.
    /// </summary>
    public CyLDFGrammarParser.identifier_return identifier()
    {
        CyLDFGrammarParser.identifier_return retval = new CyLDFGrammarParser.identifier_return();
        retval.Start = this.input.LT(1);
        object root = null;
        IToken idToken = null;
        object idTree = null;
        try
        {
            root = this.adaptor.Nil();
            idToken = (IToken)this.Match(this.input, ID, CyLDFGrammarParser.FOLLOW_ID_in_identifier3406);
            idTree = this.adaptor.Create(idToken);
            this.adaptor.AddChild(root, idTree);
            // Reached only after Match has succeeded; when it fails, value is never assigned.
            retval.value = idToken.Text;
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Picks INT, FLOAT or STRING by the next token type and copies the matched token's text into
    /// retval.Value as raw text, with no numeric conversion.
    /// </summary>
    public CyLDFGrammarParser.real_or_int_or_string_return real_or_int_or_string()
    {
        CyLDFGrammarParser.real_or_int_or_string_return retval = new CyLDFGrammarParser.real_or_int_or_string_return();
        retval.Start = this.input.LT(1);
        object root = null;
        IToken intToken = null;
        IToken floatToken = null;
        IToken stringToken = null;
        object intTree = null;
        object floatTree = null;
        object stringTree = null;
        try
        {
            root = this.adaptor.Nil();
            int alt = 3;
            // The branch is chosen from the literal type codes 23, 24 and 26. The chosen branch's
            // Match then requires its own named token type.
            switch (this.input.LA(1))
            {
                case 23:
                    alt = 3;
                    break;
                case 24:
                    alt = 1;
                    break;
                case 26:
                    alt = 2;
                    break;
                default:
                    // Any other type fails before anything is consumed, tagged with T__41.
                    NoViableAltException noViableAltException = new NoViableAltException("", T__41, 0, this.input);
                    throw noViableAltException;
            }
            switch (alt)
            {
                case 1:
                    intToken = (IToken)this.Match(this.input, INT, CyLDFGrammarParser.FOLLOW_INT_in_real_or_int_or_string3426);
                    intTree = this.adaptor.Create(intToken);
                    this.adaptor.AddChild(root, intTree);
                    // Value keeps the token text exactly as lexed, so turning it into a number is
                    // left to whoever reads Value.
                    retval.Value = intToken.Text;
                    break;
                case 2:
                    floatToken = (IToken)this.Match(this.input, FLOAT, CyLDFGrammarParser.FOLLOW_FLOAT_in_real_or_int_or_string3436);
                    floatTree = this.adaptor.Create(floatToken);
                    this.adaptor.AddChild(root, floatTree);
                    retval.Value = floatToken.Text;
                    break;
                case 3:
                    stringToken = (IToken)this.Match(this.input, STRING, CyLDFGrammarParser.FOLLOW_STRING_in_real_or_int_or_string3446);
                    stringTree = this.adaptor.Create(stringToken);
                    this.adaptor.AddChild(root, stringTree);
                    retval.Value = stringToken.Text;
                    break;
            }
            // Stop is the single token matched by whichever branch ran, so Start and Stop are the
            // same token on success.
            retval.Stop = this.input.LT(-1);
            retval.Tree = this.adaptor.RulePostProcessing(root);
            this.adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
        }
        catch (RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(this.input, ex);
            retval.Tree = this.adaptor.ErrorNode(this.input, (IToken)retval.Start, this.input.LT(-1), ex);
        }
        finally
        {
        }
        return retval;
    }

    /// <summary>
    /// Gives dfa15 a DFA15 bound to this parser instance, so each parser carries its own prediction
    /// object rather than sharing one.
    /// </summary>
    private void InitializeCyclicDFAs()
    {
        this.dfa15 = new CyLDFGrammarParser.DFA15(this);
    }
}
