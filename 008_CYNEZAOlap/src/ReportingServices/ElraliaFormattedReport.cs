/*
 * Builds a report definition from a QueryDocument and, for reports loaded from a reader or bytes,
 * rebuilds that QueryDocument from the report's first dataset. The document constructor sets page
 * size and margins, one data source, a main dataset with one string field per grid column, and a
 * filter dataset and parameter for each dimension that has a parameter definition. It then adds a
 * header textbox and a table whose detail cells take their value and every style attribute from
 * properties of the matching field. The QueryDocument property parses XML embedded in the first
 * dataset's query text and caches the result in the same field the document constructor fills.
 */
using System;
using System.Xml;
using System.IO;
using System.Data;
using System.Xml.Serialization;
using System.Globalization;

using CYNEZA.Reporting.ObjectModel;

namespace CYNEZA.Olap.ReportingServices
{
	/// <summary>
	/// Represents a Reporting Services report containing a formatted matrix grid.
	/// </summary>
	public class ElraliaFormattedReport : CYNEZA.Reporting.ObjectModel.Report
	{
		#region Instance Variables
		/// <summary>
		/// The table's DataSetName is set from this field, so the main dataset and the table always
		/// name the same dataset.
		/// </summary>
		private string m_dataSetName = "Main";
		/// <summary>
		/// Holds the document given to the constructor; the other constructors leave it null until
		/// the QueryDocument getter fills it.
		/// </summary>
		private QueryDocument m_document;
		#endregion
		#region Construction
		/// <summary>
		/// Initializes a new instance of ElraliaFormattedReport.
		/// </summary>
		public ElraliaFormattedReport(): base() {}
		/// <summary>
		/// Initializes a new instance of ElraliaFormattedReport.
		/// </summary>
		public ElraliaFormattedReport(XmlReader reader): base(reader) {}		
		/// <summary>
		/// Initializes a new instance of ElraliaFormattedReport.
		/// </summary>
		public ElraliaFormattedReport(byte[] definition): base(definition) {}
		/// <summary>
		/// Initializes a new instance of ElraliaFormattedReport.
		/// </summary>
		public ElraliaFormattedReport(QueryDocument document)
		{
			m_document = document;
			// Measure is called before any width, margin, header height or column size is read
			// from the document below.
			m_document.Measure();
			Language = CultureInfo.CurrentCulture.Name;
			// Paper sizes are treated as millimetres and divided by 25.4 mm per inch, so a width
			// of 210 gives a Size of about 8.27.
			Width = new Size(document.Section.Paper.Width / 25.4);
			Author = "Elralia";
			LeftMargin = new Size(document.Section.Paper.LeftMargin / 25.4);
			TopMargin = new Size(document.Section.Paper.TopMargin / 25.4);
			RightMargin = new Size(document.Section.Paper.RightMargin / 25.4);
			BottomMargin = new Size(document.Section.Paper.BottomMargin / 25.4);
	
			// The name is the text after the last '/' of RSName; for example, "/Data
			// Sources/Sales" gives "Sales", and a name with no '/' is used whole because
			// LastIndexOf returns -1. The cast throws if the data source is not an OlapDataSource.
			DataSource dataSource = new DataSource(((OlapDataSource) document.Table.DataSet.DataSource).RSName.Substring(((OlapDataSource) document.Table.DataSet.DataSource).RSName.LastIndexOf('/') + 1));
			dataSource.DataSourceReference = ((OlapDataSource) document.Table.DataSet.DataSource).RSName.Substring(((OlapDataSource) document.Table.DataSet.DataSource).RSName.LastIndexOf('/') + 1);
			DataSources.Add(dataSource);

			CYNEZA.Reporting.ObjectModel.DataSet dataSet = new CYNEZA.Reporting.ObjectModel.DataSet(m_dataSetName);
			dataSet.Query = new CYNEZA.Reporting.ObjectModel.Query(m_document.ParmMdx);
			dataSet.Query.DataSourceName = dataSource.DataSourceReference;
			for(int i=0; i<m_document.Table.ColumnCount; i++)
			{
				// Fields are named Column_0 to Column_n-1 by grid column index, and the detail-row
				// expressions below refer to these same names.
				dataSet.Fields.Add(new CYNEZA.Reporting.ObjectModel.Field("Column_" + i.ToString(), "Column_" + i.ToString(), typeof(string)));
			}
			// Add dataset
			DataSets.Add(dataSet);
			// The cast throws if the table's dataset is not an Investigator.
			Investigator investigator = (Investigator) document.Table.DataSet;
			for(int i=0; i<investigator.DimensionCount; i++)
			{
				SelectionTree dim = investigator.GetDimension(i);
				if(dim.ParameterDefinition != null)
				{
					// Substring(1) drops the caption's first character, and an empty caption
					// throws. The parameter name and ValidValues.DataSetName use the same trimmed
					// text, so the parameter stays linked to this dataset.
					dataSet = new CYNEZA.Reporting.ObjectModel.DataSet(dim.ParameterDefinition.Caption.Substring(1));
					dataSet.Query = new CYNEZA.Reporting.ObjectModel.Query(ParameterDefinition.GetFilterQuery(dim));
					dataSet.Query.DataSourceName = dataSource.DataSourceReference;
					// These field names must match the LabelField and ValueField set on the
					// parameter's valid values below.
					dataSet.Fields.Add(new CYNEZA.Reporting.ObjectModel.Field("Row_0_Caption", "Row_0_Caption", typeof(string)));
					dataSet.Fields.Add(new CYNEZA.Reporting.ObjectModel.Field("Row_0_UniqueName", "Row_0_UniqueName", typeof(string)));
					dataSet.Fields.Add(new CYNEZA.Reporting.ObjectModel.Field("Row_0_LevelDepth", "Row_0_LevelDepth", typeof(int)));
					// Add dataset
					DataSets.Add(dataSet);
					
					// Create parameter
					ReportParameter parameter = new ReportParameter(dim.ParameterDefinition.Caption.Substring(1), dim.ParameterDefinition.InitialSelection.GetMdx(dim), DataType.String, false);
	
					// MultiValue parameters enables the use of 'IN' operator in the MDX Query Designer
					if(dim.ParameterDefinition.InitialSelection.Count > 0)
					{
						parameter.MultiValue = true;
					}
					else
					{
						parameter.MultiValue = false; 
					}
					parameter.UsedInQuery = UsedInQuery.True;
					parameter.Prompt = dim.Caption;
					parameter.DefaultValue = null;
					parameter.ValidValues = new ValidValues();
					parameter.ValidValues.DataSetReference = new DataSetReference();
					parameter.ValidValues.DataSetReference.DataSetName = dim.ParameterDefinition.Caption.Substring(1);
					parameter.ValidValues.DataSetReference.LabelField = "Row_0_Caption";
					parameter.ValidValues.DataSetReference.ValueField = "Row_0_UniqueName";
					Parameters.Add(parameter);
				}
			}
			// Body height is given as the string "6.5" rather than as a number of inches.
			Body.Height = new Size("6.5");
			// Get header if it exists
			if(m_document.Section.FirstPageHeader != null && m_document.Section.FirstPageHeader.GetType() == typeof(CYNEZA.DocModel.DocTable.HFLayoutTable))
			{
				// Both the header and cell (0,0) must be exactly HFLayoutTable and DocText,
				// because GetType() equality rejects subclasses. A header table whose first cell
				// is not DocText adds no header textbox at all. Any other non-null header takes
				// the else branch.
				CYNEZA.DocModel.DocTable.HFLayoutTable hfTable = (CYNEZA.DocModel.DocTable.HFLayoutTable) m_document.Section.FirstPageHeader;
				if(hfTable.GetCell(0,0).GetType() == typeof(CYNEZA.DocModel.DocText))
				{
					CYNEZA.DocModel.DocText header = (CYNEZA.DocModel.DocText) hfTable.GetCell(0,0);
					Textbox textbox = new Textbox("Header");
					textbox.Value.Value = header.FormattedText;
					textbox.Style.Color = new Expression(CYNEZA.DocModel.Document.HexFromColor(header.Style.ForegroundColor));
					textbox.Style.FontFamily = new Expression(header.Style.FontDescriptor.Family);
					// A font size of 12 points becomes the string "12pt".
					textbox.Style.FontSize = new Expression(header.Style.FontDescriptor.SizeInPoints.ToString() + "pt");
					if(header.Style.FontDescriptor.Italic)
					{
						textbox.Style.FontStyle = new Expression("Italic");
					}
					else
					{
						textbox.Style.FontStyle = new Expression("Normal");
					}
					if(header.Style.FontDescriptor.Bold)
					{
						textbox.Style.FontWeight = new Expression("Bold");
					}
					else
					{
						textbox.Style.FontWeight = new Expression("Normal");
					}
					Body.ReportItems.Add(textbox);
				}
			}
			else
			{
				// With no layout-table header, the document name becomes the header, styled from
				// "Heading 1"; that entry must exist and be a Style, or the casts fail.
				Textbox textbox = new Textbox("Header");
				textbox.Value.Value = m_document.Name;
				textbox.Style.Color = new Expression(CYNEZA.DocModel.Document.HexFromColor(((CYNEZA.DocModel.Style) m_document.Styles["Heading 1"]).ForegroundColor));
				textbox.Style.FontFamily = new Expression(((CYNEZA.DocModel.Style) m_document.Styles["Heading 1"]).FontDescriptor.Family);
				textbox.Style.FontSize = new Expression(((CYNEZA.DocModel.Style) m_document.Styles["Heading 1"]).FontDescriptor.SizeInPoints + "pt");
				if(((CYNEZA.DocModel.Style) m_document.Styles["Heading 1"]).FontDescriptor.Italic)
				{
					textbox.Style.FontStyle = new Expression("Italic");
				}
				else
				{
					textbox.Style.FontStyle = new Expression("Normal");
				}
				if(((CYNEZA.DocModel.Style) m_document.Styles["Heading 1"]).FontDescriptor.Bold)
				{
					textbox.Style.FontWeight = new Expression("Bold");
				}
				else
				{
					textbox.Style.FontWeight = new Expression("Normal");
				}
				Body.ReportItems.Add(textbox);
			}		
			Table table = new Table("tblMain");
			Body.ReportItems.Add(table);
			if(m_document.Section.FirstPageHeader != null)
			{
				// The table is placed below the first page header's height, even when no header
				// textbox was added above. With no header, it starts at 0.5.
				table.Top = new Size(m_document.Section.FirstPageHeader.Height / 25.4);
			}
			else
			{
				table.Top = new Size(0.5);
			}
			table.DataSetName = m_dataSetName;
			// Construct table columns 
			int headerColumns = 0;
			// Each grid column adds one report column, plus a spacer column before it when
			// SpaceBefore is positive. Row-label columns get 0.1 extra. Example: three columns
			// with RowLabelCount 1 and SpaceBefore 5 on column 2 give four report columns, the
			// spacer being about 0.197 wide.
			for(int i=0; i<m_document.Table.ColumnCount; i++)
			{
				if(m_document.Table.ColumnAttributes[i].SpaceBefore > 0)
				{
					table.TableColumns.Add(new TableColumn((m_document.Table.ColumnAttributes[i].SpaceBefore / 25.4)));
					headerColumns++;
				}
				if(i < m_document.Table.RowLabelCount)
				{
					table.TableColumns.Add(new TableColumn((m_document.Table.ColumnAttributes[i].Size / 25.4) + 0.1));
				}
				else
				{
					table.TableColumns.Add(new TableColumn((m_document.Table.ColumnAttributes[i].Size / 25.4)));
				}
				headerColumns++;
			}
			// headerColumns is incremented once for every column added above, so it equals
			// TableColumns.Count and the header row covers every column.
			TableRow row = new TableRow(headerColumns, new Size(0.1), "h_t");
			table.Header.TableRows.Add(row);
			for(int i=0; i<headerColumns; i++)
			{
				Textbox textbox = (Textbox) row.TableCells[i].ReportItems[0];
				textbox.Value.Value = "";
			}
			row = new TableRow(table.TableColumns.Count, new Size(0.1), "t");
			table.Details.TableRows.Add(row);
			// column tracks the report column while i tracks the grid column; they differ by the
			// number of spacer columns passed so far.
			int column = 0;
			for(int i=0; i<m_document.Table.ColumnCount; i++)
			{
				if(m_document.Table.ColumnAttributes[i].SpaceBefore > 0)
				{
					Textbox textbox = (Textbox) row.TableCells[column].ReportItems[0];
					// Spacer cells hold a 1pt "*" in white on white, which keeps the cell
					// non-empty without visible text.
					textbox.Value.Value = "*";
					textbox.Style.BackgroundColor = new Expression("#ffffff");
					textbox.Style.Color = new Expression("#ffffff");
					textbox.Style.FontSize = new Expression("1pt");
					column++;
				}
				Textbox value = (Textbox) row.TableCells[column].ReportItems[0];
				value.CanGrow = true;
				// For i = 2 this yields =Fields!Column_2("FormattedValue"). The value and each
				// style attribute below read a named property of that field, so the dataset's
				// query must supply all of them.
				value.Value.Value = "=Fields!Column_" + i.ToString() + "(\"FormattedValue\")";
				value.Style.BackgroundColor.Value = "=Fields!Column_" + i.ToString() + "(\"BackgroundColor\")";
				value.Style.Color.Value = "=Fields!Column_" + i.ToString() + "(\"Color\")";
				value.Style.TextAlign.Value = "=Fields!Column_" + i.ToString() + "(\"TextAlign\")";
				value.Style.FontFamily.Value = "=Fields!Column_" + i.ToString() + "(\"FontFamily\")";
				value.Style.FontSize.Value = "=Fields!Column_" + i.ToString() + "(\"FontSize\")";
				value.Style.FontStyle.Value = "=Fields!Column_" + i.ToString() + "(\"FontStyle\")";
				value.Style.FontWeight.Value = "=Fields!Column_" + i.ToString() + "(\"FontWeight\")";
				value.Style.BorderStyle.Left.Value = "=Fields!Column_" + i.ToString() + "(\"BorderLeftStyle\")";
				value.Style.BorderWidth.Left.Value = "=Fields!Column_" + i.ToString() + "(\"BorderLeftWidth\")";
				value.Style.BorderColor.Left.Value = "=Fields!Column_" + i.ToString() + "(\"BorderLeftColor\")";
				value.Style.BorderStyle.Right.Value = "=Fields!Column_" + i.ToString() + "(\"BorderRightStyle\")";
				value.Style.BorderWidth.Right.Value = "=Fields!Column_" + i.ToString() + "(\"BorderRightWidth\")";
				value.Style.BorderColor.Right.Value = "=Fields!Column_" + i.ToString() + "(\"BorderRightColor\")";
				value.Style.BorderStyle.Top.Value = "=Fields!Column_" + i.ToString() + "(\"BorderTopStyle\")";
				value.Style.BorderWidth.Top.Value = "=Fields!Column_" + i.ToString() + "(\"BorderTopWidth\")";
				value.Style.BorderColor.Top.Value = "=Fields!Column_" + i.ToString() + "(\"BorderTopColor\")";
				value.Style.BorderStyle.Bottom.Value = "=Fields!Column_" + i.ToString() + "(\"BorderBottomStyle\")";
				value.Style.BorderWidth.Bottom.Value = "=Fields!Column_" + i.ToString() + "(\"BorderBottomWidth\")";
				value.Style.BorderColor.Bottom.Value = "=Fields!Column_" + i.ToString() + "(\"BorderBottomColor\")";
				column++;
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Returns the constructed QueryDocument.
		/// </summary>		
		public QueryDocument QueryDocument
		{
			get	
			{ 
				// The document is built only once; later calls return the cached instance.
				if(m_document == null)
				{
					if(DataSets.Count == 0)
					{
						throw new Exception("ElraliaFormattedReport::get_QueryDocument - The report contains no datasets.");
					}
					string queryText = DataSets[0].Query.CommandText;
					int start = queryText.IndexOf("QUERYDOCUMENT:") + "QUERYDOCUMENT:".Length;
					int finish = queryText.IndexOf("*/");
					queryText = queryText.Substring(start, finish - start);

					TextReader reader = new StringReader(queryText);
					XmlDocument document = new XmlDocument();
					document.Load(reader);
					QueryDocument queryDocument = new QueryDocument();
					queryDocument.Load(document, true, false);
					// Caching here means every later access returns this same instance.
					m_document = queryDocument;
				}
				return m_document; 
			}
		}
		#endregion
	}
}
