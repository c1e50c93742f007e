using System;
using Microsoft.ReportingServices.DataProcessing;

namespace CYNEZA.IQ.ASPivot.Example
{
	/// <summary>
	/// A report server's part for the data extension: loads it by the type string of its entry in
	/// the server configuration, hands it that entry's Configuration, opens a connection to the
	/// sample cube, runs an MDX statement with the report's parameters and prints the field names
	/// and rows of the reader.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			// The Type attribute of the IQASPivot data extension entry (IQServerInstall writes it).
			Type type = Type.GetType("CYNEZA.IQ.ASPivot.ASPivotConnection,CYNEZA.IQ.ASPivot", true);
			IDbConnectionExtension connection = (IDbConnectionExtension)Activator.CreateInstance(type);
			Console.WriteLine("Extension: " + connection.LocalizedName);

			// The inner XML of the entry's Configuration element, as a demo install writes it: no
			// licence data, so every cell reads #LICENSE!.
			connection.SetConfiguration("<License><CustomerName></CustomerName><LicenseKey></LicenseKey></License>");
			connection.ConnectionString = args.Length > 0 ? args[0] : "Data Source=localhost;Initial Catalog=Sample";
			connection.Open();

			IDbCommand command = connection.CreateCommand();
			command.CommandText = args.Length > 1 ? args[1]
				: "SELECT {[Measures].[Sales Amount], [Measures].[Order Quantity]} ON COLUMNS, "
				+ "[Product].[Product].[Category].Members ON ROWS FROM [Sales]";
			// The report's parameters, given as name=value after the statement, are added after the text.
			for (int i = 2; i < args.Length; i++)
			{
				IDataParameter parameter = command.CreateParameter();
				parameter.ParameterName = args[i].Substring(0, args[i].IndexOf('='));
				parameter.Value = args[i].Substring(args[i].IndexOf('=') + 1);
				command.Parameters.Add(parameter);
			}
			IDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult);

			string[] names = new string[reader.FieldCount];
			for (int i = 0; i < reader.FieldCount; i++)
				names[i] = reader.GetName(i);
			Console.WriteLine(string.Join(" | ", names));
			while (reader.Read())
			{
				object[] values = new object[reader.FieldCount];
				for (int i = 0; i < reader.FieldCount; i++)
					values[i] = reader.GetValue(i);
				Console.WriteLine(string.Join(" | ", values));
			}
			reader.Dispose();
			command.Dispose();
			connection.Close();
			connection.Dispose();
			return 0;
		}
	}
}
