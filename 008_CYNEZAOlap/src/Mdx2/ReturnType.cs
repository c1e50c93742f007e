using System;

namespace CYNEZA.Olap.Mdx2
{
	/// <summary>
	/// The type an MDX token or function yields. The names are also the returnType values of
	/// FunctionSpecifications.xml, read with Enum.Parse.
	/// </summary>
	internal enum ReturnType
	{
		Uninitialized,
		NA,
		Boolean,
		Number,
		String,
		Constant,
		Null,
		Variant,
		ValueExpression,
		Cube,
		Dimension,
		Hierarchy,
		Level,
		Member,
		MemberOrSet,
		Set,
		Tuple,
		Property
	}
}
