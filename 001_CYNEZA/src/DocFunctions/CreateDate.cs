/*
 * Returns a document's creation date as a string: the short date form by default, or the custom
 * format given at construction.
 */
namespace CYNEZA.DocFunctions
{
	using System;

	using CYNEZA.DocModel;
	public class CreateDate : Function
	{
		Document m_document;
		string m_format = null;
	
		public CreateDate(Document document)
		{
			m_document = document;
		}
		public CreateDate(Document document, string format)
		{
			m_document = document;
			m_format = format;
		}

		public override object Evaluate()
		{
			if (m_format == null)
			{
				return m_document.CreateDate.ToShortDateString();
			}

			// If the custom format is invalid, the exception's message becomes the result instead
			// of being thrown.
			try
			{
				return m_document.CreateDate.ToString(m_format);
			}
			catch(Exception ex)
			{
				return ex.Message;
			}
		}

		public override System.Type ReturnType()
		{
			return typeof(string);
		}
	}
}
