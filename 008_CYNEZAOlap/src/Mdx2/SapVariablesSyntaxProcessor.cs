/*
 * Checks a parent token's children, from childIndex on, for a SAP VARIABLES clause, marking the
 * matched words as keywords and setting error flags and messages on tokens that don't match. After
 * skipping whitespace, Validate expects SAP and then VARIABLES, and clears the errors on every
 * child after them. It moves childIndex forward by reference and returns null on every path.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CYNEZA.Olap.Mdx2;

namespace CYNEZA.Olap.Mdx2
{
	internal class SapVariablesSyntaxProcessor : SyntaxProcessor
	{
		internal SapVariablesSyntaxProcessor(MdxParser parser)
			: base(parser)
		{
		}

		override internal SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			// Validate that we have a SAP VARIABLES clause
			if (childIndex > parent.Children.Count - 1)
			{
				// Nothing is left to check when the index is already past the last child.
				return null;
			}
			while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace)
			{
				childIndex += 1;
			}
			if (childIndex > parent.Children.Count - 1)
			{
				return null;
			}
			// ToUpper makes the match ignore case, so "sap" and "Sap" both count.
			if (parent.Children[childIndex].Type == MdxToken.TokenType.UnquotedString && (MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper() == "SAP"))
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
				parent.Children[childIndex].Message = "";
				parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
				childIndex += 1;
				if (childIndex > parent.Children.Count - 1)
				{
					return null;
				}
				if (parent.Children[childIndex].Type == MdxToken.TokenType.UnquotedString && (MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper() == "VARIABLES"))
				{
					parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
					parent.Children[childIndex].Message = "";
					parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
					childIndex += 1;
					// Every child after VARIABLES is consumed, so childIndex ends equal to
					// Children.Count.
					while (childIndex <= parent.Children.Count - 1)
					{
						string tokenValue = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
						// Contains tests for a substring of the joined list, so "GE" matches, and
						// so does a fragment such as "CLU" from INCLUDING.
						if ("INCLUDING:EXCLUDING:GE:GT:LE:LT:EQ:NE".Contains(tokenValue))
						{
							// Keywords
							parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
						}
						parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
						parent.Children[childIndex].Message = "";
						childIndex += 1;
					}
				}
				else
				{
					parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
					parent.Children[childIndex].Message = "Expecting: <VARIABLES>";
				}
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Expecting: <WHERE>";
			}
			return null;
		}
	}
}
