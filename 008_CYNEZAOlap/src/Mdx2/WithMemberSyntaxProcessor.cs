/*
 * Validates one calculated-member definition inside a WITH clause, advancing a by-reference index
 * over the parent token's children so the caller sees both the new position and the next processor
 * to run. Validate checks the name, AS, an optionally quoted value, and an optional
 * comma-separated list of FORMAT_STRING, SOLVE_ORDER and NON_EMPTY_BEHAVIOR properties. Along the
 * way it registers the name with the parser's metadata manager when one exists. It then returns
 * the processor for what follows: another member, a set, a cell calculation, further WITH items or
 * SELECT. A bad token gets ErrorFlag and Message set and null is returned; running out of children
 * also returns null. On success, each private helper consumes one property assignment and leaves
 * childIndex just past its value.
 */
namespace CYNEZA.Olap.Mdx2
{
	internal class WithMemberSyntaxProcessor : SyntaxProcessor
	{
		internal WithMemberSyntaxProcessor(MdxParser parser) : base (parser)
		{
		}

		/// <summary>
		/// Entered with childIndex at or before the new member's name, for example right after the
		/// MEMBER keyword has been consumed; each stage advances, skips Whitespace tokens and
		/// returns null as soon as the children run out, so an unfinished definition stops without
		/// an error flag.
		/// </summary>
		internal override SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			if (childIndex > parent.Children.Count - 1)
			{
				return null;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}

			// The name must be a single MdxExpression token; its text is registered as a
			// calculated member only after it passes this check, and only when the parser has a
			// metadata manager.
			if (parent.Children[childIndex].Type == MdxToken.TokenType.MdxExpression)
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
				parent.Children[childIndex].Message = "";
				
				if (m_parser.MetadataManager != null)
					m_parser.MetadataManager.AddCalculatedMember(MdxToken.TokenValue(parent.Children[childIndex], ref expression));
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}

			childIndex = childIndex + 1;
			if (childIndex > parent.Children.Count - 1)
			{
				return null;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}

