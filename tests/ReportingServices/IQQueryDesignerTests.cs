using System.Windows.Forms;
using CYNEZA.IQ.ASPivot;
using CYNEZA.IQ.ReportingServices;
using Microsoft.ReportingServices.DataProcessing;
using Xunit;

namespace CYNEZA.Tests.ReportingServices
{
	/// <summary>
	/// The query designer as the report designer hosts it: a connection and a command set, its control
	/// edited, the command read back (the Investigator dialog is not opened).
	/// </summary>
	public class IQQueryDesignerTests
	{
		private const string Mdx = "SELECT {[Measures].[Sales Amount]} ON COLUMNS, {@Category.Children} ON ROWS FROM [Sales]";

		[Fact]
		public void ParametersAndOptionsRoundTripThroughTheCommandText()
		{
			IQQueryDesigner designer = new IQQueryDesigner();
			designer.Connection = new ASPivotConnection("Data Source=localhost;Initial Catalog=Sample");
			IDbCommand command = new ASPivotCommand();
			command.CommandText = "/*\r\nParameter:@Category:[Product].[Product].[Category].&[BK]\r\nOPTIONS:True|False|False|True\r\n */\r\n" + Mdx;
			designer.Command = command;

			CheckBox indent = (CheckBox)designer.QueryDesigner.Controls.Find("m_indentCaptions", true)[0];
			CheckBox names = (CheckBox)designer.QueryDesigner.Controls.Find("m_includeHierarchyNamesInFieldNames", true)[0];
			Assert.True(names.Checked);
			Assert.False(indent.Checked);
			indent.Checked = true;

			string text = designer.Command.CommandText;
			Assert.Equal("/*\r\nParameter:@Category:[Product].[Product].[Category].&[BK]\r\nOPTIONS:True|False|True|True\r\n */\r\n" + Mdx, text);
			// The data extension reads the same parameter with its default from the rebuilt header.
			IDataParameter parameter = (IDataParameter)Assert.Single(command.Parameters);
			Assert.Equal("Category", parameter.ParameterName);
			Assert.Equal("[Product].[Product].[Category].&[BK]", parameter.Value);
		}

		[Fact]
		public void NewCommandWithoutTextOpensTheDesigner()
		{
			IQQueryDesigner designer = new IQQueryDesigner();
			// A new dataset's command has no text yet.
			designer.Command = new ASPivotCommand();

			Assert.Null(designer.Command.CommandText);
		}

		[Fact]
		public void CommentClosingOnTheLineOfItsTextLeavesTheStatementInTheEditor()
		{
			IQQueryDesigner designer = new IQQueryDesigner();
			IDbCommand command = new ASPivotCommand();
			command.CommandText = "/* Sales by category */ " + Mdx;
			designer.Command = command;

			Assert.Equal(Mdx, designer.QueryDesigner.Controls.Find("m_mdxEditControl", true)[0].Text);
		}
	}
}
