using System.Windows.Forms;
using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;
using Xunit;

namespace CYNEZA.Tests.DocModel
{
    public class StyleRedrawTests
    {
        /// <summary>
        /// The print layout's font and format buttons change the selected element's style and mark
        /// the document modified (InvestigatorDialog2007.File.cs, m_fontCombo_Click); the view showing
        /// the document must then repaint, or the change is not seen until the next click in it.
        /// </summary>
        [Fact]
        public void MarkingTheDocumentModifiedRepaintsItsView()
        {
            Document document = new Document();
            DocTable table = DocEditingTests.NewTable(DocEditingTests.NewSection(document));
            using (Form form = new Form())
            {
                DocView view = new DocView();
                view.Dock = DockStyle.Fill;
                view.Document = document;
                form.Controls.Add(view);
                form.Show();
                Application.DoEvents();
                bool invalidated = false;
                view.Invalidated += delegate { invalidated = true; };

                table.SelectedStyle.FontDescriptor.Family = "DejaVu Serif";
                document.IsModified = true;
                document.Section.NeedMeasure = true;

                Assert.True(invalidated);
            }
        }
    }
}
