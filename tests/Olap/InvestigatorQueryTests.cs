using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;
using CYNEZA.Olap;
using CYNEZA.Olap.AdvancedSelection;
using CYNEZA.Olap.FunctionUI;
using CYNEZA.Olap.UI;
using Xunit;

namespace CYNEZA.Tests.Olap
{
	/// <summary>
	/// Marks the Investigator's licence as checked for this test process (the only place that does).
	/// </summary>
	public class LicensedFixture : IDisposable
	{
		private static readonly FieldInfo s_flag = typeof(Investigator).GetField("m_validLicense", BindingFlags.NonPublic | BindingFlags.Static);
		private readonly object m_previous;

		public LicensedFixture() : this(true)
		{
		}

		protected LicensedFixture(bool valid)
		{
			m_previous = s_flag.GetValue(null);
			s_flag.SetValue(null, valid);
		}

		public void Dispose()
		{
			s_flag.SetValue(null, m_previous);
		}
	}

	/// <summary>
	/// Queries built by AdomdInvestigator on the sample cube Sales (stubs/AdomdClient/Databases/Sample.xml).
	/// Expected numbers are sums of the fact rows' Sales Amount.
	/// </summary>
	[Collection("Investigator licence")]
	public class InvestigatorQueryTests : IClassFixture<LicensedFixture>
	{
		private const string Conn = "Provider=MSOLAP.3;Data Source=localhost;Initial Catalog=Sample";
		private const string Products = "[Product].[Product]";
		private const string Geography = "[Geography].[Geography]";

		/// <summary>
		/// Sales Amount on columns and the children of the hierarchy's All member on rows.
		/// </summary>
		internal static Investigator OpenQuery(string rowHierarchy, string allMember)
		{
			Investigator inv = Investigator.InvestigatorFromConnectionString(Conn);
			Assert.IsType<AdomdInvestigator>(inv);
			inv.Cube = "Sales";
			inv.MeasuresDimension.FindNode("[Measures].[Sales Amount]").Show();
			inv.RowAxis.AddDimension(inv.GetDimension(rowHierarchy));
			inv.RowAxis.SelectedTuple.SetList(List(rowHierarchy, allMember, SelectionState.Children), 0);
			return inv;
		}

		internal static SelectionList List(string hierarchy, string member, SelectionState state)
		{
			SelectionList list = new SelectionList();
			list.Distinct = true;
			list.PostHierarchize = true;
			list.Add(new SelectionListItem(hierarchy, member, member, state));
			return list;
		}

		private static string Label(Investigator inv, int dataRow)
		{
			return (string)inv.GetData(0, inv.ColumnLabelCount + dataRow).Data;
		}

		private static double Value(Investigator inv, int dataRow)
		{
			return Convert.ToDouble(inv.GetData(inv.RowLabelCount, inv.ColumnLabelCount + dataRow).Data);
		}

		[Fact]
		public void HierarchyOnRowsMeasureOnColumnsGivesTheFactSums()
		{
			Investigator inv = OpenQuery(Products, "[Product].[Product].[All Products]");
			inv.Execute();

			Assert.Equal(3, inv.RowCount - inv.ColumnLabelCount);
			Assert.Equal("Bikes", Label(inv, 0));
			Assert.Equal(61800, Value(inv, 0));
			Assert.Equal("Accessories", Label(inv, 1));
			Assert.Equal(808, Value(inv, 1));
			Assert.Equal("Clothing", Label(inv, 2));
			Assert.Equal(1200, Value(inv, 2));
		}

		[Fact]
		public void ExpandingAMemberShowsItsChildren()
		{
			Investigator inv = OpenQuery(Products, "[Product].[Product].[All Products]");
			inv.Execute();
			string bikes = (string)inv.GetData(0, inv.ColumnLabelCount).Properties["UniqueName"];

			inv.DoAction(DataSetAction.Expand, 0, inv.ColumnLabelCount, bikes);
			inv.Execute();

			Assert.Equal(2, inv.RowCount - inv.ColumnLabelCount);
			Assert.Equal("Road Bikes", Label(inv, 0));
			Assert.Equal(34800, Value(inv, 0));
			Assert.Equal("Mountain Bikes", Label(inv, 1));
			Assert.Equal(27000, Value(inv, 1));
		}

		[Fact]
		public void SlicerRestrictsTheNumbers()
		{
			Investigator inv = OpenQuery(Products, "[Product].[Product].[All Products]");
			inv.SlicerAxis.AddDimension(inv.GetDimension(Geography));
			inv.SlicerAxis.SelectedTuple.SetList(List(Geography, "[Geography].[Geography].[Country].&[DE]", SelectionState.Selected), 0);
			inv.Execute();

			Assert.Contains("WHERE ([Geography].[Geography].[Country].&[DE])", inv.Mdx);
			Assert.Equal(33600, Value(inv, 0));
			Assert.Equal(344, Value(inv, 1));
			Assert.Equal(480, Value(inv, 2));
		}

