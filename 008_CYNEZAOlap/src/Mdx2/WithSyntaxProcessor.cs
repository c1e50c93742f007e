/*
 * Checks the token that follows WITH in an MDX token tree and chooses the processor for the rest
 * of the clause. Validate skips comments and matches MEMBER, SET or CELL CALCULATION without
 * regard to case. It then moves childIndex past those keywords and any comments after them.
 * Because childIndex is passed by ref, the processor it returns starts on the next real token; any
 * other token is flagged with an error message and null is returned.
 */
using System;

namespace CYNEZA.Olap.Mdx2 
{
	/// <summary>
	/// Validates the keyword that follows WITH.
	/// </summary>
	internal class WithSyntaxProcessor: SyntaxProcessor
	{
		internal WithSyntaxProcessor(MdxParser parser) : base(parser) {}

		/// <summary>
		/// Returns null both when no tokens remain and after writing ErrorFlag and Message onto the
		/// offending token; otherwise it returns the next processor with childIndex already
		/// advanced.
		/// </summary>
		internal override SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex)
		{
			#region Validate the MEMBER, SET or CELL Keyword

			if ( childIndex > parent.Children.Count - 1 )
				return null;

			while ( childIndex <= parent.Children.Count - 1 )
			{
				if ( parent.Children[childIndex].Type != MdxToken.TokenType.Comment )
					break;
				childIndex ++;
			}

			// Only a Keyword token can open the clause; an identifier or literal here is reported
			// on that token itself.
			if ( parent.Children[childIndex].Type != MdxToken.TokenType.Keyword )
			{
				parent.Children[childIndex].ErrorFlag = CYNEZA.Olap.Mdx2.MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Unexpected Token.";
				return null;
			}

			// Upper-casing makes the match case-insensitive, so 'member', 'Member' and 'MEMBER'
			// all take the first branch.
			string keyword = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();

			switch ( keyword )
			{
				case ("MEMBER") :
				{
					parent.Children[childIndex].Type = CYNEZA.Olap.Mdx2.MdxToken.TokenType.Keyword;
					childIndex ++;

					// Running out of tokens right after the keyword ends validation with null and
					// no error flag.
					if ( childIndex > parent.Children.Count - 1 )
						return null;
	
					while ( childIndex <= parent.Children.Count - 1 )
					{
						if ( parent.Children[childIndex].Type != MdxToken.TokenType.Comment )
							break;
						childIndex ++;
					}

					return new WithMemberSyntaxProcessor(m_parser);
				}

				case ("SET") :
				{
					parent.Children[childIndex].Type = CYNEZA.Olap.Mdx2.MdxToken.TokenType.Keyword;
					childIndex ++;

					if ( childIndex > parent.Children.Count - 1 )
						return null;

					while ( childIndex <= parent.Children.Count - 1 )
					{
						if ( parent.Children[childIndex].Type != MdxToken.TokenType.Comment )
							break;
						childIndex ++;
					}

					return new WithSetSyntaxProcessor(m_parser);
				}

				case ("CELL") :
				{
					parent.Children[childIndex].Type = CYNEZA.Olap.Mdx2.MdxToken.TokenType.Keyword;
					childIndex ++;

					if ( childIndex > parent.Children.Count - 1 )
						return null;

					while ( childIndex <= parent.Children.Count - 1 )
					{
						if ( parent.Children[childIndex].Type != MdxToken.TokenType.Comment )
							break;
						childIndex ++;
					}


					keyword = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
					// CELL alone is not accepted: 'WITH CELL CALCULATION' yields the cell
					// processor, while 'WITH CELL SET' flags SET with 'Expecting: <CALCULATION>'.
					if ( parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && keyword == "CALCULATION" )
					{
						parent.Children[childIndex].Type = CYNEZA.Olap.Mdx2.MdxToken.TokenType.Keyword;
						childIndex ++;

						if ( childIndex > parent.Children.Count - 1 )
							return null;

						while ( childIndex <= parent.Children.Count - 1 )
						{
							if ( parent.Children[childIndex].Type != MdxToken.TokenType.Comment )
								break;
							childIndex ++;
						}

						return new CellCalculationSyntaxProcessor(m_parser);
					}
					else
					{
						parent.Children[childIndex].ErrorFlag = CYNEZA.Olap.Mdx2.MdxToken.ErrorType.Error;
						parent.Children[childIndex].Message = "Expecting: <CALCULATION>";
						return null;
					}
				}
			}

			// Reached by any keyword other than the three handled, for example SELECT directly
			// after WITH.
			parent.Children[childIndex].ErrorFlag = CYNEZA.Olap.Mdx2.MdxToken.ErrorType.Error;
			parent.Children[childIndex].Message = "Expecting: <MEMBER>|<SET>|<CELL CALCULATION>";
			return null;

			#endregion
		}
	}
}
