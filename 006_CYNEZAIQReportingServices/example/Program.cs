using System;
using System.Drawing;
using System.Windows.Forms;
using CYNEZA.IQ.ASPivot;
using Microsoft.ReportingServices.DataProcessing;
using Microsoft.ReportingServices.Interfaces;

namespace CYNEZA.IQ.ReportingServices.Example
{
	/// <summary>
	/// The report designer's part for the query designer: gives it a connection and a command of
	/// the data extension, shows its query designer control and tool bar on a form, activates the
	/// view when shown and deactivates it when closed, and prints the command text it leaves.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();

			IDbConnection connection = new ASPivotConnection(args.Length > 0 ? args[0] : "Data Source=localhost;Initial Catalog=Sample");
			IDbCommand command = connection.CreateCommand();
			command.CommandText = args.Length > 1 ? args[1]
				: "/*\r\nOPTIONS:False|False|True|True\r\n */\r\n"
				+ "SELECT {[Measures].[Sales Amount]} ON COLUMNS, [Product].[Product].[Category].Members ON ROWS FROM [Sales]";

			IQueryDesigner designer = new IQQueryDesigner();
			designer.Connection = connection;
			designer.Command = command;
			if (!designer.InitializeQueryDesigner())
				return;

			Form form = new Form();
			form.Text = "Query designer example";
			form.Size = new Size(800, 500);
			Control queryDesigner = designer.QueryDesigner;
			queryDesigner.Dock = DockStyle.Fill;
			Control toolBar = designer.ToolBar;
			toolBar.Dock = DockStyle.Top;
			form.Controls.Add(queryDesigner);
			form.Controls.Add(toolBar);
			form.Shown += delegate { designer.OnActivateView(); };
			form.FormClosing += delegate
			{
				designer.OnDeactivateView();
				Console.WriteLine(designer.Command.CommandText);
			};
			Application.Run(form);
			designer.Dispose();
		}
	}
}
