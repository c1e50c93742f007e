using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CYNEZA.Common.Utils;
using CYNEZA.Olap;
using Xunit;

namespace CYNEZA.Tests.Olap
{
	/// <summary>
	/// The Investigator's grid (OlapGridControl with its axis controls and cell matrix) on a form,
	/// over the stand-in's sample cube Sales.
	/// </summary>
	[Collection("Investigator licence")]
	public class GridTests : IClassFixture<LicensedFixture>
	{
		private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		private static object Get(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (field != null)
					return field.GetValue(target);
				PropertyInfo property = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
				if (property != null)
					return property.GetValue(target, null);
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		private static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, Any).Invoke(target, args);
		}

		/// <summary>
		/// The grid as the main window's docking control makes it, shown on a form, for the investigator.
		/// </summary>
		private static Control Grid(Investigator inv)
		{
			Control grid = (Control)Activator.CreateInstance(typeof(Investigator).Assembly.GetType("CYNEZA.Olap.UI.OlapGridControl"), true);
			grid.Dock = DockStyle.Fill;
			Form form = new Form();
			form.Size = new Size(800, 600);
			form.Controls.Add(grid);
			form.Show();
			grid.GetType().GetProperty("Investigator", Any).SetValue(grid, inv, null);
			return grid;
		}

		private static object Cell(Control grid, int column, int row)
		{
			return ((Array)Get(Get(grid, "CellMatrixControl"), "m_cellMatrix")).GetValue(column, row);
		}

		/// <summary>
		/// Sales Amount of Road-150 in January 2023 in Paris: a leaf on every axis and in the slicer.
		/// </summary>
		private static Investigator LeafQuery(string connection)
		{
			Investigator inv = Investigator.InvestigatorFromConnectionString(connection);
			inv.Cube = "Sales";
			inv.MeasuresDimension.FindNode("[Measures].[Sales Amount]").Show();
			inv.RowAxis.AddDimension(inv.GetDimension("[Product].[Product]"));
			inv.RowAxis.SelectedTuple.SetList(InvestigatorQueryTests.List("[Product].[Product]", "[Product].[Product].[Subcategory].&[BK1]", SelectionState.Children), 0);
			inv.SlicerAxis.AddDimension(inv.GetDimension("[Date].[Calendar]"));
			inv.SlicerAxis.SelectedTuple.SetList(InvestigatorQueryTests.List("[Date].[Calendar]", "[Date].[Calendar].[Month].&[202301]", SelectionState.Selected), 0);
			inv.SlicerAxis.AddDimension(inv.GetDimension("[Geography].[Geography]"));
			inv.SlicerAxis.SelectedTuple.SetList(InvestigatorQueryTests.List("[Geography].[Geography]", "[Geography].[Geography].[City].&[PAR]", SelectionState.Selected), 1);
			return inv;
		}

