/*
 * Tests editing of document elements through the same calls a view makes, then checks the result
 * through saved XML, copied text, measured sizes or rendered HTML. NewSection and NewTable build
 * the shared fixture: a section added to a new Document, and a table bound to a small UserDataSet.
 * DocumentTests reuses both. Keys go in as ProcessCmdKey followed by OnKeyPress. Modal dialogs are
 * driven by WhenShown, which has to be armed before the call that shows the dialog. Private dialog
 * handlers are run directly by Click.
 */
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
        /// <summary>
        /// The section is initialized before it is added to the document, and elements are inserted
        /// into it afterwards. The helper is internal so that DocumentTests builds its sections in
        /// the same way.
        /// </summary>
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
            // GetData takes column then row. (1, 0) is the column label Q1, (0, 1) is the row
            // label North, and (1, 1) holds the value 12.5, stored through UpdateCell.
            UserDataSet data = new UserDataSet(1, 1, 1, 1);
            data.GetData(1, 0).Data = "Q1";
            data.GetData(0, 1).Data = "North";
            data.UpdateCell(1, 1, 12.5);
            DocTable table = new DocTable(section);
            table.DataSet = data;
            // The first element inserted into a section becomes its Body, and later ones follow
            // through Successor, which is how DocumentTests reads them back.
            section.InsertElement(table, null, false);
            return table;
        }

        /// <summary>
        /// The whole document is measured so that the table has laid-out cells before a test reads,
        /// edits or renders them.
        /// </summary>
        private static DocTable NewTable()
        {
            DocTable table = NewTable(NewSection(new Document()));
            table.Section.Document.Measure();
            return table;
        }

        /// <summary>
        /// The element saves itself under a throwaway root, and the returned XML is what the tests
        /// search for attribute text such as plotType="Area".
        /// </summary>
        private static string Xml(DocElement element)
        {
            XmlDocument xml = new XmlDocument();
            xml.AppendChild(xml.CreateElement("root"));
            return element.Save(xml.DocumentElement).OuterXml;
        }

        // Keys reach an element the way DocView passes them on: ProcessCmdKey, then KeyPress.
        private static void Key(DocFormattedText text, DocView viewer, Keys key, char c)
        {
            // A blank message is passed, and the key travels in the key argument.
            Message msg = new Message();
            text.ProcessCmdKey(ref msg, key, viewer);
            // A '\0' character marks keys that have no character, such as Left and Back, and these
            // get only the ProcessCmdKey half.
            if (c != '\0') text.OnKeyPress(new KeyPressEventArgs(c));
        }

        /// <summary>
        /// Each character is sent as Keys.A carrying that character, except '\r', which is sent as
        /// Keys.Return. So "\rworld" is a Return followed by five letters.
        /// </summary>
        internal static void Type(DocFormattedText text, DocView viewer, string s)
        {
            foreach (char c in s)
                Key(text, viewer, c == '\r' ? Keys.Return : Keys.A, c);
        }

        [Fact]
        public void TypingAndDeletingChangeTheTextAndItsLines()
        {
            DocFormattedText text = NewFormattedText();
            Section section = text.Section;
            DocView viewer = new DocView();

            Type(text, viewer, "hello");
            section.Document.Measure();
            // This is the height of one measured line, used as the yardstick for the two-line
            // check and for the join.
            float oneLine = text.Height;
            Type(text, viewer, "\rworld");
            section.Document.Measure();
            // Requiring more than 1.5 times one line rules out a single line while leaving room
            // for line spacing.
            Assert.True(text.Height > oneLine * 1.5f, "the break makes a second line");
            text.SelectAll();
            // The copied text gives the line break as <BR> followed by CRLF.
            Assert.Equal("hello<BR>\r\nworld", text.CopyText());

            // To the start of "world", then Backspace takes the break out and joins the words.
            for (int i = 0; i < 5; i++) Key(text, viewer, Keys.Left, '\0');
            // Five Lefts move the caret from the end of "world" to its start. Backspace there
            // removes the <BR>, and after measuring, the height is exactly one line again.
            Key(text, viewer, Keys.Back, '\0');
            section.Document.Measure();
            Assert.Equal(oneLine, text.Height);

            // The text is deselected before saving, and the saved text attribute then holds the
            // joined words.
            text.Selected = false;
            Assert.Contains("text=\"helloworld\"", Xml(text));
        }

        [Fact]
        public void RendersATableToHtmlWithItsCells()
        {
            // Url names the property key "Link".
            DocTable table = NewTable();
            // The row label links to a page without a query string.
            table.Url = "Link";
            // The row label cell (0, 1) carries the key "Link" with report.aspx, and UpdateData
            // applies the change before rendering.
            table.DataSet.GetData(0, 1).Properties.Add("Link", "report.aspx");
            table.UpdateData();
            StringWriter html = new StringWriter();
            // The link's mac is keyed by the requesting address of the page being served.
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.Hosting.SimpleWorkerRequest("/", Path.GetTempPath(), "view.aspx", "", new StringWriter()));
            try
            {
                // Current is cleared in finally, so a failing render leaves no HttpContext behind
                // for other tests.
                table.Section.RenderHtml(new HtmlTextWriter(html));
            }
            finally
            {
                System.Web.HttpContext.Current = null;
            }

            string s = html.ToString();
            Assert.Contains(">Q1&nbsp;</div></td>", s);
            // With no query string on the target, mac is added as the first query argument.
            Assert.Contains("<a href='report.aspx?mac=", s);
            Assert.Contains(">North</a>", s);
            Assert.Contains(">12.5&nbsp;</div></td>", s);
        }

        // Runs act on the dialog of type T once its modal loop is running, then closes it.
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            // The timer ticks every 50 ms on the UI thread, and those ticks also fire inside the
            // message loop that ShowDialog runs. It is stopped before act runs, so the action runs
            // once. A dialog that is still visible afterwards is closed so that ShowDialog returns
            // instead of blocking the test.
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
            // The search covers all descendants. If no control has the name, indexing the empty
            // result throws IndexOutOfRangeException.
            return parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ChartDialogAppliesAPresetToTheTable()
        {
            DocTable table = NewTable();
            table.DisplayStyle = DocTableDisplayStyle.ChartAndTable;
            // The snapshot is taken after the chart display style is set, so the comparison
            // isolates what the dialog adds.
            string before = Xml(table);

            WhenShown<ChartDialog>(d =>
            {
                ((RadioButton)Find(d, "m_rbArea")).Checked = true;
                ((Button)Find(d, "m_btnApply")).PerformClick();
                ((Button)Find(d, "m_btnClose")).PerformClick();
            });
            // This blocks in the dialog until the timer's action presses Close.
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
            // The armed action clears the checkbox and clicks OK, so ShowDialog returns OK and the
            // table then saves mergeColumnCells="False", an attribute that was absent before.
            result = new TableAttributesDialog(table).ShowDialog();

            Assert.Equal(DialogResult.OK, result);
            Assert.Contains("mergeColumnCells=\"False\"", Xml(table));
        }

        private static void Click(Form dialog, string handler)
        {
            // The private instance handler is invoked with a null sender and EventArgs.Empty,
            // without showing the dialog. A misspelt handler name makes GetMethod return null, and
            // Invoke then throws.
            dialog.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void FormatStylesDialogKeepsBoldWhenItalicIsClicked()
        {
            Document document = new Document();
            Style style = null;
            // The loop stops at the first style whose usage is not Special. If there is none,
            // style stays null and the next line throws.
            for (int i = 0; i < document.Styles.Count && style == null; i++)
                if (document.Styles.GetByIndex(i).StyleUsage != StyleUsage.Special) style = document.Styles.GetByIndex(i);
            // A family the font box lists, so the dialog builds the style's font from its boxes and buttons.
            style.FontDescriptor.Family = "DejaVu Sans";
            style.FontDescriptor.Bold = true;

            using (EditStyleDialog2007 dialog = new EditStyleDialog2007())
            {
                dialog.Document = document;
                dialog.Styles = document.Styles;
                dialog.Style = style;
                // Italic is clicked and then OK, and both flags are checked so that applying
                // italic is seen not to drop bold.
                Click(dialog, "m_btnItalic_Click");
                Click(dialog, "m_btnOK_Click");
            }

            Assert.True(style.FontDescriptor.Italic);
            Assert.True(style.FontDescriptor.Bold);
        }

        [Fact]
        public void UserDataSetWithTwoHeaderRowsHasTwoRowsOfColumnLabels()
        {
            // One row label column, two column label rows, one data cell: 2 columns by 3 rows.
            UserDataSet data = new UserDataSet(1, 1, 1, 2);
            // With two column label rows, (0, 1) lies in the label corner below (0, 0) and is
            // dead. (1, 1) is the second column label row, (0, 2) is the row label and (1, 2) is
            // the data cell.
            Assert.Equal(DataField.DataFieldType.DeadCell, data.GetData(0, 1).FieldType);
            Assert.Equal(DataField.DataFieldType.ColumnLabel, data.GetData(1, 1).FieldType);
            Assert.Equal(DataField.DataFieldType.RowLabel, data.GetData(0, 2).FieldType);
            Assert.Equal(DataField.DataFieldType.DataCell, data.GetData(1, 2).FieldType);
        }

        [Fact]
        public void UserDataSetCopyKeepsEachCellsKind()
        {
            UserDataSet data = new UserDataSet(1, 1, 1, 2);
            UserDataSet copy = new UserDataSet();
            copy.Copy(data);
            // Every cell of the 2 by 3 grid is compared, six in all.
            for (int c = 0; c < data.ColumnCount; c++)
                for (int r = 0; r < data.RowCount; r++)
                    Assert.Equal(data.GetData(c, r).FieldType, copy.GetData(c, r).FieldType);
        }

        // A plain text whose selection a test can set, as a drag over the text sets it.
        private class EditedText : DocText
        {
            /// <summary>
            /// The subclass exists to reach the protected selection fields.
            /// </summary>
            public EditedText(Section section) : base(section) { }

            public void SelectPart(int start, int end)
            {
                // Start, end and caret are left where a drag from start to end would leave them.
                // (0, 5) over "hello world" selects "hello", which the paste then replaces.
                m_selectionStart = start;
                m_cursorPos = m_selectionEnd = end;
            }
        }

        // A plain text being edited: selected with the input focus, the caret at its end.
        private static EditedText NewText(string s)
        {
            Section section = NewSection(new Document());
            EditedText text = new EditedText(section);
            text.Text = s;
            section.InsertElement(text, null, false);
            // The text is both selected and given input focus, as an element being edited is.
            text.Selected = true;
            text.InputFocus = true;
            return text;
        }

        private static void Key(DocText text, Keys key, int times)
        {
            Message msg = new Message();
            // Each press gets a new DocView that holds no document.
            for (int i = 0; i < times; i++) text.ProcessCmdKey(ref msg, key, new DocView());
        }

        [Fact]
        public void TextPastedAtTheStartOfPlainTextGoesBeforeIt()
        {
            DocText text = NewText("world");
            // Five Lefts from the end of "world" put the caret at position 0.
            Key(text, Keys.Left, 5);
            text.PasteText("hello ");
            Assert.Equal("hello world", text.Text);
        }

        [Fact]
        public void TextPastedOverASelectedPartOfPlainTextReplacesThatPart()
        {
            EditedText text = NewText("hello world");
            text.SelectPart(0, 5);
            text.PasteText("hi");
            Assert.Equal("hi world", text.Text);
        }

        [Fact]
        public void BackspaceBeforeASpaceInPlainTextDeletesOneCharacterAndMarksTheDocumentModified()
        {
            DocText text = NewText("ab cd");
            // Three Lefts from the end of "ab cd" leave the caret at 2, after "ab". Backspace then
            // removes 'b', giving "a cd".
            Key(text, Keys.Left, 3);
            // The flag is cleared first so that the assertion shows it was the backspace that set
            // it.
            text.Section.Document.IsModified = false;
            Key(text, Keys.Back, 1);
            Assert.Equal("a cd", text.Text);
            Assert.True(text.Section.Document.IsModified);
        }

        // A right click as the view takes it: OnMouseDown selects the cell under the point and builds the menu.
        private class ClickView : DocView
        {
            public void RightClick(RectangleF r)
            {
                // The click lands on the centre of the rectangle, truncated to int. A cell at (10,
                // 20) sized 40 by 16 is clicked at (30, 28).
                OnMouseDown(new MouseEventArgs(MouseButtons.Right, 1, (int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2), 0));
            }
        }

        private static int RowOf(DocTable table, string caption)
        {
            // Column 0 holds the row labels and is scanned top to bottom by FormattedText. The
            // result is -1 when the caption is absent, which makes the caller's indexer throw.
            for (int j = 0; j < table.Cells.GetLength(1); j++)
                if (table.Cells[0, j].FormattedText == caption) return j;
            return -1;
        }

        [Fact]
        public void HideRowHidesTheClickedRowInATableWithAChart()
        {
            Document document = new Document();
            Section section = NewSection(document);
            // There are three row labels and one column label. Rows 1 to 3 hold North, South and
            // West with the values 100, 200 and 300.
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
                // The form is shown and pending messages are pumped so the view runs its layout
                // before the click reads cell locations.
                form.Show();
                Application.DoEvents();

                view.RightClick(table.Cells[0, RowOf(table, "West")].Location);
                ToolStripItem hide = null;
                foreach (ToolStripItem item in view.ContextMenuStrip.Items)
                    if (item.Text == CYNEZA.DocModel.NLS.GetString(14)) hide = item;
                hide.PerformClick();
            }

            // RowOf is looked up again after the menu action. Only West must be hidden, so South
            // is checked too.
            Assert.Equal(RowColumnSize.Hidden, table.RowAttributes[RowOf(table, "West")].AutoSize);
            Assert.NotEqual(RowColumnSize.Hidden, table.RowAttributes[RowOf(table, "South")].AutoSize);
        }

        [Fact]
        public void ChartOfSeriesAllPlottedAsNoneMeasuresWithoutHanging()
        {
            DocTable table = NewTable(NewSection(new Document()));
            table.DisplayStyle = DocTableDisplayStyle.ChartAndTable;
            table.ChartStyle.ZeroBaseLine = false;
            // Every series is set to PlotType.None, so the chart has nothing to plot.
            foreach (ChartElement element in table.ChartStyle.ChartElements)
                element.PlotType = PlotType.None;

            // Measure runs on a background thread so that a Measure that never returns fails the
            // test after ten seconds instead of blocking it. Being a background thread, it also
            // does not keep the process alive.
            System.Threading.Thread t = new System.Threading.Thread(() => table.Section.Document.Measure());
            t.IsBackground = true;
            t.Start();
            Assert.True(t.Join(10000), "Measure did not return");
        }

        [Fact]
        public void TypingIntoAnIntegerCellStoresTheTypedNumber()
        {
            DocTable table = NewTable(NewSection(new Document()));
            ((UserDataSet)table.DataSet).UpdateCell(1, 1, 5);
            table.Section.Document.Measure();

            table.Cells[1, 1].Text = "7";

            Assert.Equal(7, table.Cells[1, 1].Data);
        }

        private static DocFormattedText NewFormattedText()
        {
            Section section = NewSection(new Document());
            DocFormattedText text = new DocFormattedText(section);
            section.InsertElement(text, null, false);
            text.Selected = true;
            text.InputFocus = true;
            // The text is selected, focused and measured so that tests can type into it at once.
            section.Document.Measure();
            return text;
        }

        [Fact]
        public void CutInRichTextBeingEditedTakesTheSelectedTextAndPasteTakesPlainText()
        {
            DocFormattedText text = NewFormattedText();
            DocView viewer = new DocView();
            viewer.Document = text.Section.Document;
            // The view holds the document and has the text selected, so Cut works on the text
            // being edited.
            viewer.Select(text);
            Type(text, viewer, "hello");
            text.SelectAll();
            Assert.Equal("hello", viewer.Cut());
            // Cut returns the removed characters, but the element itself stays as the section's
            // body.
            Assert.Same(text, text.Section.Body);

            text.PasteText("a < b");
            text.SelectAll();
            // The pasted string is kept as plain characters, so copying gives '<' escaped as &lt;.
            Assert.Equal("a &lt; b", text.CopyText());
        }

        [Fact]
        public void TypingInsideRichTextAfterASpaceKeepsTheLettersInOrder()
        {
            DocFormattedText text = NewFormattedText();
            DocView viewer = new DocView();
            Type(text, viewer, "hello world");
            // Five Lefts from the end of "hello world" put the caret after the space. "xy" then
            // goes in there, letter after letter in order.
            for (int i = 0; i < 5; i++) Key(text, viewer, Keys.Left, '\0');
            Type(text, viewer, "xy");

            text.SelectAll();
            Assert.Equal("hello xyworld", text.CopyText());
        }

        [Fact]
        public void TypingOverSelectAllReplacesTheRichText()
        {
            DocFormattedText text = NewFormattedText();
            DocView viewer = new DocView();
            Type(text, viewer, "hello world");
            text.SelectAll();
            // After SelectAll, the single typed character replaces all of the text.
            Type(text, viewer, "z");

            text.SelectAll();
            Assert.Equal("z", text.CopyText());
        }
    }
}
