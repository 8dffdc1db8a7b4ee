/*
 * Parser rule methods for encoding definitions, their value forms and bracketed integer arrays.
 * Each method records its first token, matches tokens with Match and calls sub-rules between
 * PushFollow and state._fsp--, then builds a syntax tree through adaptor and stamps it with its
 * start and stop tokens. encoding_definition calls encode for each entry, and encode calls
 * encoding_name and then logical_value, physical_range, bcd_value or ascii_value, chosen by the
 * next token. init_value_array and encoding_definition collect matches into rewrite streams and
 * reshape them into new trees, dropping the delimiter tokens. encode and its value forms keep
 * every matched token as a flat child list. On a RecognitionException, each rule reports it,
 * resynchronises and returns an error node instead of throwing.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace LIN_v5_0;
public partial class CyNCFGrammarParser : Parser
{
	/// <summary>
	/// Matches token 33, one integer, any number of (49 integer) pairs and then token 34, and
	/// returns two sibling subtrees: VALUE holding every integer in input order, and TYPE holding a
	/// single ARRAY node. For example, tokens 33 5 49 7 49 9 34 give VALUE(5 7 9) and TYPE(ARRAY).
	/// The 33, 49 and 34 tokens are gathered into streams but never read by the rewrite, so they do
	/// not appear in the result.
	/// </summary>
	public CyNCFGrammarParser.init_value_array_return init_value_array() {
		CyNCFGrammarParser.init_value_array_return retval = new CyNCFGrammarParser.init_value_array_return();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken string_literal189 = null;
		IToken char_literal191 = null;
		IToken char_literal193 = null;
		CyNCFGrammarParser.integer_return first = default(CyNCFGrammarParser.integer_return);

		CyNCFGrammarParser.integer_return initializer = default(CyNCFGrammarParser.integer_return);

		object string_literal189_tree=null;
		object char_literal191_tree=null;
		object char_literal193_tree=null;
		// Rewrite streams buffer matched tokens and subtrees so that the rewrite below can rebuild
		// them in a different shape.
		RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor,"token 33");
		RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor,"token 34");
		RewriteRuleTokenStream stream_49 = new RewriteRuleTokenStream(adaptor,"token 49");
		RewriteRuleSubtreeStream stream_integer = new RewriteRuleSubtreeStream(adaptor, "rule integer");
		try
		{
			{
			string_literal189=(IToken)this.Match(input,33,FOLLOW_33_in_init_value_array1854); 
			stream_33.Add(string_literal189);

			// Each PushFollow must be paired with the state._fsp-- after the call; Recover uses
			// this follow stack to choose where to resume, so an unbalanced push would leave it
			// resynchronising against the wrong rule.
			PushFollow(FOLLOW_integer_in_init_value_array1856);
			first = integer();
			state._fsp--;

			// The first integer is always added here before the loop, so stream_integer holds at
			// least one tree whenever this point is reached.
			stream_integer.Add(first.Tree);
			bool loop46 = true;
			while (loop46)
			{
				// The loop decision uses one token of lookahead: token 49 starts another element,
				// and any other token ends the list and falls through to the match of 34.
				int alt46 = 2;
				int LA46_0 = input.LA(1);

				if ( (LA46_0 == 49) )
				{
					alt46 = 1;
				}


				switch (alt46) 
				{
				case 1 :
					{
					char_literal191=(IToken)this.Match(input,49,FOLLOW_49_in_init_value_array1859); 
					stream_49.Add(char_literal191);

					PushFollow(FOLLOW_integer_in_init_value_array1861);
					initializer = integer();
					state._fsp--;

					stream_integer.Add(initializer.Tree);
					}
					break;

				default:
					loop46 = false;
					break;
				}
			}

			char_literal193=(IToken)this.Match(input,34,FOLLOW_34_in_init_value_array1866); 
			stream_34.Add(char_literal193);


			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
			// A nil root lets the VALUE and TYPE subtrees be added as siblings; because this root
			// ends up with two children, RulePostProcessing keeps it as a list rather than
			// collapsing it to one node.
			root_0 = (object)adaptor.Nil();
			{
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(VALUE, "VALUE"), root_1);

				// VALUE requires one or more children; given the unconditional first integer
				// above, this guard only fires if the stream is empty.
				if ( !(stream_integer.HasNext) ) {
					throw new RewriteEarlyExitException();
				}
				// Drains every buffered integer tree in the order it was matched, so element order
				// in VALUE matches source order.
				while ( stream_integer.HasNext )
				{
					adaptor.AddChild(root_1, stream_integer.NextTree());

				}
				stream_integer.Reset();

				adaptor.AddChild(root_0, root_1);
				}
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(TYPE, "TYPE"), root_1);

				adaptor.AddChild(root_1, adaptor.Create(ARRAY, "ARRAY"));

				adaptor.AddChild(root_0, root_1);
				}

			}


			retval.Tree = root_0;retval.Tree = root_0;
			}

			// Stop is the last token consumed by the rule, read before the tree is finished so the
			// token boundaries cover the whole match.
			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}
		catch (RecognitionException e)
		{
			// ReportError logs the failure and Recover skips input until a token in the current
			// follow set; the error node spans from Start to the last consumed token, so the
			// caller still receives a tree and parsing continues.
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
		}
		finally 
		{
		}
		return retval;
	}
	/// <summary>
	/// Matches keyword token 73, an optional 33, one or more encode entries, an optional 34 and an
	/// optional 27. It then calls ValidateDupliate and returns a tree rooted at the 73 token with
	/// each encode subtree as a child. The optional tokens are collected but dropped from the tree.
	/// For example, 73 33 E1 E2 34 27 becomes 73(E1 E2).
	/// </summary>
	public CyNCFGrammarParser.encoding_definition_return encoding_definition() {
		CyNCFGrammarParser.encoding_definition_return retval = new CyNCFGrammarParser.encoding_definition_return();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken string_literal9 = null;
		IToken LEFT_PAREN12 = null;
		IToken RIGHT_PAREN14 = null;
		IToken SEMI15 = null;
		CyNCFGrammarParser.encode_return encode11 = default(CyNCFGrammarParser.encode_return);


		object string_literal9_tree=null;
		object LEFT_PAREN12_tree=null;
		object RIGHT_PAREN14_tree=null;
		object SEMI15_tree=null;
		RewriteRuleTokenStream stream_33 = new RewriteRuleTokenStream(adaptor,"token 33");
		RewriteRuleTokenStream stream_34 = new RewriteRuleTokenStream(adaptor,"token 34");
		RewriteRuleTokenStream stream_27 = new RewriteRuleTokenStream(adaptor,"token 27");
		RewriteRuleTokenStream stream_73 = new RewriteRuleTokenStream(adaptor,"token 73");
		RewriteRuleSubtreeStream stream_encode = new RewriteRuleSubtreeStream(adaptor, "rule encode");
		try
		{
			{
			string_literal9=(IToken)this.Match(input,73,FOLLOW_73_in_encoding_definition1899); 
			stream_73.Add(string_literal9);

			// The optional 33 is decided on a single token; anything else skips straight to the
			// encode loop.
			int alt22 = 2;
			int LA22_0 = input.LA(1);

			if ( (LA22_0 == 33) )
			{
				alt22 = 1;
			}
			switch (alt22) 
			{
			case 1 :
				{
				LEFT_PAREN12=(IToken)this.Match(input,33,FOLLOW_33_in_encoding_definition1901); 
				stream_33.Add(LEFT_PAREN12);


				}
				break;

			}

			// cnt23 counts the encode entries matched, so that an empty list can be rejected in
			// the default branch.
			int cnt23 = 0;
			bool loop23 = true;
			while (loop23)
			{
				int alt23 = 2;
				int LA23_0 = input.LA(1);

				// Two tokens of lookahead are needed because an encode entry starts with a name
				// followed by 33: only ID followed by 33 continues the loop, and an ID followed by
				// anything else ends it.
				if ( (LA23_0 == ID) )
				{
					int LA23_2 = input.LA(2);

					if ( (LA23_2 == 33) )
					{
						alt23 = 1;
					}


				}


				switch (alt23) 
				{
				case 1 :
					{
					PushFollow(FOLLOW_encode_in_encoding_definition1904);
					encode11 = encode();
					state._fsp--;

					stream_encode.Add(encode11.Tree);
					}
					break;

				default:
					// After at least one entry, a non-matching token simply ends the loop; with
					// zero entries the rule fails instead.
					if ( cnt23 >= 1 )
					{
						loop23 = false;
						break;
					}

					// EarlyExitException is a RecognitionException, so the catch below reports it
					// and returns an error node for the whole definition.
					EarlyExitException eee = new EarlyExitException( 26, input );
					throw eee;
				}
				cnt23++;
			}

			// Token 34 here may close this definition or may belong to the text that follows, so
			// the parser looks up to six tokens ahead and consumes it only when the tokens after
			// it fit one of the listed patterns. For example, 34 followed by 27 is consumed here;
			// 34 34 followed by EOF, ID or 32 is consumed here; 34 followed by 21 is consumed only
			// when the third token is 27. In every other case the 34 is left for the enclosing
			// rule.
			int alt24 = 2;
			int LA24_0 = input.LA(1);

			if ( (LA24_0 == 34) )
			{
				switch ( input.LA(2) ) 
				{
					case 27:
					case 35:
					case 50:
					case 61:
					case 70:
					case 71:
					case 72:
					case 73:
					case 78:
					case 82:
						{
						alt24 = 1;
						}
						break;
					case 34:
						{
						// Decision on the third token when the 34 is followed by another 34;
						// deeper runs of 34 are resolved by checking the fourth, fifth and sixth
						// tokens in turn.
						switch ( input.LA(3) ) 
						{
						case 34:
							{
							switch ( input.LA(4) ) 
							{
							case 29:
							case 62:
							case 63:
							case 64:
							case 65:
							case 66:
							case 69:
								{
								alt24 = 1;
								}
								break;
							case 34:
								{
								switch ( input.LA(5) ) 
								{
								case 67:
								case 68:
									{
									alt24 = 1;
									}
									break;
								case 34:
									{
									switch ( input.LA(6) ) 
									{
									case 34:
									case 35:
									case 50:
									case 61:
									case 73:
									case 78:
									case 82:
										{
										alt24 = 1;
										}
										break;
									}

									}
									break;
								}

								}
								break;
							}

							}
							break;
						case EOF:
						case ID:
						case 32:
							{
							alt24 = 1;
							}
							break;
						}

						}
						break;
					case 21:
						{
						if ( (input.LA(3) == 27) )
						{
							alt24 = 1;
						}
						}
						break;
				}

			}
			switch (alt24) 
			{
			case 1 :
				{
				RIGHT_PAREN14=(IToken)this.Match(input,34,FOLLOW_34_in_encoding_definition1907); 
				stream_34.Add(RIGHT_PAREN14);


				}
				break;

			}

			// The trailing 27 is optional and is taken only when it is the very next token.
			int alt25 = 2;
			int LA25_0 = input.LA(1);

			if ( (LA25_0 == 27) )
			{
				alt25 = 1;
			}
			switch (alt25) 
			{
			case 1 :
				{
				SEMI15=(IToken)this.Match(input,27,FOLLOW_27_in_encoding_definition1910); 
				stream_27.Add(SEMI15);


				}
				break;

			}

			 // Runs only after the whole definition has matched, because a failed match jumps to
			 // the catch first; it receives curnNodeName and the matched 73 token.
			 ValidateDupliate (curnNodeName, string_literal9); 

			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
			root_0 = (object)adaptor.Nil();
			{
				{
				object root_1 = (object)adaptor.Nil();
				// NextNode makes a node from the buffered 73 token and BecomeRoot puts it above
				// the encode subtrees added next.
				root_1 = (object)adaptor.BecomeRoot((object)stream_73.NextNode(), root_1);

				// The encode loop guarantees at least one entry before this point, so an empty
				// stream cannot occur after a successful match.
				if ( !(stream_encode.HasNext) ) {
					throw new RewriteEarlyExitException();
				}
				while ( stream_encode.HasNext )
				{
					adaptor.AddChild(root_1, stream_encode.NextTree());

				}
				stream_encode.Reset();

				adaptor.AddChild(root_0, root_1);
				}

			}


			retval.Tree = root_0;retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}
		catch (RecognitionException e)
		{
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
		}
		finally 
		{
		}
		return retval;
	}
	/// <summary>
	/// Matches encoding_name, token 33, one or more value forms and token 34, with no rewrite step.
	/// Every token and subtree is appended to a nil root in input order, so delimiters stay in the
	/// tree. For example, N 33 76 27 34 yields the flat list N, 33, 76, 27, 34.
	/// </summary>
	public CyNCFGrammarParser.encode_return encode() {
		CyNCFGrammarParser.encode_return retval = new CyNCFGrammarParser.encode_return();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken LEFT_PAREN17 = null;
		IToken RIGHT_PAREN22 = null;
		CyNCFGrammarParser.encoding_name_return encoding_name16 = default(CyNCFGrammarParser.encoding_name_return);

		CyNCFGrammarParser.logical_value_return logical_value18 = default(CyNCFGrammarParser.logical_value_return);

		CyNCFGrammarParser.physical_range_return physical_range19 = default(CyNCFGrammarParser.physical_range_return);

		CyNCFGrammarParser.bcd_value_return bcd_value20 = default(CyNCFGrammarParser.bcd_value_return);

		CyNCFGrammarParser.ascii_value_return ascii_value21 = default(CyNCFGrammarParser.ascii_value_return);


		object LEFT_PAREN17_tree=null;
		object RIGHT_PAREN22_tree=null;

		try
		{
			{
			root_0 = (object)adaptor.Nil();

			PushFollow(FOLLOW_encoding_name_in_encode1935);
			encoding_name16 = encoding_name();
			state._fsp--;

			adaptor.AddChild(root_0, encoding_name16.Tree);
			LEFT_PAREN17=(IToken)this.Match(input,33,FOLLOW_33_in_encode1938); 
			LEFT_PAREN17_tree = (object)adaptor.Create(LEFT_PAREN17);
			adaptor.AddChild(root_0, LEFT_PAREN17_tree);

			int cnt26 = 0;
			bool loop26 = true;
			while (loop26)
			{
				// alt26 starts at 5, a value that no case handles, so a token other than 74 to 77
				// reaches the default branch.
				int alt26 = 5;
				// The first token alone picks the form: 74 is logical_value, 75 is physical_range,
				// 76 is bcd_value and 77 is ascii_value. Each of these rules begins by matching
				// that same token.
				switch ( input.LA(1) ) 
				{
				case 74:
					{
					alt26 = 1;
					}
					break;
				case 75:
					{
					alt26 = 2;
					}
					break;
				case 76:
					{
					alt26 = 3;
					}
					break;
				case 77:
					{
					alt26 = 4;
					}
					break;

				}

				switch (alt26) 
				{
				case 1 :
					{
					PushFollow(FOLLOW_logical_value_in_encode1943);
					logical_value18 = logical_value();
					state._fsp--;

					adaptor.AddChild(root_0, logical_value18.Tree);

					}
					break;
				case 2 :
					{
					PushFollow(FOLLOW_physical_range_in_encode1947);
					physical_range19 = physical_range();
					state._fsp--;

					adaptor.AddChild(root_0, physical_range19.Tree);

					}
					break;
				case 3 :
					{
					PushFollow(FOLLOW_bcd_value_in_encode1951);
					bcd_value20 = bcd_value();
					state._fsp--;

					adaptor.AddChild(root_0, bcd_value20.Tree);

					}
					break;
				case 4 :
					{
					PushFollow(FOLLOW_ascii_value_in_encode1955);
					ascii_value21 = ascii_value();
					state._fsp--;

					adaptor.AddChild(root_0, ascii_value21.Tree);

					}
					break;

				default:
					// Ends the list once one or more forms have been read; if the token after 33
					// is not 74 to 77, EarlyExitException is thrown and handled by the catch.
					if ( cnt26 >= 1 )
					{
						loop26 = false;
						break;
					}

					EarlyExitException eee = new EarlyExitException( 29, input );
					throw eee;
				}
				cnt26++;
			}

			RIGHT_PAREN22=(IToken)this.Match(input,34,FOLLOW_34_in_encode1960); 
			RIGHT_PAREN22_tree = (object)adaptor.Create(RIGHT_PAREN22);
			adaptor.AddChild(root_0, RIGHT_PAREN22_tree);

			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}
		catch (RecognitionException e)
		{
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
		}
		finally 
		{
		}
		return retval;
	}
	/// <summary>
	/// Wraps identifier and copies its Value into retval.Value, so a caller can read the name as a
	/// value as well as through the tree.
	/// </summary>
	public CyNCFGrammarParser.encoding_name_return encoding_name() {
		CyNCFGrammarParser.encoding_name_return retval = new CyNCFGrammarParser.encoding_name_return();
		retval.Start = input.LT(1);

		object root_0 = null;

		CyNCFGrammarParser.identifier_return identifier23 = default(CyNCFGrammarParser.identifier_return);


		try
		{
			{
			root_0 = (object)adaptor.Nil();

			PushFollow(FOLLOW_identifier_in_encoding_name1978);
			identifier23 = identifier();
			state._fsp--;

			adaptor.AddChild(root_0, identifier23.Tree);
			 // Value is left null when no identifier result is present.
			 retval.Value = ((identifier23 != null) ? identifier23.Value : null); 

			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}
		catch (RecognitionException e)
		{
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
		}
		finally 
		{
		}
		return retval;
	}
	/// <summary>
	/// Matches 74, 49, an integer, an optional (49 char_string) pair and a closing 27, keeping
	/// every token as a flat child. For example, 74 49 3 49 S 27 gives six children, and 74 49 3 27
	/// gives four.
	/// </summary>
	public CyNCFGrammarParser.logical_value_return logical_value() {
		CyNCFGrammarParser.logical_value_return retval = new CyNCFGrammarParser.logical_value_return();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken TYPE24 = null;
		IToken COMMA25 = null;
		IToken COMMA27 = null;
		IToken RIGHT_PAREN29 = null;
		CyNCFGrammarParser.integer_return integer26 = default(CyNCFGrammarParser.integer_return);

		CyNCFGrammarParser.char_string_return char_string28 = default(CyNCFGrammarParser.char_string_return);


		object TYPE24_tree=null;
		object COMMA25_tree=null;
		object COMMA27_tree=null;
		object RIGHT_PAREN29_tree=null;

		try
		{
			{
			root_0 = (object)adaptor.Nil();

			TYPE24=(IToken)this.Match(input,74,FOLLOW_74_in_logical_value1990); 
			TYPE24_tree = (object)adaptor.Create(TYPE24);
			adaptor.AddChild(root_0, TYPE24_tree);

			COMMA25=(IToken)this.Match(input,49,FOLLOW_49_in_logical_value1992); 
			COMMA25_tree = (object)adaptor.Create(COMMA25);
			adaptor.AddChild(root_0, COMMA25_tree);

			PushFollow(FOLLOW_integer_in_logical_value1994);
			integer26 = integer();
			state._fsp--;

			adaptor.AddChild(root_0, integer26.Tree);
			// The optional text part is chosen on one token: 49 means a char_string follows, and
			// any other token goes straight to the match of 27.
			int alt27 = 2;
			int LA27_0 = input.LA(1);

			if ( (LA27_0 == 49) )
			{
				alt27 = 1;
			}
			switch (alt27) 
			{
			case 1 :
				{
				COMMA27=(IToken)this.Match(input,49,FOLLOW_49_in_logical_value1997); 
				COMMA27_tree = (object)adaptor.Create(COMMA27);
				adaptor.AddChild(root_0, COMMA27_tree);

				PushFollow(FOLLOW_char_string_in_logical_value1999);
				char_string28 = char_string();
				state._fsp--;

				adaptor.AddChild(root_0, char_string28.Tree);

				}
				break;

			}

			RIGHT_PAREN29=(IToken)this.Match(input,27,FOLLOW_27_in_logical_value2003); 
			RIGHT_PAREN29_tree = (object)adaptor.Create(RIGHT_PAREN29);
			adaptor.AddChild(root_0, RIGHT_PAREN29_tree);

			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}
		catch (RecognitionException e)
		{
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
		}
		finally 
		{
		}
		return retval;
	}
	/// <summary>
	/// Matches 75 followed by four 49-separated numbers, an optional (49 char_string) pair and a
	/// closing 27, keeping every token and subtree as a flat child. The first two numbers are
	/// parsed as integer, and the next two by real_or_integer, which also accepts real values.
	/// Without the optional text, that is ten children in input order.
	/// </summary>
	public CyNCFGrammarParser.physical_range_return physical_range() {
		CyNCFGrammarParser.physical_range_return retval = new CyNCFGrammarParser.physical_range_return();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken TYPE30 = null;
		IToken COMMA31 = null;
		IToken COMMA33 = null;
		IToken COMMA35 = null;
		IToken COMMA37 = null;
		IToken COMMA39 = null;
		IToken RIGHT_PAREN41 = null;
		CyNCFGrammarParser.integer_return integer32 = default(CyNCFGrammarParser.integer_return);

		CyNCFGrammarParser.integer_return integer34 = default(CyNCFGrammarParser.integer_return);

		CyNCFGrammarParser.real_or_integer_return real_or_integer36 = default(CyNCFGrammarParser.real_or_integer_return);

		CyNCFGrammarParser.real_or_integer_return real_or_integer38 = default(CyNCFGrammarParser.real_or_integer_return);

		CyNCFGrammarParser.char_string_return char_string40 = default(CyNCFGrammarParser.char_string_return);


		object TYPE30_tree=null;
		object COMMA31_tree=null;
		object COMMA33_tree=null;
		object COMMA35_tree=null;
		object COMMA37_tree=null;
		object COMMA39_tree=null;
		object RIGHT_PAREN41_tree=null;

		try
		{
			{
			root_0 = (object)adaptor.Nil();

			TYPE30=(IToken)this.Match(input,75,FOLLOW_75_in_physical_range2014); 
			TYPE30_tree = (object)adaptor.Create(TYPE30);
			adaptor.AddChild(root_0, TYPE30_tree);

			COMMA31=(IToken)this.Match(input,49,FOLLOW_49_in_physical_range2016); 
			COMMA31_tree = (object)adaptor.Create(COMMA31);
			adaptor.AddChild(root_0, COMMA31_tree);

			PushFollow(FOLLOW_integer_in_physical_range2018);
			integer32 = integer();
			state._fsp--;

			adaptor.AddChild(root_0, integer32.Tree);
			COMMA33=(IToken)this.Match(input,49,FOLLOW_49_in_physical_range2020); 
			COMMA33_tree = (object)adaptor.Create(COMMA33);
			adaptor.AddChild(root_0, COMMA33_tree);

			PushFollow(FOLLOW_integer_in_physical_range2022);
			integer34 = integer();
			state._fsp--;

			adaptor.AddChild(root_0, integer34.Tree);
			COMMA35=(IToken)this.Match(input,49,FOLLOW_49_in_physical_range2024); 
			COMMA35_tree = (object)adaptor.Create(COMMA35);
			adaptor.AddChild(root_0, COMMA35_tree);

			PushFollow(FOLLOW_real_or_integer_in_physical_range2026);
			real_or_integer36 = real_or_integer();
			state._fsp--;

			adaptor.AddChild(root_0, real_or_integer36.Tree);
			COMMA37=(IToken)this.Match(input,49,FOLLOW_49_in_physical_range2028); 
			COMMA37_tree = (object)adaptor.Create(COMMA37);
			adaptor.AddChild(root_0, COMMA37_tree);

			PushFollow(FOLLOW_real_or_integer_in_physical_range2030);
			real_or_integer38 = real_or_integer();
			state._fsp--;

			adaptor.AddChild(root_0, real_or_integer38.Tree);
			// Only a 49 after the fourth number starts the optional char_string; any other token
			// must be the closing 27, or Match fails.
			int alt28 = 2;
			int LA28_0 = input.LA(1);

			if ( (LA28_0 == 49) )
			{
				alt28 = 1;
			}
			switch (alt28) 
			{
			case 1 :
				{
				COMMA39=(IToken)this.Match(input,49,FOLLOW_49_in_physical_range2033); 
				COMMA39_tree = (object)adaptor.Create(COMMA39);
				adaptor.AddChild(root_0, COMMA39_tree);

				PushFollow(FOLLOW_char_string_in_physical_range2035);
				char_string40 = char_string();
				state._fsp--;

				adaptor.AddChild(root_0, char_string40.Tree);

				}
				break;

			}

			RIGHT_PAREN41=(IToken)this.Match(input,27,FOLLOW_27_in_physical_range2039); 
			RIGHT_PAREN41_tree = (object)adaptor.Create(RIGHT_PAREN41);
			adaptor.AddChild(root_0, RIGHT_PAREN41_tree);

			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}
		catch (RecognitionException e)
		{
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
		}
		finally 
		{
		}
		return retval;
	}
	/// <summary>
	/// Matches only token 76 followed by token 27 and takes no arguments; the result is a two-node
	/// flat list.
	/// </summary>
	public CyNCFGrammarParser.bcd_value_return bcd_value() {
		CyNCFGrammarParser.bcd_value_return retval = new CyNCFGrammarParser.bcd_value_return();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken TYPE42 = null;
		IToken COMMA43 = null;

		object TYPE42_tree=null;
		object COMMA43_tree=null;

		try
		{
			{
			root_0 = (object)adaptor.Nil();

			TYPE42=(IToken)this.Match(input,76,FOLLOW_76_in_bcd_value2050); 
			TYPE42_tree = (object)adaptor.Create(TYPE42);
			adaptor.AddChild(root_0, TYPE42_tree);

			COMMA43=(IToken)this.Match(input,27,FOLLOW_27_in_bcd_value2052); 
			COMMA43_tree = (object)adaptor.Create(COMMA43);
			adaptor.AddChild(root_0, COMMA43_tree);

			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}
		catch (RecognitionException e)
		{
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
		}
		finally 
		{
		}
		return retval;
	}
}
