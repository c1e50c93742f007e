/*
 * Checks a whole document: XML save and load, measuring and pagination, painting, printing, and
 * expanding fn{...} functions. Most tests start from MakeDocument, built with
 * DocEditingTests.NewSection and NewTable, so the second section's body is the 2x2 table. The last
 * tests round-trip pie and chart attributes alone through their own Save and Load.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Xml;
using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;
using Xunit;

namespace CYNEZA.Tests.DocModel
{
    public class DocumentTests
    {
        // Two sections: the first holds a text and a 40x30 image, the second a table bound to a
        // 2x2 UserDataSet and a text with document functions.
        private static Document MakeDocument()
        {
            Document document = new Document();
            // The sections come in creation order, so "Second" has index 1.
            Section first = DocEditingTests.NewSection(document);
            Section second = DocEditingTests.NewSection(document);
            second.Name = "Second";

            DocText text = new DocText(first);
            text.Text = "Sales report";
            first.InsertElement(text, null, false);
            // The bitmap is solid red, and its 40-pixel width is checked after loading.
            Bitmap bitmap = new Bitmap(40, 30);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(Color.Red);
            DocImage image = new DocImage(first);
            image.Image = bitmap;
            first.InsertElement(image, null, false);

            DocEditingTests.NewTable(second);
            DocText functions = new DocText(second);
            // Each fn{...} call is expanded when the document is measured, for example into "Page
            // 2 of Second".
            functions.Text = "Page fn{PageNumber()} of fn{SectionName()}";
            second.InsertElement(functions, null, false);
            return document;
        }

        private static string SectionsXml(Document document)
        {
            XmlDocument xml = new XmlDocument();
            document.Save(xml);
            // Only the sections element is compared, so anything the document saves outside it is
            // left out of the round-trip comparison.
            return xml.DocumentElement["sections"].OuterXml;
        }

        [Fact]
        public void SavesAndLoadsTheSameContent()
        {
            Document document = MakeDocument();
            ((DocImage)document.Sections.GetByIndex(0).Body.Successor).FixedHeight = 12.5f;
            XmlDocument xml = new XmlDocument();
            // Saved under a culture that writes twelve and a half as 12,5.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE, twelve and a half is written 12,5. Loading under the restored culture
            // must still yield 12.5f, and the culture is restored in finally even if Save throws.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                document.Save(xml);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Document loaded = new Document();
            loaded.Load(xml, false, false);

            // Both documents are saved again and their sections compared, so anything lost or
            // changed by the load shows up as a difference.
            Assert.Equal(SectionsXml(document), SectionsXml(loaded));
            Assert.Equal(2, loaded.SectionCount);
            Assert.Equal("Second", loaded.Sections.GetByIndex(1).Name);
            DocElement body = loaded.Sections.GetByIndex(0).Body;
            Assert.Equal("Sales report", ((DocText)body).Text);
            Assert.Equal(40, ((DocImage)body.Successor).Image.Width);
            Assert.Equal(12.5f, ((DocImage)body.Successor).FixedHeight);
            DocTable table = (DocTable)loaded.Sections.GetByIndex(1).Body;
            Assert.Equal(12.5, table.DataSet.GetData(1, 1).Data);
            Assert.Equal("North", table.DataSet.GetData(0, 1).Data);
        }

        [Fact]
        public void PaginatesAndPaintsAPage()
        {
            Document document = MakeDocument();
            document.Measure();
            // Each section gives one page here, so there are two.
            Assert.Equal(2, document.PageCount);

            Bitmap page = new Bitmap(800, 1100);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                Rectangle display = new Rectangle(0, 0, page.Width, page.Height);
                document.Paint(new ScaledGraphics(g, 1, 0, 0), ref display);
            }

            // Every second pixel in each direction is sampled, a quarter of 800 by 1100, which is
            // 220,000 pixels. More than 100 non-white pixels count as drawn content.
            int inked = 0;
            for (int x = 0; x < page.Width; x += 2)
                for (int y = 0; y < page.Height; y += 2)
                    if (page.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                        inked++;
            Assert.True(inked > 100, "the page is blank");
        }

        [Fact]
        public void PrintsEveryPageOfEverySectionOnce()
        {
            // PrintPage is driven the way PrintDocument drives it, on a page of 1/100 inch units.
            Document document = MakeDocument();
            PageSettings settings = new PageSettings();
            int printed = 0;
            bool more = true;
            // The loop follows HasMorePages as PrintDocument does. The cap of 10 stops a document
            // that keeps asking for pages, and the count must be exactly 2, one page per section.
            while (more && printed < 10)
            {
                using (Bitmap page = new Bitmap(827, 1169))
                using (Graphics g = Graphics.FromImage(page))
                {
                    // The margins are 100 on each side, so the bounds are 827 - 200 = 627 wide and
                    // 1169 - 200 = 969 high.
                    PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(100, 100, 627, 969), new Rectangle(0, 0, 827, 1169), settings);
                    document.PrintPage(null, e);
                    more = e.HasMorePages;
                    printed++;
                }
            }
            Assert.Equal(2, printed);
            // After the last page, the document is no longer in its printing state.
            Assert.False(document.Printing);
        }

        [Fact]
        public void ExpandsPageNumberAndSectionName()
        {
            Document document = MakeDocument();
            document.Measure();
            // NextPage moves to page 2, which lies in the section named "Second", so both
            // functions expand with those values.
            document.NextPage();

            DocText functions = (DocText)document.Section.Body.Successor;
            Assert.Equal("Page 2 of Second", functions.FormattedText);
        }

        [Fact]
        public void PieAspectOfOneHundredSurvivesSaveAndLoad()
        {
            PieAttributes pie = new PieAttributes();
            // 100 is the value checked for surviving a save and load.
            pie.Aspect = 100;
            XmlDocument xml = new XmlDocument();
            xml.AppendChild(xml.CreateElement("root"));
            XmlElement saved = pie.Save(xml.DocumentElement);

            PieAttributes loaded = new PieAttributes();
            loaded.Load(saved, null);
            Assert.Equal(100, loaded.Aspect);
        }

        [Fact]
        public void PieTitleLegendAndBorderSurviveSaveAndLoad()
        {
            PieAttributes pie = new PieAttributes();
            pie.ShowTitle = false;
            pie.LegendStyle = PieLegendStyle.None;
            pie.LegendFont = new FontDescriptor("Verdana", 12);
            pie.BorderWidth = 3;
            XmlDocument xml = new XmlDocument();
            xml.AppendChild(xml.CreateElement("root"));

            PieAttributes loaded = new PieAttributes();
            loaded.Load(pie.Save(xml.DocumentElement), null);
            Assert.False(loaded.ShowTitle);
            Assert.Equal(PieLegendStyle.None, loaded.LegendStyle);
            Assert.Equal(12, loaded.LegendFont.SizeInPoints);
            Assert.Equal(3, loaded.BorderWidth);
        }

        private static ChartStyle SaveAndLoad(ChartStyle style)
        {
            XmlDocument xml = new XmlDocument();
            xml.AppendChild(xml.CreateElement("root"));
            ChartStyle loaded = new ChartStyle();
            // The style is loaded into a fresh ChartStyle, so only values that were saved can
            // appear in the result.
            loaded.Load(style.Save(xml.DocumentElement), "1,0,0,4");
            return loaded;
        }

        [Fact]
        public void ChartStyleOfMoreThanAHundredElementsSurvivesSaveAndLoad()
        {
            ChartStyle style = new ChartStyle();
            // 101 elements, one more than a hundred.
            style.ElementCount = 101;
            Assert.Equal(101, SaveAndLoad(style).ChartElements.Length);
        }

        [Fact]
        public void ChartAxisFontSurvivesSaveAndLoad()
        {
            ChartStyle style = new ChartStyle();
            style.AxisFont = new FontDescriptor("Arial", 12);
            Assert.Equal("Arial", SaveAndLoad(style).AxisFont.Family);
        }

        [Fact]
        public void CreateDateWithoutArgumentsExpandsToTheShortDate()
        {
            Document document = new Document();
            Section section = DocEditingTests.NewSection(document);
            DocText text = new DocText(section);
            text.Text = "fn{CreateDate()}";
            section.InsertElement(text, null, false);
            document.Measure();

            // With no arguments, CreateDate() expands to the document's CreateDate in the current
            // culture's short date format.
            Assert.Equal(document.CreateDate.ToShortDateString(), text.FormattedText);
        }
    }
}
