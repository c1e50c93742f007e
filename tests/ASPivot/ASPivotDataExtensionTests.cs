using System.Collections.Generic;
using CYNEZA.IQ.ASPivot;
using Microsoft.ReportingServices.DataProcessing;
using Microsoft.ReportingServices.Interfaces;
using Xunit;

namespace CYNEZA.Tests.ASPivot
{
	/// <summary>
	/// The data extension called the way a report server calls it, on the sample cube Sales.
	/// </summary>
	public class ASPivotDataExtensionTests
	{
		[Fact]
		public void UnlicensedMdxWithHeaderParameterReadsRowsWithLicenseCells()
		{
			ASPivotConnection connection = new ASPivotConnection();
			// A licence key the configuration names but that is not valid leaves the extension unlicensed.
			((IExtension)connection).SetConfiguration("<Configuration><CustomerName>Test</CustomerName><LicenseKey>NOT-A-KEY</LicenseKey></Configuration>");
			IDbConnection db = connection;
			db.ConnectionString = "Data Source=localhost;Initial Catalog=Sample";
			db.Open();
			IDbCommand command = db.CreateCommand();
			command.CommandText = "/*\r\nParameter:@Category:[Product].[Product].[Category].&[BK]\r\n*/\r\n"
				+ "SELECT {[Measures].[Sales Amount]} ON COLUMNS, {@Category.Children} ON ROWS FROM [Sales]";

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
			db.Close();

			Assert.False(connection.Licensed);
			Assert.Equal(new[] { "Road Bikes", "Mountain Bikes" }, captions);
		}
	}
}
