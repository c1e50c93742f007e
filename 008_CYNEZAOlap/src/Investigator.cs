/*
 * Holds an OLAP query as a cube name, a list of dimension selection trees and three selection axes
 * (row, column, slicer), and builds the MDX statement from them. The Mdx property is rebuilt on
 * every read, and NeedExecute and IsModified compare it with stored snapshots to tell whether
 * anything has changed. Execution, cell access, XML save and load, and the dialogs are left to
 * subclasses. Grid actions such as drill, expand, collapse and label substitution rewrite the
 * lists in the axis tuples, then raise the axis change event. Static state is shared by every
 * instance: the license check result, the query counter used for captions, the plug-in list and
 * the container application mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Xml;
using System.Reflection;
using CYNEZA.Common.Utils;
using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;
using CYNEZA.License;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Olap.Modelling;
using CYNEZA.Olap.Modelling.FormDesign;
using CYNEZA.Olap.Plugin.Api;
using CYNEZA.Olap.UI;
using Microsoft.AnalysisServices.AdomdClient;
using Microsoft.Win32;

namespace CYNEZA.Olap
{
	/// <summary>
	/// Abstract base for a query. Subclasses must supply the tuple strings, cell protection, grid
	/// sizes, Open, ValidCellSet, RunValidationQuery and the data source. Many virtual members here
	/// (GetData, Save, Load, UpdateCell, the dialogs) throw until a subclass overrides them, so a
	/// derived class that leaves one out fails when it is first called.
	/// </summary>
	public abstract class Investigator: IDataSet, IDocSerialize, IUndoRedo
	{
		protected double		m_xmlVersion		= 1.0;
		protected bool			m_valid				= true;
		/// <summary>
		/// Starts Closed. The Cube setter sets it back to Closed and then calls Open, so only Open
		/// can move it to another state. DefaultMdx returns null unless the state is Open.
		/// </summary>
		protected InvestigatorState  m_state		= InvestigatorState.Closed;
		
		/// <summary>
		/// One SelectionTree per hierarchy of the current cube. Index order matters:
		/// GetDimension(int) and Fill walk it by position, and DefaultMdx reads entries 0 and 1
		/// directly.
		/// </summary>
		protected ArrayList		m_dimensions		= new ArrayList();
		/// <summary>
		/// Re-entry guard for SetUndo. It is true only while SetUndo is taking its snapshot, so a
		/// nested call made during that snapshot returns without recording a second undo step.
		/// </summary>
		protected bool			m_suppressSetUndo	= false;

		protected string		m_cube				= null;
		private string			m_cubeCaption		= null;
		protected string		m_caption			= "OlapQuery";
		protected bool			m_noData			= false;
		protected bool			m_zeroRecords		= false;
		/// <summary>
		/// The three axes are never created in this class. Mdx, Clear, Complete and the label
		/// counts all dereference them, so a subclass must assign them before any of those run.
		/// </summary>
		protected SelectionAxis m_rowAxis;
		protected SelectionAxis m_columnAxis;
		protected SelectionAxis m_slicerAxis;
		protected string		m_spreadTechnique	= null;
		protected ArrayList		m_errorCollection	= new ArrayList();
		/// <summary>
		/// Maps a hierarchy unique name (the key) to the label text that replaces it. Because it is
		/// a SortedList, Summary prints the entries in key order. Only DoAction's SubstituteText
		/// case edits it, and Clear empties it.
		/// </summary>
		protected SortedList	m_substitutions		= new SortedList();

		public string DebugQueryInfo
		{
			// Rebuilds the MDX on every read, so reading it also has Mdx's side effect on the
			// parameter flag when macro parameters are set.
			get { return Mdx; } 
		}
		protected NavigationStyle m_navigateOnRows		= NavigationStyle.None;
		protected NavigationStyle m_navigateOnColumns	= NavigationStyle.None;

		protected bool				m_allowMessageBox	= true;
		/// <summary>
		/// Snapshot of the MDX at the point the query was last marked unmodified. An empty string
		/// means "modified" and null means "never modified"; see IsModified for how each value is
		/// read.
		/// </summary>
		protected string			m_isModified		= "";

		internal HyperlinkAttributesCollection m_hyperlinkAttributes = new HyperlinkAttributesCollection();
		public bool HasLinks
		{
			get 
			{ 
				// True only when at least one hyperlink definition is active; a collection that
				// holds only inactive links reports no links.
				if (m_hyperlinkAttributes != null && m_hyperlinkAttributes.ActiveCount > 0)
				{
					return true;
				}

				return false; 
			} 
		}
		internal bool ParmMdxIndicator
		{
			get { return m_parmMdx; }
			set { m_parmMdx = value; }
		}

		protected bool				m_suppressInvokeChange	= false;
		protected bool				m_executing				= false;
		protected string			m_commentary			= null;
		private bool				m_parmMdx				= false;

		public string Summary
		{
			get
			{
				string summary = "";
				
				// The result has this shape: a "Query:" heading, the formatted MDX, a blank line,
				// and then, only if substitutions exist, a count line followed by one tab-indented
				// "key -> text" line per entry. With two substitutions the heading reads "Label
				// Substitutions:2".
				summary += "Query:\n" + Document.FormatMDX(this.Mdx);
				summary += "\n\n";

				if (m_substitutions.Count > 0)
				{
					summary += "Label Substitutions:" + m_substitutions.Count.ToString() + "\n";
				}
				for (int i = 0; i < m_substitutions.Count; i++)
				{
					summary += "\t" + m_substitutions.GetKey(i).ToString() + " -> " + m_substitutions.GetByIndex(i) + "\n";
				}
				return summary;
			}
		}
		internal HyperlinkAttributesCollection HyperlinkAttributes
		{
			get { return m_hyperlinkAttributes; } 
		}
		//*****************************Attributes Start *************************************
		/// <summary>
		/// The default attributes that each LabelColumn should implement.
		/// </summary>
		public int ColumnLabelCount
		{
			get 
			{ 
				// Never returns less than 1. An empty column axis still takes one label row in the
				// grid, and MemberInfoFromOrdinals relies on this count to tell label cells from
				// data cells.
				if (ColumnAxis.DimensionCount > 0)
				{
					return ColumnAxis.DimensionCount; 
				}
				return 1;
			} 
		}
		public RowColumnAttributes LabelColumnAttributes
		{
			get 
			{ 
				// Each read returns a new object, so a caller that changes the result does not
				// change the defaults that later reads return.
				RowColumnAttributes atts		= new RowColumnAttributes();
				atts.AutoSize					= RowColumnSize.LargestAny;
				atts.Label						= true;
				return atts;
			} 
		}
		/// <summary>
		/// The default attributes that each DataColumn should implement.
		/// </summary>
		public RowColumnAttributes DataColumnAttributes
		{
			get 
			{ 
				RowColumnAttributes atts		= new RowColumnAttributes();
				atts.AutoSize					= RowColumnSize.MinWidthString;
				
				return atts;
			} 
		}
		public int RowLabelCount
		{
			get 
			{ 
				// Same rule as ColumnLabelCount: an empty row axis still counts as one label
				// column.
				if (RowAxis.DimensionCount > 0)
				{
					return RowAxis.DimensionCount;
				}
				return 1; 
			} 
		}
		//*****************************Attributes End*****************************************
		protected int						m_pageSizeRow		= 500;
		/// <summary>
		/// Page sizes default to 500 rows and 50 columns. The page numbers are set back to 0 by
		/// Drill, Collapse, Collapse2 and CollapseSelection, so a reshaped grid opens at its first
		/// page.
		/// </summary>
		protected int						m_pageSizeColumn	= 50;
		protected bool						m_usePaging			= false;
		protected int						m_pageNumberRow		= 0;
		protected int						m_pageNumberColumn	= 0;
		
		/// <summary>
		/// Reference to the progress bar on the parent form.
		/// </summary>	
		[System.Obsolete] 
		public ProgressManager ProgressManager
		{
			get{ return m_progressManager;}
			set{ m_progressManager = value;}
		}
		protected ProgressManager			m_progressManager;

		protected bool						m_isWriteEnabled	= false;
		protected MdxScriptManager			m_scriptManager		= null;
		/// <summary>
		/// Caption to be displayed in legends etc.
		/// </summary>	
		public string CubeCaption
		{
			get
			{
				// Falls back to the cube name when no caption was set, so this returns null only
				// when both are unset.
				if (m_cubeCaption == null)
				{
					return m_cube;
				}
				else
				{
					return m_cubeCaption;
				}
			}
			set{ m_cubeCaption = value; }
		}
		/// <summary>
		/// Caption to be used in Excel Add-In.
		/// </summary>	
		public string Caption
		{
			get
			{
				return m_caption;
			}
			set
			{ 
				m_caption = value;
				// Renaming counts as a change: the setter marks the query modified even though the
				// MDX text stays the same.
				this.IsModified = true;
			}
		}
		/// <summary>
		/// Commentary to be used in Excel Add-In.
		/// </summary>	
		public string Commentary
		{
			get
			{
				return m_commentary;
			}
			set
			{ 
				m_commentary = value;
				this.IsModified = true;
			}
		}
		/// <summary>
		/// Determines if the cellset must be executed before data can be queried.
		/// </summary>
		public bool NeedExecute
		{ 
			get{ 
				// m_strMdx holds the MDX that was last executed. Execution is needed unless that
				// snapshot exists and equals the freshly built Mdx, so any change to the
				// selections makes this true again.
				if (m_strMdx != null && m_strMdx == this.Mdx)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			set
			{
				// Setting true drops the snapshot, which forces a re-execute. Setting false
				// records the current Mdx as already executed.
				if (value == true)
				{
					m_strMdx = null;
				}
				else
				{
					m_strMdx = this.Mdx;
				}
			}
		}

		protected string m_strMdx				= null;
		/// <summary>
		/// Version number of this xml format loaded in string and integer formats.
		/// </summary>
		public double xmlVersion{get{ return m_xmlVersion;}}

		/// <summary>
		/// Returns  cellset details for the given column and row.
		/// </summary>
		public virtual DataField GetData(int column, int row)
		{ throw new Exception("Investigator::GetData - must be inherited."); }

		public virtual long GetChildCount(int column, int row)
		{ throw new Exception("Investigator::GetChildCount - must be inherited."); }
		
		/// <summary>
		/// Get cell value from Excel style cell reference eg. "IV1"
		/// </summary>
		/// <param name="cellRef">Excel style cell reference</param>
		/// <returns>The value of the cell</returns>
		public virtual object GetCellValue(string cellRef)
		{ throw new Exception("Investigator::GetCellValue - must be inherited."); }
	
		/// <summary>
		/// Returns ordinals from Excel style cell reference eg. "IV1"
		/// </summary>
		/// <param name="cellRef">Excel style cell reference</param> 
		/// <param name="columnOrdinal">The column ordinal</param> 
		/// <param name="rowOrdinal">The row ordinal</param> 
		internal bool OrdinalsFromCellRef(string cellRef, ref int columnOrdinal, ref int rowOrdinal)
		{
			// References shorter than two characters cannot hold both a column letter and a row
			// number, so they are rejected before parsing.
			if (cellRef == null || cellRef.Length < 2)
			{
				return false;
			}

			// convert to upper case if needed
			cellRef = cellRef.ToUpper();			

			// get letter offset
			string letters = "";
			string digits = "";
			
			int i;
			// Collects the leading run of letters (after upper-casing). The first character that
			// is not A to Z ends the column part, and everything after it is treated as the row
			// part.
			for (i = 0; (i < cellRef.Length) && 
				 (cellRef[i] >= 'A' && cellRef[i] <= 'Z'); i++)
			{
				letters += cellRef[i];
			}
			// no digits found return invalid
			if (i == cellRef.Length)
			{
				return false;
			}

			// get number offset
			digits = cellRef.Substring(i);

			// ordinals are zero based
			int column = 0;
			for (int j = 0; j < letters.Length; j++)
			{
				column = (column * 26) + (letters[j] - 64);
			}
			columnOrdinal = column - 1;
			// Int32.Parse throws FormatException when the part after the letters is not a plain
			// integer, for example "A1B", so such a reference throws instead of returning false.
			rowOrdinal = Int32.Parse(digits) - 1;

			return true;
		}
		protected string ParmFromMember(
			string uniqueName, 
			int parmNo, 
			AxisOrientation axis, 
			int ordinal)
		{
			SelectionAxis selectionAxis = null;
			// Any orientation other than Column or Row, including Slicer, reads the slicer axis.
			switch(axis)
			{
				case AxisOrientation.Column:
					selectionAxis = m_columnAxis;
					break;
				case AxisOrientation.Row:
					selectionAxis = m_rowAxis;
					break;
				default:
					selectionAxis = m_slicerAxis;
					break;
			}

			// The hierarchy comes from the list at position ordinal in the axis's selected tuple,
			// so ordinal must be a valid hierarchy position on that axis.
			string hierarchy = selectionAxis.SelectedTuple.GetList(ordinal).HierarchyUniqueName;
			SelectionTree dimension = GetDimension(hierarchy);

			// Produces "OlapParam<n>=[<source>].[<cube>].[<dimension caption>].<member unique
			// name>". For parmNo 2 it starts "OlapParam2=[".
			string strParm = "OlapParam" + parmNo.ToString() + "=[" + this.DataSource.Name + "].[";
			strParm += Cube + "].[";
			strParm += dimension.Caption + "].";
			strParm += uniqueName;
			// Replacement order matters. "&[" first becomes "amp[", so a key member such as
			// "[Time].&[2004]" turns into "[Time].amp[2004]". Only the ampersands that remain
			// after that become "amp:".
			return strParm.Replace("&[", "amp[").Replace("&","amp:");
		}

		/// <summary>
		/// The CYNEZA_URL of a label whose level (matched by name) has an active hyperlink, or null.
		/// Each of the label's count members from the outermost one in becomes a parameter, numbered
		/// from 1; a fully qualified link adds the slicer members that are not default members.
		/// Column-label links have each part URL-encoded.
		/// </summary>
		protected string HyperlinkUrl(string levelName, Func<int, string> memberAt, int count, AxisOrientation axis)
		{
			if (!m_hyperlinkAttributes.ContainsKey(levelName))
				return null;
			// The link definitions are keyed by level name. The key was confirmed present just
			// above, so IndexOfKey cannot return -1 here.
			HyperlinkAttributes hyperlink = m_hyperlinkAttributes.GetByIndex(m_hyperlinkAttributes.IndexOfKey(levelName));
			if (!hyperlink.Active)
				return null;

			// Only column-label links encode each part with HttpUtility.UrlEncode; row and slicer
			// parameters are appended as they are.
			Func<string, string> encode = s => axis == AxisOrientation.Column ? System.Web.HttpUtility.UrlEncode(s) : s;
			string url = "";
			// The two link types differ in where parameters start. An internal document link
			// becomes "ViewDocument.aspx?doc=<link>&", which already has a query string. Any other
			// link becomes "<link>?".
			if (hyperlink.HyperlinkType == HyperlinkType.CYNEZA)
				url += "ViewDocument.aspx?doc=" + encode(hyperlink.Link) + "&";
			else
				url += encode(hyperlink.Link) + "?";

			if (hyperlink.HyperlinkSpecification == HyperlinkSpecification.CellOnly || hyperlink.HyperlinkSpecification == HyperlinkSpecification.FullyQualified)
			{
				// Label parameters are numbered 1 to count. Each uses the label member memberAt(i)
				// and hierarchy position i of the same axis, so the i-th member must belong to the
				// i-th hierarchy of that axis.
				for (int i = 0; i < count; i++)
				{
					if (i > 0) url += "&";
					url += encode(this.ParmFromMember(memberAt(i), i + 1, axis, i));
				}
			}
			if (hyperlink.HyperlinkSpecification == HyperlinkSpecification.FullyQualified)
			{
				// Slicer parameters are numbered after the label's parameters. For example, with
				// count = 2 slicer member i gets number i + 3. Default members are left out, but
				// their numbers are still reserved.
				for(int i = 0; i < m_slicerAxis.SelectedTuple.Count;i++)
				{
					// Only the first member of each slicer hierarchy's list is passed on; any
					// further members in that list are not included in the URL.
					string member = m_slicerAxis.SelectedTuple.GetList(i).GetByIndex(0).UniqueName;
					// The test ignores case, so a unique name ending in ".DefaultMember" in any
					// capitalisation is left out.
					if (member.ToLower().IndexOf(".defaultmember") < 0)  // don't include default members
					{
						url += "&" + encode(ParmFromMember(member, i+count+1, AxisOrientation.Slicer, i)); 
					}
				}
			}
			return url;
		}
	
		/// <summary>
		/// Need to commit updates to OLAP/Server RW
		/// </summary>	
		internal virtual bool  NeedCommit
		{
			get
			{
				throw new Exception("Investigator::NeedCommit - must be overridden.");
			}
		}
		public virtual void UpdateCell(int column, int row, object value)
		{
			throw new Exception("Investigator::UpdateCell - must be overridden.");
		}
		internal virtual void CommitUpdates()
		{
			throw new Exception("Investigator::CommitUpdates - must be overridden.");
		}
		internal virtual void RollbackUpdates()
		{
			throw new Exception("Investigator::RollbackUpdates - must be overridden.");
		}
		protected string CellTuple(int column, int row)
		{
			// Joins the three subclass-built tuple strings in row, column, slicer order with ", "
			// between them.
			return RowTuple(column, row) + ", " + ColumnTuple(column, row) + ", " + SlicerTuple(column, row);
		}
		protected abstract string RowTuple(int column, int row);
		protected abstract string ColumnTuple(int column, int row);
		protected abstract string SlicerTuple(int column, int row);
		public virtual IDataSource DataSource
		{
			get { throw new Exception("Investigator::DataSource - must be inherited"); }
			set{ throw new Exception("Investigator::DataSource - must be inherited"); }
		}

		/// <summary>
		/// Returns the protection level for the cell
		/// </summary>
		public abstract ProtectionLevel GetProtectionLevel(int column, int row);

		public bool HasColumnLabels
		{
			get
			{
				return true;
			}
		}
		public bool HasRowLabels
		{
			get
			{
				return true;
			}
		}
		public abstract OlapDataSource OlapDataSource
		{
			get;
			set;
		}
		/// <summary>
		/// Opens the Investigator on the current cube.
		/// </summary>
		public abstract void Open();

		internal abstract bool ValidCellSet
		{
			get;
		}
		/// <summary>
		/// Runs a validation query and reads its first cell; returns the members of each row position
		/// as (unique name, caption) pairs.
		/// </summary>
		protected abstract ArrayList RunValidationQuery(string query);

		internal bool ValidateCalculatedMember(ICalculatedMemberUI member)
		{
			// Builds a throwaway query that only checks whether the server accepts the definition.
			// The query starts with every dimension's calculation MDX, which already includes the
			// member being checked.
			string query = "WITH ";

			// Include the calculated members as well, there could be dependencies that would otherwise be flagged as invalid.
			for (int i = 0; i < DimensionCount; i++)
			{
				query += GetDimension(i).CalculationMdx;
			}

			// The type test is exact, so only CalculatedMember and CellCalculation instances get a
			// SELECT clause.
			if (member.GetType() == typeof(CalculatedMember))
			{
				CalculatedMember calc = (CalculatedMember) member;
				// A member whose hierarchy is on no axis, or on the slicer, is tested on ROWS
				// against an empty column set.
				if (calc.SelectionTree.Axis == null || calc.SelectionTree.Axis.Axis == AxisOrientation.Slicer)
					query += " SELECT {} ON COLUMNS, {" + member.UniqueName + "} ON ROWS FROM [" + Cube + "]";
				else if (calc.SelectionTree.Axis.Axis == AxisOrientation.Column)
				{
					query += " SELECT {" + member.UniqueName + "} ON COLUMNS, {";
					// The opposite axis gets the default member of its first hierarchy so the
					// query has a non-empty set there. If that axis holds no hierarchies, the set
					// is left empty.
					if (calc.SelectionTree.Investigator.RowAxis.DimensionCount > 0)
						query +=  calc.SelectionTree.Investigator.RowAxis.GetDimensionByIndex(0).HierarchyUniqueName + ".Defaultmember} ON ROWS FROM [" + Cube + "]";
					else
						query += "} ON ROWS FROM [" + Cube + "]";
				}
				else if (calc.SelectionTree.Axis.Axis == AxisOrientation.Row)
				{
					query += " SELECT {" + member.UniqueName + "} ON ROWS, {";
					if (calc.SelectionTree.Investigator.ColumnAxis.DimensionCount > 0)
						query +=  calc.SelectionTree.Investigator.ColumnAxis.GetDimensionByIndex(0).HierarchyUniqueName + ".Defaultmember} ON COLUMNS FROM [" + Cube + "]";
					else
						query += "} ON COLUMNS FROM [" + Cube + "]";
				}
			}
			else if (member.GetType() == typeof(CellCalculation))
			{
				// A cell calculation is appended again after the dimension calculations and
				// checked against an empty SELECT, so only its syntax and references are tested.
				query += " " + member.CalculationMdx + "SELECT {} ON COLUMNS, {} ON ROWS FROM [" + Cube + "]";
			}

			try
			{
				// Any exception from the provider counts as invalid. ErrorFlag is set on both
				// paths, so a member that was fixed loses its earlier error flag.
				RunValidationQuery(query);
				member.ErrorFlag = false;
			}
			catch (Exception e)
			{
				member.ErrorFlag = true;
				// The warning appears whatever AllowMessageBox is set to, because this check is
				// meant to run while the user is editing.
				MessageBox.Show("The expression is not valid, please correct before proceeding.\n\nThe error message generated by the provider is:\n" + e.Message, "Validation", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		internal ArrayList ValidateSet(SelectionTreeSet set)
		{
			// Rejects a null name or a name made only of spaces. The set name is placed inside
			// brackets in the query below, so it cannot be empty.
			if(set.Name == null || set.Name.Replace(" ", "").Length == 0)
			{
				MessageBox.Show("The name of the set cannot be blank", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			// The set expression is wrapped in single quotes as written, and the set goes on ROWS
			// so each row position returns one member tuple.
			string query = @"WITH SET [" + set.Name + "] AS '" + set.Mdx + "' SELECT {} ON COLUMNS, [" + set.Name + "] ON ROWS FROM [" + Cube + "]";

			try
			{
				ArrayList rows = RunValidationQuery(query);

				// An empty result is reported to the user and gives null, the same return value as
				// every other failure.
				if (rows.Count == 0)
				{
					MessageBox.Show("The set definition returned no values.");
					return null;
				}
				else
				{
					// check to see if all unique names returned belong to the correct hierarchy
					SetValue[] first = (SetValue[]) rows[0];
					// Only the first row is checked. Its first member's unique name must contain
					// the hierarchy unique name as a substring, and the row may hold only one
					// member, so a cross-joined set is rejected.
					if (!first[0].UniqueName.Contains(set.SelectionTree.HierarchyUniqueName) || first.Length > 1)
					{
						MessageBox.Show("The should only return members from the " + set.SelectionTree.HierarchyCaption + " hierarchy.");
						return null;
					}
				}

				ArrayList list = new ArrayList();
				// Keeps only the first SetValue of each row, which gives one (unique name,
				// caption) pair per member of the set, in server order.
				foreach (SetValue[] row in rows)
				{
					list.Add(row[0]);
				}
				return list;
			}
			catch (Exception e)
			{
				// Query errors are only logged, at Inform level, and no message box is shown; the
				// caller sees null.
				Logger.LogError(e, CYNEZALogLevel.Inform);
				return null;
			}
		}

		public string ProductCode
		{
			get
			{
				return m_productCode;
			}
		}
		public bool SupportsEdits
		{
			get
			{
				return true;
			}
		}
		// Most derived investigator should override these two methods
		public virtual DialogResult ShowQueryDialog(QueryMode mode, DocTable table)
		{
			throw new Exception("Investigator::DataSource - must be inherited");
		}
		public virtual DialogResult ShowQueryDialog(QueryMode mode, DocTable table, InvestigatorFeatures features)
		{ 
			throw new Exception("Investigator::DataSource - must be inherited"); 
		}
		/// <summary>
		/// Used to query and configure Investigator selections before they are Executed (used with Add-In only).  
		/// Opens the Investigator dialog on the Selection screen and provides control over the Investigator user interface.
		/// </summary>
		public static void  ShowDialog()
		{
			// A static helper that opens a new dialog with no query attached; the instance
			// ShowQueryDialog overloads are the ones subclasses implement.
			InvestigatorDialog2007 theDialog = new InvestigatorDialog2007();
			theDialog.ShowDialog();
		}
		/// <summary>
		/// Used to query and configure Investigator selections before they are Executed (used with Add-In only).  
		/// Opens the Investigator dialog on the Selection screen and provides control over the Investigator user interface.
		/// </summary>
		public static void  ShowDialog(InvestigatorFeatures features)
		{
			InvestigatorDialog2007 theDialog = new InvestigatorDialog2007();
			theDialog.Features = features;
			theDialog.ShowDialog();
		}
		/// <summary>
		/// Used to configure Investigator query (eg. selected hierarchies) before is is Executed.  Opens
		/// the Investigator dialog on the Selection screen. 
		/// Most derived investigator should override this method
		/// </summary>
		public virtual DialogResult ShowQueryDialog()
		{
			throw new Exception("Investigator::DataSource - must be inherited");
		}
		/// <summary>
		/// Used to configure Investigator query (eg. selected hierarchies) before is is Executed.  Opens
		/// the Investigator dialog on the Selection, Properties or Calculations screens. 
		/// </summary>
		public virtual DialogResult ShowQueryDialog(QueryMode mode)
		{
			throw new Exception("Investigator::DataSource - must be inherited");
		}
		/// <summary>
		/// Used to configure Investigator query (eg. selected hierarchies) before is is Executed.  Opens
		/// the Investigator dialog on the Selection, Properties or Calculations screens and provides control over 
		/// the Investigator user interface.  
		/// </summary>
		public virtual DialogResult ShowQueryDialog(QueryMode mode, InvestigatorFeatures features)
		{
			throw new Exception("Investigator::DataSource - must be inherited");
		}
		public bool Valid
		{
			get{ return m_valid; }
		}
		internal bool Complete
		{
			get
			{ 
				// A query counts as complete once at least one hierarchy is on the row or column
				// axis; the slicer alone is not enough.
				if (m_columnAxis.DimensionCount > 0 || m_rowAxis.DimensionCount > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Singular point to invoke when Investigator::Execute has encountered no data.  
		/// </summary>	
		public bool NoData
		{
			get{ return m_noData; }
		}

		/// <summary>
		/// Forces the loading of all lists in the Investigator.
		/// </summary>	
		public void Fill()
		{
			// Asks each dimension to load its members, in list order; this can be slow on large
			// cubes because every hierarchy is filled.
			for (int i = 0 ; i < DimensionCount ; i++)
			{
				GetDimension(i).Fill();
			}
		}
		/// <summary>
		/// Serializes this to xml element.
		/// </summary>
		public virtual XmlElement Save(XmlElement parent)
		{
			throw new Exception("Investigator::Save - must be inherited");
		}
		/// <summary>
		/// Loads from an xml element.  
		/// </summary>
		/// <param name="parent">A Xml element representing this.</param>
		/// <param name="version">The version number when it was last serialized</param>
		/// <param name="allowMessageBox">Allow error messages to pop-up with false.  User errors are logged with true.</param> 
		public virtual void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			// Forwards with no data source collection, so the subclass's four-argument overload
			// decides where the data source comes from.
			this.Load(parent, null, version, allowMessageBox);		
		}
		/// <summary>
		/// Returns true if the query is different to that compiled and executed.
		/// </summary>
		/// <remarks>
		/// Used for calculated members.
		/// </remarks>
		public bool IsModified
		{
			get
			{
				// Null means "not modified". Otherwise the query is modified when the stored
				// snapshot differs from the MDX built now, so undoing a change by hand makes it
				// unmodified again.
				if (m_isModified == null)
				{
					return false;
				}
				if (m_isModified != this.Mdx)
				{	
					return true;
				}

				return false;
			}
			set
			{
				// Marking modified stores "", which differs from any non-empty Mdx. Marking
				// unmodified stores the current Mdx as the new baseline.
				if (value == true)
				{
					m_isModified = "";
				}
				else
				{
					m_isModified = this.Mdx;
				}
			}
		}
		/// <summary>
		/// Loads from an xml element.  
		/// </summary>
		/// <param name="parent">A Xml element representing this.</param>
		/// <param name="dataSources">If not null then a copy of the Elralia.Olap.IDataSource</param>
		/// <param name="version">The version number when it was last serialized</param>
		/// <param name="allowMessageBox">Allow error messages to pop-up with false.  User errors are logged with true.</param> 
		public virtual void Load(XmlElement parent, IDataSourceCollection dataSources, string version, bool allowMessageBox)
		{ 
			throw new Exception("Investigator::Load - must be inherited"); 
		}

		/// <summary>
		/// Tells the Investigator what registry key to place its information.
		/// </summary>
		public static string RegistryKeyLocation
		{
			// Stored in the shared options singleton, so every instance uses the same key. The
			// Plugins getter waits until this is non-null before it reads the registry.
			get { return InvestigatorOptions.GetInstance().InvestigatorRegistryKeyLocation; }
			set { InvestigatorOptions.GetInstance().InvestigatorRegistryKeyLocation = value; }
		}
		internal void InvokeBeforeExecute(BeforeExecuteEventArgs args)
		{
			// Handlers receive the caller's args object, so a handler can set CancelExecute and
			// the caller reads it after this returns.
			if (BeforeExecute != null)
			{
				BeforeExecute(this, args);
			}
		}
		internal void InvokeScriptSaved()
		{
			if (ScriptSaved != null)
			{
				ScriptSaved(this, EventArgs.Empty);
			}
		}
		internal virtual void RefreshCellset(bool dataCommitted)
		{
		}
		internal void InvokeDataRefreshed(bool dataCommitted)
		{
			// Nothing is raised while SuspendDataRefresh is true; a refresh that happens during
			// suspension is not queued for later.
			if (DataRefreshed != null && !m_suspendDataRefresh)
			{
				DataRefreshed(this, new DataRefreshedEventArgs(dataCommitted));
			}
		}
		public bool SuspendDataRefresh
		{
			get
			{
				return m_suspendDataRefresh;
			}
			set
			{
				m_suspendDataRefresh = value;
			}
		}
		public bool UsePaging
		{
			get
			{
				return m_usePaging;
			}
			set
			{
				m_usePaging = value;
			}
		}
		public int PageNumberColumn
		{
			get
			{
				return m_pageNumberColumn;
			}
			set
			{
				m_pageNumberColumn = value;
			}
		}
		public int PageSizeColumn
		{
			get
			{
				return m_pageSizeColumn;
			}
			set
			{
				m_pageSizeColumn = value;
			}
		}
		public int PageNumberRow
		{
			get
			{
				return m_pageNumberRow;
			}
			set
			{
				m_pageNumberRow = value;
			}
		}
		public int PageSizeRow
		{
			get
			{
				return m_pageSizeRow;
			}
			set
			{
				m_pageSizeRow = value;
			}
		}
		internal FormAttributes FormAttributes
		{
			get
			{
				if (m_formAttributes == null)
				{
					// Created on first access with a reference back to this query, then reused;
					// SetModeling writes its settings into this instance.
					m_formAttributes = new FormAttributes(this);
				}
				return m_formAttributes;
			}
		}
		/// <summary>
		/// An immutable holder for three file paths, set once through the static Paths property.
		/// </summary>
		public class FilePaths
		{
			private string m_functionSpecificationsPath;
			private string m_mdxAliasPath;
			private string m_imagePath;

			public FilePaths(string functionSpecificationsPath, string mdxAliasPath, string imagePath)
			{
				this.m_imagePath = imagePath;
				this.m_mdxAliasPath = mdxAliasPath;
				this.m_functionSpecificationsPath = functionSpecificationsPath;
			}
			public string FunctionSpecificationsPath
			{
				get
				{
					return m_functionSpecificationsPath;
				}
			}
			public string MdxAliasPath
			{
				get
				{
					return m_mdxAliasPath;
				}
			}
			public string ImagePath
			{
				get
				{
					return m_imagePath;
				}
			}
		}
		private static bool m_validLicense = false;
		private static FilePaths m_paths = null;
		public static FilePaths Paths
		{
			get
			{
				return m_paths;
			}
			set
			{
				m_paths = value;
				// Assigning null keeps the KPI image path already set on Document; only a non-null
				// value replaces it.
				if(value != null)
				{
					Document.KpiImagePath = value.ImagePath;
				}
			}
		}
		#region Calculated Members
		/// <summary>
		/// OldUniqueName is null unless the two-argument constructor was used, which lets a rename
		/// handler find the member under its previous name.
		/// </summary>
		public class CalculatedMemberEventArgs : EventArgs
		{
			private ICalculatedMemberUI m_member;
			private string m_oldUniqueName;

			public CalculatedMemberEventArgs(ICalculatedMemberUI member)
			{
				this.m_member = member;
			}
			public CalculatedMemberEventArgs(ICalculatedMemberUI member, string oldUniqueName)
			{
				this.m_member = member;
				this.m_oldUniqueName = oldUniqueName;
			}
			public ICalculatedMemberUI CalculatedMember
			{
				get
				{
					return m_member;
				}
			}
			public string OldUniqueName
			{
				get
				{
					return m_oldUniqueName;
				}
			}
		}
		#endregion Calculated Members
		/// <summary>
		/// Created before execution and passed to BeforeExecute; a handler sets CancelExecute to
		/// true to stop the run.
		/// </summary>
		internal class BeforeExecuteEventArgs: EventArgs
		{
			private bool m_cancelExecute		= false;

			internal BeforeExecuteEventArgs()
			{
			}
			internal bool CancelExecute
			{
				get
				{
					return m_cancelExecute;
				}
				set
				{
					m_cancelExecute = value;
				}
			}
		}
		/// <summary>
		/// Tells DataRefreshed handlers whether the refresh followed a commit of written-back data.
		/// </summary>
		internal class DataRefreshedEventArgs: EventArgs
		{
			private bool m_dataCommitted		= false;
			internal DataRefreshedEventArgs(bool dataCommitted)
			{
				m_dataCommitted = dataCommitted;
			}
			internal bool DataCommitted
			{
				get
				{
					return m_dataCommitted;
				}
			}
		}
		#region SetValue

		/// <summary>
		/// A (unique name, caption) pair for one member returned by a validation query; ValidateSet
		/// returns a list of these.
		/// </summary>
		internal class SetValue
		{
			private string			m_uniqueName;
			private string			m_caption;
			internal SetValue(string uniqueName, string caption)
			{
				m_uniqueName = uniqueName;
				m_caption = caption;
			}
			internal string UniqueName
			{
				get
				{
					return m_uniqueName;
				}
			}
			internal string Caption
			{
				get
				{
					return m_caption;
				}
			}
		}
		#endregion SetValue

		public enum ContainerApplication
		{
			StandAlone,
			GARDERIX,
			I4XL,
			IQ,
			Elralia,
			ReportingServices,
			ITConsole
		}
		public enum InvestigatorState 
		{
			Open,
			Closed,
			Loaded,
		}
		public enum AllocationType
		{
			EqualAllocation,
			EqualIncrement,
			WeightedAllocation,
			WeightedIncrement,
			None
		}
		private static string			m_keyString			= "Software\\Sample Software\\Elralia Olap Controls\\Investigator";
		#region Events
		public event EventHandler BeforeExecute;
		public event EventHandler Executed;
		public event EventHandler CalculatedMemberAdded;
		public event EventHandler CalculatedMemberRemoved;
		public event EventHandler CalculatedMemberRenamed;
		public event EventHandler CalculatedMemberModified;
		public event EventHandler CubeChanged;
		public event EventHandler UndoRedo;
		public event EventHandler DataRefreshed;
		public event EventHandler ScriptSaved;
		public event EventHandler Change;
		#endregion Events
		#region Constructors
		public Investigator()
		{
			// CellProperties must exist before Mdx is read, because the query text always ends
			// with its MDX.
			m_cellProperties = new CellProperties(this);
		}
		#endregion


		/// <summary>
		/// Static, so one container mode applies to every instance in the process; CheckLicense
		/// branches on it.
		/// </summary>
		internal static ContainerApplication	m_mode				= ContainerApplication.StandAlone;
		private static string					m_customerName		= null;
		private static string					m_licenseKey		= null;
		/// <summary>
		/// Shared by both factory methods, so captions keep counting across both: the first query
		/// made by either is "Olap Query 1" and the next is "Olap Query 2".
		/// </summary>
		private	static int						m_queryCounter		= 0;

		/// <summary>
		/// A process-wide plug-in list shared by all instances, filled by LoadPlugin, SetPlugin and
		/// the registry load in the Plugins getter.
		/// </summary>
		private static List<IInvestigatorPlugin> m_plugins			= new List<IInvestigatorPlugin>();
	
		/// <summary>
		/// A InvestigatorDataSource should always be used.  This is a factory method that will return the correct type of InvestigatorDataSource.
		/// </summary>
		/// <param name="connectionString">The connection string to the OLAP engine.</param> 
		/// <returns>A new Investigator.</returns>
		/// <example>string connStr = @"Provider=SQLOLEDB.1;Persist Security Info=False;User ID=myUserID;password=myPassword;workstation id=myServer;packet size=4096;Initial Catalog=myCatalog";
		/// Investigator inv = Investigator.InvestigatorFromConnectionString(connStr);</example>
		public static Investigator InvestigatorFromConnectionString(string connectionString)
		{
			// The data source type decides which subclass is created. The type test is exact, so
			// only an AdomdDataSource gets the ADOMD investigator and any other source, including
			// subclasses of it, gets the OLE DB one.
			OlapDataSource source = OlapDataSource.SourceFromConnectionString(connectionString);
			
			if (source.GetType() == typeof(AdomdDataSource))
			{
				AdomdInvestigator inv = new AdomdInvestigator();
				inv.DataSource = source;
				// The Caption setter also marks the new query as modified.
				m_queryCounter++;
				inv.Caption = "Olap Query " + m_queryCounter.ToString();
				return inv;	
			}
			else
			{
				OdboInvestigator inv = new OdboInvestigator();
				inv.DataSource = source;
				m_queryCounter++;
				inv.Caption = "Olap Query " + m_queryCounter.ToString();
				return inv;	
			}

		}
		/// <summary>
		/// Same branching and caption numbering as InvestigatorFromConnectionString, for a data
		/// source that already exists.
		/// </summary>
		public static Investigator InvestigatorFromDataSource(OlapDataSource source)
		{
			
			if (source.GetType() == typeof(AdomdDataSource))
			{
				AdomdInvestigator inv = new AdomdInvestigator();
				inv.DataSource = source;
				m_queryCounter++;
				inv.Caption = "Olap Query " + m_queryCounter.ToString();
				return inv;	
			}
			else
			{
				OdboInvestigator inv = new OdboInvestigator();
				inv.DataSource = source;
				m_queryCounter++;
				inv.Caption = "Olap Query " + m_queryCounter.ToString();
				return inv;	
			}

		}
		/// <summary>
		/// The name of the customer using Investigator (used for WebService licensing mode).
		/// </summary>	
		public static string CustomerName
		{
			set
			{
				m_customerName = value;
				if (Logger.CustomerName != null)
				{
					Logger.CustomerName = value;
				}
			}
		}
		public static string LicenseKey
		{
			set
			{
				m_licenseKey = value;
			}
		}

		private CellCalculationCollection m_calculatedCells;

		internal CellCalculationCollection CalculatedCells
		{
			get
			{
				if (m_calculatedCells == null)
				{
					// Created on first use and kept. Mdx reads it on every build, so it always
					// exists once a query has been built; Clear empties it but does not drop it.
					m_calculatedCells = new CellCalculationCollection(this);
				}
				return m_calculatedCells;
			}
		}
		internal bool IsWriteEnabled
		{
			get
			{
				return m_isWriteEnabled;
			}
		}
		CellCalculationCollection m_serverCalculatedCells;
		public CellCalculationCollection ServerCalculatedCells
		{
			get
			{
				if (m_serverCalculatedCells == null)
				{
					// Kept separate from CalculatedCells. Clear leaves this collection alone, and
					// Mdx does not add its entries to the WITH clause.
					m_serverCalculatedCells = new CellCalculationCollection(this);
				}
				return m_serverCalculatedCells;
			}
		}
		internal void RemoveServerCalculatedCell(CYNEZA.Olap.InvestigatorInternals.CellCalculation cc)
		{
			// Removes by unique name first and then raises CalculatedMemberRemoved, so handlers
			// already see the collection without the cell. The event is skipped while
			// SuppressInvokeChange is set.
			m_serverCalculatedCells.Remove(cc.UniqueName);
			this.InvokeCalculatedMemberRemoved(new CalculatedMemberEventArgs(cc));
		}
		internal virtual object CellValue(int columnOrdinal, int rowOrdinal)
		{
			throw new Exception("Investigator::CellValue - must be inherited");
		}
		internal AllocationType Allocation
		{
			get
			{
				return m_allocationType;
			}
			set
			{
				m_allocationType = value;
			}
		}
		private AllocationType m_allocationType = AllocationType.None;

		/// <summary>
		/// Allocate using a weighted measure
		/// </summary>
		internal string WeightExpression
		{
			get
			{
				return m_weightExpression;
			}
			set
			{
				m_weightExpression = value;
			}
		}
		private string m_weightExpression = null;
		private bool m_suspendDataRefresh = false;
		private CellProperties m_cellProperties = null;
		private ReportingServicesOptions m_reportingServicesOptions = null;
		private FormAttributes m_formAttributes = null;
		string m_measureGroup = null;
		/// <summary>
		/// Remembers retrieved MDX so an execute is not required after load
		/// </summary>
		protected string m_overrideMdx = null;
		internal string OverrideMdx
		{
			get
			{
				return m_overrideMdx;
			}
			set
			{
				m_overrideMdx = value;
			}
		}

		SortedList m_macroParameters = null;
		/// <summary>
		/// The MDX for this query.
		/// </summary>
		public virtual string Mdx
		{
			get
			{
				// A query with no cube has no MDX; NeedExecute and IsModified both handle this
				// null.
				if (m_cube == null)
				{
					return null;
				}
				// While macro parameters are set, the flag is raised during the build so the axes
				// and dimensions produce parameter placeholders, which the replacement at the end
				// then fills in.
				if (m_macroParameters != null)
				{
					m_parmMdx = true;
				}
				// Each axis builds its own set expression. The statement is "SELECT <columns> ON
				// COLUMNS, <rows> ON ROWS FROM [<cube>]".
				string columnMdx	= m_columnAxis.Mdx;
				string rowMdx		= m_rowAxis.Mdx;
				string slicerMdx	= m_slicerAxis.Mdx;

				string mdx	= "SELECT ";

				mdx += columnMdx + " ON COLUMNS, ";
				mdx += rowMdx	 + " ON ROWS ";
				
				mdx += "FROM [" + m_cube + "]";

				// The WHERE clause is added only when the slicer produces non-empty text.
				if (slicerMdx != "" && slicerMdx != null)
				{
					mdx += " WHERE ";
					mdx += slicerMdx;
				}
				// Cell property MDX is always appended after a space, even when it is empty.
				mdx += " " + m_cellProperties.Mdx;

				string withMdx			= "";

				for (int i = 0; i < DimensionCount ; i++)
				{
					SelectionTree dimension = GetDimension(i);
					// Only slicer hierarchies can need a helper aggregate member. A slicer can
					// name only one member per hierarchy, so a wider selection is folded into a
					// calculated member named "[~Aggregate]" in that hierarchy.
					if (dimension.Axis != null && dimension.Axis.Axis == AxisOrientation.Slicer)
					{
						SelectionList thisList = m_slicerAxis.GetTupleByIndex(0).GetList(m_slicerAxis.IndexOfDimension(dimension));
						// The helper is needed when the hierarchy selects all members, the slicer
						// has more than one tuple, the list has more than one item, the single
						// item is a level, or it is in any state other than a plain Selected
						// member.
						if (dimension.SelectAllMembers || m_slicerAxis.TupleCount > 1 || thisList.Count > 1 || thisList.GetByIndex(0).IsLevel  || thisList.GetByIndex(0).SelectionState != SelectionState.Selected)
						{
							if (withMdx.Length > 0)
							{
								withMdx += " ";
							}
							// MicrosoftAnalysisServices sources take the formula without quotes;
							// every other source type gets it wrapped in single quotes.
							if (DataSource.SourceType == DataSourceType.MicrosoftAnalysisServices)
							{
								// Measures are added up with Sum over the set; other hierarchies
								// use Aggregate, which follows each measure's own rollup.
								if (dimension.DimensionType == DimensionTypeEnum.Measure)
								{
									withMdx += "MEMBER " + dimension.HierarchyUniqueName + ".[~Aggregate] AS Sum({";
									withMdx += thisList.GetMdx(dimension);
									withMdx += "})";
								}
								else
								{
									withMdx += "MEMBER " + dimension.HierarchyUniqueName + ".[~Aggregate] AS Aggregate(";
									withMdx += thisList.GetMdx(dimension);
									withMdx += ")";
								}
							}
							else
							{
								if (dimension.DimensionType == DimensionTypeEnum.Measure)
								{
									withMdx += "MEMBER " + dimension.HierarchyUniqueName + ".[~Aggregate] AS 'Sum({";
									withMdx += thisList.GetMdx(dimension);
									withMdx += "})'";
								}
								else
								{
									withMdx += "MEMBER " + dimension.HierarchyUniqueName + ".[~Aggregate] AS 'Aggregate(";
									withMdx += thisList.GetMdx(dimension);
									withMdx += ")'";
								}
							}
						}
					}
					if (withMdx.Length > 0)
					{
						withMdx += " ";
					}
					// Every dimension's calculated-member MDX is added, whatever axis the
					// dimension is on, so calculations stay defined even when their hierarchy is
					// not shown.
					withMdx += dimension.CalculationMdx;
				}
				// Cell calculations follow the member definitions, so they can refer to those
				// members.
				for (int i = 0; i < CalculatedCells.Count ; i++)
				{
					if (withMdx.Length > 0)
					{
						withMdx += " ";
					}
					withMdx += CalculatedCells.GetByIndex(i).CalculationMdx;
				}

				// WITH is added only when at least one definition exists, so a plain query starts
				// with SELECT.
				if (withMdx.Length > 0)
				{
					mdx		= "WITH " + withMdx + " " + mdx;
				}
				// The flag is cleared before the text replacement, and each macro key is replaced
				// by its value wherever it occurs in the finished statement, in key order.
				if (m_macroParameters != null)
				{
					m_parmMdx = false;
					for (int i = 0 ; i < m_macroParameters.Count ; i++)
					{
						mdx = mdx.Replace((string)m_macroParameters.GetKey(i), (string)m_macroParameters.GetByIndex(i));
					}
				}
				return mdx;
			}
		}

		#region SheetParameters
		/// <summary>
		/// The MDX for this query with parameters.
		/// </summary>
		public string ParmMdx
		{
			get
			{
				// Builds the MDX with the parameter flag set, formats it, and then clears the
				// flag. Callers read the flag through ParmMdxIndicator.
				m_parmMdx = true;
				string parmMdx = FormatMdx(this.Mdx);
				m_parmMdx = false;
				string retMdx = "";

				// The whole query is saved as XML under a fixed root element so it can travel
				// inside the MDX comment block built below.
				XmlDocument doc = new XmlDocument();
				XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
				doc.InsertAfter(declaration, doc.LastChild);

				XmlElement node = doc.CreateElement("ElraliaQuery");
				doc.InsertAfter(node, doc.LastChild);
				this.Save(node);
				string encodedString = "QUERY:" + node.OuterXml.ToString().Replace("*/","\\*\\/");

				// Each parameter gives one line in the form "Parameter:<caption>:<selection MDX>";
				// GetParameters keys them in a SortedList, so the lines come out in key order.
				SortedList parms = new SortedList();
				GetParameters(parms);
				retMdx = "/*\r\n";

				if (m_commentary != null && m_commentary != "")
				{
					retMdx += m_commentary + "\r\n";
				}
				
				for (int i = 0 ; i < parms.Count ; i++)
				{
					InvestigatorParameter parm = (InvestigatorParameter)parms.GetByIndex(i);
					retMdx += "Parameter:" + parm.Caption + ":" + parm.CurrentSelection. GetMdx(GetDimension(parm.HierarchyUniqueName), true) + "\r\n";
				}
				// The options line appears only if ReportingServicesOptions was read at least
				// once, because that getter is what creates the object. It holds four booleans
				// joined by "|".
				if (m_reportingServicesOptions != null)
				{
					retMdx +=
						"OPTIONS:" +
						m_reportingServicesOptions.IncludeHierarchyNamesInFieldNames.ToString() + "|" + 
						m_reportingServicesOptions.IncludeIsTotalFlags.ToString() + "|" +
						m_reportingServicesOptions.IndentCaptions.ToString() + "|" +
						m_reportingServicesOptions.PivotResults.ToString() + "\r\n";
				}
				retMdx += encodedString;
				retMdx += "\r\n */\r\n" + parmMdx;
				return retMdx;
			}
		}	
		#endregion // SheetParameters
		/// <summary>
		/// The default MDX for a non-executed Investigator
		/// </summary>
		public string DefaultMdx
		{
			get
			{
				// Only an open query has a default. When no dimension defines calculations the
				// result is an empty string, not null.
				if (this.State == InvestigatorState.Open)
				{
					string strMdx		= "";

					for (int i = 0; i < DimensionCount ; i++)
					{
						strMdx		+= GetDimension(i).CalculationMdx;
					}
					// With calculations present it selects the default member of the first
					// dimension on rows and of the second on columns, so this path needs at least
					// two dimensions loaded.
					if (strMdx.Length > 0)
					{
						strMdx		= "WITH " + strMdx +
									" SELECT {" + ((SelectionTree)m_dimensions[0]).HierarchyUniqueName + 
									".DefaultMember} ON ROWS, {" +((SelectionTree)m_dimensions[1]).HierarchyUniqueName + 
									".DefaultMember} ON COLUMNS FROM [" + this.Cube + "]";
					}
					return strMdx;
				}
				else
				{
					return null;
				}
			}
		}
		internal virtual void Clear()
		{
			// m_cube is nulled here, so the Cube setter must assign the new name after calling
			// Clear. State is left to the caller.
			m_cube = null;
			m_dimensions.Clear();

			m_rowAxis.Clear();
			m_columnAxis.Clear();
			m_slicerAxis.Clear();
			if (m_calculatedCells != null)
			{
				m_calculatedCells.Clear();
			}
			m_errorCollection.Clear();
			m_hyperlinkAttributes.Clear();

			// Dropping the executed-MDX snapshot makes NeedExecute true for whatever query is
			// built next. Server calculated cells and paging settings are kept.
			m_strMdx = null;

			m_substitutions.Clear();
		}
		/// <summary> 
		/// Executes the Investigator object after the hierarchies are specified for row, column and slicer.
		/// </summary>
		public void Execute()
		{	
			// Uses the instance's AllowMessageBox setting; subclasses override the protected
			// overload, not this one.
			Execute(m_allowMessageBox);
		}
		/// <summary> 
		/// Executes the Investigator object after the hierarchies are specified for row, column and slicer.
		/// </summary>
		protected virtual void Execute(bool allowMessageBox)
		{
			// The base only marks execution as started. InvokeExecuted clears the mark, so an
			// override must end by calling it or Executing stays true.
			m_executing = true;
		}
		internal virtual void AsyncExecute()
		{
			m_executing = true;
		}
		internal void AsyncExecuteComplete()
		{
			this.InvokeExecuted();
			
		}
		/// <summary>
		///Singular point to call OnExecuted on all subscribers. 
		/// </summary>	
		internal void InvokeExecuted()
		{
			// The flag is cleared before Executed is raised, so handlers that check Executing
			// already see false.
			m_executing = false;
			if (Executed != null)
			{
				Executed(this, EventArgs.Empty);
			}
		}
		/// <summary> 
		/// This indicated whether or not to message intermediate status messages. 
		/// </summary>	
		internal bool Executing
		{
			set {m_executing = value;}
			get {return m_executing;}
		}
		/// <summary> 
		/// The singular point to invoke the OnChange event. 
		/// </summary>
		internal virtual void InvokeChange(EventArgs e)
		{
			// Nothing is raised while SuppressInvokeChange is true, and the skipped notification
			// is not replayed when suppression ends.
			if (Change != null && !m_suppressInvokeChange)
			{
				Change(this, e);
			}
		}
		/// <summary>
		/// Retrieve the dimension object by index
		/// </summary>
		public SelectionTree GetDimension(int index)
		{
			// An index outside 0 to DimensionCount - 1 throws ArgumentOutOfRangeException from
			// ArrayList.
			return ((SelectionTree)m_dimensions[index]);
		}
		/// <summary>
		/// Retrieve the dimension object by UniqueName
		/// </summary>
		/// <param name="hierarchyUniqueName">The unique name of the hierarchy</param> 
		public SelectionTree GetDimension(string hierarchyUniqueName)
		{
			// A linear search that returns the first hierarchy whose unique name matches exactly
			// (case-sensitive), or null when none does.
			for (int i = 0; i < m_dimensions.Count ; i++)
			{
				SelectionTree dimension = (SelectionTree)m_dimensions[i];
				if (dimension.HierarchyUniqueName == hierarchyUniqueName)
				{
					return dimension;
				}
			}
			return null;
		}
		/// <summary>
		/// Retrieve the dimension object by Caption
		/// </summary>
		internal SelectionTree GetDimensionByCaption(string caption)
		{
			for (int i = 0; i < m_dimensions.Count ; i++)
			{
				SelectionTree dimension = (SelectionTree)m_dimensions[i];
				if (dimension.Caption == caption)
				{
					return dimension;
				}
			}
			return null;
		}
		/// <summary>
		/// This is the measure dimension.  This dimension may not exist.
		/// </summary>	
		public SelectionTree MeasuresDimension
		{
			get
			{
				// Returns the first dimension of measure type, or null when the cube has none;
				// callers must check for null.
				for (int i = 0 ; i < m_dimensions.Count ; i++)
				{
					SelectionTree dimension = (SelectionTree)m_dimensions[i];
					if (dimension.DimensionType == DimensionTypeEnum.Measure)
					{
						return dimension;
					}
				}
				return null;
			}
		}
		/// <summary>
		/// Stores the measure group (Analysis Services 2005 only)
		/// </summary>
		internal string MeasureGroup
		{
			get
			{
				return m_measureGroup;
			}
			set
			{
				m_measureGroup = value;
			}
		}
		/// <summary>
		/// The total number of columns in the spreadsheet (including labels).
		/// </summary>
		public abstract int ColumnCount{get;}
		/// <summary>
		/// The total number of rows in the spreadsheet (including labels).
		/// </summary>
		public abstract  int RowCount{get;}
		/// <summary>
		/// The total number of column data columns in the spreadsheet.
		/// </summary>	
		public abstract int ColumnPositionCount{get;}
		/// <summary>
		/// The total number of row data rows in the spreadsheet.
		/// </summary>	
		public abstract int RowPositionCount{get;}
		/// <summary>
		/// Performs an action on the investigator document.
		/// </summary>
		public void DoAction(DataSetAction action, int columnOrdinal, int rowOrdinal, object data)
		{
			// Any exception in any action is logged at Critical level and swallowed, so the caller
			// gets no error and no partial rollback.
			try
			{
				switch(action)
				{
					case DataSetAction.AdvancedSelection:
						// Opens the selection dialog for the hierarchy behind the clicked label.
						// The dimension is first given the list stored in the tuple at that
						// position, so the dialog starts from what the grid shows.
						string hierarchyUniqueName = (string)data;
			
						SelectionAxis axis = null;
						SelectionTree dimension = null;
						int location = 0;
						this.MemberInfoFromOrdinals(columnOrdinal, rowOrdinal, ref axis, ref location, ref dimension);
						if (axis.SelectedTuple.GetList(location) != dimension.GetSelections(false))
						{
							dimension.SetSelections(axis.SelectedTuple.GetList(location));
						}
						// Only OK writes the edited selection back into the selected tuple and
						// raises the axis change; Cancel leaves the tuple untouched.
						if (dimension.ShowSelectionDialog(false) == DialogResult.OK)
						{
							axis.SelectedTuple.SetList(dimension.GetSelections(false), location);
							axis.InvokeChange(new DimensionAddedArgs(dimension));
						} 
						break;
					case DataSetAction.Collapse:
						// Toggles a member between showing and hiding its children on every tuple
						// of the label's axis, using the current selection states of that member
						// to decide the direction.
						string memberUniqueName = (string)data;
		
						SelectionAxis selectionAxis = null;
						SelectionTree selectionDimension = null;
						int ordinal = 0;
						this.MemberInfoFromOrdinals(columnOrdinal, rowOrdinal, ref selectionAxis, ref ordinal, ref selectionDimension);
						bool childSelection = false;
						// First pass: checks whether the member already includes children (state
						// Children or PlusChildren) in any tuple. Any matching item also resets
						// both page numbers.
						for (int i = 0 ; i < selectionAxis.TupleCount ; i++)
						{
							SelectionTuple tuple = selectionAxis.GetTupleByIndex(i);
							SelectionList list = tuple.GetList(ordinal);
							for (int j = 0 ; j < list.Count ; j++)
							{
								SelectionListItem item = list.GetByIndex(j);
								// An item matches on the exact unique name. A
								// "<hierarchy>.DefaultMember" placeholder also matches when the
								// clicked member is that hierarchy's default member.
								if (item.UniqueName == memberUniqueName || (item.UniqueName == selectionDimension.HierarchyUniqueName + ".DefaultMember" && memberUniqueName == selectionDimension.DefaultMemberUniqueName))
								{
									if (item.SelectionState == SelectionState.PlusChildren || item.SelectionState == SelectionState.Children)
									{
										childSelection = true;
									}
									this.m_pageNumberRow = this.m_pageNumberColumn = 0;
								}
							}
						}
						for (int i = 0 ; i < selectionAxis.TupleCount ; i++)
						{
							SelectionTuple tuple = selectionAxis.GetTupleByIndex(i);
							SelectionList list = tuple.GetList(ordinal);
							// When children were shown, Children items are removed and
							// PlusChildren items go back to plain Selected, so only the member
							// itself stays.
							if (childSelection)
							{
								for (int j = 0 ; j < list.Count ; j++)
								{
									SelectionListItem item = list.GetByIndex(j);
									if (item.UniqueName == memberUniqueName || (item.UniqueName == selectionDimension.HierarchyUniqueName + ".DefaultMember" && memberUniqueName == selectionDimension.DefaultMemberUniqueName))
									{
										if (item.SelectionState == SelectionState.Children)
										{
											list.RemoveAt(j);
										}
										if (item.SelectionState == SelectionState.PlusChildren)
										{
											item.SelectionState = SelectionState.Selected;
										}
									}

								}
							}
							else
							{
								// Otherwise a plain Selected member becomes PlusChildren, which
								// adds its children and keeps the member.
								bool modified = false;
								for (int j = 0 ; j < list.Count ; j++)
								{
									SelectionListItem item = list.GetByIndex(j);
									if (item.UniqueName == memberUniqueName || (item.UniqueName == selectionDimension.HierarchyUniqueName + ".DefaultMember" && memberUniqueName == selectionDimension.DefaultMemberUniqueName))
									{
										if (item.SelectionState == SelectionState.Selected)
										{
											item.SelectionState = SelectionState.PlusChildren;

											modified = true;
										}
									}
								}
								// If no item matched, a Children item for the member is added and
								// the dimension's selections are synced to the new list.
								if (!modified)
								{
									SelectionTreeNode node = selectionDimension.FindNode(memberUniqueName);
									list.Add(new SelectionListItem(node.SelectionTree.HierarchyUniqueName, node.UniqueName, node.Caption, SelectionState.Children));
									selectionDimension.SetSelections(list);
								}
							}

							// The edited list is written back at the same hierarchy position of
							// every tuple before one change event is raised for the whole axis.
							tuple.SetList(list, ordinal);
						}
						selectionAxis.InvokeChange(new DimensionAddedArgs(selectionDimension));
						break;
					case DataSetAction.Collapse2:
						// Replaces the member with its parent, as the only Selected item, in every
						// tuple. A member with no parent leaves the tuples as they are.
						string memberUniqueName1 = (string)data;
		
						SelectionAxis selectionAxis1 = null;
						SelectionTree selectionDimension1 = null;
						int ordinal1 = 0;
						this.MemberInfoFromOrdinals(columnOrdinal, rowOrdinal, ref selectionAxis1, ref ordinal1, ref selectionDimension1);
						for (int i = 0 ; i < selectionAxis1.TupleCount ; i++)
						{
							SelectionTuple tuple = selectionAxis1.GetTupleByIndex(i);
							SelectionTreeNode node1 = selectionDimension1.FindNode(memberUniqueName1);
							if (node1.Parent != null)
							{
								node1 = node1.Parent;
								SelectionList selectionList = new SelectionList();
								selectionList.Add(new SelectionListItem(node1.SelectionTree.HierarchyUniqueName, node1.UniqueName, node1.Caption, SelectionState.Selected));
								tuple.SetList(selectionList, ordinal1);
							}
						}
						selectionAxis1.InvokeChange(new DimensionAddedArgs(selectionDimension1));
						// The page numbers are reset after the change event has been raised,
						// unlike Drill, which resets them before.
						this.m_pageNumberRow = this.m_pageNumberColumn = 0;
						break;
					case DataSetAction.Expand:
						// Shows only the children of the clicked member. The data source is asked
						// for a child count first, so a leaf member changes nothing and raises no
						// event.
						string memberUniqueName2 = (string)data;
		
						SelectionAxis selectionAxis2 = null;
						SelectionTree selectionDimension2 = null;
						int ordinal2 = 0;
						this.MemberInfoFromOrdinals(columnOrdinal, rowOrdinal, ref selectionAxis2, ref ordinal2, ref selectionDimension2);

						SelectionTreeNode node2 = selectionDimension2.FindNode(memberUniqueName2);

						if (this.OlapDataSource.GetChildCount(m_cube, memberUniqueName2) > 0)
						{
							for (int i = 0 ; i < selectionAxis2.TupleCount ; i++)
							{
								SelectionTuple tuple = selectionAxis2.GetTupleByIndex(i);
								SelectionList list = new SelectionList();
								if (node2 != null)
								{
									list.Add(new SelectionListItem(selectionDimension2.HierarchyUniqueName, memberUniqueName2, node2.Caption, SelectionState.Children));
								}
								else
								{
									// When the member is not in the loaded tree, its unique name
									// is used as the caption.
									list.Add(new SelectionListItem(selectionDimension2.HierarchyUniqueName, memberUniqueName2, memberUniqueName2, SelectionState.Children));
								}
								tuple.SetList(list, ordinal2);
							}
							selectionAxis2.InvokeChange(new DimensionAddedArgs(selectionDimension2));
						}
						break;
					case DataSetAction.Calculated:
						// Adds a new calculated member to the label's hierarchy and places it in
						// every tuple of the axis, right before the item whose unique name equals
						// data.
						string propertyName = (string)data;
						SelectionAxis selectionAxis3 = null;
						SelectionTree selectionDimension3 = null;
						int ordinal3 = 0;
						this.MemberInfoFromOrdinals(columnOrdinal, rowOrdinal, ref selectionAxis3, ref ordinal3, ref selectionDimension3);
						// The default name counts the calculated nodes already present: with two
						// existing, the new one is "Member 3".
						CYNEZA.Olap.InvestigatorInternals.CalculatedMember theMember = new CYNEZA.Olap.InvestigatorInternals.CalculatedMember(selectionDimension3, null, "Member " + (selectionDimension3.CalculatedNodeCount + 1).ToString());
						theMember.SelectionState = SelectionState.Selected;
						selectionDimension3.AddCalculatedNode(theMember);

						for (int i = 0 ; i < selectionAxis3.TupleCount ; i++)
						{
							SelectionTuple tuple = selectionAxis3.GetTupleByIndex(i);
							SelectionList list = tuple.GetList(ordinal3);
							int matchedIndex = -1;
							for (int j = 0 ; j < list.Count ; j++)
							{
								if (list.GetByIndex(j).UniqueName == propertyName)
								{
									matchedIndex = j;
									break;
								}
							}
							// If no item matches data, the member is added at the end of that
							// tuple's list.
							if (matchedIndex >= 0)
							{
								list.Insert(matchedIndex, new SelectionListItem(theMember.SelectionTree.HierarchyUniqueName, theMember.UniqueName, theMember.Caption, SelectionState.Selected));
							}
							else
							{
								list.Add(new SelectionListItem(theMember.SelectionTree.HierarchyUniqueName, theMember.UniqueName, theMember.Caption, SelectionState.Selected));
							}
							tuple.SetList(list, ordinal3);
						}
						// This case raises the change event with no args, unlike the other
						// selection actions, which pass DimensionAddedArgs.
						selectionAxis3.InvokeChange();
						break;

					case DataSetAction.SwapOnRows:
						string swapHierarchyCaption1 = (string)data;
						SelectionTree dimension4 = GetDimensionByCaption(swapHierarchyCaption1);
						
						m_columnAxis.AddDimension(dimension4);

						m_columnAxis.InvokeChange(new DimensionAddedArgs(dimension4));
						break;

					case DataSetAction.SwapOnColumns:
						string swapHierarchyCaption2 = (string)data;
						SelectionTree dimension5 = GetDimensionByCaption(swapHierarchyCaption2);
						
						m_rowAxis.AddDimension(dimension5);

						m_rowAxis.InvokeChange(new DimensionAddedArgs(dimension5));
						break;

					case DataSetAction.SwapOnSlicer:
						string swapHierarchyCaption3 = (string)data;
						SelectionTree dimension6 = GetDimensionByCaption(swapHierarchyCaption3);
						
						m_slicerAxis.AddDimension(dimension6);

						m_columnAxis.InvokeChange(new DimensionAddedArgs(dimension6));
						break;

					case DataSetAction.Swap:
						string swapHierarchyCaption4 = (string)data;
						SelectionTree dimension7 = GetDimensionByCaption(swapHierarchyCaption4);
						
						m_slicerAxis.AddDimension(dimension7);

						m_rowAxis.InvokeChange(new DimensionAddedArgs(dimension7));
						break;

					case DataSetAction.Drill:
						// Narrows the label's hierarchy to just the clicked member, shown without
						// children, in every tuple of the axis.
						string memberUniqueName3 = (string)data;
		
						SelectionAxis selectionAxis4 = null;
						SelectionTree dimension8 = null;
						int ordinal4 = 0;
						this.MemberInfoFromOrdinals(columnOrdinal, rowOrdinal, ref selectionAxis4, ref ordinal4, ref dimension8);

						SelectionTreeNode node3 = dimension8.FindNode(memberUniqueName3);
						for (int i = 0 ; i < selectionAxis4.TupleCount ; i++)
						{
							SelectionTuple tuple = selectionAxis4.GetTupleByIndex(i);
							SelectionList list = new SelectionList();
							list.Add(new SelectionListItem(dimension8.HierarchyUniqueName, memberUniqueName3, node3.Caption, SelectionState.Selected));
							tuple.SetList(list, ordinal4);
						}
						// The page numbers are reset before the change event, so handlers that run
						// the query again start at page 0.
						this.m_pageNumberRow = this.m_pageNumberColumn = 0;
						selectionAxis4.InvokeChange(new DimensionAddedArgs(dimension8));
						break;
					
					case DataSetAction.SubstituteText:
						// Edits the label text used for the hierarchy whose unique name is passed
						// in data, through a modal dialog.
						string substHierarchyUniqueName = (string)data;
		
						SelectionAxis selectionAxis5 = null;
						SelectionTree selectionDimension5 = null;
						int ordinal5 = 0;
						this.MemberInfoFromOrdinals(columnOrdinal, rowOrdinal, ref selectionAxis5, ref ordinal5, ref selectionDimension5);
						int hpos = m_substitutions.IndexOfKey(substHierarchyUniqueName);

						SubstituteTextDialog dialog = new SubstituteTextDialog();
						if (hpos >= 0)
						{
							dialog.SubstituteText = (string)m_substitutions.GetByIndex(hpos);
						}
						if (dialog.ShowDialog() == DialogResult.OK)
						{	
							if (hpos >= 0)
							{
								// On OK, empty text removes an existing substitution and non-empty
								// text replaces it. For a hierarchy with no entry, only non-empty
								// text adds one, so empty input never creates an entry.
								if (dialog.SubstituteText == "")
								{
									m_substitutions.RemoveAt(hpos);
								}
								else
								{
									m_substitutions.SetByIndex(hpos, dialog.SubstituteText);
								}
							}
							else if (dialog.SubstituteText != "")
							{
								m_substitutions.Add(substHierarchyUniqueName, dialog.SubstituteText);
							}
						}		
						break;

				}
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Critical);
			}
		}
		private void MemberInfoFromOrdinals(
			int columnOrdinal, 
			int rowOrdinal, 
			ref SelectionAxis selectionAxis, 
			ref int location, 
			ref SelectionTree dimension)
		{
			// Cells past both label areas are data cells, and cells inside both form the corner.
			// Neither belongs to a single hierarchy, so the ref arguments are left as the caller
			// set them.
			if (columnOrdinal > this.RowLabelCount - 1 && rowOrdinal > this.ColumnLabelCount - 1)
			{
				return ;
			}
			// With RowLabelCount 2 and ColumnLabelCount 1, the cell at column 0, row 0 is this
			// corner case.
			if (columnOrdinal < this.RowLabelCount && rowOrdinal < this.ColumnLabelCount)
			{
				return ;

			}
			// Cells in the row-label columns map to the row axis, with the column ordinal as
			// hierarchy position. Otherwise the row ordinal gives the column-axis position. With 2
			// row-label columns and 1 column-label row, cell (1, 5) is row axis, position 1, and
			// cell (4, 0) is column axis, position 0.
			if (columnOrdinal < this.RowLabelCount)
			{
				selectionAxis = this.RowAxis;
				location = columnOrdinal;
				dimension = selectionAxis.GetDimensionByIndex(columnOrdinal);
			}
			else
			{			
				selectionAxis = this.ColumnAxis;
				location = rowOrdinal;
				dimension = selectionAxis.GetDimensionByIndex(rowOrdinal);
			}
		}
		/// <summary>
		/// Adds children of a member to the selected tuple of the given axis at hierarchyOrdinal.
		/// Orientations other than Column and Row are ignored.
		/// </summary>
		internal void ExpandSelection(AxisOrientation axis, int hierarchyOrdinal, string memberUniqueName)
		{
			SelectionTree dimension;
			SelectionTreeNode node;
			switch(axis)
			{
				case AxisOrientation.Column:
				{
					dimension = m_columnAxis.GetDimensionByIndex(hierarchyOrdinal);
					node = m_columnAxis.GetDimensionByIndex(hierarchyOrdinal).FindNode(memberUniqueName);
	
					// On columns the choice depends on how many selections the dimension has: one
					// or none keeps the member with its children (PlusChildren), and more shows
					// children only.
					if (dimension.SelectionCount <= 1)
					{
						dimension.Select(node, SelectionState.PlusChildren);
					}
					else
					{
						dimension.Select(node, SelectionState.Children);
					}
					m_columnAxis.SelectedTuple.SetList(dimension.GetSelections(false), hierarchyOrdinal);
					break;
				}
				case AxisOrientation.Row:
				{
					dimension = m_rowAxis.GetDimensionByIndex(hierarchyOrdinal);
					node = m_rowAxis.GetDimensionByIndex(hierarchyOrdinal).FindNode(memberUniqueName);

					// On rows the choice depends on the node's level instead: levels 0 and 1 keep
					// the member with its children, deeper levels show children only.
					if (node.Level <= 1)
					{
						dimension.Select(node, SelectionState.PlusChildren);
					}
					else
					{
						dimension.Select(node, SelectionState.Children);
					}
					m_rowAxis.SelectedTuple.SetList(dimension.GetSelections(false), hierarchyOrdinal);
					break;
				}
			}
		}
		/// <summary>
		/// Undoes an expansion on the selected tuple of the given axis; the handling is the same
		/// for columns and rows.
		/// </summary>
		internal void CollapseSelection(AxisOrientation axis, int hierarchyOrdinal, string memberUniqueName)
		{
			SelectionTree dimension;
			SelectionTreeNode node;
			switch(axis)
			{
				case AxisOrientation.Column:
				{
					dimension = m_columnAxis.GetDimensionByIndex(hierarchyOrdinal);
					node = m_columnAxis.GetDimensionByIndex(hierarchyOrdinal).FindNode(memberUniqueName);
	
					// If the parent is itself selected, the node is selected in the descendants
					// state with descendants included; otherwise it goes back to a plain Selected
					// member.
					if (node.Parent != null && node.Parent.Selected)
					{
						dimension.Select(node, SelectionState.Descendants, null, SelectionInclusion.Descendants);
					}
					else
					{
						dimension.Select(node, SelectionState.Selected);
					}

					// A top-level node that ends up unselected has its child selections cleared
					// and is selected again, so the hierarchy is never left empty at the top
					// level.
					if (node.Level == 0 && !node.Selected)
					{
						dimension.ClearChildSelections(node);
						dimension.Select(node, SelectionState.Selected);
					}
					m_columnAxis.SelectedTuple.SetList(m_columnAxis.GetDimensionByIndex(hierarchyOrdinal).GetSelections(false), hierarchyOrdinal);
					break;
				}
				case AxisOrientation.Row:
				{
					dimension = m_rowAxis.GetDimensionByIndex(hierarchyOrdinal);
					node = m_rowAxis.GetDimensionByIndex(hierarchyOrdinal).FindNode(memberUniqueName);

					if (node.Parent != null && node.Parent.Selected)
					{
						dimension.Select(node, SelectionState.Descendants, null, SelectionInclusion.Descendants);
					}
					else
					{
						dimension.Select(node, SelectionState.Selected);
					}

					if (node.Level == 0 && !node.Selected)
					{
						dimension.ClearChildSelections(node);
						dimension.Select(node, SelectionState.Selected);
					}

					m_rowAxis.SelectedTuple.SetList(m_rowAxis.GetDimensionByIndex(hierarchyOrdinal).GetSelections(false), hierarchyOrdinal);

					break;
				}
			}
			// Both page numbers are reset even when the axis was neither Column nor Row.
			this.PageNumberColumn = this.PageNumberRow = 0;
		}
		public bool SuppressInvokeChange
		{
			get
			{
				return m_suppressInvokeChange;
			}
			set
			{
				m_suppressInvokeChange = value;
			}
		}

		/// <summary>
		/// Supports a particular action on the dataset or not.  This will override the ActionEnabled method below
		/// </summary>
		public bool SupportsAction(DataSetAction action, int columnOrdinal, int rowOrdinal)
		{
			// A query loaded with override MDX has no dimension definitions to act on, so every
			// action is refused.
			if (this.m_overrideMdx != null)
			{
				// this is a workaround because we don't have the definitions of the dimensions, hierarchy etc
				return false;;
			}
			DataField field = this.GetData(columnOrdinal, rowOrdinal);
			// Column labels and dead cells take no actions; row labels and data cells go on to the
			// switch below.
			if (field.FieldType == DataField.DataFieldType.ColumnLabel || field.FieldType == DataField.DataFieldType.DeadCell)
			{
				return false;
			}

			switch(action)
			{
				case DataSetAction.AdvancedSelection:
					return true;
				case DataSetAction.Collapse:
					return true;
				case DataSetAction.Collapse2:
					return true;
				case DataSetAction.Drill:
					return true;
				case DataSetAction.Expand:
					return true;
				case DataSetAction.Calculated:
					return true;
				case DataSetAction.SwapOnColumns:
					return true;
				case DataSetAction.SwapOnRows:
					return true;
				case DataSetAction.SwapOnSlicer:
					return true;
				case DataSetAction.Swap:
					return true;
				case DataSetAction.SubstituteText:
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// This determines if an action is enabled or not, for example collapse member for an OLAP data set.
		/// </summary>	
		public bool ActionEnabled(DataSetAction action, int columnOrdinal, int rowOrdinal)
		{
			// Unlike SupportsAction, this does not check OverrideMdx. It asks the grid for child
			// counts and levels, so the subclass's cell data must be current.
			DataField field = this.GetData(columnOrdinal, rowOrdinal);
			if (field.FieldType == DataField.DataFieldType.ColumnLabel || field.FieldType == DataField.DataFieldType.DeadCell)
			{
				return false;
			}

			switch(action)
			{
				case DataSetAction.AdvancedSelection:
					return true;
				case DataSetAction.Collapse:
					// Both Collapse and Expand are offered only when the cell reports at least one
					// child.
					if (GetChildCount(columnOrdinal, rowOrdinal) > 0)
					{
						return true;
					}
					else
					{
						return false;
					}					
				case DataSetAction.Collapse2:
					// Collapse2 needs a level above 0, because it moves up to the parent.
					if (field.Level > 0)
					{
						return true;
					}
					else
					{
						return false;
					}

				case DataSetAction.Drill:
					return true;
				case DataSetAction.Expand:
					if (GetChildCount(columnOrdinal, rowOrdinal) > 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				case DataSetAction.Calculated:
					return true;
				case DataSetAction.SwapOnColumns:
					return true;
				case DataSetAction.SwapOnRows:
					return true;
				case DataSetAction.SwapOnSlicer:
					return true;
				case DataSetAction.Swap:
					return true;
				case DataSetAction.SubstituteText:
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// This method invokes the CalculatedMemberAdded event.
		/// </summary>
		internal virtual void InvokeCalculatedMemberAdded(CalculatedMemberEventArgs args)
		{
			// These four member events are silenced by the same flag that suppresses the Change
			// event.
			if (CalculatedMemberAdded != null && !m_suppressInvokeChange)
			{
				CalculatedMemberAdded(this, args);
			}
		}
		/// <summary>
		/// This method invokes the CalculatedMemberRemoved event.
		/// </summary>
		internal virtual void InvokeCalculatedMemberRemoved(CalculatedMemberEventArgs args)
		{
			if (CalculatedMemberRemoved != null && !m_suppressInvokeChange)
			{
				CalculatedMemberRemoved(this, args);
			}
		}
		/// <summary>
		/// This method invokes the CalculatedMemberRenamed event.
		/// </summary>
		internal virtual void InvokeCalculatedMemberRenamed(CalculatedMemberEventArgs args)
		{
			if (CalculatedMemberRenamed != null && !m_suppressInvokeChange)
			{
				CalculatedMemberRenamed(this, args);
			}
		}
		/// <summary>
		/// This method invokes the CalculatedMemberModified event.
		/// </summary>
		internal virtual void InvokeCalculatedMemberModified(CalculatedMemberEventArgs args)
		{
			if (CalculatedMemberModified != null && !m_suppressInvokeChange)
			{
				CalculatedMemberModified(this, args);
			}
		}
		protected virtual void InvokeCubeChanged()
		{
			if (CubeChanged != null && !m_suppressInvokeChange)
			{
				CubeChanged(this, new EventArgs());
			}
		}
		/// <summary>
		/// Returns the number of dimensions.
		/// </summary>	
		public int DimensionCount
		{
			get{ return m_dimensions.Count; }
		}
		public object[] GetInfo(string request, object[] parms)
		{
			string description;
			try
			{
				// Request names are lowercased, so they match in any case; the sub-selectors such
				// as "RowLabel" are still compared exactly.
				request = request.ToLower();
				switch(request)
				{
				case "dimdescription":
					// parms[0] is tried first as a hierarchy unique name and then as a caption.
					// The description falls back to the caption when no description is set.
					SelectionTree dimension = this.GetDimension((string)parms[0]);
					if (dimension == null)
					{
						dimension = this.GetDimensionByCaption((string)parms[0]);
					}
					if (dimension != null && dimension.Description != null)
					{
						description = dimension.Description;
					}
					else
					{
						description = dimension.Caption;
					}
					return new object[] { description };	
				
				case "dimselection":
					SelectionTree selDimension = this.GetDimension((string)parms[0]);
					if (selDimension == null)
					{
						selDimension = this.GetDimensionByCaption((string)parms[0]);
					}
					// A hierarchy on no axis gives a message instead of a list. Otherwise the
					// captions of every item in every tuple are joined with ", ", in tuple order.
					SelectionAxis selAxis = selDimension.Axis;
					description = "";
					if (selAxis == null)
					{
						description = "The dimension '" + (string)parms[0] + "' is not displayed in the Query.";
					}
					else
					{
						int location = selAxis.IndexOfDimension(selDimension);
						for (int i = 0 ; i < selAxis.TupleCount ; i++)
						{
							SelectionTuple tuple = selAxis.GetTupleByIndex(i);
							SelectionList list = tuple.GetList(location);
							for (int j = 0 ; j < list.Count ; j++)
							{
								if (description.Length > 0)
								{
									description += ", ";
								}
								// Items with no caption get their MEMBER_CAPTION property from the
								// data source, which costs a server round trip per item.
								if (list.GetByIndex(j).Caption == null || list.GetByIndex(j).Caption == "")
								{
									description += DataSource.GetInfo("MemberProperty", new object[]{this.Cube, list.GetByIndex(j).UniqueName, "MEMBER_CAPTION"});	
								}
								else
								{
									description += list.GetByIndex(j).Caption;
								}
							}
						}
					}
					return new object[] { description };	

				case "adddimension":
					// Returns the captions of the hierarchies that could be added: those on no
					// axis or on the slicer.
					switch((string)parms[0])
					{
					case "RowLabel":
					{
						int rowCount = 0;
						for (int i = 0; i < m_dimensions.Count ; i++)
						{
							if (((SelectionTree)m_dimensions[i]).Axis == null || ((SelectionTree)m_dimensions[i]).Axis.Axis == AxisOrientation.Slicer)
							{
								rowCount++;
							}
						}
						object[] ret = new object[rowCount];
						int index = 0;
						for (int i = 0; i < m_dimensions.Count ; i++)
						{
							if (((SelectionTree)m_dimensions[i]).Axis == null || ((SelectionTree)m_dimensions[i]).Axis.Axis == AxisOrientation.Slicer)
							{
								string caption =((SelectionTree)m_dimensions[i]).Caption;
								ret[index] = caption;
								index++;
							}
						}
						return ret;
					}
					case "ColumnLabel":
					{
						int columnCount = 0;
						for (int i = 0; i < m_dimensions.Count ; i++)
						{
							if (((SelectionTree)m_dimensions[i]).Axis == null || ((SelectionTree)m_dimensions[i]).Axis.Axis == AxisOrientation.Slicer)
							{
								columnCount++;
							}
						}
						object[] ret = new object[columnCount];
						int index = 0;
						for (int i = 0; i < m_dimensions.Count ; i++)
						{
							if (((SelectionTree)m_dimensions[i]).Axis == null || ((SelectionTree)m_dimensions[i]).Axis.Axis == AxisOrientation.Slicer)
							{
								string caption =((SelectionTree)m_dimensions[i]).Caption;
								ret[index] = caption;
								index++;
							}
						}
						return ret;
					}
					default:
						return new object[] { "IDataSet request '" + request + "' passed to GetInfo() is not valid." };
					}
				case "removedimension":
					// Returns the captions of the hierarchies currently on the requested axis, for
					// removal.
					switch((string)parms[0])
					{
					case "RowLabel":
					{
						int rowCount = 0;
						for (int i = 0; i < m_dimensions.Count ; i++)
						{
							if (((SelectionTree)m_dimensions[i]).Axis != null && ((SelectionTree)m_dimensions[i]).Axis.Axis == AxisOrientation.Row)
							{
								rowCount++;
							}
						}
						object[] ret = new object[rowCount];
						int index = 0;
						for (int i = 0; i < m_dimensions.Count ; i++)
						{
							if (((SelectionTree)m_dimensions[i]).Axis != null && ((SelectionTree)m_dimensions[i]).Axis.Axis == AxisOrientation.Row)
							{
								string caption =((SelectionTree)m_dimensions[i]).Caption;
								ret[index] = caption;
								index++;
							}
						}
						return ret;
					}
					case "ColumnLabel":
					{
						int columnCount = 0;
						for (int i = 0; i < m_dimensions.Count ; i++)
						{
							if (((SelectionTree)m_dimensions[i]).Axis != null && ((SelectionTree)m_dimensions[i]).Axis.Axis == AxisOrientation.Column)
							{
								columnCount++;
							}
						}
						object[] ret = new object[columnCount];
						int index = 0;
						for (int i = 0; i < m_dimensions.Count ; i++)
						{
							if (((SelectionTree)m_dimensions[i]).Axis != null && ((SelectionTree)m_dimensions[i]).Axis.Axis == AxisOrientation.Column)
							{
								string caption =((SelectionTree)m_dimensions[i]).Caption;
								ret[index] = caption;
								index++;
							}
						}
						return ret;
					}
					default:
						return new object[] { "IDataSet request '" + request + "' passed to GetInfo() is not valid." };
					}
				default:
					return new object[] { "IDataSet request '" + request + "' passed to GetInfo() is not valid." };
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a bad cast of parms[0], comes back as a single-element
				// array holding a message instead of throwing.
				return new object[] { "Exception occurred in GetInfo: Error=" + ex.Message};
			}
		}		

		/// <summary>
		/// Adds this query's parameters to the caller's list. An entry whose key is already in the
		/// list is left as it is, so when several queries share one list the first query to add a
		/// key keeps it.
		/// </summary>
		public void GetParameters(SortedList parmList)
		{
			string parameterSourceName = this.OlapDataSource.Name;
			string parameterCubeName = this.Cube;
			for (int i = 0 ; i < m_dimensions.Count ; i++)
			{
				SelectionTree dimension = this.GetDimension(i);
				if (dimension.ParameterDefinition != null)
				{
					InvestigatorParameter parm = new InvestigatorParameter(
						parameterSourceName,
						parameterCubeName, 
						dimension.HierarchyUniqueName,
						dimension.ParameterDefinition.Caption,
						dimension.ParameterDefinition);
					// A dimension parameter is keyed by source, cube and hierarchy through
					// InvestigatorParameter.
					if (!parmList.ContainsKey(parm.Key))
					{
						parmList.Add(parm.Key, parm);
					}
				}
				for (int j = 0 ; j < dimension.NamedSets.Count ; j++)
				{
					SelectionTreeSet set = dimension.NamedSets.Values[j];
					// Named sets can declare parameters of their own, each given as a key and a
					// member unique name.
					if (set.Parameters != null && set.Parameters.Count > 0)
					{
						for (int k = 0 ; k < set.Parameters.Count ; k++)
						{
							SelectionList defaultList = new SelectionList();
							defaultList.Hierarchize = false;
							defaultList.PostHierarchize = false;
							defaultList.AddCalculatedMembers = false;
							defaultList.Distinct = false;

							// The parameter name is the set's key with its first character
							// removed, and the default selection is the member given as the value.
							// The list flags are switched off so that single member is used as it
							// stands.
							defaultList.Add(new SelectionListItem(set.SelectionTree.HierarchyUniqueName, (string)set.Parameters.GetByIndex(k),(((string)set.Parameters.GetKey(k)).Substring(1)), SelectionState.Selected));
							ParameterDefinition parmDef = new ParameterDefinition(set.SelectionTree.HierarchyUniqueName, ((string)set.Parameters.GetKey(k)).Substring(1));
							parmDef.InitialSelection = defaultList;
							InvestigatorParameter parm = new InvestigatorParameter(
								parameterSourceName,
								parameterCubeName, 
								((string)set.Parameters.GetKey(k)).Substring(1),
								((string)set.Parameters.GetKey(k)).Substring(1),
								parmDef);
							if (!parmList.ContainsKey(parm.Key))
							{
								parmList.Add(parm.Key, parm);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies values from a shared parameter list to the matching dimensions, looked up by
		/// source, cube and hierarchy key.
		/// </summary>
		public void SetParameters(SortedList parmList)
		{
			for (int i = 0 ; i < m_dimensions.Count ; i++)
			{
				SelectionTree dimension = this.GetDimension(i);
				string parameterKey = InvestigatorParameter.ParameterKey(this.OlapDataSource.Name, this.Cube, dimension.HierarchyUniqueName);
				if (parmList.ContainsKey(parameterKey))
				{
					// Only a parameter with a non-empty current selection is applied. A dimension
					// with no definition yet gets one, named from its hierarchy caption.
					if (((InvestigatorParameter)parmList[parameterKey]).CurrentSelection.Count > 0)
					{
						if (dimension.ParameterDefinition == null)
						{
							dimension.ParameterDefinition = new ParameterDefinition(dimension.HierarchyUniqueName, dimension.GenerateParameterName(dimension.HierarchyCaption));
						}

						InvestigatorParameter parm = (InvestigatorParameter)parmList[parameterKey];
						if (parm.InitialSelection != null){dimension.ParameterDefinition.InitialSelection = parm.InitialSelection;}
						if (parm.CurrentSelection != null){dimension.ParameterDefinition.CurrentSelection = parm.CurrentSelection;}
						if (parm.FilterList != null){dimension.ParameterDefinition.FilterList = parm.FilterList;}

					
						// The current selection is copied into every tuple of the axis the
						// dimension is on; a dimension on no axis only keeps the values in its
						// definition.
						if (dimension.Axis != null)
						{
							for (int tuples = 0 ; tuples < dimension.Axis.TupleCount ; tuples++)
							{
								SelectionTuple tuple = dimension.Axis.GetTupleByIndex(tuples);
								tuple.SetList(dimension.ParameterDefinition.CurrentSelection, dimension.Axis.IndexOfDimension(dimension));
							}
						}
						
					}
				}
			}
			// One Change event is raised after all dimensions are updated, even when nothing
			// matched.
			this.InvokeChange(EventArgs.Empty);
		}
		public void					SetMacroParameters(SortedList parms)
		{
			// These text replacements run at the end of every Mdx build; passing null turns them
			// off.
			m_macroParameters = parms;
		}
		#region Mdx Substitutions
		internal static void ParmMdxSubstitution(string parameter, ref string mdx)
		{
			// Moves the ".Children" or ".Members" suffix inside the parentheses as a string
			// concatenation. With parameter P, "f(P).Children" becomes "f(P + ".Children")".
			mdx = mdx.Replace(parameter + ").Children", parameter + " + \".Children\")");
			mdx = mdx.Replace(parameter + ").Members", parameter + " + \".Members\")");
		}
		#endregion

		#region Indentation
		public static string FormatMdx(string expression)
		{
			// Pretty-prints MDX for display. Null gives an empty string, and the input's own line
			// breaks and tabs are thrown away first.
			if (expression == null)
			{
				return "";
			}

			// Newlines and tabs become spaces and carriage returns are dropped, so all layout
			// comes from the rules below.
			expression = expression.Replace("\n", " ").Replace("\r", "").Replace("\t", " ");

			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

			int tabIndex = 0;
			bool inString = false;
			bool inBracket = false;
			bool redundantSpace = false;

			for (int i = 0 ; i < expression.Length ; i++)
			{
				// A space is written here and never by the switch. Outside brackets and strings, a
				// run of spaces collapses to one; inside them, every space is kept.
				if (expression[i] == ' ')
				{
					if (!redundantSpace)
					{
						if (!inBracket && !inString)
						{
							// ignore consecutive spaces
							redundantSpace = true;
						}
						stringBuilder.Append(expression[i]);
					}
				}
				else
				{
					redundantSpace = false;
				}
				switch(expression[i])
				{
					// Double and single quotes toggle the same flag, so an apostrophe inside a
					// double-quoted string ends the string as far as this formatter can tell.
					case '"':
						inString = !inString;
						stringBuilder.Append(expression[i]);
						break;
					case '\'':
						inString = !inString;
						stringBuilder.Append(expression[i]);
						break;
					// Outside strings and brackets, an opening round or curly bracket ends the
					// line and indents one tab deeper; the matching closer starts a new line one
					// tab shallower.
					case '(':
						if (!inString && !inBracket)
						{
							stringBuilder.Append(expression[i]);
							stringBuilder.Append("\r\n");
							tabIndex++;
							for (int j = 0 ; j < tabIndex ; j++)
							{
								stringBuilder.Append('\t');
							}
						}
						else
						{
							stringBuilder.Append(expression[i]);
						}
						break;
					case ')':
						if (!inString && !inBracket)
						{
							stringBuilder.Append("\r\n");
							tabIndex--;
							for (int j = 0 ; j < tabIndex ; j++)
							{
								stringBuilder.Append('\t');
							}
							stringBuilder.Append(expression[i]);
						}
						else
						{
							stringBuilder.Append(expression[i]);
						}
						break;
					// Square brackets only switch the flag; names inside them are copied as they
					// are and never cause line breaks.
					case '[':
						inBracket = true;
						stringBuilder.Append(expression[i]);
						break;
					case ']':
						inBracket = false;
						stringBuilder.Append(expression[i]);
						break;
					// A comma outside strings and brackets starts a new line at the current
					// indentation, so each set element gets its own line.
					case ',':
						if (!inString && !inBracket)
						{
							stringBuilder.Append(expression[i]);
							stringBuilder.Append("\r\n");
							for (int j = 0 ; j < tabIndex ; j++)
							{
								stringBuilder.Append('\t');
							}
						}
						else
						{
							stringBuilder.Append(expression[i]);
						}
						break;
					case '{':
						if (!inString && !inBracket)
						{
							stringBuilder.Append(expression[i]);
							stringBuilder.Append("\r\n");
							tabIndex++;
							for (int j = 0 ; j < tabIndex ; j++)
							{
								stringBuilder.Append('\t');
							}
						}
						else
						{
							stringBuilder.Append(expression[i]);
						}
						break;
					case '}':
						if (!inString && !inBracket)
						{
							stringBuilder.Append("\r\n");
							tabIndex--;
							for (int j = 0 ; j < tabIndex ; j++)
							{
								stringBuilder.Append('\t');
							}
							stringBuilder.Append(expression[i]);
						}
						else
						{
							stringBuilder.Append(expression[i]);
						}
						break;
					// The remaining characters are copied; whitespace was already written above.
					default:
						// whitespace has already been handled above
						if ("\n\r\t ".Contains(expression[i].ToString()) == false)
						{
							stringBuilder.Append(expression[i]);
						}
						break;
				}
			}

			// format expression
			stringBuilder = stringBuilder.Replace("COLUMNS FROM", "COLUMNS\r\nFROM");
			// Keyword breaks are plain text replacements done in this order, so "COLUMNS FROM" is
			// split before the "ON COLUMNS" break is added.
			stringBuilder = stringBuilder.Replace("ON ROWS", "\r\nON ROWS");
			stringBuilder = stringBuilder.Replace("ON COLUMNS", "\r\nON COLUMNS");
			stringBuilder = stringBuilder.Replace("ROWS FROM", "ROWS\r\nFROM");
			stringBuilder = stringBuilder.Replace("MEMBER [", "\r\nMEMBER [");
			stringBuilder = stringBuilder.Replace("CELL CALCULATION", "\r\nCELL CALCULATION");
			stringBuilder = stringBuilder.Replace(" FOR '", "\r\n\tFOR '");
			stringBuilder = stringBuilder.Replace("' AS ", "\r\n\t' AS ");
			// SELECT starts a new line except when the output begins with it, so a query without a
			// WITH clause keeps SELECT on its first line.
			if (stringBuilder.ToString().IndexOf("SELECT") != 0)
			{
				stringBuilder = stringBuilder.Replace("SELECT", "\r\nSELECT");
			}
			stringBuilder = stringBuilder.Replace("DIMENSION PROPERTIES", "\r\nDIMENSION PROPERTIES");
			stringBuilder = stringBuilder.Replace("CELL PROPERTIES", "\r\nCELL PROPERTIES");
			// inline sql case statement
			stringBuilder = stringBuilder.Replace("CASE ", "CASE\r\n\t");
			// Each ELSE and THEN goes on its own indented line, and each END starts a new line.
			stringBuilder = stringBuilder.Replace(" ELSE", "\r\n\tELSE");
			stringBuilder = stringBuilder.Replace(" THEN", "\r\n\tTHEN");
			stringBuilder = stringBuilder.Replace("END", "\r\nEND");
			
			return stringBuilder.ToString();
		}
		#endregion
		#region Undo

		/// <summary>
		/// Takes a snapshot of the whole query as saved XML and registers it with the shared undo
		/// manager under the action "execute". SetState restores that snapshot.
		/// </summary>
		internal void SetUndo()
		{
			// When a save made for a snapshot causes SetUndo to be called again, the guard returns
			// early so only one undo step is recorded.
			if (m_suppressSetUndo)
			{
				return;
			}

			m_suppressSetUndo = true;
			// undo state 
			XmlDocument state = new XmlDocument();
			XmlDeclaration declaration = state.CreateXmlDeclaration("1.0", "utf-8", "yes");
			state.InsertAfter(declaration, state.LastChild);

			XmlElement node = state.CreateElement("ElraliaQuery");
			state.InsertAfter(node, state.LastChild);
			this.Save(node);

			// Recorded with the query as its owner, so the undo manager later calls SetState on
			// this same instance.
			CYNEZA.Common.Utils.UndoRedoManager.GetInstance().SetUndo(new UndoInfo(this, "execute", state));

			m_suppressSetUndo = false;
		}
		internal bool SuppressSetUndo
		{
			get
			{
				return m_suppressSetUndo;
			}
		}

		public UndoInfo SetState(string action, object stateInfo)
		{
			switch(action)
			{
				// Only "execute" is handled: the current state is saved first, and that snapshot
				// is returned so the manager can reverse the step.
				case "execute":
				{
					XmlDocument state = new XmlDocument();
					XmlDeclaration declaration = state.CreateXmlDeclaration("1.0", "utf-8", "yes");
					state.InsertAfter(declaration, state.LastChild);

					XmlElement node = state.CreateElement("ElraliaQuery");
					state.InsertAfter(node, state.LastChild);
					this.Save(node);

					UndoInfo info = new UndoInfo(this, "execute", state);
					// An empty snapshot makes NeedExecute true, so the restored query runs again
					// instead of showing stale cells.
					m_strMdx = "";
					state = (XmlDocument)stateInfo;
					// Loads the first child of the stored root element with a fixed version string
					// and no message boxes, then executes and raises UndoRedo.
					this.Load((XmlElement)state.DocumentElement.FirstChild, "1,0,0,4", false);
					this.Execute();
					if(UndoRedo != null)
					{
						UndoRedo(this, EventArgs.Empty);
					}
			
					return info;
				}
			}
			// Any other action name is ignored and null is returned.
			return null;
		}
		#endregion

		/// <summary>
		/// Outputs the Investigator structure to a short string.
		/// </summary>
		public override string ToString()
		{
			// A multi-line debug dump. It calls the abstract count properties and builds Mdx, so
			// it needs a subclass with its axes assigned.
			string	str		= "";

			str			+= "Application=" + m_mode.ToString() + "\n";
			if (m_caption == null)
			{
				str		+= "Caption=null";
			}
			else
			{
				str		+= "Caption=" + m_caption + "\n";
			}
			str			+= "ColumnCount=" + ColumnCount.ToString() + "\n";
			str			+= "ColumnLabelCount=" + ColumnLabelCount.ToString() + "\n";
			if (m_cube == null)
			{
				str		+= "Cube=null\n";
			}
			else
			{
				str		+= "Cube=" + m_cube + "\n";
			}
			str			+= "DimensionCount=" + DimensionCount.ToString() + "\n";
			str			+= "RowCount=" + RowCount.ToString() + "\n";
			str			+= "RowLabelCount=" + RowLabelCount.ToString() + "\n";
			str			+= "MDX=" + FormatMdx(Mdx);
			str			+= "Dimensions:\n";
			for (int i=0 ; i < m_dimensions.Count ; i++)
			{
				// A hierarchy not placed on an axis is shown as Axis=null.
				str		+= "    HierarchyUniqueName=" + GetDimension(i).HierarchyUniqueName + " Axis=" + (GetDimension(i).Axis == null ? "null" : GetDimension(i).Axis.Axis.ToString()) + "\n";
			}
			str			+= "ColumnAxis: DimensionCount=" + ColumnAxis.DimensionCount.ToString() + "\n";
			for (int i=0 ; i < ColumnAxis.DimensionCount ; i++)
			{
				str		+= "    HierarchyUniqueName=" + ColumnAxis.GetDimensionByIndex(i).HierarchyUniqueName;
			}
			str			+= "RowAxis: DimensionCount=" + RowAxis.DimensionCount.ToString() + "\n";
			for (int i=0 ; i < RowAxis.DimensionCount ; i++)
			{
				str		+= "    HierarchyUniqueName=" + RowAxis.GetDimensionByIndex(i).HierarchyUniqueName;
			}
			str			+= "SlicerAxis: DimensionCount=" + SlicerAxis.DimensionCount.ToString() + "\n";
			for (int i=0 ; i < SlicerAxis.DimensionCount ; i++)
			{
				str		+= "    HierarchyUniqueName=" + SlicerAxis.GetDimensionByIndex(i).HierarchyUniqueName;
			}
			return str;
		}
		#region Plugin API

		#region Plugin management
		
		/// <summary>
		/// Loads the plugin assemblies whose paths are listed under the Plugins registry key.
		///</summary>
		internal static void LoadRegistryPlugins()
		{
			// Each value under the Plugins subkey of the configured current-user key is read as a
			// path to a plug-in assembly; the value names do not matter.
			RegistryKey baseKey = Registry.CurrentUser.OpenSubKey(InvestigatorOptions.GetInstance().InvestigatorRegistryKeyLocation);
			if (baseKey != null && baseKey.OpenSubKey("Plugins") != null)
			{
				RegistryKey pluginKey = baseKey.OpenSubKey("Plugins");
				string[] valueNames = pluginKey.GetValueNames();
				foreach (string optionName in valueNames)
				{
					// The cast assumes string values, so a value of any other registry type throws
					// an InvalidCastException.
					string valueString = (string)pluginKey.GetValue(optionName);
					LoadPlugin(valueString);
				}
			}
		}
		/// <summary>
		/// Load from an assembly.
		/// </summary>
		public static void LoadPlugin(string path)
		{
			try
			{
				// Every exported type that implements the plug-in interface, looked up by its full
				// interface name, is created through its public or non-public constructor and
				// added to the shared list.
				Assembly assembly = Assembly.LoadFrom(path);
				  
				foreach(Type type in assembly.GetTypes())
				{
					if(type.GetInterface("CYNEZA.Olap.Plugin.Api.IInvestigatorPlugin") != null)
					{
						IInvestigatorPlugin plugin = (IInvestigatorPlugin)assembly.CreateInstance(type.FullName, true);
						m_plugins.Add(plugin);
					}
				}
			}
			catch (ReflectionTypeLoadException loadException)
			{
				// Failures are reported in a message box and not rethrown. A type load failure
				// lists each loader exception after the main message. Plug-ins created before a
				// later failure stay in the list.
				string message = "Failed to load plugin '" + path + "'\nThis application will not be available.\n\n" + 
					loadException.ToString(); 
				foreach (Exception loaderException in loadException.LoaderExceptions)
				{
					message += loaderException.Message + "\n";
				}
				MessageBox.Show(
					message, 
					"Error", 
					MessageBoxButtons.OK,  
					MessageBoxIcon.Error);
			}
			catch(Exception ex)
			{
				MessageBox.Show(
					"Failed to load plugin '" + path + "'\nThis application will not be available.\n\n" + ex.ToString(),  
					"Error", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Load from an assembly.
		/// </summary>
		public static void SetPlugin(IInvestigatorPlugin thePlugin)
		{
			// A null plug-in throws, and adding one that is already in the list does nothing.
			if (thePlugin == null)
			{
				throw new Exception("null Plugin referenced passed to Investigator::SetPlugin()");
			}
			if (!m_plugins.Contains(thePlugin))
			{
				m_plugins.Add(thePlugin);
			}
		}
		/// <summary>
		/// Pass the context of the selection to the Investigator Plugin
		/// </summary>
		public static void SetPluginContext(SelectionContext selectionContext)
		{
			foreach(IInvestigatorPlugin plugin in m_plugins)
			{
				// The same context object is passed to every registered plug-in.
				plugin.SelectionContext = selectionContext;
			}
		}
		/// <summary>
		/// Removes an assembly plugin
		/// </summary>
		/// <param name="thePlugin">The plugin class instance</param>
		public static void RemovePlugin(IInvestigatorPlugin thePlugin)
		{
			// Removing a plug-in that is not in the list does nothing.
			if (m_plugins.Contains(thePlugin))
			{
				m_plugins.Remove(thePlugin);
			}
		}

		internal static List<IInvestigatorPlugin> Plugins
		{
			get
			{
				// The plug-ins listed in the registry load the first time the list is asked for
				// after the host has set RegistryKeyLocation.
				if (!m_registryPluginsLoaded && RegistryKeyLocation != null)
				{
					m_registryPluginsLoaded = true;
					LoadRegistryPlugins();
				}
				return m_plugins;
			}
		}
		private static bool m_registryPluginsLoaded;
		#endregion

		#endregion //Plugin

		#region new_investigator
		/// <summary>
		/// Gets an object that describes how selected cells should be formatted and how data from cells is formatted
		/// </summary>
		public CellProperties CellProperties
		{
			get
			{
				return m_cellProperties;
			}
		}
		/// <summary>
		/// Gets an object that describes parameters for UserCalc in MS Reporting Services.
		/// </summary>
		public ReportingServicesOptions ReportingServicesOptions
		{
			get
			{
				if (m_reportingServicesOptions == null)
				{
					m_reportingServicesOptions = new ReportingServicesOptions();
				}
				return m_reportingServicesOptions;
			}
		}
		/// <summary>
		/// Checks that Investigator is licensed on the local machine
		/// </summary>
		protected void CheckLicense()
		{
			// The result is cached in a static flag, so after one check succeeds no instance in
			// the process checks again. A failure throws and leaves the flag false, so the next
			// call tries again.
			if (m_validLicense)
			{
				return;
			}
			// Two container modes each check a fixed product code through Key.CheckLicense. The
			// shared m_productCode is set before each check, so ProductCode shows the last product
			// that was tried.
			if (Application == ContainerApplication.GARDERIX)
			{
				m_productCode = "Elralia for Word 2007";
				if(!Key.CheckLicense(ref m_productCode, false))
				{
					throw new LicenseException("Elralia for Word 2007 is not licensed on this computer");
				}
			}
			else if (Application == ContainerApplication.I4XL)
			{
				m_productCode = "Elralia for Excel 2007";
				if(!Key.CheckLicense(ref m_productCode, false))
				{
					throw new LicenseException("Elralia for Excel 2007 is not licensed on this computer");
				}
			}
			else
			{
				// Stand-alone and other modes check the customer name and key when both were
				// given; otherwise they fall back to the local check with its second argument set
				// to true.
				if (m_customerName != null && m_licenseKey != null)
				{
					m_productCode = "Elralia Olap Controls";
					if(!Key.ValidateKey(	
						m_customerName, 
						m_licenseKey, 
						5))
					{
						throw new LicenseException("Elralia Olap Controls are not licensed on this computer");
					}
				}
				else
				{
					m_productCode = "Elralia Olap Controls";
					if(!Key.CheckLicense(ref m_productCode, true))
					{
						throw new LicenseException("Elralia Olap Controls is not licensed on this computer");
					}
				}
			}
			// Reached only when no branch above threw.
			m_validLicense = true;
		}
		protected static string		m_productCode;
		#endregion // new_investigator

		#region setModeling
		/// <summary>
		/// Hook for Modelling Script Manager
		/// </summary>
		internal virtual MdxScriptManager ScriptManager
		{
			get
			{
				return this.m_scriptManager;
			}
		}
		/// <summary>
		/// Does this Investigator object support Modelling capability with an AS2005 cube.
		/// </summary>	
		public bool SupportsModelling
		{
			get
			{
				DataSourceType dataSourceType = this.OlapDataSource.SourceType;
				if (dataSourceType == DataSourceType.MicrosoftAnalysisServices)
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Does this Investigator object support Data Update capability with an AS2005 cube.
		/// </summary>	
		public bool SupportsDataUpdate
		{
			get
			{
				DataSourceType dataSourceType = this.OlapDataSource.SourceType;
				if (dataSourceType == DataSourceType.MicrosoftAnalysisServices)
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Called by the Investigator Desktop to set the modelling options.
		/// </summary>	
		public void SetModeling(bool editMode, bool allowQueryCalculatedMembers, bool allowDataEntry, bool allowScriptUpdate)
		{
			InvestigatorOptions.GetInstance().ShowModelingOptions = true;
			this.FormAttributes.EditModeOnStart = editMode;
			this.FormAttributes.EnableModeling = true;
			this.FormAttributes.AllowQueryCalculatedMembers = allowQueryCalculatedMembers;
			this.FormAttributes.AllowDataEntry	= allowDataEntry;
			this.FormAttributes.AllowScriptUpdate = allowScriptUpdate;
			// A script manager is created only for an exact AdomdInvestigator with script updates
			// allowed, and only once; later calls keep the one already made.
			if (allowScriptUpdate && m_scriptManager == null && this.GetType() == typeof(AdomdInvestigator))
			{
				m_scriptManager	= new MdxScriptManager((AdomdInvestigator)this);
			}
		}
		/// <summary>
		/// Post hierarchization is supported.
		/// </summary>
		public bool SupportsPostHierarchize
		{
			get
			{
				DataSourceType sourceType = this.OlapDataSource.SourceType;
				// These Supports* properties read the data source type on every call, so they
				// follow the current source. This one and the two calculated-member checks turn
				// the feature off only for AnalysisServices2000 sources.
				if (sourceType == DataSourceType.AnalysisServices2000)
				{
					return false;
				}
				return true;				
			}
		}
		/// <summary>
		/// Can intrinsic member properties be used as a source.
		/// </summary>
		public bool SupportsIntrinsicProperties
		{
			get
			{
				if (this.OlapDataSource.SourceType == DataSourceType.MicrosoftAnalysisServices)
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Does the data source support the addition of calculated members.
		/// </summary>
		public bool SupportsAddCalculatedMembers
		{
			get
			{
				DataSourceType sourceType = this.OlapDataSource.SourceType;
				if (sourceType == DataSourceType.AnalysisServices2000)
				{
					return false;
				}
				return true;				
			}
		}
		/// <summary>
		/// Does the data source support the addition of string based calculated members.
		/// </summary>
		public bool SupportsStringCalculatedMembers
		{
			get
			{
				DataSourceType sourceType = this.OlapDataSource.SourceType;
				if (sourceType == DataSourceType.AnalysisServices2000)
				{
					return false;
				}
				return true;				
			}
		}
		/// <summary>
		/// Does the data source support the cell calculations.
		/// </summary>
		public bool SupportsCellCalculations
		{
			get
			{
				DataSourceType sourceType = this.OlapDataSource.SourceType;
				if (sourceType == DataSourceType.MicrosoftAnalysisServices)
				{
					return true;
				}
				return false;				
			}
		}
		/// <summary>
		/// Does the data source support the specification of dimension properties.
		/// </summary>
		public bool SupportsDimensionProperties
		{
			get
			{
				// Dimension properties are supported by three named source types and refused for
				// all others.
				switch(this.OlapDataSource.SourceType)
				{
					case DataSourceType.MicrosoftAnalysisServices:
						return true;
					case DataSourceType.AnalysisServices2000:
						return true;
					case DataSourceType.Simba:
						return true;
					default:
						return false;
				}
			}
		}
		#endregion // modelling
		#region Public
		//*****************************************************************************************
		/// <summary>
		/// The current state of the Investigator - open, closed or loaded.
		/// </summary>	
		public InvestigatorState State
		{
			get { return m_state; }
		}
		/// <summary>
		/// The container application hosting the Investigator.
		/// </summary>
		public static ContainerApplication Application
		{
			get{ return m_mode;}
			set{ m_mode = value;}
		}
		/// <summary>
		/// The string representing the cube name.
		/// </summary>
		public string Cube
		{
			get{return m_cube;}
			set
			{
				// Assigning the current cube again does nothing, so the dimensions and selections
				// are kept.
				if(	value != this.m_cube)
				{
					// Clear runs before the new name is stored, because Clear nulls m_cube and
					// empties the axes of the old cube.
					Clear();
					m_cube = value;
					m_state = InvestigatorState.Closed;
					if(value != null)
					{
						if (this.OlapDataSource != null && this.m_cube != null)
						{
							// The cube opens only when a data source is set. Without one the query
							// stays Closed but still raises CubeChanged.
							Open();
						}
						else
						{
							m_state = InvestigatorState.Closed;
						}

						// Setting the cube to null clears the query without raising CubeChanged.
						InvokeCubeChanged();
					}
				}
			}
		}
		/// <summary>
		/// Navigation style for rows.
		/// </summary>
		public NavigationStyle NavigateOnRows
		{
			get{ return m_navigateOnRows; }
			set{ m_navigateOnRows = value; }
		}
		/// <summary>
		/// Navigation style for columns.
		/// </summary>
		public NavigationStyle NavigateOnColumns
		{
			get{ return m_navigateOnColumns; }
			set{ m_navigateOnColumns = value; }
		}
		/// <summary>
		/// Local collection of possible errors with activity.
		/// </summary>	
		public ArrayList ErrorCollection
		{
			get{ return m_errorCollection;}
		}
		internal string SpreadTechnique
		{
			get{return m_spreadTechnique;}
			set{m_spreadTechnique = value;}
		}
		public bool AllowMessageBox
		{
			get{ return m_allowMessageBox;}
			set{ m_allowMessageBox = value; }
		}
		public SelectionAxis RowAxis
		{
			get{ return m_rowAxis;}
		}
		public SelectionAxis ColumnAxis
		{
			get{ return m_columnAxis;}
		}
		public SelectionAxis SlicerAxis
		{
			get{ return m_slicerAxis;}
		}
		#endregion Public
	}
}
