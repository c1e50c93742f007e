/*
 * Builds a report in memory with a data source, an MDX data set, a multi-value parameter and a
 * one-cell table, serializes it to RDL bytes through Definition, and parses those bytes with the
 * formatted-report class. The assertions check that query text, field types, sizes, parameter
 * settings and cell expressions survive the trip. A final check confirms that writing the parsed
 * report again gives the same RDL text.
 */
using System.Text;
using CYNEZA.Olap.ReportingServices;
using CYNEZA.Reporting.ObjectModel;
using Xunit;

namespace CYNEZA.Tests.Olap
{
    // The RDL object model: a report written as RDL reads back with the same content.
    public class ReportObjectModelTests
    {
        [Fact]
        public void ReportWritesRdlAndReadsItBack()
        {
            Report report = new Report();
            report.Language = "en-US";
            report.Author = "Elralia";
            // 210 / 25.4 is 8.2677165... inches; read back, it prints as "8.26772in", to five
            // decimal places.
            report.Width = new Size(210 / 25.4);
            DataSource dataSource = new DataSource("Sales");
            dataSource.DataSourceReference = "Sales";
            report.DataSources.Add(dataSource);
            DataSet dataSet = new DataSet("Data");
            // The query text, including the comment inside it, is expected back character for
            // character.
            dataSet.Query = new Query("SELECT {} ON COLUMNS FROM [Sales] /*QUERYDOCUMENT:<doc/>*/");
            dataSet.Query.DataSourceName = "Sales";
            dataSet.Fields.Add(new Field("Column_0", "Column_0", typeof(string)));
            report.DataSets.Add(dataSet);
            ReportParameter parameter = new ReportParameter("Product", "[Product].[Product].[All Products]", DataType.String, false);
            parameter.MultiValue = true;
            parameter.UsedInQuery = UsedInQuery.True;
            parameter.ValidValues = new ValidValues();
            parameter.ValidValues.DataSetReference = new DataSetReference();
            parameter.ValidValues.DataSetReference.DataSetName = "Product";
            parameter.ValidValues.DataSetReference.ValueField = "Row_0_UniqueName";
            report.Parameters.Add(parameter);
            report.Body.Height = new Size("6.5");
            Table table = new Table("tblMain");
            table.DataSetName = "Data";
            table.TableColumns.Add(new TableColumn(1.25));
            // The row is built with its cells already holding report items, which is why the first
            // cell's first item can be cast to Textbox; the "t" argument reads back as the name
            // "t0".
            TableRow row = new TableRow(1, new Size(0.1), "t");
            table.Details.TableRows.Add(row);
            Textbox cell = (Textbox) row.TableCells[0].ReportItems[0];
            cell.Value.Value = "=Fields!Column_0(\"FormattedValue\")";
            // A style property can hold an expression rather than a literal, and the read-back
            // check expects the expression text unchanged.
            cell.Style.BorderColor.Left.Value = "=Fields!Column_0(\"BorderLeftColor\")";
            report.Body.ReportItems.Add(table);

            byte[] definition = report.Definition;
            ElraliaFormattedReport back = new ElraliaFormattedReport(definition);

            Assert.Equal("SELECT {} ON COLUMNS FROM [Sales] /*QUERYDOCUMENT:<doc/>*/", back.DataSets[0].Query.CommandText);
            Assert.Equal("Sales", back.DataSets[0].Query.DataSourceName);
            Assert.Equal(typeof(string), back.DataSets[0].Fields[0].Type);
            Assert.Equal("8.26772in", back.Width.ToString());
            Assert.True(back.Parameters[0].MultiValue);
            Assert.Equal(UsedInQuery.True, back.Parameters[0].UsedInQuery);
            Assert.Equal("Row_0_UniqueName", back.Parameters[0].ValidValues.DataSetReference.ValueField);
            Textbox backCell = (Textbox) ((Table) back.Body.ReportItems[0]).Details.TableRows[0].TableCells[0].ReportItems[0];
            Assert.Equal("t0", backCell.Name);
            Assert.Equal("=Fields!Column_0(\"BorderLeftColor\")", backCell.Style.BorderColor.Left.Value);
            // Comparing the UTF-8 text of both definitions shows that the reader keeps everything
            // the writer emits: a dropped or reordered element would change the second
            // serialization.
            Assert.Equal(Encoding.UTF8.GetString(definition), Encoding.UTF8.GetString(back.Definition));
        }
    }
}
