/*
 * Validates the slicer clause of an MDX query by walking a parent token's children with an index
 * passed by reference. A WHERE token is accepted whether it was tokenized as a Keyword or as a
 * Function, and is retyped as a Keyword. The method then jumps to the next CELL token without
 * checking anything in between, and hands off to CellPropertiesSyntaxProcessor. A bare CELL token
 * is handed off unchanged; any other token is flagged with an error and null is returned.
 */
namespace CYNEZA.Olap.Mdx2
{
	internal class WhereSyntaxProcessor : SyntaxProcessor
	{
		internal WhereSyntaxProcessor(MdxParser parser) : base (parser)
		{
		}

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

			// WHERE directly followed by a parenthesis can arrive as a Function token, so both
			// forms count as WHERE.
			if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper() == "WHERE") || (parent.Children[childIndex].Type == MdxToken.TokenType.Function && parent.Children[childIndex].FunctionSpecification.Name.ToUpper() == "WHERE"))
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
				parent.Children[childIndex].Message = "";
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
				// Nothing between WHERE and CELL is validated here: for `WHERE
				// ([Measures].[Sales]) CELL PROPERTIES VALUE` childIndex stops on CELL, or at
				// Count when no CELL follows.
				while (childIndex < parent.Children.Count && MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper() != "CELL")
				{
					childIndex = childIndex + 1;
				}
			}
			else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper() == "CELL")
			{
				// childIndex is not advanced, so the next processor starts on the CELL token
				// itself.
				return new CellPropertiesSyntaxProcessor(m_parser);
			}
			else
			{
				parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Expecting: <WHERE>";
				return null;
			}

			return new CellPropertiesSyntaxProcessor(m_parser);
		}
	}
}
