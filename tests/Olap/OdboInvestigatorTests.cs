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
    }
}