			// AS must be a Keyword token; the comparison goes through ToUpper, so a lowercase `as`
			// passes too.
			string tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type != MdxToken.TokenType.Keyword || tokenValue != "AS")
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}
			else
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
			}

			childIndex = childIndex + 1;
			if (childIndex > parent.Children.Count - 1)
			{
				return null;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}

			// The opening quote is treated as its own token; bSingleQuoted records it so that a
			// matching closing quote is demanded after the value, while an unquoted value is
			// accepted as well.
			bool bSingleQuoted = false;
			if (parent.Children[childIndex].Type == MdxToken.TokenType.SingleQuote)
			{
				bSingleQuoted = true;

				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				//Skip any whitespace characters
				while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				{
					childIndex = childIndex + 1;
				}
			}

			// The formula must be one child token whose ReturnType is Number, String or Variant;
			// any other ReturnType gets the expression error.
			if (parent.Children[childIndex].ReturnType == ReturnType.Number || parent.Children[childIndex].ReturnType == ReturnType.String || parent.Children[childIndex].ReturnType == ReturnType.Variant)
			{
				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				//Skip any whitespace characters
				while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				{
					childIndex = childIndex + 1;
				}
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Expected: <Mdx Expression>";
				return null;
			}

			// With an opening quote, the next non-whitespace token must close it; without one,
			// whatever follows is left to the separator check below.
			if (bSingleQuoted && parent.Children[childIndex].Type != MdxToken.TokenType.SingleQuote)
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Expected: \"'\"";
				return null;
			}
			else if (bSingleQuoted && parent.Children[childIndex].Type == MdxToken.TokenType.SingleQuote)
			{
				childIndex = childIndex + 1;
			}

			// Validation stops here when the value or its closing quote was the last child.
			if (childIndex > parent.Children.Count - 1)
			{
				return null;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}

			// A comma falls through to the property loop below; MEMBER, SET, CELL CALCULATION and
			// SELECT end this definition and return the next clause's processor, with childIndex
			// already past that keyword and any whitespace.
			tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type == MdxToken.TokenType.Separator && tokenValue == ",")
			{
				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				//Skip any whitespace characters
				while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				{
					childIndex = childIndex + 1;
				}
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "MEMBER")
			{
				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				//Skip any whitespace characters
				while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				{
					childIndex = childIndex + 1;
				}
				// MEMBER starts another calculated member, so a fresh instance of this processor
				// continues from the next name token.
				return new WithMemberSyntaxProcessor(m_parser);
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SET")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				//Skip any whitespace characters
				while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				{
					childIndex = childIndex + 1;
				}
				// SET hands off to WithSetSyntaxProcessor, positioned on the first non-whitespace
				// token after SET.
				return new WithSetSyntaxProcessor(m_parser);
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CELL")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				//Skip any whitespace characters
				while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				{
					childIndex = childIndex + 1;
				}

				tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
				// CELL is accepted only as the start of CELL CALCULATION; if anything else follows
				// CELL, that following token is flagged.
				if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CALCULATION")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex = childIndex + 1;
					if (childIndex > parent.Children.Count - 1)
					{
						return null;
					}
					//Skip any whitespace characters
					while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					{
						childIndex = childIndex + 1;
					}
					return new CellCalculationSyntaxProcessor(m_parser);
				}
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SELECT")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				//Skip any whitespace characters
				while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				{
					childIndex = childIndex + 1;
				}
				return new SelectSyntaxProcessor(m_parser);
			}
			else
			{
				// Any other token after the value is flagged and validation stops.
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}


			// Reached only through the comma branch above, since every other branch returns. The
			// loop consumes one property per pass: `, SOLVE_ORDER = 2, NON_EMPTY_BEHAVIOR =
			// [Measures].[Sales]` runs it twice.
			tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			while (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && (tokenValue == "FORMAT_STRING" || tokenValue == "NON_EMPTY_BEHAVIOR" || tokenValue == "SOLVE_ORDER"))
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;

				// Each helper starts on the property keyword and, on success, leaves childIndex on
				// the token right after the value without skipping trailing whitespace, so the
				// token read next is exactly that one.
				if (tokenValue == "FORMAT_STRING")
				{
					ValidateFormatString(ref expression, ref parent, ref childIndex);
				}
				else if (tokenValue == "SOLVE_ORDER")
				{
					ValidateSolveOrder(ref expression, ref parent, ref childIndex);
				}
				else if (tokenValue == "NON_EMPTY_BEHAVIOR")
				{
					ValidateNonEmptyBehavior(ref expression, ref parent, ref childIndex);
				}
				// A helper that runs past the last child leaves childIndex at Count, and this
				// check turns that into a null return.
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}

				tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
				// After a property, a comma lets the loop test the next token for another property
				// keyword; the clause keywords end the definition the same way as in the branch
				// after the value.
				if (parent.Children[childIndex].Type == MdxToken.TokenType.Separator && tokenValue == ",")
				{
					childIndex = childIndex + 1;
					if (childIndex > parent.Children.Count - 1)
					{
						return null;
					}
					//Skip any whitespace characters
					while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					{
						childIndex = childIndex + 1;
					}
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SELECT")
				{
					childIndex = childIndex + 1;
					if (childIndex > parent.Children.Count - 1)
					{
						return null;
					}
					//Skip any whitespace characters
					while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					{
						childIndex = childIndex + 1;
					}
					return new SelectSyntaxProcessor(m_parser);
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "MEMBER")
				{
					childIndex = childIndex + 1;
					if (childIndex > parent.Children.Count - 1)
					{
						return null;
					}
					//Skip any whitespace characters
					while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					{
						childIndex = childIndex + 1;
					}
					return new WithMemberSyntaxProcessor(m_parser);
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SET")
				{
					childIndex = childIndex + 1;
					if (childIndex > parent.Children.Count - 1)
					{
						return null;
					}
					//Skip any whitespace characters
					while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					{
						childIndex = childIndex + 1;
					}
					return new WithSetSyntaxProcessor(m_parser);
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CELL")
				{
					childIndex = childIndex + 1;
					if (childIndex > parent.Children.Count - 1)
					{
						return null;
					}
					//Skip any whitespace characters
					while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					{
						childIndex = childIndex + 1;
					}

					tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
					if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CALCULATION")
					{
						childIndex = childIndex + 1;
						if (childIndex > parent.Children.Count - 1)
						{
							return null;
						}
						//Skip any whitespace characters
						while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						{
							childIndex = childIndex + 1;
						}
						return new CellCalculationSyntaxProcessor(m_parser);
					}
					parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
					parent.Children[childIndex].Message = "Unexpected Token.";
					return null;
				}
				else
				{
					parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
					parent.Children[childIndex].Message = "Unexpected Token.";
					return null;
				}

				tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			}

			// After the loop, the current token is the one that did not start a property: a comma
			// here hands the rest of the WITH clause to WithSyntaxProcessor, and SELECT ends it.
			if (childIndex > parent.Children.Count - 1)
			{
				return null;
			}

			tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type == MdxToken.TokenType.Separator && tokenValue == ",")
			{
				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				//Skip any whitespace characters
				while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				{
					childIndex = childIndex + 1;
				}
				return new WithSyntaxProcessor(m_parser);
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SELECT")
			{
				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				//Skip any whitespace characters
				while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				{
					childIndex = childIndex + 1;
				}
				return new SelectSyntaxProcessor(m_parser);
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}
		}

		/// <summary>
		/// Consumes `FORMAT_STRING = '...'` starting on the keyword. Only the = and the opening
		/// quote are checked; every token up to the next SingleQuote is skipped unvalidated. With
		/// children [FORMAT_STRING][ws][=][ws]['][text]['] and childIndex 0, it finishes at 7. On
		/// an error the offending token is flagged and childIndex is left on it.
		/// </summary>
		private void ValidateFormatString(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			childIndex = childIndex + 1;
			if (childIndex > parent.Children.Count - 1)
			{
				return;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}

			string tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type != MdxToken.TokenType.CompOp || tokenValue != "=")
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
				parent.Children[childIndex].Message = "";
			}

			childIndex = childIndex + 1;
			if (childIndex > parent.Children.Count - 1)
			{
				return;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}
			if (parent.Children[childIndex].Type != MdxToken.TokenType.SingleQuote)
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}

			childIndex = childIndex + 1;
			if (childIndex > parent.Children.Count - 1)
			{
				return;
			}
			// If no closing quote exists, the scan stops at Count and returns there.
			while (parent.Children[childIndex].Type != MdxToken.TokenType.SingleQuote)
			{
				childIndex = childIndex + 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return;
				}
			}
			childIndex = childIndex + 1;
		}

		/// <summary>
		/// Consumes `SOLVE_ORDER = n`: after the = it accepts any single token whose ReturnType is
		/// Number and steps past it. With [SOLVE_ORDER][ws][=][ws][2] and childIndex 0, it ends at
		/// 5.
		/// </summary>
		private void ValidateSolveOrder(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			childIndex = childIndex + 1;
			if (childIndex > parent.Children.Count - 1)
			{
				return;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}

			string tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type != MdxToken.TokenType.CompOp || tokenValue != "=")
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
				parent.Children[childIndex].Message = "";
			}

			childIndex = childIndex + 1;
			if (childIndex > parent.Children.Count - 1)
			{
				return;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}
			if (parent.Children[childIndex].ReturnType != ReturnType.Number)
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}

			childIndex = childIndex + 1;
		}

		/// <summary>
		/// Same steps as ValidateSolveOrder, except that the single token after = must have
		/// ReturnType Member.
		/// </summary>
		private void ValidateNonEmptyBehavior(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			childIndex = childIndex + 1;
			if (childIndex > parent.Children.Count - 1)
			{
				return;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}

			string tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type != MdxToken.TokenType.CompOp || tokenValue != "=")
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
				parent.Children[childIndex].Message = "";
			}

			childIndex = childIndex + 1;
			if (childIndex > parent.Children.Count - 1)
			{
				return;
			}
			//Skip any whitespace characters
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex = childIndex + 1;
			}
			if (parent.Children[childIndex].ReturnType != ReturnType.Member)
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}

			childIndex = childIndex + 1;
		}
	}
}
