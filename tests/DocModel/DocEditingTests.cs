using System;
using System.Drawing;
using System.IO;
using HtmlTextWriter = System.Web.UI.HtmlTextWriter;
using System.Windows.Forms;
using System.Xml;
using CYNEZA.DocModel;
using CYNEZA.DocModel.Charts;
using CYNEZA.DocModel.DocTable;
using CYNEZA.DocModel.Text;
using Xunit;

namespace CYNEZA.Tests.DocModel
{
    public class DocEditingTests
    {
        internal static Section NewSection(Document document)
        {
            Section section = new Section(document);
            section._Initialize();
            document.AddSection(section);
            return section;
        }

        // A table bound to a 2x2 UserDataSet: one column label, one row label, one value.
        internal static DocTable NewTable(Section section)
        {
            UserDataSet data = new UserDataSet(1, 1, 1, 1);
            data.GetData(1, 0).Data = "Q1";
            data.GetData(0, 1).Data = "North";
            data.UpdateCell(1, 1, 12.5);
            DocTable table = new DocTable(section);
            table.DataSet = data;
            section.InsertElement(table, null, false);
            return table;
        }

        private static DocTable NewTable()
        {
            DocTable table = NewTable(NewSection(new Document()));
            table.Section.Document.Measure();
            return table;
        }

        private static string Xml(DocElement element)
        {
            XmlDocument xml = new XmlDocument();
            xml.AppendChild(xml.CreateElement("root"));
            return element.Save(xml.DocumentElement).OuterXml;
        }

        // Keys reach an element the way DocView passes them on: ProcessCmdKey, then KeyPress.
        private static void Key(DocFormattedText text, DocView viewer, Keys key, char c)
        {
            Message msg = new Message();
            text.ProcessCmdKey(ref msg, key, viewer);
            if (c != '\0') text.OnKeyPress(new KeyPressEventArgs(c));
        }

        internal static void Type(DocFormattedText text, DocView viewer, string s)
        {
            foreach (char c in s)
                Key(text, viewer, c == '\r' ? Keys.Return : Keys.A, c);
        }

        [Fact]
        public void TypingAndDeletingChangeTheTextAndItsLines()
        {
            Section section = NewSection(new Document());
            DocFormattedText text = new DocFormattedText(section);
            section.InsertElement(text, null, false);
            text.Selected = true;
            text.InputFocus = true;
            section.Document.Measure();
            DocView viewer = new DocView();

            Type(text, viewer, "hello");
            section.Document.Measure();
            float oneLine = text.Height;
            Type(text, viewer, "\rworld");
            section.Document.Measure();
            Assert.True(text.Height > oneLine * 1.5f, "the break makes a second line");
            text.SelectAll();
            Assert.Equal("hello<BR>\r\nworld", text.CopyText());

            // To the start of "world", then Backspace takes the break out and joins the words.
            for (int i = 0; i < 5; i++) Key(text, viewer, Keys.Left, '\0');
            Key(text, viewer, Keys.Back, '\0');
            section.Document.Measure();
            Assert.Equal(oneLine, text.Height);

            text.Selected = false;
            Assert.Contains("text=\"helloworld\"", Xml(text));
        }

        [Fact]
        public void RendersATableToHtmlWithItsCells()
        {
            DocTable table = NewTable();
            StringWriter html = new StringWriter();
            table.Section.RenderHtml(new HtmlTextWriter(html));

            string s = html.ToString();
            Assert.Contains(">Q1&nbsp;</div></td>", s);
            Assert.Contains(">North&nbsp;</div></td>", s);
            Assert.Contains(">12.5&nbsp;</div></td>", s);
        }

        // Runs act on the dialog of type T once its modal loop is running, then closes it.
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T)
                    {
                        timer.Stop();
                        try { act((T)f); }
                        finally { if (f.Visible) f.Close(); }
                        return;
                    }
                }
            };
            timer.Start();
        }

        private static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ChartDialogAppliesAPresetToTheTable()
        {
            DocTable table = NewTable();
            table.DisplayStyle = DocTableDisplayStyle.ChartAndTable;
            string before = Xml(table);

            WhenShown<ChartDialog>(d =>
            {
                ((RadioButton)Find(d, "m_rbArea")).Checked = true;
                ((Button)Find(d, "m_btnApply")).PerformClick();
                ((Button)Find(d, "m_btnClose")).PerformClick();
            });
            table.ShowChartProperties(null);

            string after = Xml(table);
            Assert.DoesNotContain("plotType=\"Area\"", before);
            Assert.Contains("plotType=\"Area\"", after);
        }

        [Fact]
        public void TableAttributesDialogWritesTheTable()
        {
            DocTable table = NewTable();
            Assert.DoesNotContain("mergeColumnCells", Xml(table));

            DialogResult result = DialogResult.None;
            WhenShown<TableAttributesDialog>(d =>
            {
                ((CheckBox)Find(d, "m_cbMergeColumnLabels")).Checked = false;
                ((Button)Find(d, "m_btnOK")).PerformClick();
            });
            result = new TableAttributesDialog(table).ShowDialog();

            Assert.Equal(DialogResult.OK, result);
            Assert.Contains("mergeColumnCells=\"False\"", Xml(table));
        }

        // A right click as the view takes it: OnMouseDown selects the cell under the point and builds the menu.
        private class ClickView : DocView
        {
            public void RightClick(RectangleF r)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Right, 1, (int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2), 0));
            }
        }

        private static int RowOf(DocTable table, string caption)
        {
            for (int j = 0; j < table.Cells.GetLength(1); j++)
                if (table.Cells[0, j].FormattedText == caption) return j;
            return -1;
        }

        [Fact]
        public void HideRowHidesTheClickedRowInATableWithAChart()
        {
            Document document = new Document();
            Section section = NewSection(document);
            UserDataSet data = new UserDataSet(1, 3, 1, 1);
            data.GetData(1, 0).Data = "Q1";
            string[] regions = { "North", "South", "West" };
            for (int r = 0; r < 3; r++)
            {
                data.GetData(0, r + 1).Data = regions[r];
                data.UpdateCell(1, r + 1, 100.0 * (r + 1));
            }
            DocTable table = new DocTable(section);
            table.DataSet = data;
            table.DisplayStyle = DocTableDisplayStyle.ChartAndTable;
            section.InsertElement(table, null, false);
            using (Form form = new Form())
            {
                ClickView view = new ClickView();
                view.AllowNavigation = true;
                view.Dock = DockStyle.Fill;
                view.Document = document;
                form.Size = new Size(800, 800);
                form.Controls.Add(view);
                form.Show();
                Application.DoEvents();

                view.RightClick(table.Cells[0, RowOf(table, "West")].Location);
                ToolStripItem hide = null;
                foreach (ToolStripItem item in view.ContextMenuStrip.Items)
                    if (item.Text == CYNEZA.DocModel.NLS.GetString(14)) hide = item;
                hide.PerformClick();
            }

            Assert.Equal(RowColumnSize.Hidden, table.RowAttributes[RowOf(table, "West")].AutoSize);
            Assert.NotEqual(RowColumnSize.Hidden, table.RowAttributes[RowOf(table, "South")].AutoSize);
        }
    }
}
