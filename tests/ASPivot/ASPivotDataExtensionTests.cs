using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CYNEZA.Common.Utils;
using CYNEZA.IQ.ASPivot;
using CYNEZA.Olap;
using CYNEZA.Tests.Olap;
using Microsoft.ReportingServices.DataProcessing;
using Microsoft.ReportingServices.Interfaces;
using Xunit;

namespace CYNEZA.Tests.ASPivot
{
	/// <summary>
	/// The data extension called the way a report server calls it, on the sample cube Sales.
	/// </summary>
	[Collection("Investigator licence")]
	public class ASPivotDataExtensionTests : IClassFixture<LicensedFixture>
	{
		private static IDbConnection Open()
		{
			ASPivotConnection connection = new ASPivotConnection();
			// A licence key the configuration names but that is not valid leaves the extension unlicensed.
			((IExtension)connection).SetConfiguration("<Configuration><CustomerName>Test</CustomerName><LicenseKey>NOT-A-KEY</LicenseKey></Configuration>");
			Assert.False(connection.Licensed);
			IDbConnection db = connection;
			db.ConnectionString = "Provider=MSOLAP.3;Data Source=localhost;Initial Catalog=Sample";
			db.Open();
			return db;
		}

		/// <summary>
		/// Runs the command and gives each row's member caption; unlicensed, every cell reads #LICENSE!.
		/// </summary>
		private static List<string> RowCaptions(IDbCommand command)
		{
			List<string> captions = new List<string>();
			using (IDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				while (reader.Read())
				{
					// The row member's caption follows the column member's caption, unique name and depth.
					captions.Add((string)reader.GetValue(3));
					Assert.Equal("#LICENSE!", reader.GetValue(reader.FieldCount - 1));
				}
			}
			return captions;
		}

		[Fact]
		public void UnlicensedMdxWithHeaderParameterReadsRowsWithLicenseCells()
		{
			IDbConnection db = Open();
			IDbCommand command = db.CreateCommand();
			command.CommandText = "/*\r\nParameter:@Category:[Product].[Product].[Category].&[BK]\r\n*/\r\n"
				+ "SELECT {[Measures].[Sales Amount]} ON COLUMNS, {@Category.Children} ON ROWS FROM [Sales]";

			List<string> captions = RowCaptions(command);
			db.Close();

			Assert.Equal(new[] { "Road Bikes", "Mountain Bikes" }, captions);
		}

		/// <summary>
		/// The report's parameter, added after the command text as a report server adds it, takes
		/// the place of the header's default.
		/// </summary>
		[Fact]
		public void PassedParameterValueSelectsTheRowsNotTheHeaderDefault()
		{
			IDbCommand command = Open().CreateCommand();
			command.CommandText = "/*\r\nParameter:@Category=[Product].[Product].[Category].&[AC]\r\n*/\r\n"
				+ "SELECT {[Measures].[Sales Amount]} ON COLUMNS, {@Category.Children} ON ROWS FROM [Sales]";
			IDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = "Category";
			parameter.Value = "[Product].[Product].[Category].&[CL]";
			command.Parameters.Add(parameter);

			// Clothing's subcategories, not Accessories' (Helmets, Bottles).
			Assert.Equal(new[] { "Jerseys", "Shorts" }, RowCaptions(command));
		}

		[Fact]
		public void PassedParameterNotDeclaredInTheHeaderIsSubstituted()
		{
			IDbCommand command = Open().CreateCommand();
			command.CommandText = "SELECT {[Measures].[Sales Amount]} ON COLUMNS, {@Category.Children} ON ROWS FROM [Sales]";
			IDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = "Category";
			parameter.Value = "[Product].[Product].[Category].&[CL]";
			command.Parameters.Add(parameter);
			// A failure is logged; without a support service no error report dialog waits for an answer.
			string supportUrl = Logger.SupportUrl;
			Logger.SupportUrl = null;
			try
			{
				Assert.Equal(new[] { "Jerseys", "Shorts" }, RowCaptions(command));
			}
			finally
			{
				Logger.SupportUrl = supportUrl;
			}
		}

		[Fact]
		public void OptionsGiveTheTableLayout()
		{
			IDbCommand command = Open().CreateCommand();
			// Hierarchy names in field names, IsTotal flags, indented captions, not pivoted.
			command.CommandText = "/*\r\nOPTIONS:True|True|True|False\r\n */\r\nSELECT {[Measures].[Sales Amount], [Measures].[Order Quantity]} ON COLUMNS, "
				+ "{[Product].[Product].[Category].&[BK], [Product].[Product].[Category].&[BK].Children} ON ROWS FROM [Sales]";

			List<string> rows = new List<string>();
			using (IDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				Assert.Equal(new[] { "Product_Product_Caption", "Product_Product_UniqueName", "Product_Product_LevelDepth", "IsTotal",
					"SalesAmount", "OrderQuantity", "SalesAmount_FORMATTED_VALUE", "OrderQuantity_FORMATTED_VALUE" },
					Enumerable.Range(0, reader.FieldCount).Select(reader.GetName));
				// The column headers come as the field properties of the cell fields.
				IDataReaderFieldProperties header = (IDataReaderFieldProperties)reader;
				Assert.Equal("Measures_Caption", header.GetPropertyName(5, 0));
				Assert.Equal("Order Quantity", header.GetPropertyValue(5, 0));
				while (reader.Read())
				{
					rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue)));
				}
			}
			Assert.Equal(new[] {
				"\u00A0Bikes|[Product].[Product].[Category].&[BK]|1|True|#LICENSE!|#LICENSE!|#LICENSE!|#LICENSE!",
				"\u00A0\u00A0Road Bikes|[Product].[Product].[Subcategory].&[BK1]|2|False|#LICENSE!|#LICENSE!|#LICENSE!|#LICENSE!",
				"\u00A0\u00A0Mountain Bikes|[Product].[Product].[Subcategory].&[BK2]|2|False|#LICENSE!|#LICENSE!|#LICENSE!|#LICENSE!" }, rows);
		}

		[Fact]
		public void QueryDocumentFromTheDesignerReadsItsTableRows()
		{
			// The header the query designer writes for a query document (the Investigator's licence is the fixture's).
			Investigator inv = InvestigatorQueryTests.OpenQuery("[Product].[Product]", "[Product].[Product].[All Products]");
			XmlDocument doc = new XmlDocument();
			new QueryDocument(inv).Save(doc);
			IDbCommand command = Open().CreateCommand();
			command.CommandText = "/*\n QUERYDOCUMENT:" + doc.OuterXml.Replace("*/", @"\*\/") + "\n */";

			List<object> rows = new List<object>();
			using (IDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				while (reader.Read())
				{
					rows.Add(reader.GetValue(0));
				}
			}
			Assert.Equal(new object[] { "", "Bikes", "Accessories", "Clothing" }, rows);
		}
	}
}