		/// <summary>
		/// A copy of the sample database of its own in a new folder, so written values stay out of the other tests.
		/// </summary>
		internal static string SampleCopy()
		{
			string folder = Path.Combine(Path.GetTempPath(), "GridTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Databases", "Sample.xml"), Path.Combine(folder, "Sample.xml"));
			return folder;
		}

		private static string Connection(string folder)
		{
			return "Provider=MSOLAP.3;Data Source=" + folder + ";Initial Catalog=Sample";
		}

		/// <summary>
		/// The grid of the investigator, executed with data entry on, as the main window's Modeling button switches it on.
		/// </summary>
		private static Control EntryGrid(Investigator inv)
		{
			inv.SetModeling(false, false, true, false);
			Control grid = Grid(inv);
			Call(grid, "AttachRefreshData");
			object attributes = Get(inv, "FormAttributes");
			attributes.GetType().GetProperty("ModelingActive", Any).SetValue(attributes, true, null);
			inv.Execute();
			return grid;
		}

		/// <summary>
		/// A left click on a cell, which opens its entry box; the box.
		/// </summary>
		private static TextBox ClickCell(Control grid, int column, int row)
		{
			object matrix = Get(grid, "CellMatrixControl");
			Rectangle rect = (Rectangle)Get(Cell(grid, column, row), "DrawRect");
			MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0);
			Call(matrix, "OnMouseDown", click);
			Call(matrix, "OnMouseUp", click);
			return (TextBox)Get(matrix, "m_textEntryBox");
		}

		[Fact]
		public void LeafCellOfALeafSlicerQueryTakesAValueThatSaveCommits()
		{
			string folder = SampleCopy();
			string connection = Connection(folder);
			// A culture that writes one thousand and a half as 1000,5.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Investigator inv = LeafQuery(connection);
				Control grid = EntryGrid(inv);

				object matrix = Get(grid, "CellMatrixControl");
				object cell = Cell(grid, 0, 0);
				Assert.Equal(2400.0, Convert.ToDouble(Get(cell, "Value")));
				Assert.False((bool)Get(cell, "IsProtected"));

				// A click on the cell opens its entry box; the typed value goes in with Return.
				TextBox box = ClickCell(grid, 0, 0);
				Assert.True(box.Visible);
				box.Text = "1000,5";
				Call(matrix, "m_textEntryBox_KeyDown", box, new KeyEventArgs(Keys.Return));
				// The Save button commits the open transaction.
				Call(inv, "CommitUpdates");

				Assert.Equal(1000.5, Convert.ToDouble(Get(Cell(grid, 0, 0), "Value")));
				Investigator again = LeafQuery(connection);
				again.Execute();
				Assert.Equal(1000.5, Convert.ToDouble(again.GetData(again.RowLabelCount, again.ColumnLabelCount).Data));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void RefusedFirstWriteLeavesNoChangesToCommit()
		{
			// The refused write is logged; without a support service no error report dialog waits for an answer.
			string supportUrl = Logger.SupportUrl;
			Logger.SupportUrl = null;
			try
			{
				Investigator inv = LeafQuery(Connection("localhost"));
				inv.MeasuresDimension.FindNode("[Measures].[Order Count]").Show();
				inv.Execute();
				// Order Count, cell set column 1, is a count measure, which the engine does not write back.
				inv.UpdateCell(1, 0, 5.0);
				Assert.False((bool)Get(inv, "NeedCommit"));
			}
			finally
			{
				Logger.SupportUrl = supportUrl;
			}
		}

		[Fact]
		public void NumberPastedIntoTheOpenCellIsTheValueWritten()
		{
			string folder = SampleCopy();
			try
			{
				Control grid = EntryGrid(LeafQuery(Connection(folder)));
				ClickCell(grid, 0, 0);
				Call(Get(grid, "CellMatrixControl"), "PasteData", "1500");
				Assert.Equal(1500.0, Convert.ToDouble(Get(Cell(grid, 0, 0), "Value")));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void LoneMinusSignInTheEntryBoxLeavesTheCellAsItWas()
		{
			string folder = SampleCopy();
			try
			{
				Control grid = EntryGrid(LeafQuery(Connection(folder)));
				TextBox box = ClickCell(grid, 0, 0);
				box.Text = "-";
				Call(Get(grid, "CellMatrixControl"), "m_textEntryBox_KeyDown", box, new KeyEventArgs(Keys.Return));
				Assert.Equal(2400.0, Convert.ToDouble(Get(Cell(grid, 0, 0), "Value")));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void HierarchyOnItsDefaultMemberMakesNoLeafFilter()
		{
			// Geography taken off every axis, then added to the slicer with nothing chosen: either way
			// the cells stand on All Geographies, which has children.
			Investigator inv = LeafQuery("Provider=MSOLAP.3;Data Source=localhost;Initial Catalog=Sample");
			SelectionTree geography = inv.GetDimension("[Geography].[Geography]");
			inv.SlicerAxis.RemoveDimension(geography);
			Control grid = Grid(inv);
			inv.Execute();
			Assert.False((bool)Get(Get(grid, "CellMatrixControl"), "IsLeafFilter"));

			geography.ClearSelections();
			inv.SlicerAxis.AddDimension(geography);
			Assert.Equal("[Geography].[Geography].DefaultMember", inv.SlicerAxis.SelectedTuple.GetList(1).GetByIndex(0).UniqueName);
			inv.Execute();
			Assert.False((bool)Get(Get(grid, "CellMatrixControl"), "IsLeafFilter"));
			Assert.True((bool)Get(Cell(grid, 0, 0), "IsProtected"));
		}

		[Fact]
		public void DataCellUnderAnOuterColumnMemberWithChildrenTakesNoPlainWrite()
		{
			// Geography moved from the slicer to the outside of the columns, on France, which has children.
			foreach (string provider in new[] { "MSOLAP.3", "MSOLAP.2" })
			{
				Investigator inv = LeafQuery("Provider=" + provider + ";Data Source=localhost;Initial Catalog=Sample;Integrated Security=SSPI");
				SelectionTree geography = inv.GetDimension("[Geography].[Geography]");
				inv.SlicerAxis.RemoveDimension(geography);
				inv.ColumnAxis.AddDimension(geography, 0);
				inv.ColumnAxis.SelectedTuple.SetList(InvestigatorQueryTests.List("[Geography].[Geography]", "[Geography].[Geography].[Country].&[FR]", SelectionState.Selected), 0);
				inv.Execute();
				Assert.Equal("France", inv.GetData(inv.RowLabelCount, 0).Data);
				Assert.NotEqual(CYNEZA.DocModel.DocTable.ProtectionLevel.Unprotected, inv.GetProtectionLevel(inv.RowLabelCount, inv.ColumnLabelCount));
			}
		}

		[Fact]
		public void OdboGridCellsHoldTheCellSetValues()
		{
			Investigator inv = new OdboInvestigator("Provider=MSOLAP.2;Data Source=localhost;Initial Catalog=Sample;Integrated Security=SSPI");
			inv.Cube = "Sales";
			inv.ColumnAxis.AddDimension(inv.MeasuresDimension);
			inv.RowAxis.AddDimension(inv.GetDimension("[Product].[Product]"));
			inv.RowAxis.SelectedTuple.SetList(InvestigatorQueryTests.List("[Product].[Product]", "[Product].[Product].[All Products]", SelectionState.Children), 0);
			Control grid = Grid(inv);
			inv.Execute();

			Assert.Equal(61800.0, Convert.ToDouble(Get(Cell(grid, 0, 0), "Value")));
			Assert.Equal(808.0, Convert.ToDouble(Get(Cell(grid, 0, 1), "Value")));
			Assert.Equal(1200.0, Convert.ToDouble(Get(Cell(grid, 0, 2), "Value")));
		}

		[Fact]
		public void DroppedMeasureIsTheOneOnTheAxis()
		{
			Investigator inv = Investigator.InvestigatorFromConnectionString("Provider=MSOLAP.3;Data Source=localhost;Initial Catalog=Sample");
			inv.Cube = "Sales";
			inv.RowAxis.AddDimension(inv.GetDimension("[Product].[Product]"));
			Control grid = Grid(inv);

			// Order Quantity dragged from the field list onto the column axis.
			Type dragMeasure = typeof(Investigator).Assembly.GetType("CYNEZA.Olap.UI.DragMeasure");
			object measure = Activator.CreateInstance(dragMeasure, Any, null, new object[] { inv.MeasuresDimension, "[Measures].[Order Quantity]", "Order Quantity" }, null);
			Call(Get(grid, "ColumnAxisControl"), "OnDragDrop", new DragEventArgs(new DataObject(measure), 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy));

			SelectionList list = inv.ColumnAxis.SelectedTuple.GetList(0);
			Assert.Equal(1, list.Count);
			Assert.Equal("[Measures].[Order Quantity]", list.GetByIndex(0).UniqueName);
		}

		/// <summary>
		/// A right click on the first row label, which anchors it and opens its menu; the row axis control.
		/// </summary>
		private static Control RightClickFirstRowLabel(Control grid)
		{
			Control rows = (Control)Get(grid, "RowAxisControl");
			Rectangle rect = (Rectangle)Get(((Array)Get(rows, "m_axisLabels")).GetValue(0, 0), "DrawRect");
			MouseEventArgs click = new MouseEventArgs(MouseButtons.Right, 1, rect.X + 20, rect.Y + rect.Height / 2, 0);
			Call(rows, "OnMouseDown", click);
			Call(rows, "OnMouseUp", click);
			return rows;
		}

		[Fact]
		public void AddAttributeItemsShowEachRowsCaptionUniqueNameAndLevel()
		{
			Investigator inv = InvestigatorQueryTests.OpenQuery("[Product].[Product]", "[Product].[Product].[All Products]");
			inv.ColumnAxis.AddDimension(inv.MeasuresDimension);
			Control grid = Grid(inv);
			inv.Execute();

			// A right click on the first row label anchors it and opens its menu, whose Add Attribute
			// items carry these three captions.
			Control rows = RightClickFirstRowLabel(grid);
			foreach (int id in new int[] { CYNEZA.Olap.Tools.NLS.txtAttributeCaption, CYNEZA.Olap.Tools.NLS.txtAttributeUniqueName, CYNEZA.Olap.Tools.NLS.txtAttributeLevelNumber })
				Call(rows, "OnAddAttribute", new ToolStripMenuItem(CYNEZA.Olap.Tools.NLS.GetString(id)), EventArgs.Empty);
			inv.Execute();

			Func<int, int, object> data = (column, row) => inv.GetData(inv.RowLabelCount + column, inv.ColumnLabelCount + row).Data;
			Assert.Equal("Bikes", data(1, 0));
			Assert.Equal("Accessories", data(1, 1));
			Assert.Equal("[Product].[Product].[Category].&[AC]", data(2, 1));
			Assert.Equal(1, Convert.ToInt32(data(3, 1)));
		}

		[Fact]
		public void ExcludeGroupDetailAllOnAnInnerRowLeavesTheInvestigatorRaisingChanges()
		{
			Investigator inv = InvestigatorQueryTests.OpenQuery("[Product].[Product]", "[Product].[Product].[All Products]");
			inv.ColumnAxis.AddDimension(inv.MeasuresDimension);
			Control grid = Grid(inv);
			inv.Execute();

			// Exclude Group Detail (All) from the menu of the first row label (Bikes), which is not the last row.
			Control rows = RightClickFirstRowLabel(grid);
			int changes = 0;
			inv.Change += delegate { changes++; };
			Call(rows, "OnExcludeGroupDetailAll", null, EventArgs.Empty);

			Assert.False(inv.SuppressInvokeChange);
			Assert.Equal(1, changes);
		}

		/// <summary>
		/// Asserts that a row label of each inner hierarchy merges with the one above it only under the same outer label.
		/// </summary>
		private static void AssertRowLabelsMergeOnlyUnderTheSameOuterLabel(Control grid, int positions, int hierarchies)
		{
			Array labels = (Array)Get(Get(grid, "RowAxisControl"), "m_axisLabels");
			for (int d = 1; d < hierarchies; d++)
				for (int p = 1; p < positions; p++)
					if (labels.GetValue(p, d) == labels.GetValue(p - 1, d))
						Assert.Same(labels.GetValue(p - 1, d - 1), labels.GetValue(p, d - 1));
		}

		[Fact]
		public void CrossjoinRowLabelsSpanOnlyWithinTheirOuterLabel()
		{
			// Rows: the three categories × CY 2023 × {Sales Amount, Order Quantity}, so CY 2023 repeats
			// where one category's rows end and the next one's begin.
			Investigator inv = InvestigatorQueryTests.OpenQuery("[Product].[Product]", "[Product].[Product].[All Products]");
			inv.RowAxis.AddDimension(inv.GetDimension("[Date].[Calendar]"));
			inv.RowAxis.SelectedTuple.SetList(InvestigatorQueryTests.List("[Date].[Calendar]", "[Date].[Calendar].[Year].&[2023]", SelectionState.Selected), 1);
			inv.MeasuresDimension.FindNode("[Measures].[Order Quantity]").Show();
			inv.RowAxis.AddDimension(inv.MeasuresDimension);
			Control grid = Grid(inv);
			inv.Execute();

			AssertRowLabelsMergeOnlyUnderTheSameOuterLabel(grid, 6, 3);
		}

		[Fact]
		public void OdboCrossjoinRowLabelsSpanOnlyWithinTheirOuterLabel()
		{
			// Rows: the three categories × CY 2023 × Sales Amount, so CY 2023 and Sales Amount repeat at each category's boundary.
			Investigator inv = new OdboInvestigator("Provider=MSOLAP.2;Data Source=localhost;Initial Catalog=Sample;Integrated Security=SSPI");
			inv.Cube = "Sales";
			inv.MeasuresDimension.FindNode("[Measures].[Sales Amount]").Show();
			inv.RowAxis.AddDimension(inv.GetDimension("[Product].[Product]"));
			inv.RowAxis.SelectedTuple.SetList(InvestigatorQueryTests.List("[Product].[Product]", "[Product].[Product].[All Products]", SelectionState.Children), 0);
			inv.RowAxis.AddDimension(inv.GetDimension("[Date].[Calendar]"));
			inv.RowAxis.SelectedTuple.SetList(InvestigatorQueryTests.List("[Date].[Calendar]", "[Date].[Calendar].[Year].&[2023]", SelectionState.Selected), 1);
			inv.RowAxis.AddDimension(inv.MeasuresDimension);
			Control grid = Grid(inv);
			inv.Execute();

			AssertRowLabelsMergeOnlyUnderTheSameOuterLabel(grid, 3, 3);
		}

		[Fact]
		public void SpreadingDialogShownAgainAfterClosePastesTheSeries()
		{
			string folder = SampleCopy();
			try
			{
				Control grid = EntryGrid(LeafQuery(Connection(folder)));
				ClickCell(grid, 0, 0);
				// The Spread button's dialog, closed (which only hides it) and shown again.
				object matrix = Get(grid, "CellMatrixControl");
				Call(matrix, "ShowSpreadingDialog");
				Form dialog = (Form)Get(matrix, "SpreadingDialog");
				dialog.Close();
				Call(matrix, "ShowSpreadingDialog");
				// The straight-line control the dialog shows, a series from 500 by 10.
				Control line = ((Control)Get(dialog, "m_controlPanel")).Controls[0];
				((Control)Get(line, "m_numberBox1")).Text = "500";
				((Control)Get(line, "m_numberBox2")).Text = "10";
				Call(dialog, "m_btnPaste_Click", null, EventArgs.Empty);

				Assert.Equal(500.0, Convert.ToDouble(Get(Cell(grid, 0, 0), "Value")));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
