using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using CYNEZA.Common.Utils;
using CYNEZA.Olap;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Olap.Mdx2;
using CYNEZA.Olap.UI;
using Xunit;

namespace CYNEZA.Tests.Olap
{
	/// <summary>
	/// What the main window's handlers set on the Investigator (axis sort, filters, Non Empty,
	/// paging, the calculation bar, the member lists of the MDX editor), on the sample cube Sales.
	/// </summary>
	[Collection("Investigator licence")]
	public class AxisQueryTests : IClassFixture<LicensedFixture>
	{
		private const string Products = "[Product].[Product]";
		private const string SalesAmount = "[Measures].[Sales Amount]";

		/// <summary>
		/// Sets an internal member the way the window's handlers do.
		/// </summary>
		internal static void Set(object target, string name, object value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			PropertyInfo property = target.GetType().GetProperty(name, flags);
			if (property != null)
				property.SetValue(target, value);
			else
				target.GetType().GetField(name, flags).SetValue(target, value);
		}

		private static string[] Labels(Investigator inv, int column)
		{
			string[] labels = new string[inv.RowCount - inv.ColumnLabelCount];
			for (int i = 0; i < labels.Length; i++)
				labels[i] = (string)inv.GetData(column, inv.ColumnLabelCount + i).Data;
			return labels;
		}

		private static void SetRows(Investigator inv, int index, string hierarchy, string member, SelectionState state)
		{
			inv.RowAxis.SelectedTuple.SetList(InvestigatorQueryTests.List(hierarchy, member, state), index);
		}

		[Fact]
		public void RowsAreOrderedAndFilteredByTheColumnMeasure()
		{
			// The sort and filter buttons with the Sales Amount column selected store them on the column axis.
			Investigator inv = InvestigatorQueryTests.OpenQuery(Products, "[Product].[Product].[All Products]");
			Set(inv.ColumnAxis, "Sort", true);
			Set(inv.ColumnAxis, "SortAscending", true);
			Set(inv.ColumnAxis, "SortMember", SalesAmount);
			Set(inv.ColumnAxis, "FilterMember", SalesAmount);
			Set(inv.ColumnAxis, "ValueFilterType", ValueFilterTypeEnum.GT);
			Set(inv.ColumnAxis, "ValueFilterValue", 900.5);
			Set(inv.ColumnAxis, "ValueFilter", true);
			// A culture that writes nine hundred and a half as 900,5.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				inv.Execute();
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}

			Assert.Equal(new[] { "Clothing", "Bikes" }, Labels(inv, 0));
		}

		[Fact]
		public void NonEmptyDropsTheEmptyRow()
		{
			Investigator inv = InvestigatorQueryTests.OpenQuery(Products, "[Product].[Product].[All Products]");
			SetRows(inv, 0, Products, "[Product].[Product].[Category].&[CL]", SelectionState.Children);
			inv.RowAxis.NonEmpty = true;
			inv.ColumnAxis.NonEmpty = true;
			UndoRedoManager.GetInstance().Clear();

			inv.UsePaging = true;
			inv.Execute();
			Assert.Equal(new[] { "Jerseys" }, Labels(inv, 0));
			// Building the paged query leaves nothing to undo.
			Assert.False(UndoRedoManager.GetInstance().CanUndo);

			inv.UsePaging = false;
			inv.Execute();
			Assert.Equal(new[] { "Jerseys" }, Labels(inv, 0));
		}

		[Fact]
		public void PageTwoHoldsTheRemainingRows()
		{
			// Product leaves by months: 6 x 9 rows, 50 a page (and one more to tell that another page follows).
			Investigator inv = InvestigatorQueryTests.OpenQuery(Products, "[Product].[Product].[All Products]");
			SetRows(inv, 0, Products, "[Product].[Product].[All Products]", SelectionState.Leaves);
			inv.RowAxis.AddDimension(inv.GetDimension("[Date].[Calendar]"));
			SetRows(inv, 1, "[Date].[Calendar]", "[Date].[Calendar].[All Dates]", SelectionState.Leaves);
			inv.UsePaging = true;
			inv.PageSizeRow = 50;
			inv.Execute();
			Assert.Equal(51, inv.RowCount - inv.ColumnLabelCount);

			inv.PageNumberRow = 1;
			inv.Execute();
			string[] products = Labels(inv, 0);
			Assert.Equal(4, products.Length);
			Assert.All(products, p => Assert.Equal("Men's Shorts", p));
			// The calculation bar knows the page's first row by the grid's label: row 50 under the header row A is AZ.
			MdxEditControl editor = new MdxEditControl();
			editor.Investigator = inv;
			Assert.True((bool)typeof(AliasManager).GetMethod("ContainsToKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor.AliasManager, new object[] { "AZ$" }));
		}

		[Fact]
		public void MemberListForAHierarchyNotOnAnAxis()
		{
			// The MDX editor's insert member: the picker's options, then the selection as MDX.
			Investigator inv = InvestigatorQueryTests.OpenQuery(Products, "[Product].[Product].[All Products]");
			SelectionTree tree = inv.GetDimension("[Geography].[Geography]");
			Assert.Null(tree.Axis);
			tree.SingleSelect = true;
			tree.Distinct = false;
			tree.Hierarchize = false;
			tree.ClearSelections();
			// A plain click on Germany in the dialog's member tree.
			using (OlapTreeControl control = new OlapTreeControl { Size = new System.Drawing.Size(300, 300) })
			{
				control.SelectionTree = tree;
				control.CreateControl();
				control.Nodes[0].Nodes[0].Expand();
				System.Drawing.Rectangle germany = control.Nodes[0].Nodes[0].Nodes[1].Bounds;
				foreach (string handler in new[] { "OnMouseDown", "OnClick" })
					typeof(OlapTreeControl).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, germany.X + 2, germany.Y + 2, 0) });
			}

