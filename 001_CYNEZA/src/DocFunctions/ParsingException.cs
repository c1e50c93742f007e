/*
 * An Exception subclass that adds no members of its own and can be built with or without a
 * message.
 */
using System;

namespace CYNEZA.DocFunctions
{
	public class ParsingException : Exception
	{
		public ParsingException()
		{
		}
		public ParsingException(string message) : base (message) {}
	}
}
