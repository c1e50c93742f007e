/*
 * Starts validation of an MDX statement. It finds the first non-whitespace child token and
 * requires it to be the keyword WITH or SELECT. It then returns the processor for that clause,
 * with childIndex moved past the keyword and any whitespace after it. A null return ends the
 * chain: either the token was flagged "Unexpected Token." or the children ran out.
 */
using System;

namespace CYNEZA.Olap.Mdx2
{
	internal class BaseSyntaxProcessor : SyntaxProcessor
	{
		internal BaseSyntaxProcessor(MdxParser parser) : base(parser) { }

		internal override SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			// An index already past the last child means nothing is left to check, so null is
			// returned without marking any token.
			if (childIndex > parent.Children.Count-1)
				return null;
			while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
				childIndex++;
			if (childIndex > parent.Children.Count-1)
				return null;
			if (parent.Children[childIndex].Type != MdxToken.TokenType.Keyword)
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}
			// TokenValue reads the token's text out of expression, and upper-casing makes the
			// match case-insensitive, so "with" and "With" both take the WITH branch.
			string baseKeyword = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
			switch (baseKeyword)
			{
				case ("WITH"):
					childIndex++;
					if (childIndex > parent.Children.Count-1)
						return null;
					while (childIndex <= parent.Children.Count-1 && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
						childIndex++;
					return new WithSyntaxProcessor(m_parser);
				case ("SELECT"):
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
	}
}