			Assert.Equal("[Geography].[Geography].[Country].&[DE]", tree.GetSelectionMDX(false, false, false));
		}

		[Fact]
		public void InsertedMembersOfAHierarchyNotOnAnAxisAreSummed()
		{
			// Insert member in the calculation editor: two Products (on no axis) picked, their MDX summed per country.
			Investigator inv = InvestigatorQueryTests.OpenQuery("[Geography].[Geography]", "[Geography].[Geography].[All Geographies]");
			SelectionTree tree = inv.GetDimension(Products);
			tree.SingleSelect = false;
			tree.Distinct = true;
			tree.Hierarchize = true;
			tree.ClearSelections();
			tree.Select(tree.FindNode("[Product].[Product].[Subcategory].&[BK1]"), SelectionState.Selected);
			tree.Select(tree.FindNode("[Product].[Product].[Subcategory].&[AC1]"), SelectionState.Selected);
			CalculatedMember two = new CalculatedMember(inv.MeasuresDimension, null, "Two");
			two.Formula = "Sum(" + tree.GetSelectionMDX(false, false, false) + ", " + SalesAmount + ")";
			inv.MeasuresDimension.AddCalculatedNode(two);
			two.Show();
			inv.Execute();

			for (int row = 0; row < 3; row++)
				Assert.Equal(new[] { 14680.0, 19480.0, 1200.0 }[row], Convert.ToDouble(inv.GetData(inv.RowLabelCount + 1, inv.ColumnLabelCount + row).Data));
		}

		[Fact]
		public void RejectedCalculationEditLeavesTheMemberComputed()
		{
			Investigator inv = InvestigatorQueryTests.OpenQuery(Products, "[Product].[Product].[All Products]");
			CalculatedMember doubled = new CalculatedMember(inv.MeasuresDimension, null, "Doubled");
			doubled.Formula = SalesAmount + " * 2";
			inv.MeasuresDimension.AddCalculatedNode(doubled);
			doubled.Show();
			// With Auto Execute on, the main window executes on each change of the investigator; a
			// query that fails there only clears the grid.
			inv.AllowMessageBox = false;
			inv.Change += delegate { if (inv.NeedExecute) try { inv.Execute(); } catch (Exception) { } };

			// The calculation bar with the member selected; typing opens the edit, Return accepts it.
			Type type = typeof(Investigator).Assembly.GetType("CYNEZA.Olap.UI.CalculationControl");
			Control bar = (Control)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { null }, null);
			Set(bar, "Investigator", inv);
			Set(bar, "m_selectedMember", doubled);
			object editor = type.GetProperty("MdxEditControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
			editor.GetType().GetProperty("Text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).SetValue(editor, "[Measures].[No Such Measure] +");
			// The user answers the validation message (Mono's MessageBox is a form).
			Timer answer = new Timer { Interval = 200 };
			answer.Tick += (sender, e) =>
			{
				Form[] forms = new Form[Application.OpenForms.Count];
				((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
				foreach (Form f in forms)
					if (f.GetType().DeclaringType == typeof(MessageBox))
						f.Close();
			};
			answer.Start();
			type.GetMethod("AcceptEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, null);
			answer.Dispose();

			Assert.Equal(SalesAmount + " * 2", doubled.Formula);
			Assert.Equal(2 * 61800.0, Convert.ToDouble(inv.GetData(inv.RowLabelCount + 1, inv.ColumnLabelCount).Data));
		}
	}
}
