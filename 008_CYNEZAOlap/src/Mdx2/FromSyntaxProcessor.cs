/*
 * Checks the FROM clause of a parsed MDX query. It skips whitespace, requires the next token to be
 * an expression, and marks that token as a cube when it names the investigator's cube. It then
 * skips trailing whitespace and returns a WHERE processor, or returns null when there is no cube,
 * no token is left, or the token is not an expression.
 */
using System;

namespace CYNEZA.Olap.Mdx2
{
	internal class FromSyntaxProcessor: SyntaxProcessor
	{
		internal FromSyntaxProcessor(MdxParser parser): base(parser)
		{
		}

		// overridden method
		internal override SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			// 이차원 큐브에 대해 cube name 체크(parsing 단계에서 체크)
			if (m_parser.Investigator == null || m_parser.Investigator.Cube == null)
				return null;

			// Find CubeName Child
			if (childIndex > parent.Children.Count-1)
				return null;
			while (childIndex < parent.Children.Count && (parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace))
			{
				childIndex = childIndex + 1;
			}

			if (parent.Children[childIndex].Type != MdxToken.TokenType.MdxExpression)
			{
				parent.Children[childIndex].ErrorFlag=MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message="Unexpected Token.";
				return null;
			}

			if (m_parser.MetadataManager!=null && parent.Children!=null)
			{
				string strCubeName=MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
				// Brackets and case are ignored, so "[Sales]" matches a cube named "sales". A name
				// that does not match keeps its flag and message unchanged.
				if (strCubeName.Replace("[","").Replace("]","").ToLower()==m_parser.Investigator.Cube.ToLower())
				{
					parent.Children[childIndex].ErrorFlag=MdxToken.ErrorType.None;
					parent.Children[childIndex].Message="Cube: "+MdxToken.TokenValue(parent.Children[childIndex], ref expression);
					parent.Children[childIndex].ReturnType=ReturnType.Cube;
				}
			}
			childIndex = childIndex + 1;

			if (childIndex > parent.Children.Count-1)
				return null;
			while (childIndex < parent.Children.Count && (parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace))
			{
				childIndex = childIndex + 1;
			}
			// childIndex, passed by ref, now points at the first non-whitespace token after the
			// cube name, which is where the WHERE processor starts.
			return new WhereSyntaxProcessor(m_parser);
		}
	}
}
