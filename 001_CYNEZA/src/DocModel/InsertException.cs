using System;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Raised when an insertion into the document model fails.
	/// </summary>
	public class InsertException:Exception
	{
		/// <summary>
		/// Holds the text given at construction, which this class's Message property returns.
		/// </summary>
		private string m_message;
		public InsertException(string message)
		{
			m_message = message;
		}
		public string Message { get { return m_message; } }
	}
}
