using System;
using CYNEZA.DocModel;

namespace CYNEZA.DocFunctions
{
	/// <summary>
	/// fn{MdxExpression(datasource, cube, expression[, dimension])}: the value of an MDX expression
	/// evaluated as a calculated member of the dimension (the measures when none is named) in the
	/// cube of one of the document's data sources.
	/// </summary>
	public class MdxExpression : Function
	{
		private Document m_document;
		private string m_datasourceName;
		private string m_cubeName;
		private string m_expression;
		private string m_dimension = "Measures";

		public MdxExpression(Document document, string datasourceName, string cubeName, string expression)
		{
			m_document = document;
			m_datasourceName = datasourceName;
			m_cubeName = cubeName;
			m_expression = expression;
		}

		public MdxExpression(Document document, string datasourceName, string cubeName, string expression, string dimension)
			: this(document, datasourceName, cubeName, expression)
		{
			m_dimension = dimension;
		}

		public override object Evaluate()
		{
			int i = m_document.DataSources.IndexOfKey(m_datasourceName);
			if (i < 0)
				return "DataSource '" + m_datasourceName + "' was not found in the current section.";
			IDataSource ds = m_document.DataSources.GetByIndex(i);
			return ds.GetInfo("MdxExpression", m_cubeName, m_expression, m_dimension);
		}

		public override Type ReturnType()
		{
			return typeof(string);
		}
	}
}
