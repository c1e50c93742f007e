using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using CYNEZA.DocModel.Controls;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.DocModel.Example
{
	/// <summary>
	/// A host's part for the jobs of DocModel.dll the Investigator does not reach: opens a
	/// document (the file given, or a small one built here) in a DocView on a form, with the
	/// DocumentTreeView of its sections and pages, a StyleComboBox for the selected element and
	/// the HeadersFootersDialog.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			// Mono under the C locale runs with the invariant culture, which names no column of
			// the string table; the host then picks English.
			if (CultureInfo.CurrentCulture.Name == "")
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			Application.EnableVisualStyles();

			Document document = new Document();
			if (args.Length > 0)
				document.Open(args[0]);
			else
				Build(document);

			Form form = new Form();
			form.Text = "DocModel example";
			form.Size = new Size(1000, 720);

			DocView view = new DocView();
			view.Dock = DockStyle.Fill;
			view.AllowNavigation = true;
			view.Document = document;

			DocumentTreeView tree = new DocumentTreeView();
			tree.Dock = DockStyle.Left;
			tree.Width = 200;
			tree.Document = document;

			ToolStrip strip = new ToolStrip();
			StyleComboBox styles = new StyleComboBox();
			styles.Styles = document.Styles;
			strip.Items.Add(new ToolStripLabel("Style:"));
			strip.Items.Add(styles);
			// The combo shows the style of the selected element, and a style picked in it is
			// given to that element.
			view.SelectedElementChanged += delegate
			{
				if (view.SelectedElement != null) styles.SelectedStyle = view.SelectedElement.SelectedStyle;
			};
			styles.SelectedIndexChanged += delegate
			{
				if (view.SelectedElement != null && !styles.SelectedStyle.Equals(view.SelectedElement.SelectedStyle))
				{
					view.SelectedElement.SelectedStyle = styles.SelectedStyle;
					view.Invalidate();
				}
			};

			form.Controls.Add(view);
			form.Controls.Add(tree);
			form.Controls.Add(strip);
			form.Shown += delegate
			{
				HeadersFootersDialog dialog = new HeadersFootersDialog(document);
				dialog.StartPosition = FormStartPosition.Manual;
				dialog.Location = new Point(form.Right - dialog.Width - 20, form.Top + 120);
				dialog.Show(form);
			};
			Application.Run(form);
		}

		/// <summary>
		/// Two sections: a title and a small sales table, then a text with document functions.
		/// </summary>
		static void Build(Document document)
		{
			Section first = new Section(document);
			first._Initialize();
			first.Name = "Sales";
			document.AddSection(first);
			DocText title = new DocText(first);
			title.Text = "Sales by region";
			first.InsertElement(title, null, false);

			UserDataSet data = new UserDataSet(2, 3, 1, 1);
			string[] quarters = { "Q1", "Q2" };
			string[] regions = { "North", "South", "West" };
			for (int c = 0; c < quarters.Length; c++)
				data.GetData(c + 1, 0).Data = quarters[c];
			for (int r = 0; r < regions.Length; r++)
			{
				data.GetData(0, r + 1).Data = regions[r];
				for (int c = 0; c < quarters.Length; c++)
					data.UpdateCell(c + 1, r + 1, 100.0 * (r + 1) + 10 * c);
			}
			DocTable.DocTable table = new DocTable.DocTable(first);
			table.DataSet = data;
			first.InsertElement(table, title, false);

			Section second = new Section(document);
			second._Initialize();
			second.Name = "Notes";
			document.AddSection(second);
			DocText notes = new DocText(second);
			notes.Text = "This is page fn{PageNumber()} of section fn{SectionName()}.";
			second.InsertElement(notes, null, false);
			document.SectionNumber = 1;
		}
	}
}
