/*
 * Validates one SET definition inside an MDX WITH clause: a name token, the keyword AS, and a set
 * optionally wrapped in single quotes. After a comma it also accepts FORMAT_STRING and SOLVE_ORDER
 * properties in either order, then chooses the processor for whatever comes next. Validate walks
 * the parent token's Children list and moves the shared childIndex by reference, so the returned
 * processor resumes on the first non-whitespace token after what was consumed. The two private
 * helpers consume a property's "= value" part and leave childIndex just after the value, where
 * Validate reads the next separator or keyword. Problems are recorded on the offending token's
 * ErrorFlag and Message, and null is returned both after an error and when the children run out.
 */
using System;

namespace CYNEZA.Olap.Mdx2
{
	internal class WithSetSyntaxProcessor : SyntaxProcessor
	{
		internal WithSetSyntaxProcessor(MdxParser parser) : base(parser) { }

		/// <summary>
		/// Every return of null where no token gets flagged means the list ended mid-definition;
		/// this method does not report that case as an error itself.
		/// </summary>
		internal override SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			if (childIndex > parent.Children.Count-1)
				return null;
			while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return null;
			// The set's name must be a single MdxExpression token. A valid name has ErrorFlag
			// reset to None and Message emptied, so a mark set on it before this call does not
			// survive.
			if (parent.Children[childIndex].Type == MdxToken.TokenType.MdxExpression)
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
				parent.Children[childIndex].Message = "";
				// The name's text goes to the metadata manager only when one is attached; without
				// one, validation carries on and nothing is registered.
				if (m_parser.MetadataManager != null)
					m_parser.MetadataManager.AddCalculatedMember(MdxToken.TokenValue(parent.Children[childIndex], ref expression));
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}
			childIndex++;
			if (childIndex > parent.Children.Count-1)
				return null;
			while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return null;
			// Both the token type and its upper-cased text are checked, so text reading "as" that
			// was not lexed as a Keyword still fails here.
			string tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "AS")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}
			childIndex++;
			if (childIndex > parent.Children.Count-1)
				return null;
			while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return null;
			// isQuotedSet records that an opening quote was consumed, so the code after the set
			// knows to demand a closing quote. Example: name at 4, whitespace at 5, AS at 6,
			// whitespace at 7, quote at 8, set at 9, quote at 10, whitespace at 11, SELECT at 12.
			// The quote at 8 sets the flag, the set at 9 passes, the quote at 10 closes it, and
			// SELECT at 12 returns a SelectSyntaxProcessor with childIndex moved to 13 or beyond.
			bool isQuotedSet = false;
			if (parent.Children[childIndex].Type == MdxToken.TokenType.SingleQuote)
			{
				isQuotedSet = true;
				childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
			}
			// Only the token's ReturnType is tested, not its kind, so one token typed as Set
			// stands for the whole set expression; any other ReturnType gets the message
			// "Expected: <Set>".
			if (parent.Children[childIndex].ReturnType == ReturnType.Set)
			{
				childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Expected: <Set>";
				return null;
			}
			// With an opening quote, the next non-whitespace token after the set must be a single
			// quote. An unquoted set skips this check and goes straight to the separator test.
			if (isQuotedSet && parent.Children[childIndex].Type != MdxToken.TokenType.SingleQuote)
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Expected: \"'\"";
				return null;
			}
			else if (isQuotedSet && parent.Children[childIndex].Type == MdxToken.TokenType.SingleQuote)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return null;
			while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return null;
			// The token after the set decides the path. A comma leads on to a property below.
			// MEMBER, SET, CELL CALCULATION or SELECT end this definition and return the matching
			// processor, with childIndex already past the keyword and any whitespace.
			tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type == MdxToken.TokenType.Separator && tokenValue == ",")
			{
				childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "MEMBER")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					childIndex++;
				return new WithMemberSyntaxProcessor(m_parser);
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SET")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					childIndex++;
				// A further SET returns a fresh WithSetSyntaxProcessor, which repeats this whole
				// check for the next definition.
				return new WithSetSyntaxProcessor(m_parser);
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CELL")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
				if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CALCULATION")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					return new CellCalculationSyntaxProcessor(m_parser);
				}
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SELECT")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					childIndex++;
				return new SelectSyntaxProcessor(m_parser);
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}
			// Only the comma branch reaches this point. A comma must be followed by FORMAT_STRING
			// or SOLVE_ORDER, and any other token is flagged as unexpected.
			tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "FORMAT_STRING")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				// ValidateFormatString consumes "= 'text'" and leaves childIndex on the token
				// right after the closing quote. That token is read below as it stands, with no
				// whitespace skipped first.
				ValidateFormatString(ref expression, ref parent, ref childIndex);
				if (childIndex > parent.Children.Count-1)
					return null;
				tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
				// After FORMAT_STRING, a comma means SOLVE_ORDER must come next. SELECT, MEMBER,
				// SET or CELL CALCULATION instead end the definition here with the matching
				// processor.
				if (parent.Children[childIndex].Type == MdxToken.TokenType.Separator && tokenValue == ",")
				{
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SELECT")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					return new SelectSyntaxProcessor(m_parser);
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "MEMBER")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					return new WithMemberSyntaxProcessor(m_parser);
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SET")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					return new WithSetSyntaxProcessor(m_parser);
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CELL")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
					if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CALCULATION")
					{
						parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
						childIndex++;
						if (childIndex > parent.Children.Count-1)
							return null;
						while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
							childIndex++;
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
				// Following FORMAT_STRING and a comma, SOLVE_ORDER is the only accepted property.
				// Once its value is consumed, control drops to the final separator check after
				// this if-chain.
				tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
				if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SOLVE_ORDER")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					ValidateSolveOrder(ref expression, ref parent, ref childIndex);
				}
				else
				{
					parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
					parent.Children[childIndex].Message = "Unexpected Token.";
					return null;
				}
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SOLVE_ORDER")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				ValidateSolveOrder(ref expression, ref parent, ref childIndex);
				if (childIndex > parent.Children.Count-1)
					return null;
				tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
				if (parent.Children[childIndex].Type == MdxToken.TokenType.Separator && tokenValue == ",")
				{
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SELECT")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					return new SelectSyntaxProcessor(m_parser);
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "MEMBER")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					return new WithMemberSyntaxProcessor(m_parser);
				}
				else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CELL")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
					if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "CALCULATION")
					{
						parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
						childIndex++;
						if (childIndex > parent.Children.Count-1)
							return null;
						while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
							childIndex++;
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
				// After SOLVE_ORDER and a comma, FORMAT_STRING must follow. When its value is
				// consumed, both properties have been given and the separator check below runs.
				tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
				if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "FORMAT_STRING")
				{
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					ValidateFormatString(ref expression, ref parent, ref childIndex);
				}
				else
				{
					parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
					parent.Children[childIndex].Message = "Unexpected Token.";
					return null;
				}
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}
			
			// Reached only once both properties are in place. A comma here returns a
			// WithSyntaxProcessor, SELECT returns a SelectSyntaxProcessor, and any other token is
			// flagged "Unexpected Token.".
			if (childIndex > parent.Children.Count-1)
				return null;
			tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type == MdxToken.TokenType.Separator && tokenValue == ",")
			{
				childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					childIndex++;
				return new WithSyntaxProcessor(m_parser);
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && tokenValue == "SELECT")
			{
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				childIndex++;
				if (childIndex > parent.Children.Count-1)
					return null;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
					childIndex++;
				return new SelectSyntaxProcessor(m_parser);
			}
			
			parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
			parent.Children[childIndex].Message = "Unexpected Token.";
			return null;
		}

		/// <summary>
		/// Consumes a FORMAT_STRING property's "= 'text'" part, starting with childIndex on the
		/// FORMAT_STRING keyword. It reports nothing to the caller: on error it flags the token and
		/// returns with childIndex still on it, and on success childIndex ends one past the closing
		/// quote.
		/// </summary>
		private void ValidateFormatString(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			childIndex++;
			if (childIndex > parent.Children.Count-1)
				return;
			while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return;
			string tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			// The equals sign must be a CompOp token whose text is "=". A valid one has any
			// earlier mark cleared, in the same way as the set's name.
			if (parent.Children[childIndex].Type == MdxToken.TokenType.CompOp && tokenValue == "=")
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
				parent.Children[childIndex].Message = "";
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}
			childIndex++;
			if (childIndex > parent.Children.Count-1)
				return;
			while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return;
			// The value must open with a single quote. Every token up to the next single quote is
			// skipped unchecked, whatever the quoted text was split into. If no closing quote
			// exists, childIndex ends past the last child and the caller sees the end of input.
			if (parent.Children[childIndex].Type == MdxToken.TokenType.SingleQuote)
			{
				childIndex++;
				while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type != MdxToken.TokenType.SingleQuote)
					childIndex++;
				if (childIndex > parent.Children.Count-1)
					return;
				childIndex++;
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}
		}
		/// <summary>
		/// Consumes a SOLVE_ORDER property's "= n" part the same way, starting on the SOLVE_ORDER
		/// keyword. On success childIndex ends one past the value, and on error it stays on the
		/// flagged token.
		/// </summary>
		private void ValidateSolveOrder(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			childIndex++;
			if (childIndex > parent.Children.Count-1)
				return;
			while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return;
			string tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			if (parent.Children[childIndex].Type == MdxToken.TokenType.CompOp && tokenValue == "=")
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
				parent.Children[childIndex].Message = "";
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}
			childIndex++;
			if (childIndex > parent.Children.Count-1)
				return;
			while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return;
			// The value is judged by its ReturnType alone, so any token typed as Number passes;
			// nothing checks its sign or range.
			if (parent.Children[childIndex].ReturnType != ReturnType.Number)
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return;
			}
			else
			{
				childIndex++;
			}
		}
	}
}