		[Fact]
		public void TwoHierarchiesOnRowsAreCrossJoined()
		{
			Investigator inv = OpenQuery(Products, "[Product].[Product].[All Products]");
			inv.RowAxis.AddDimension(inv.GetDimension(Geography));
			inv.RowAxis.SelectedTuple.SetList(List(Geography, "[Geography].[Geography].[All Geographies]", SelectionState.Children), 1);

			Assert.Contains("CrossJoin(Distinct(Hierarchize({[Product].[Product].[All Products].Children}, POST)), "
				+ "Distinct(Hierarchize({[Geography].[Geography].[All Geographies].Children}, POST))) ON ROWS", inv.Mdx);
			inv.Execute();
			Assert.Equal(9, inv.RowCount - inv.ColumnLabelCount);
		}

		[Fact]
		public void SaveThenLoadRestoresTheSameMdx()
		{
			Investigator inv = OpenQuery(Products, "[Product].[Product].[All Products]");
			inv.SlicerAxis.AddDimension(inv.GetDimension(Geography));
			inv.SlicerAxis.SelectedTuple.SetList(List(Geography, "[Geography].[Geography].[Country].&[FR]", SelectionState.Selected), 0);
			// A value filter of two conditions on the column measure, saved under a culture that writes 900.5 as 900,5.
			AxisQueryTests.Set(inv.ColumnAxis, "FilterMember", "[Measures].[Sales Amount]");
			AxisQueryTests.Set(inv.ColumnAxis, "ValueFilterValue", 900.5);
			AxisQueryTests.Set(inv.ColumnAxis, "ValueFilterAggregator", ValueFilterAggregator.OR);
			AxisQueryTests.Set(inv.ColumnAxis, "ValueFilterType2", ValueFilterTypeEnum.LT);
			AxisQueryTests.Set(inv.ColumnAxis, "ValueFilterValue2", 850.5);
			AxisQueryTests.Set(inv.ColumnAxis, "ValueFilter", true);
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("ElraliaQuery"));
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			XmlElement saved;
			try
			{
				saved = inv.Save(doc.DocumentElement);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}

			AdomdInvestigator loaded = new AdomdInvestigator();
			loaded.Load(saved, null, "1,0,0,4", false);

			Assert.Equal(inv.Mdx, loaded.Mdx);
		}

		[Fact]
		public void SaveThenLoadKeepsPivotResultsOff()
		{
			Investigator inv = OpenQuery(Products, "[Product].[Product].[All Products]");
			inv.ReportingServicesOptions.PivotResults = false;
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("ElraliaQuery"));

			XmlElement saved = inv.Save(doc.DocumentElement);
			AdomdInvestigator loaded = new AdomdInvestigator();
			loaded.Load(saved, null, "1,0,0,4", false);

			Assert.False(loaded.ReportingServicesOptions.PivotResults);
		}

		[Fact]
		public void AdvancedSelectionSavedWithoutASetLoadsBack()
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("item0"));
			XmlElement saved = new AdvancedSelectionDefinition().Save(doc.DocumentElement);

			AdvancedSelectionDefinition loaded = new AdvancedSelectionDefinition();
			loaded.Load(saved, "1,0,0,4", false);

			Assert.Equal("", loaded.Mdx);
		}

		[Fact]
		public void ParallelPeriodOfOffsetZeroLoadsBackTheSameMdx()
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("item0"));
			ParallelPeriod period = new ParallelPeriod("[Date].[Calendar].[Month].&[202403]", "[Date].[Calendar].[Year]", 0, false, false);

			ParallelPeriod loaded = new ParallelPeriod();
			loaded.Load(period.Save(doc.DocumentElement), "1,0,0,4", false);

			Assert.Equal(period.Mdx, loaded.Mdx);
		}

		[Fact]
		public void DescriptionNamesAHierarchyOnNoAxis()
		{
			// Geography is on no axis of this query.
			string description = OpenQuery(Products, "[Product].[Product].[All Products]").ToString();
			Assert.Contains("HierarchyUniqueName=" + Geography + " Axis=null", description);
		}

		[Fact]
		public void BuiltMemberPropertyShowsTheValue()
		{
			// The report's insert field dialog on a text: MemberProperty, picked down its lists.
			QueryDocument document = new QueryDocument(OpenQuery(Products, "[Product].[Product].[All Products]"));
			DocText text = new DocText(document.Section);
			document.Section.InsertElement(text, null, false);
			MemberPropertyFunctionBuilder builder = new MemberPropertyFunctionBuilder(text);
			const BindingFlags field = BindingFlags.Instance | BindingFlags.NonPublic;
			Func<string, object> combo = name => typeof(MemberPropertyFunctionBuilder).GetField(name, field).GetValue(builder);
			((ComboBox)combo("m_comboDataSource")).SelectedIndex = 0;
			((ComboBox)combo("m_comboCube")).SelectedItem = "Sales";
			ComboBox dimensions = (ComboBox)combo("m_comboDimension");
			foreach (SelectionTree tree in dimensions.Items)
				if (tree.HierarchyUniqueName == Geography)
					dimensions.SelectedItem = tree;
			OlapTreeCombo member = (OlapTreeCombo)combo("m_comboMember");
			member.SetSelections(List(Geography, "[Geography].[Geography].[City].&[PAR]", SelectionState.Selected));
			member.OnTreeClick(member, EventArgs.Empty);
			((ComboBox)combo("m_comboProperty")).SelectedItem = "Population";

			text.Text = builder.FunctionDefinition;
			Assert.Equal("2100000", text.FormattedText);
		}
	}
}
