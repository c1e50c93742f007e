using System;

namespace CYNEZA.Olap.Mdx2
{
	/// <summary>
	/// Base of the statement processors. Each one checks the tokens of its clause, starting at
	/// childIndex, and returns the processor for the next clause, or null when the chain ends.
	/// </summary>
	internal abstract class SyntaxProcessor
	{
		protected MdxParser m_parser;

		internal SyntaxProcessor(MdxParser parser)
		{
			m_parser = parser;
		}

		internal abstract SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex);
	}
}
