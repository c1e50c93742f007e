using System.Collections.Generic;
using CYNEZA.IQ.ASPivot;
using Microsoft.ReportingServices.DataProcessing;
using Microsoft.ReportingServices.Interfaces;
using Xunit;

namespace CYNEZA.Tests.ASPivot
{
	/// <summary>
	/// The report's parameters given to the data extension the way a report server gives them:
	/// after the command text, whose header names a default. Unlicensed: the cells read #LICENSE!,
	/// the row members show which rows come back.
	/// </summary>
	public class ASPivotParameterTests
	{
		[Fact]
		public void PassedParameterValueSelectsTheRowsNotTheHeaderDefault()
		{
			ASPivotConnection connection = new ASPivotConnection();
			((IExtension)connection).SetConfiguration("<License><CustomerName></CustomerName><LicenseKey></LicenseKey></License>");
			Assert.False(connection.Licensed);
			IDbConnection db = connection;
			db.ConnectionString = "Data Source=localhost;Initial Catalog=Sample";
			db.Open();
			IDbCommand command = db.CreateCommand();
			command.CommandText = "/*\r\nParameter:@Category=[Product].[Product].[Category].&[AC]\r\n*/\r\n"
				+ "SELECT {[Measures].[Sales Amount]} ON COLUMNS, {@Category.Children} ON ROWS FROM [Sales]";
			IDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = "Category";
			parameter.Value = "[Product].[Product].[Category].&[CL]";
			command.Parameters.Add(parameter);

			List<string> rows = new List<string>();
			using (IDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				while (reader.Read())
				{
					// The row member's caption follows the column member's caption, unique name and depth.
					rows.Add((string)reader.GetValue(3));
				}
			}
			db.Close();

			// Clothing's subcategories, not Accessories' (Helmets, Bottles).
			Assert.Equal(new[] { "Jerseys", "Shorts" }, rows);
		}
	}
}
