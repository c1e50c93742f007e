/*
 * Evaluates to the dimension selection text that a named dataset reports for a named dimension. It
 * looks for the dataset in its own section first, then in each document section in order.
 */
using System;

namespace CYNEZA.DocFunctions
{
	public class DimSelection : CYNEZA.DocModel.Function
	{
		private CYNEZA.DocModel.Section m_section = null;
		private string m_datasetName = string.Empty;
		private string m_dimensionName = string.Empty;

		public DimSelection(CYNEZA.DocModel.Section section, string datasetName, string dimensionName)
		{
			this.m_section = section;
			this.m_datasetName = datasetName;
			this.m_dimensionName = dimensionName;
		}

		public override object Evaluate()
		{
			// First look in this section for local dataset, 
			// then look in whole of document.
			CYNEZA.DocModel.DocTable.IDataSet ds = this.m_section.GetDataSet(this.m_datasetName);
			if (ds == null)
			{
				for (int i = 0; i < this.m_section.Document.Sections.Count; i++)
				{
					CYNEZA.DocModel.Section section = this.m_section.Document.Sections.GetByIndex(i);
					ds = section.GetDataSet(this.m_datasetName);
					if (ds != null)
						break;
				}
			}
			// When no section holds the dataset, a message string is returned as the value instead
			// of throwing.
			if (ds == null)
				return "DataSet '" + this.m_datasetName + "' was not found in the current section.";

			// Only the first element of the returned array is used, cast to string.
			return (string)ds.GetInfo("dimselection", new object[] { this.m_dimensionName })[0];
		}

		public override Type ReturnType()
		{
			return typeof(string);
		}
	}
}
