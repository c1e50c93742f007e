using System;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// A document function written as fn{Name(arguments)} in document text; the Parser builds it
	/// and puts its value in place of the tag.
	/// </summary>
	public abstract class Function
	{
		public abstract object Evaluate();

		public abstract Type ReturnType();
	}
}
