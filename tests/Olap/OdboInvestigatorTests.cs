using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CYNEZA.Common.Utils;
using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;
using CYNEZA.Olap;
using Xunit;

namespace CYNEZA.Tests.Olap
{
    // The ODBO path (OdboInvestigator, OdboDataSource over the ADODB/ADOMD stand-ins) on the
    // stand-in's sample database.
    [Collection("Investigator licence")]
    public class OdboInvestigatorTests : IClassFixture<LicensedFixture>
    {
        private const string OdboConnection = "Provider=MSOLAP.2;Data Source=localhost;Initial Catalog=Sample;Integrated Security=SSPI";

        private static Investigator Layout(Investigator investigator)
        {
            investigator.Cube = "Sales";
            investigator.ColumnAxis.AddDimension(investigator.GetDimension("[Measures]"));
            investigator.RowAxis.AddDimension(investigator.GetDimension("[Product].[Product]"));
            investigator.Execute();
            return investigator;
        }

        [Fact]
        public void ExecuteGivesTheSameGridAsTheAdomdInvestigator()
        {
            Investigator odbo = Layout(new OdboInvestigator(OdboConnection));
            Investigator adomd = Layout(new AdomdInvestigator("Provider=MSOLAP.3;Data Source=localhost;Initial Catalog=Sample;Integrated Security=SSPI"));

            Assert.Equal(adomd.ColumnCount, odbo.ColumnCount);
            Assert.Equal(adomd.RowCount, odbo.RowCount);
            for (int column = 0; column < odbo.ColumnCount; column++)
            {
                for (int row = 0; row < odbo.RowCount; row++)
                {
                    DataField expected = adomd.GetData(column, row);
                    DataField actual = odbo.GetData(column, row);
                    Assert.Equal(expected.FieldType, actual.FieldType);
                    Assert.Equal(expected.Data, actual.Data);
                    Assert.Equal(expected.FormattedValue, actual.FormattedValue);
                }
            }
        }

        [Fact]
        public void DataSourceCountsChildrenListsCubesAndGivesACellValue()
        {
            OdboDataSource source = new OdboDataSource(OdboConnection);

            Assert.Equal("Sales", source.GetInfo("cubes", null));
            // Bikes has two subcategories; a leaf product has none.
            Assert.Equal(2, source.GetChildCount("Sales", "[Product].[Product].[Category].&[BK]"));
            Assert.Equal(0, source.GetChildCount("Sales", "[Product].[Product].[Product].&[BK-R]"));
            // A document text's CellValue without a slicer: the Sales Amount of Bikes.
            Document document = new Document();
            document.DataSources.Add("DS", source);
            Assert.Equal("61,800", document.Parser.ParseDocText("fn{CellValue(\"#,##0\", false, \"DS\", \"Sales\", \"[Measures].[Sales Amount]\", \"[Product].[Product].[Category].&[BK]\")}"));
        }

        // Runs the call while a timer gives the answer to each dialog it opens (Mono's MessageBox is a form too).
        internal static void Answering(Action<Form> answer, Action call)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal) { answer(f); return; }
            };
            timer.Start();
            try { call(); } finally { timer.Dispose(); }
        }

        [Fact]
        public void ParentOfAMemberIsFoundAndTheAllMemberHasNone()
        {
            Investigator inv = new OdboInvestigator(OdboConnection);
            inv.Cube = "Sales";
            SelectionTree products = inv.GetDimension("[Product].[Product]");
            Assert.Equal("[Product].[Product].[Category].&[BK]", inv.OlapDataSource.GetParentUniqueName(products, "[Product].[Product].[Subcategory].&[BK1]"));
            Assert.Null(inv.OlapDataSource.GetParentUniqueName(products, "[Product].[Product].[All Products]"));
        }

        [Fact]
        public void SavedDataSourceLeavesOutThePasswordTheUserEntered()
        {
            // The stand-in's database folder names the source, so its cached log-on stays out of the other tests.
            OdboDataSource source = new OdboDataSource("Provider=MSOLAP.2;Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Databases") + ";Initial Catalog=Sample");
            // The user answers the log-on prompt.
            Answering(delegate(Form f) { f.Controls[1].Text = "bob"; f.Controls[3].Text = "secret"; f.DialogResult = DialogResult.OK; },
                delegate { Assert.Equal("Sales", source.GetInfo("cubes", null)); });
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement("Document"));
            Assert.DoesNotContain("secret", source.Save(document.DocumentElement).GetAttribute("connectionString"));
        }

        [Fact]
        public void ServerDataSourceThatFailsToOpenGivesTheErrorAfterRetry()
        {
            OdboDataSource source = new OdboDataSource("Provider=MSOLAP.2;Data Source=localhost;Initial Catalog=NoSuch;Integrated Security=SSPI");
            source.ServerId = Guid.NewGuid();
            source.AllowMessageBox = true;
            Exception error = null;
            // The user answers Retry to the failed open.
            Answering(delegate(Form f) { f.DialogResult = DialogResult.Retry; }, delegate { error = Record.Exception(() => source.Cubes); });
            Assert.Contains("'NoSuch'", error.Message);
        }

        // Sales Amount and Order Count on columns, the children of Mountain Bikes on rows.
        private static Investigator WriteLayout(string connection)
        {
            Investigator inv = new OdboInvestigator(connection);
            inv.Cube = "Sales";
            inv.MeasuresDimension.FindNode("[Measures].[Sales Amount]").Show();
            inv.MeasuresDimension.FindNode("[Measures].[Order Count]").Show();
            inv.RowAxis.AddDimension(inv.GetDimension("[Product].[Product]"));
            inv.RowAxis.SelectedTuple.SetList(InvestigatorQueryTests.List("[Product].[Product]", "[Product].[Product].[Subcategory].&[BK1]", SelectionState.Children), 0);
            inv.Execute();
            return inv;
        }

        [Fact]
        public void WriteAfterARefusedWriteIsStored()
        {
            string folder = GridTests.SampleCopy();
            string connection = "Provider=MSOLAP.2;Data Source=" + folder + ";Initial Catalog=Sample;Integrated Security=SSPI";
            // The refused write is logged; without a support service no error report dialog waits for an answer.
            string supportUrl = Logger.SupportUrl;
            Logger.SupportUrl = null;
            // A culture that writes one thousand and a half as 1000,5.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Investigator inv = WriteLayout(connection);
                // Order Count is a count measure, which the engine does not write back.
                inv.UpdateCell(inv.RowLabelCount + 1, inv.ColumnLabelCount, 5.0);
                inv.UpdateCell(inv.RowLabelCount, inv.ColumnLabelCount, 1000.5);

                Investigator again = WriteLayout(connection);
                Assert.Equal(1000.5, Convert.ToDouble(again.GetData(again.RowLabelCount, again.ColumnLabelCount).Data), 6);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                Logger.SupportUrl = supportUrl;
                Directory.Delete(folder, true);
            }
        }
    }
}
