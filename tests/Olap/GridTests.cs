using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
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

		[Fact]
		public void LeafCellOfALeafSlicerQueryTakesAValueThatSaveCommits()
		{
			// A copy of the sample database of its own, so the written value stays out of the other tests.
			string folder = Path.Combine(Path.GetTempPath(), "GridTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Databases", "Sample.xml"), Path.Combine(folder, "Sample.xml"));
			string connection = "Provider=MSOLAP.3;Data Source=" + folder + ";Initial Catalog=Sample";
			try
			{
				Investigator inv = LeafQuery(connection);
				// Modelling with data entry, switched on as the main window's Modeling button does.
				inv.SetModeling(false, false, true, false);
				Control grid = Grid(inv);
				Call(grid, "AttachRefreshData");
				object attributes = Get(inv, "FormAttributes");
				attributes.GetType().GetProperty("ModelingActive", Any).SetValue(attributes, true, null);
				inv.Execute();

				object matrix = Get(grid, "CellMatrixControl");
				object cell = Cell(grid, 0, 0);
				Assert.Equal(2400.0, Convert.ToDouble(Get(cell, "Value")));
				Assert.False((bool)Get(cell, "IsProtected"));

				// A click on the cell opens its entry box; the typed value goes in with Return.
				Rectangle rect = (Rectangle)Get(cell, "DrawRect");
				MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0);
				Call(matrix, "OnMouseDown", click);
				Call(matrix, "OnMouseUp", click);
				TextBox box = (TextBox)Get(matrix, "m_textEntryBox");
				Assert.True(box.Visible);
				box.Text = "1000";
				Call(matrix, "m_textEntryBox_KeyDown", box, new KeyEventArgs(Keys.Return));
				// The Save button commits the open transaction.
				Call(inv, "CommitUpdates");

				Assert.Equal(1000.0, Convert.ToDouble(Get(Cell(grid, 0, 0), "Value")));
				Investigator again = LeafQuery(connection);
				again.Execute();
				Assert.Equal(1000.0, Convert.ToDouble(again.GetData(again.RowLabelCount, again.ColumnLabelCount).Data));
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

		[Fact]
		public void AddAttributeItemsShowEachRowsCaptionUniqueNameAndLevel()
		{
			Investigator inv = InvestigatorQueryTests.OpenQuery("[Product].[Product]", "[Product].[Product].[All Products]");
			inv.ColumnAxis.AddDimension(inv.MeasuresDimension);
			Control grid = Grid(inv);
			inv.Execute();

			// A right click on the first row label anchors it and opens its menu, whose Add Attribute
			// items carry these three captions.
			Control rows = (Control)Get(grid, "RowAxisControl");
			Rectangle rect = (Rectangle)Get(((Array)Get(rows, "m_axisLabels")).GetValue(0, 0), "DrawRect");
			MouseEventArgs click = new MouseEventArgs(MouseButtons.Right, 1, rect.X + 20, rect.Y + rect.Height / 2, 0);
			Call(rows, "OnMouseDown", click);
			Call(rows, "OnMouseUp", click);
			foreach (int id in new int[] { CYNEZA.Olap.Tools.NLS.txtMenumMin, CYNEZA.Olap.Tools.NLS.txtMenuMax, CYNEZA.Olap.Tools.NLS.txtMenumDistinctCount })
				Call(rows, "OnAddAttribute", new ToolStripMenuItem(CYNEZA.Olap.Tools.NLS.GetString(id)), EventArgs.Empty);
			inv.Execute();

			Func<int, int, object> data = (column, row) => inv.GetData(inv.RowLabelCount + column, inv.ColumnLabelCount + row).Data;
			Assert.Equal("Bikes", data(1, 0));
			Assert.Equal("Accessories", data(1, 1));
			Assert.Equal("[Product].[Product].[Category].&[AC]", data(2, 1));
			Assert.Equal(1, Convert.ToInt32(data(3, 1)));
		}
	}
}
