/*
 * Checks two things. First, converting a document to a snapshot writes the page functions' values
 * into each text, using the section that holds the text. Second, a mouse drag across rich text
 * selects exactly the dragged words. Both tests build documents with the DocEditingTests helpers.
 */
using System.Drawing;
using System.Windows.Forms;
using CYNEZA.DocModel;
using CYNEZA.DocModel.Text;
using Xunit;

namespace CYNEZA.Tests.DocModel
{
    public class PagesAndRichTextTests
    {
        [Fact]
        public void SnapshotFreezesThePageFunctionsOfTheSectionHoldingTheText()
        {
            // The first section stays current and is not measured yet, as in a view showing it.
            Document document = new Document();
            Section first = DocEditingTests.NewSection(document);
            first.Name = "Sales";
            DocText title = new DocText(first);
            title.Text = "Sales by region";
            first.InsertElement(title, null, false);
            Section second = DocEditingTests.NewSection(document);
            second.Name = "Notes";
            DocText notes = new DocText(second);
            notes.Text = "Page fn{PageNumber()} of fn{SectionName()}";
            second.InsertElement(notes, null, false);

            // The second section's text gets page 2 and the name "Notes", even though the first
            // section stays current and the document was never measured.
            document.ConvertToSnapshot();

            Assert.Equal("Page 2 of Notes", notes.Text);
            // Taking the snapshot leaves the current section where it was.
            Assert.Equal(1, document.SectionNumber);
        }

        [Fact]
        public void MouseDragOnRichTextSelectsTheDraggedText()
        {
            Section section = DocEditingTests.NewSection(new Document());
            DocFormattedText text = new DocFormattedText(section);
            section.InsertElement(text, null, false);
            text.Selected = true;
            text.InputFocus = true;
            // Measuring before typing gives the text a layout to type into. Measuring again
            // afterwards lets the mouse coordinates land on the typed characters.
            section.Document.Measure();
            DocEditingTests.Type(text, new DocView(), "hello wonderful world");
            section.Document.Measure();

            // The drag runs from x 120 to x 400 on the first line. The expected selection starts
            // at "wonderful" and runs to the end.
            text.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 120, 5, 0));
            text.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 400, 5, 0));
            using (Bitmap page = new Bitmap(800, 1100))
            using (Graphics g = Graphics.FromImage(page))
            {
                Rectangle display = new Rectangle(0, 0, page.Width, page.Height);
                // The selection is read after a paint, the same order a view would follow.
                section.Document.Paint(new ScaledGraphics(g, 1, 0, 0), ref display);
            }

            Assert.Equal("wonderful world", text.CopyText());
        }
    }
}
