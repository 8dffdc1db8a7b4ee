/*
 * Parser rules for numeric literals, string literals, identifiers and signal representation
 * definitions, each building a subtree through the tree adaptor. Every rule follows one pattern.
 * It records the first lookahead token as Start and starts from a nil root. It then matches tokens
 * or calls subrules and adds each result as a child. Finally it sets Stop to the last consumed
 * token, post-processes the root and stamps the token boundaries. Each subrule call is wrapped by
 * PushFollow and a decrement of followingStackPointer so the follow-set stack used for recovery
 * stays balanced. On a RecognitionException a rule reports it, recovers and returns an error node
 * rather than throwing.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

public partial class CyLDFGrammarParser : global::Antlr.Runtime.Parser
{
	/// <summary>
	/// Accepts exactly what integer accepts. Because the nil root ends up with a single child,
	/// RulePostProcessing returns that child, so the result tree is the integer's own node.
	/// </summary>
	public max_value_return max_value()
	{
		max_value_return max_value_return = new max_value_return();
		// Start is captured before anything is consumed, so on failure the error node can still
		// span from where the rule began.
		max_value_return.Start = (global::Antlr.Runtime.IToken)this.input.LT(1);
		object tree = null;
		integer_return integer_return = default(integer_return);
		try
		{
			tree = this.adaptor.GetNilNode();
			// The follow set pushed here tells recovery inside integer which tokens may come next.
			// The decrement after the call pops it, and skipping the decrement would leave stale
			// follow sets on the stack for later rules.
			this.PushFollow(CyLDFGrammarParser.FOLLOW_integer_in_max_value3097);
			integer_return = this.integer();
			this.state.followingStackPointer--;
			this.adaptor.AddChild(tree, integer_return.Tree);
			// LT(-1) is the last token consumed, so Stop is the final token of the integer.
			max_value_return.Stop = (global::Antlr.Runtime.IToken)this.input.LT(-1);
			max_value_return.Tree = (object)this.adaptor.RulePostProcessing(tree);
			this.adaptor.SetTokenBoundaries(max_value_return.Tree, (IToken)max_value_return.Start, (IToken)max_value_return.Stop);
		}
		catch (RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(this.input, ex);
			// Recover may skip tokens before returning, so LT(-1) here can lie past the point of
			// failure and the error node then covers the skipped tokens too.
			max_value_return.Tree = this.adaptor.ErrorNode(this.input, (IToken)max_value_return.Start, this.input.LT(-1), ex);
		}
		return max_value_return;
	}
	/// <summary>
	/// scale and offset both follow the pattern of max_value but delegate to real_or_integer, so
	/// they accept either integer form or token type 25.
	/// </summary>
	public scale_return scale()
	{
		scale_return result = new scale_return();
		result.Start = (global::Antlr.Runtime.IToken)this.input.LT(1);
		object tree = null;
		real_or_integer_return real_or_integer_return = default(real_or_integer_return);
		try
		{
			tree = this.adaptor.GetNilNode();
			this.PushFollow(CyLDFGrammarParser.FOLLOW_real_or_integer_in_scale3106);
			real_or_integer_return = this.real_or_integer();
			this.state.followingStackPointer--;
			this.adaptor.AddChild(tree, real_or_integer_return.Tree);
			result.Stop = (global::Antlr.Runtime.IToken)this.input.LT(-1);
			result.Tree = (object)this.adaptor.RulePostProcessing(tree);
			this.adaptor.SetTokenBoundaries(result.Tree, (IToken)result.Start, (IToken)result.Stop);
		}
		catch (RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(this.input, ex);
			result.Tree = this.adaptor.ErrorNode(this.input, (IToken)result.Start, this.input.LT(-1), ex);
		}
		return result;
	}
	public offset_return offset()
	{
		offset_return offset_return = new offset_return();
		offset_return.Start = (global::Antlr.Runtime.IToken)this.input.LT(1);
		object tree = null;
		real_or_integer_return real_or_integer_return = default(real_or_integer_return);
		try
		{
			tree = this.adaptor.GetNilNode();
			this.PushFollow(CyLDFGrammarParser.FOLLOW_real_or_integer_in_offset3114);
			real_or_integer_return = this.real_or_integer();
			this.state.followingStackPointer--;
			this.adaptor.AddChild(tree, real_or_integer_return.Tree);
			offset_return.Stop = (global::Antlr.Runtime.IToken)this.input.LT(-1);
			offset_return.Tree = (object)this.adaptor.RulePostProcessing(tree);
			this.adaptor.SetTokenBoundaries(offset_return.Tree, (IToken)offset_return.Start, (IToken)offset_return.Stop);
		}
		catch (RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(this.input, ex);
			offset_return.Tree = this.adaptor.ErrorNode(this.input, (IToken)offset_return.Start, this.input.LT(-1), ex);
		}
		return offset_return;
	}
	/// <summary>
	/// Expects token 101, then token 41. Then come one or more groups: an encoding type name, token
	/// 43, a signal name, any number of further token-44-plus-signal-name pairs, and token 33.
	/// Token 47 closes the definition. For example, 101 41 ID 43 name 44 name 33 47 gives one group
	/// holding two signal names, with every matched token kept as a flat child of the root.
	/// </summary>
	public signal_representation_def_return signal_representation_def()
	{
		signal_representation_def_return signal_representation_def_return = new signal_representation_def_return();
		signal_representation_def_return.Start = (global::Antlr.Runtime.IToken)this.input.LT(1);
		object tree = null;
		IToken token = null;
		IToken token2 = null;
		IToken token3 = null;
		IToken token4 = null;
		IToken token5 = null;
		IToken token6 = null;
		signal_encoding_type_name_return signal_encoding_type_name_return = default(signal_encoding_type_name_return);
		signal_name_return signal_name_return = default(signal_name_return);
		signal_name_return signal_name_return2 = default(signal_name_return);
		object obj = null;
		object obj2 = null;
		object obj3 = null;
		object obj4 = null;
		object obj5 = null;
		object obj6 = null;
		try
		{
			tree = this.adaptor.GetNilNode();
			token = (IToken)this.Match(this.input, 101, CyLDFGrammarParser.FOLLOW_101_in_signal_representation_def3131);
			obj = this.adaptor.Create(token);
			this.adaptor.AddChild(tree, obj);
			token2 = (IToken)this.Match(this.input, 41, CyLDFGrammarParser.FOLLOW_41_in_signal_representation_def3135);
			obj2 = this.adaptor.Create(token2);
			this.adaptor.AddChild(tree, obj2);
			// Counts completed groups so the one-or-more rule can be enforced once the loop ends.
			int num = 0;
			while (true)
			{
				// A group starts only when the lookahead is token type 27, the same type
				// identifier matches. Any other token ends the loop, including the closing 47.
				int alt = 2;
				int num2 = this.input.LA(1);
				if (num2 == 27)
				{
					alt = 1;
				}
				int alt2 = alt;
				if (alt2 != 1)
				{
					break;
				}
				this.PushFollow(CyLDFGrammarParser.FOLLOW_signal_encoding_type_name_in_signal_representation_def3141);
				signal_encoding_type_name_return = this.signal_encoding_type_name();
				this.state.followingStackPointer--;
				this.adaptor.AddChild(tree, signal_encoding_type_name_return.Tree);
				token3 = (IToken)this.Match(this.input, 43, CyLDFGrammarParser.FOLLOW_43_in_signal_representation_def3143);
				obj4 = this.adaptor.Create(token3);
				this.adaptor.AddChild(tree, obj4);
				this.PushFollow(CyLDFGrammarParser.FOLLOW_signal_name_in_signal_representation_def3145);
				signal_name_return = this.signal_name();
				this.state.followingStackPointer--;
				this.adaptor.AddChild(tree, signal_name_return.Tree);
				while (true)
				{
					// Each token 44 at the lookahead adds one more signal name to the current
					// group. When the next token is anything else, the group must end with token
					// 33.
					int num3 = 2;
					int num4 = this.input.LA(1);
					if (num4 == 44)
					{
						num3 = 1;
					}
					int num5 = num3;
					if (num5 != 1)
					{
						break;
					}
					token4 = (IToken)this.Match(this.input, 44, CyLDFGrammarParser.FOLLOW_44_in_signal_representation_def3148);
					obj3 = this.adaptor.Create(token4);
					this.adaptor.AddChild(tree, obj3);
					this.PushFollow(CyLDFGrammarParser.FOLLOW_signal_name_in_signal_representation_def3150);
					signal_name_return2 = this.signal_name();
					this.state.followingStackPointer--;
					this.adaptor.AddChild(tree, signal_name_return2.Tree);
				}
				token5 = (IToken)this.Match(this.input, 33, CyLDFGrammarParser.FOLLOW_33_in_signal_representation_def3154);
				obj6 = this.adaptor.Create(token5);
				this.adaptor.AddChild(tree, obj6);
				num++;
			}
			// If no group was parsed, for example 101 41 followed directly by 47, the early exit
			// exception below goes to the catch block and the rule returns an error node.
			if (num >= 1)
			{
				token6 = (IToken)this.Match(this.input, 47, CyLDFGrammarParser.FOLLOW_47_in_signal_representation_def3160);
				obj5 = this.adaptor.Create(token6);
				this.adaptor.AddChild(tree, obj5);
				// ValidateDupliate receives the opening token of type 101. It runs only after the
				// whole definition, including the closing 47, has matched, and never on the error
				// path.
				this.ValidateDupliate(token);
				signal_representation_def_return.Stop = (global::Antlr.Runtime.IToken)this.input.LT(-1);
				signal_representation_def_return.Tree = (object)this.adaptor.RulePostProcessing(tree);
				this.adaptor.SetTokenBoundaries(signal_representation_def_return.Tree, (IToken)signal_representation_def_return.Start, (IToken)signal_representation_def_return.Stop);
			}
			else
			{
				EarlyExitException ex = new EarlyExitException(33, this.input);
				throw ex;
			}
		}
		catch (RecognitionException ex2)
		{
			this.ReportError(ex2);
			this.Recover(this.input, ex2);
			signal_representation_def_return.Tree = this.adaptor.ErrorNode(this.input, (IToken)signal_representation_def_return.Start, this.input.LT(-1), ex2);
		}
		return signal_representation_def_return;
	}
	/// <summary>
	/// Accepts a single token whose type is 23 or 24 as a set match. The token is consumed directly
	/// instead of through Match.
	/// </summary>
	public integer_return integer()
	{
		integer_return integer_return = new integer_return();
		integer_return.Start = (global::Antlr.Runtime.IToken)this.input.LT(1);
		object tree = null;
		IToken token = null;
		try
		{
			tree = this.adaptor.GetNilNode();
			token = this.input.LT(1);
			if (this.input.LA(1) >= 23 && this.input.LA(1) <= 24)
			{
				this.input.Consume();
				this.adaptor.AddChild(tree, this.adaptor.Create(token));
				// Because Consume bypasses Match, the error-recovery flag is cleared here by hand.
				// While that flag stays set, the runtime suppresses further error reports.
				this.state.errorRecovery = false;
			}
			else
			{
				// A null expected set is passed, so the exception carries the offending token but
				// not the list of acceptable types.
				MismatchedSetException ex = new MismatchedSetException(null, this.input);
				throw ex;
			}
			integer_return.Stop = (global::Antlr.Runtime.IToken)this.input.LT(-1);
			integer_return.Tree = (object)this.adaptor.RulePostProcessing(tree);
			this.adaptor.SetTokenBoundaries(integer_return.Tree, (IToken)integer_return.Start, (IToken)integer_return.Stop);
		}
		catch (RecognitionException ex2)
		{
			this.ReportError(ex2);
			this.Recover(this.input, ex2);
			integer_return.Tree = this.adaptor.ErrorNode(this.input, (IToken)integer_return.Start, this.input.LT(-1), ex2);
		}
		return integer_return;
	}
	/// <summary>
	/// Picks an alternative from one token of lookahead. Types 23 or 24 go to the integer subrule
	/// (alt 1), 25 is matched directly (alt 2), and any other type raises NoViableAltException. For
	/// example, lookahead 24 selects alt 1 and integer consumes it.
	/// </summary>
	public real_or_integer_return real_or_integer()
	{
		real_or_integer_return result = new real_or_integer_return();
		result.Start = (global::Antlr.Runtime.IToken)this.input.LT(1);
		object tree = null;
		IToken token = null;
		integer_return integer_return = default(integer_return);
		object obj = null;
		try
		{
			tree = this.adaptor.GetNilNode();
			int alt = 2;
			int num = this.input.LA(1);
			if ((num >= 23 && num <= 24))
			{
				alt = 1;
			}
			else if (num == 25)
			{
				alt = 2;
			}
			else
			{
				NoViableAltException ex = new NoViableAltException("", 34, 0, this.input);
				throw ex;
			}
			int num2 = alt;
			int num3 = num2;
			// alt can only be 1 or 2 at this point, so whenever it is not 1 the inner check for 2
			// holds.
			if (num3 != 1)
			{
				if (num3 == 2)
				{
					token = (IToken)this.Match(this.input, 25, CyLDFGrammarParser.FOLLOW_FLOAT_in_real_or_integer3198);
					obj = this.adaptor.Create(token);
					this.adaptor.AddChild(tree, obj);
				}
			}
			else
			{
				this.PushFollow(CyLDFGrammarParser.FOLLOW_integer_in_real_or_integer3194);
				integer_return = this.integer();
				this.state.followingStackPointer--;
				this.adaptor.AddChild(tree, integer_return.Tree);
			}
			result.Stop = (global::Antlr.Runtime.IToken)this.input.LT(-1);
			result.Tree = (object)this.adaptor.RulePostProcessing(tree);
			this.adaptor.SetTokenBoundaries(result.Tree, (IToken)result.Start, (IToken)result.Stop);
		}
		catch (RecognitionException ex2)
		{
			this.ReportError(ex2);
			this.Recover(this.input, ex2);
			result.Tree = this.adaptor.ErrorNode(this.input, (IToken)result.Start, this.input.LT(-1), ex2);
		}
		return result;
	}
	/// <summary>
	/// Three-way choice on one token of lookahead. Token 23 goes to the integer subrule, 25 and 26
	/// are matched directly, and anything else throws. Unlike real_or_integer, lookahead 24 is not
	/// routed to integer here and ends in NoViableAltException.
	/// </summary>
	public real_or_int_or_string_return real_or_int_or_string()
	{
		real_or_int_or_string_return result = new real_or_int_or_string_return();
		result.Start = (global::Antlr.Runtime.IToken)this.input.LT(1);
		object tree = null;
		IToken token = null;
		IToken token2 = null;
		integer_return integer_return = default(integer_return);
		object obj = null;
		object obj2 = null;
		try
		{
			tree = this.adaptor.GetNilNode();
			int alt = 2;
			int num = this.input.LA(1);
			if (num == 23)
			{
				alt = 1;
			}
			else if (num == 25)
			{
				alt = 2;
			}
			else
			{
				if (num != 26)
				{
					NoViableAltException ex = new NoViableAltException("", 34, 0, this.input);
					throw ex;
				}
				alt = 3;
			}
			int num2 = alt;
			// The switch has no default because the lookahead checks above leave alt at 1, 2 or 3,
			// or have already thrown.
			switch (num2)
			{
			case 1:
				this.PushFollow(CyLDFGrammarParser.FOLLOW_integer_in_real_or_integer3194);
				integer_return = this.integer();
				this.state.followingStackPointer--;
				this.adaptor.AddChild(tree, integer_return.Tree);
				break;
			case 2:
				token = (IToken)this.Match(this.input, 25, CyLDFGrammarParser.FOLLOW_FLOAT_in_real_or_integer3198);
				obj = this.adaptor.Create(token);
				this.adaptor.AddChild(tree, obj);
				break;
			case 3:
				token2 = (IToken)this.Match(this.input, 26, CyLDFGrammarParser.FOLLOW_STRING_in_char_string3208);
				obj2 = this.adaptor.Create(token2);
				this.adaptor.AddChild(tree, obj2);
				break;
			}
			result.Stop = (global::Antlr.Runtime.IToken)this.input.LT(-1);
			result.Tree = (object)this.adaptor.RulePostProcessing(tree);
			this.adaptor.SetTokenBoundaries(result.Tree, (IToken)result.Start, (IToken)result.Stop);
		}
		catch (RecognitionException ex2)
		{
			this.ReportError(ex2);
			this.Recover(this.input, ex2);
			result.Tree = this.adaptor.ErrorNode(this.input, (IToken)result.Start, this.input.LT(-1), ex2);
		}
		return result;
	}
	/// <summary>
	/// Matches one token of type 26 and returns it as a single-node tree.
	/// </summary>
	public char_string_return char_string()
	{
		char_string_return char_string_return = new char_string_return();
		char_string_return.Start = (global::Antlr.Runtime.IToken)this.input.LT(1);
		object tree = null;
		IToken token = null;
		object obj = null;
		try
		{
			tree = this.adaptor.GetNilNode();
			token = (IToken)this.Match(this.input, 26, CyLDFGrammarParser.FOLLOW_STRING_in_char_string3208);
			obj = this.adaptor.Create(token);
			this.adaptor.AddChild(tree, obj);
			char_string_return.Stop = (global::Antlr.Runtime.IToken)this.input.LT(-1);
			char_string_return.Tree = (object)this.adaptor.RulePostProcessing(tree);
			this.adaptor.SetTokenBoundaries(char_string_return.Tree, (IToken)char_string_return.Start, (IToken)char_string_return.Stop);
		}
		catch (RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(this.input, ex);
			char_string_return.Tree = this.adaptor.ErrorNode(this.input, (IToken)char_string_return.Start, this.input.LT(-1), ex);
		}
		return char_string_return;
	}
	/// <summary>
	/// Matches one token of type 27. Its text is also exposed as value so callers can read the name
	/// without inspecting the tree.
	/// </summary>
	public identifier_return identifier()
	{
		identifier_return identifier_return = new identifier_return();
		identifier_return.Start = (global::Antlr.Runtime.IToken)this.input.LT(1);
		object tree = null;
		IToken token = null;
		object obj = null;
		try
		{
			tree = this.adaptor.GetNilNode();
			token = (IToken)this.Match(this.input, 27, CyLDFGrammarParser.FOLLOW_ID_in_identifier3220);
			obj = this.adaptor.Create(token);
			this.adaptor.AddChild(tree, obj);
			// value is assigned only on a successful match. The catch path leaves it unassigned
			// while still returning an error tree.
			identifier_return.value = token.Text;
			identifier_return.Stop = (global::Antlr.Runtime.IToken)this.input.LT(-1);
			identifier_return.Tree = (object)this.adaptor.RulePostProcessing(tree);
			this.adaptor.SetTokenBoundaries(identifier_return.Tree, (IToken)identifier_return.Start, (IToken)identifier_return.Stop);
		}
		catch (RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(this.input, ex);
			identifier_return.Tree = this.adaptor.ErrorNode(this.input, (IToken)identifier_return.Start, this.input.LT(-1), ex);
		}
		return identifier_return;
	}
	/// <summary>
	/// Builds dfa13 with this parser passed in, so the DFA instance is tied to this parser object.
	/// </summary>
	private void InitializeCyclicDFAs()
	{
		this.dfa13 = new DFA13(this);
	}
}
