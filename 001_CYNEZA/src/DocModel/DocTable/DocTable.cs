/*
 * Presents a dataset as a pageable grid of DocField cells in a document section, with measuring,
 * painting, HTML output, XML persistence and keyboard and mouse editing. Assigning DataSet, or a
 * dataset event, sets NeedInit; the next Measure runs InitFromDataSet, which builds cells indexed
 * [column,row] with parallel row and column attribute arrays, inserts collapsed-label, chart,
 * comment and header rows, and applies stored formats. PostMeasure merges cells, SnapHeight
 * reports page increments, and PaintCallback and RenderHtml draw the grid. Setters that affect
 * layout, such as spacing, merging and paging, mark the document modified and call RefreshData,
 * which rebuilds and reselects the cell at the same grid position.
 */
namespace CYNEZA.DocModel.DocTable
{
	using System;
	using System.Xml;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Collections;
	using CYNEZA.DocModel.Charts;
	using CYNEZA.Common.Utils;
	using System.ComponentModel;

	/// <summary>
	/// Model abstraction for a DocTable. Implements the DocElement interface and permits DocTable elements to be inserted into a DocModel Section.
	/// </summary>
	[Description("Allows a table of values to be displayed in a document.")]
	public class DocTable : DocElement
	{
		#region constructors
		/// <summary>
		/// Selects the document's "Table" style and a fresh ChartStyle. The cell grid and the
		/// attribute arrays stay null until a dataset is assigned and Measure runs InitFromDataSet.
		/// </summary>
		public DocTable(Section section) : base(section)
		{
			this.StyleName = "Table";
			this.m_chartStyle = new ChartStyle();
		}
		
		public DocTable(Section section, int columnCount, int rowCount) : base(section)
		{
			this.StyleName = "Table";
			this.m_chartStyle = new ChartStyle();
		}
		#endregion

		#region private fields
		/// <summary>
		/// When true, InitFromDataSet calls CollapseLabels, which hides the outer row-label columns
		/// and inserts a heading row wherever their text changes.
		/// </summary>
		private bool m_collapseRowLabels=true;
		private int m_dataScale=1;
		private bool m_fitToPageWidth=true;
		private bool m_wordWrapColumns=true;
		private bool m_mergeColumnCells=true;
		private bool m_mergeRowCells=true;
		/// <summary>
		/// The dataset that feeds the grid. The DataSet setter subscribes to its Executed and
		/// Change events, which only mark the table for rebuilding.
		/// </summary>
		private IDataSet m_dataset=null;
		private int m_rowCount=0;
		private int m_columnCount=0;
		/// <summary>
		/// Body grid indexed [column,row]. After initialisation it also holds the inserted heading,
		/// chart, comment and column-header rows, so its row count differs from the dataset's.
		/// </summary>
		private DocField[,] m_cells=null;
		/// <summary>
		/// Column-label cells indexed [column, column-label level]. InsertColumnHeaders copies them
		/// into body rows wherever headers are repeated.
		/// </summary>
		private DocField[,] m_headerCells=null;
		/// <summary>
		/// One attribute object per column-label level. The same objects are placed into
		/// m_rowAttributes for every repeated header block, so changing one header row's attributes
		/// changes all of its copies.
		/// </summary>
		private RowColumnAttributes[] m_headerRowAttributes=null;
		private RowColumnAttributes[] m_rowAttributes=null;
		private RowColumnAttributes[] m_columnAttributes=null;
		/// <summary>
		/// Column position for relocated row labels; zero keeps them at the left. RelocateLabels
		/// and GetCell read it, and InitFromDataSet forces it to zero when the dataset has more
		/// than one row label.
		/// </summary>
		private int m_rowLabelOrdinal=0;
		/// <summary>
		/// A leading "A" marks an automatic value that UpdateData recomputes from the format string
		/// and the widest data text; any other text is measured as given. Measure uses its width as
		/// the minimum column width and its height as the minimum row height.
		/// </summary>
		private string m_minimumColumnWidthString="A000,000,000.00";
		private bool m_fitToPageHeight=false;
		private bool m_wordWrapRows=false;
		private string m_formatString=null;
		private bool m_breakOnLevel=false;
		/// <summary>
		/// Label changes per page for the row-label levels, index 0 being the innermost label.
		/// SetPageBreaks uses 1 for levels past the third and skips any level whose value is not
		/// positive.
		/// </summary>
		private int[] m_pageBreakBlocks=new int[]{1000,1,1};
		/// <summary>
		/// The spacing fields below become SpaceBefore amounts on row and column attributes during
		/// initialisation and in SetPageBreaks; zero adds no gap.
		/// </summary>
		private float m_spaceAfterLabelsRows=0.0f;
		private float m_spaceBeforeLevelChangeRows=0.0f;
		private float m_spaceAfterLevelChangeRows=0.0f;
		private float m_spaceBetweenDetailRows=0.0f;
		private float m_spaceAfterLabelsColumns=0.0f;
		private float m_spaceBeforeLevelChangeColumns=0.0f;
		private float m_spaceAfterLevelChangeColumns=0.0f;
		private float m_spaceBetweenDetailColumns=0.0f;
		/// <summary>
		/// Chooses where InsertColumnHeaders repeats the column labels: at page breaks, at the
		/// table start, before each group, or not at all.
		/// </summary>
		private ColumnHeaders m_columnHeaders=ColumnHeaders.PageBreak;
		private bool m_blockBorders=true;
		private bool m_headerAfterLabels=true;
		/// <summary>
		/// Row and column of the cell being processed. UpdateData, PaintCallback, RenderHtml and
		/// the merge passes set them, and GetFormatString reads them to choose a row or column
		/// format.
		/// </summary>
		private int m_currentRowOrdinal=0;
		private int m_currentColumnOrdinal=0;
		/// <summary>
		/// When false, the next RefreshData skips reselecting the previously selected grid
		/// position; RefreshData sets it back to true afterwards. Double click and the navigation
		/// actions clear it because they change the grid's shape.
		/// </summary>
		private bool m_reSelect=true;
		private bool m_tableLayoutFixed=false;
		private DocField m_selectedCell=null;
		private LevelIndent m_levelIndent=LevelIndent.Space;
		private DocTableDisplayStyle m_displayStyle=DocTableDisplayStyle.Table;
		private ChartStyle m_chartStyle=null;
		/// <summary>
		/// Re-entry guard: ReconcileProperties assigns CollapseRowLabels, whose setter calls
		/// ReconcileProperties again.
		/// </summary>
		private bool m_reconciling=false;
		/// <summary>
		/// Set when ProcessCmdKey consumes a navigation key, so that OnKeyPress ignores the
		/// character event that follows, once.
		/// </summary>
		private bool m_keyDownEventHandled=false;
		private bool m_allowInvestigate=true;
		private bool m_allowIsolate=true;
		private bool m_useDocumentStyles=false;
		private bool m_useDocumentFormatting=false;
		private string m_commentTitle="Comment:";
		private bool m_allowAddDimension=true;
		private NavigationStyle m_navigateOnRows=NavigationStyle.All;
		private NavigationStyle m_navigateOnColumns=NavigationStyle.All;
		private CommentStyle m_showCommentsRows=CommentStyle.Never;
		private float m_commentSpace=0.0f;
		private string m_url="CYNEZA_URL";
		private string m_cellurl="CYNEZA_URL";
		private bool m_columnFormatPrecedence= false;
		private int m_dataEntryPrecision=4;
		private int m_keepBlocksTogether=0;
		private string m_noDataMessage=null;
		private NoDataBehaviours m_noDataBehaviour=NoDataBehaviours.DisplayNothing;
		private bool m_negativeRed=false;
		/// <summary>
		/// Set by the DataSet setter and the dataset events. Measure calls InitFromDataSet while it
		/// is true, and only a complete initialisation clears it.
		/// </summary>
		private bool m_needInit=false;
		private bool m_isInitializing=false;
		/// <summary>
		/// Counts the dataset reported at the last initialisation. m_dsRowCount includes the
		/// column-label rows, which InitFromDataSet subtracts to get the body row count.
		/// </summary>
		private int m_dsRowLabelCount=0;
		private int m_dsColumnLabelCount=0;
		private int m_dsRowCount=0;
		private int m_dsColumnCount=0;
		/// <summary>
		/// Private copy of the document styles. Null means the table uses the document's own
		/// collection, which is what TableStyles and InheritDocumentStyles report.
		/// </summary>
		private StyleCollection m_tableStyles=null;

		// table formatting
		private SortedList m_rowColumnProperties=new SortedList();
		// member formatting
		private SortedList m_memberProperties=new SortedList();
		// cell formatting
		private SortedList m_cellProperties=new SortedList();

		#endregion

		#region DataSource Properties

		/// <summary>
		/// Collection that UpdateData's total styles and the chart header style come from: the
		/// private copy when present, otherwise the document's styles.
		/// </summary>
		[Browsable(false)]
		public StyleCollection TableStyles
		{
			get
			{
				if (m_tableStyles!=null)
					return m_tableStyles;
				return this.Section.Document.Styles;
			}
		}

		[Category("Appearance")]
		[Description("Indicates whether the table should inherit the generic document styles or its own style attributes.")]
		public bool InheritDocumentStyles 
		{
			// True exactly when no private style copy exists.
			get
			{
				if (m_tableStyles==null)
					return true;
				return false;
			}
			set
			{
				// Turning inheritance off copies the document styles once (an existing copy is
				// kept), repoints the table style into the copy, and rebuilds at once through
				// InitFromDataSet rather than RefreshData. Turning it on only drops the copy.
				if (value==false)
				{
					if (m_tableStyles==null)
						m_tableStyles=Style.CopyStyles(Section.Document.Styles);
					this.StyleName="Table";
					InitFromDataSet();
				}
				else
					m_tableStyles=null;
			}
		}

		[Browsable(false)]
		public override string StyleName
		{
			get
			{
				return Style.Name;
			}
			// The style is found by taking the name's index in the document collection and reading
			// that index from whichever collection is active, so a private copy has to hold the
			// same names in the same sorted order.
			set
			{
				if (m_tableStyles!=null)
					Style=m_tableStyles.GetByIndex(Section.Document.Styles.IndexOfKey(value));
				else
					Style=Section.Document.Styles.GetByIndex(Section.Document.Styles.IndexOfKey(value));
				NeedMeasure=true;
			}
		}

		[Description("Indicates whether a chart should be displayed for each group of data.")]
		[Category("Table")]
		public DocTableDisplayStyle DisplayStyle 
		{
			get
			{
				return m_displayStyle;
			}
			// Acts only on a real change. ReconcileProperties runs before the rebuild, so options
			// that conflict with chart display are reset first.
			set
			{
				if (m_displayStyle!=value)
				{
					m_displayStyle = value;
					ReconcileProperties();
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
		}

		[Browsable(false)]
		public bool IsInitializing
		{
			get
			{
				return m_isInitializing;
			}
		}

		[Category("Paging")]
		[Description("When set will attempt to adjust page breaks to keep blocks of data together. The value indicates the number of rows to scan back.")]
		public int KeepBlocksTogether
		{
			get
			{
				return m_keepBlocksTogether;
			}
			// Read by SnapHeight when pages are measured. No rebuild is needed, so the setter only
			// stores the value.
			set
			{
				m_keepBlocksTogether = value;
			}
		}
		
		[Description("Indicates where column headers should be displayed.")]
		[Category("Paging")]
		public ColumnHeaders ColumnHeaders
		{
			get
			{
				return m_columnHeaders;
			}
			// Rebuilds even when the value is unchanged, because header rows are inserted only
			// during initialisation.
			set
			{
				m_columnHeaders = value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
		}

		[Category("Appearance")]
		[Description("Indicates whether a column format will take precedence over a row format.")]
		public bool ColumnFormatPrecedence
		{
			get
			{
				return m_columnFormatPrecedence;
			}
			set
			{
				m_columnFormatPrecedence = value;
			}
		}

		[Category("Investigate")]
		[Description("Indicates whether the Investigator option should be displayed for this table.")]
		public bool AllowInvestigate
		{
			get
			{
				return m_allowInvestigate;
			}
			set
			{
				m_allowInvestigate = value;
				this.Section.Document.IsModified=true;
			}
		}

		[Category("Investigate")]
		[Description("Indicates whether the Isolate dimension option should be show in the Investigator for this table.")]
		public bool AllowIsolate
		{
			get
			{
				return m_allowIsolate;
			}
			set
			{
				m_allowIsolate = value;
				this.Section.Document.IsModified=true;
			}
		}

		[Description("When set to true negative values will be displayed in red.")]
		[Category("Appearance")]
		public bool NegativeValuesRed
		{
			get
			{
				return m_negativeRed;
			}
			set
			{
				m_negativeRed = value;
			}
		}

		[Category("Investigate")]
		[Description("Indicates whether Add/Remove dimension options should be show in the Investigator for this table.")]
		public bool DimensionControl
		{
			get
			{
				return m_allowAddDimension;
			}
			set
			{
				m_allowAddDimension = value;
				this.Section.Document.IsModified=true;
			}
		}

		[Description("Indicates the degree of navigation that should be allowed on rows.")]
		[Category("Investigate")]
		public NavigationStyle NavigateOnRows
		{
			get
			{
				return m_navigateOnRows;
			}
			set
			{
				m_navigateOnRows = value;
			}
		}

		[Category("Web")]
		[Description("Switches on the table-layout: fixed style in the web. This will force multiple tables to align precisely when combined into a single logical table.")]
		public bool TableLayoutFixed
		{
			get
			{
				return m_tableLayoutFixed;
			}
			set
			{
				m_tableLayoutFixed=value;
			}
		}

		[Description("The member property name that should be used to generate hyperlinks on label cells.")]
		[Category("Web")]
		public string Url
		{
			get
			{
				return m_url;
			}
			set
			{
				m_url=value;
			}
		}

		[Category("Data Entry")]
		[Description("Determines the precision to which data entry will be carried out.")]
		public int DataEntryPrecision
		{
			get
			{
				return m_dataEntryPrecision;
			}
			set
			{
				m_dataEntryPrecision = value;
			}
		}
		
		[Category("Data Entry")]
		[Description("Determines whether data entry is available on this table.")]
		public bool AllowDataEdits
		{
			// True for every data entry level except None. Setting true selects the Data level and
			// setting false selects None.
			get
			{
				if (m_allowDataEntry!=AllowDataEntry.None)
					return true;
				return false;
			}
			set
			{
				if (value)
					m_allowDataEntry=AllowDataEntry.Data;
				else
					m_allowDataEntry=AllowDataEntry.None;
			}
		}
		
		[Description("The member property name that should be used to generate hyperlinks on data cells.")]
		[Category("Web")]
		public string CellUrl
		{
			get
			{
				return m_cellurl;
			}
			set
			{
				m_cellurl=value;
			}
		}
		
		[Description("Indicates the degree of navigation that should be allowed on columns.")]
		[Category("Investigate")]
		public NavigationStyle NavigateOnColumns
		{
			get
			{
				return m_navigateOnColumns;
			}
			set
			{
				m_navigateOnColumns = value;
			}
		}
		
		[Description("Indicates that the investigator window should inherit the documents styles.")]
		[Category("Investigate")]
		public bool UseDocumentStyles
		{
			get
			{
				return m_useDocumentStyles;
			}
			set
			{
				m_useDocumentStyles = value;
			}
		}
		
		[Category("Investigate")]
		[Description("Indicates that the investigator window should inherit the documents formatting.")]
		public bool UseDocumentFormatting
		{
			get
			{
				return m_useDocumentFormatting;
			}
			set
			{
				m_useDocumentFormatting = value;
			}
		}

		[Category("Comments")]
		[Description("Sets the title for comment cells.")]
		public string CommentTitle
		{
			get
			{
				return m_commentTitle;
			}
			set
			{
				m_commentTitle = value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
		}

		[Category("Comments")]
		[Description("Indicates how comments should be displayed if the exist.")]
		public CommentStyle ShowCommentsRows
		{
			get
			{
				return m_showCommentsRows;
			}
			set
			{
				m_showCommentsRows = value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
		}
		
		[Category("Comments")]
		[Description("Indicates the amount of space to allow for each comment (zero will size the cell to the comment).")]
		public float CommentSpace
		{
			get
			{
				return m_commentSpace;
			}
			set
			{
				m_commentSpace = value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
		}

		[Browsable(false)]
		public override bool Selected
		{
			// Deselecting the table also deselects and forgets its selected cell, so no cell
			// selection outlives the table's.
			set
			{
				base.Selected = value;
				if (value==false && this.m_selectedCell!=null)
				{
					m_selectedCell.Selected=false;
					m_selectedCell=null;
				}
			}
			get
			{
				return base.Selected;
			}
		}

		[Browsable(false)]
		public ChartStyle ChartStyle 
		{
			get
			{
				return m_chartStyle;
			}
			set
			{
				m_chartStyle = value;
			}
		}

		[Browsable(false)]
		public DocField SelectedCell 
		{
			get
			{
				return m_selectedCell;
			}
			set
			{
				m_selectedCell = value;
			}
		}

		/// <summary>
		/// For any display style other than Table, forces CollapseRowLabels on and
		/// BreakOnLevelChange off and lists the changes in one warning box. Each forced assignment
		/// goes through its setter, so each one also refreshes the data.
		/// </summary>
		private void ReconcileProperties()
		{
			if (m_reconciling)
				return;
			m_reconciling=true;
			bool changes=false;
			string message="The following options are incompatible and have been reset.\n";
			if (m_displayStyle!=DocTableDisplayStyle.Table)
			{
				if (CollapseRowLabels==false)
				{
					CollapseRowLabels=true;
					changes=true;
					message+="\nThe Chart option requires CollapseRowLabels to be true.";
				}
				if (BreakOnLevelChange==true)
				{
					BreakOnLevelChange=false;
					changes=true;
					message+="\nThe BreakOnLevelChange option should be set to false when charts are displayed.";
				}
			}
			// The message box appears only when something was reset, so calling this with
			// compatible settings is silent.
			if (changes)
				MessageBox.Show(message,"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			m_reconciling=false;
		}

		[Browsable(false)]
		public override string Caption
		{
			get
			{
				// Empty when no dataset is assigned.
				return m_dataset!=null ? m_dataset.Caption : string.Empty;
			}
		}

		[Browsable(false)]
		public SortedList RowColumnProperties
		{
			get 
			{
				return m_rowColumnProperties;
			}
		}

		public override string Summary
		{
			get 
			{
				// Builds a text summary: caption, default format, connection info and the
				// dataset's own summary, then every non-empty member comment. It reads
				// DataSet.DataSource, so it needs a dataset that has a data source.
				string summary="";
				summary+="Data Table:"+this.Caption;
				summary+="\n\n";
				summary+="Default Format String:"+this.FormatString;
				summary+="\n\n";
				summary+="Connection:"+this.DataSet.DataSource.GetInfo("connectioninfo",null).ToString();
				summary+="\n\n";
				summary+=this.DataSet.Summary;
				summary+="\n\n";
				if (m_memberProperties.Count>0)
				{
					summary+="Comments:";
					summary+="\n\n";
				}
				for (int i=0;i<m_memberProperties.Count;i++)
				{
					RowColumnFormatInfo rinfo = (RowColumnFormatInfo)m_memberProperties.GetByIndex(i);
					if (rinfo.CellFormatInfo!=null && rinfo.CellFormatInfo.Comment!=null && rinfo.CellFormatInfo.Comment!="")
					{
						summary+=rinfo.CellFormatInfo.Comment+"\n\n";
					}
				}
				return summary;
			}	
		}

		[Browsable(false)]
		public bool FitToPageWidth
		{
			// Only a change rebuilds and marks the document modified; assigning the current value
			// does nothing.
			set
			{
				if (m_fitToPageWidth!=value)
				{
					m_fitToPageWidth=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_fitToPageWidth;
			}
		}

		[Category("Table")]
		[Description("Indicates whether a space should be inserted after the labels are rendered.")]
		public float SpaceAfterLabelsRows
		{
			// Becomes the SpaceBefore of the first body row in InitFromDataSet; later steps may
			// insert rows above it.
			set
			{
				m_spaceAfterLabelsRows=value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_spaceAfterLabelsRows;
			}
		}

		[Description("Indicates whether a space should be inserted between each row of detailed data as it is rendered.")]
		[Category("Table")]
		public float SpaceBetweenDetailRows
		{
			// Becomes the SpaceBefore of every body row after the first when the grid is built.
			set
			{
				m_spaceBetweenDetailRows=value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_spaceBetweenDetailRows;
			}
		}

		[Category("Table")]
		[Description("Indicates whether a space should be inserted each time the level changes in a dimension.")]
		public float SpaceBeforeLevelChangeRows
		{
			// SetPageBreaks gives this gap to any row where the innermost row label's level drops
			// below the level of the row before.
			set
			{
				m_spaceBeforeLevelChangeRows=value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_spaceBeforeLevelChangeRows;
			}
		}

		[Description("Indicates whether a space should be inserted each time the level changes in a dimension.")]
		[Category("Table")]
		public float SpaceAfterLevelChangeRows
		{
			// SetPageBreaks gives this gap to the row after a level drop, unless the drop row
			// breaks a page or is the last row.
			set
			{
				m_spaceAfterLevelChangeRows=value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_spaceAfterLevelChangeRows;
			}
		}
		
		[Category("Table")]
		[Description("Indicates whether a space should be inserted after the labels are rendered.")]
		public float SpaceAfterLabelsColumns
		{
			// Placed before the first data column when labels stay at the left, or before columns
			// 0 and RowLabelOrdinal when labels are relocated.
			set
			{
				m_spaceAfterLabelsColumns = value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_spaceAfterLabelsColumns;
			}
		}

		[Description("Indicates whether a space should be inserted between each row of detailed data as it is rendered.")]
		[Category("Table")]
		public float SpaceBetweenDetailColumns
		{
			// Becomes the SpaceBefore of every data column when the grid is built.
			set
			{
				m_spaceBetweenDetailColumns = value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_spaceBetweenDetailColumns;
			}
		}

		[Category("Table")]
		[Description("Indicates whether a space should be inserted each time the level changes in a dimension.")]
		public float SpaceBeforeLevelChangeColumns
		{
			// Given to a data column whose last column label has a lower level than the previous
			// column's.
			set
			{
				m_spaceBeforeLevelChangeColumns = value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_spaceBeforeLevelChangeColumns;
			}
		}

		[Category("Table")]
		[Description("Indicates whether a space should be inserted each time the level changes in a dimension.")]
		public float SpaceAfterLevelChangeColumns
		{
			// When this and the before-change gap are both positive, the column after a level drop
			// is also given the before-change amount.
			set
			{
				m_spaceAfterLevelChangeColumns = value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_spaceAfterLevelChangeColumns;
			}
		}

		[Description("Indicates whether a page break should be thrown each time the level changes in a dimension.")]
		[Category("Paging")]
		public bool BreakOnLevelChange
		{
			// SetPageBreaks sets a hard break on the row before any row whose label level rises.
			// ReconcileProperties clears this for chart display styles.
			set
			{
				m_breakOnLevel=value;
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_breakOnLevel;
			}
		}

		[Category("Table")]
		[Description("Indicates whether headers should be inserted before or after collapsed labels.")]
		public bool HeaderAfterLabels
		{
			// When true, inserted header and chart rows are placed after any run of label rows at
			// their position instead of before them.
			set
			{
				if (m_headerAfterLabels!=value)
				{
					m_headerAfterLabels=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_headerAfterLabels;
			}
		}

		[Description("Indicates whether the blocks of data in the table should use the alternate outlining provided in the Style.")]
		[Category("Table")]
		public bool BlockBorders
		{
			// PaintCallback reads this on every paint, so changing it needs no rebuild.
			set
			{
				if (m_blockBorders!=value)
				{
					m_blockBorders=value;
					this.Section.Document.IsModified=true;
				}
			}
			get
			{
				return m_blockBorders;
			}
		}

		[Browsable(false)]
		public bool FitToPageHeight
		{
			set
			{
				if (m_fitToPageHeight!=value)
				{
					m_fitToPageHeight=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_fitToPageHeight;
			}
		}

		[Category("Table")]
		[Description("Indicates whether adjacent cells with the same caption should be merged into a single cell.")]
		public bool MergeColumnCells
		{
			set
			{
				if (m_mergeColumnCells!=value)
				{
					m_mergeColumnCells=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_mergeColumnCells;
			}
		}

		[Category("Appearance")]
		[Description("Sets the alignment attribute of the style associated with the table.")]
		public HorizontalAlign TableStyleHorizontalAlignment
		{
			// Writes into the shared table style, so every element using that style changes;
			// RenderHtml also uses it for the alignment of the surrounding div.
			set
			{
				Style.Align=value;
				Section.NeedMeasure=true;
				Section.Document.IsModified=true;
			}
			get
			{
				return Style.Align;
			}
		}

		[Description("Sets the background color attribute of the style associated with the table.")]
		[Category("Appearance")]
		public Color TableStyleBackgroundColor
		{
			set
			{
				Style.BackgroundColor=value;
				Section.Document.IsModified=true;
			}
			get
			{
				return Style.BackgroundColor;
			}
		}

		[Category("Paging")]
		[Description("Indicates how many blocks of data should be printed before a page break is thrown.")]
		public int PageBreakBlocks0
		{
			// Number of innermost-label changes per page; SetPageBreaks marks a soft break each
			// time the count is reached.
			set
			{
				if (m_pageBreakBlocks[0]!=value)
				{
					m_pageBreakBlocks[0]=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_pageBreakBlocks[0];
			}
		}

		[Description("Indicates how indentation of labels should be displayed to identify the hierarchy.")]
		[Category("Table")]
		public LevelIndent LevelIndent
		{
			get
			{
				return m_levelIndent;
			}
			set
			{
				if (m_levelIndent!=value)
				{
					m_levelIndent=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
		}

		[Category("Paging")]
		[Description("Indicates how many blocks of data should be printed before a page break is thrown.")]
		public int PageBreakBlocks1
		{
			// The same count for the next row-label level outward.
			set
			{
				if (m_pageBreakBlocks[1]!=value)
				{
					m_pageBreakBlocks[1]=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_pageBreakBlocks[1];
			}
		}

		[Description("Indicates how many blocks of data should be printed before a page break is thrown.")]
		[Category("Paging")]
		public int PageBreakBlocks2
		{
			// The same count for the third row-label level outward; levels past it use 1.
			set
			{
				if (m_pageBreakBlocks[2]!=value)
				{
					m_pageBreakBlocks[2]=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_pageBreakBlocks[2];
			}
		}

		[Browsable(false)]
		public override Style SelectedStyle 
		{
			// Style edits go to the selected cell when there is one, otherwise to the table's own
			// style.
			get
			{
				if (m_selectedCell==null)
					return Style;
				return m_selectedCell.Style;
			}
			set
			{
				if (m_selectedCell==null)
					StyleName=value.Name;
				else
					m_selectedCell.StyleName=value.Name;
			}
		}

		[Browsable(false)]
		public DocField[,] Cells
		{
			get 
			{
				return m_cells;
			}
		}

		[Description("Indicates whether adjacent cells with the same caption should be merged into a single cell.")]
		[Category("Table")]
		public bool MergeRowCells
		{
			set
			{
				if (m_mergeRowCells!=value)
				{
					m_mergeRowCells=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_mergeRowCells;
			}
		}

		[Category("Table")]
		[Description("Sets the default format string for numeric cells.")]
		public string FormatString
		{
			// Default numeric format that GetFormatString returns when neither the current row nor
			// the current column has one; it also shapes the automatic minimum width string.
			set
			{
				if (m_formatString!=value)
				{
					m_formatString=value;	
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_formatString;
			}
		}
		
		[Category("Table")]
		[Description("Sets the scaling factor to be applied to numeric cells.")]
		public int DataScale
		{
			set
			{
				m_dataScale=value;	
				this.Section.Document.IsModified=true;
				RefreshData();
			}
			get
			{
				return m_dataScale;
			}
		}

		[Category("Behaviour")]
		[Description("Sets the message to be displayed if no data has been returned from a query.")]
		public string NoDataMessage
		{
			set
			{
				// The behaviour has to be DisplayMessage before a message can be set, so
				// NoDataBehaviour is assigned first. Load writes the field directly and is not
				// bound by this order.
				if (m_noDataBehaviour!=NoDataBehaviours.DisplayMessage)
					throw new Exception("The NoDataBehaviour must be set to DisplayMessage before a no data nessage is set");
				m_noDataMessage=value;
			}
			get
			{
				return m_noDataMessage;
			}
		}

		[Description("Defines the behaviour of the table when no data is returned from a query.")]
		[Category("Behaviour")]
		public NoDataBehaviours NoDataBehaviour 
		{
			get
			{
				return m_noDataBehaviour;
			}
			set
			{
				// Only stored; it takes effect at the next initialisation in which the dataset
				// reports no data.
				m_noDataBehaviour = value;
			}
		}

		#endregion
		
		/// <summary>
		/// This function is used by section measure to determine the increments for page breaks when measuring the section.
		/// </summary>
		/// <param name="heightIn">ref to the SnapInfo structure defining the appropriate measure</param>
		/// <returns>Updated SnapInfo structure with caption and measured values</returns>
		public override void SnapHeight(ref SnapInfo heightIn)
		{
			// Both outputs are reset. PageBreak is reused below to carry a break found on one row
			// into the overflow check for the next row.
			heightIn.PageBreak = false;
			heightIn.SnappedOut = false;

			// Before the first initialisation there is nothing to measure, so the structure comes
			// back with only the flags reset.
			if (m_rowAttributes==null)
				return;
			if (m_rowAttributes.Length==0)
			{
				heightIn.Caption="Error - No rows in table.";
				heightIn.SnappedOut=true;				
				return;
			}
			// prevHeight is the part of the table already consumed up to RefOrdinal, newHeight the
			// running total from the top margin, and the returned Snap is their difference. Both
			// include the top margin when RefOrdinal is positive, so it cancels on later pages.
			float prevHeight=0;
			if (heightIn.RefOrdinal>0)
				prevHeight=this.Style.TopMargin;
			float newHeight=this.Style.TopMargin;

			// check for paper resize mode, and exit if required
			if (this.Section.Document.PaperResize)
			{
				// In paper resize mode no rows are walked: the increment is only the top-margin
				// difference and the whole table is reported as finished.
				heightIn.Snap=newHeight-prevHeight;
				heightIn.SnapOrdinal=m_rowAttributes.Length-1;
				heightIn.Caption="DocTable in PaperResize mode.";
				heightIn.PageBreak=false;
				heightIn.SnappedOut=true;
				return;
			}

			int stopOrdinal=0;
			// Worked example: top margin 5, rows of size 10 with no gaps, Snap 35, SnapOrdinal and
			// RefOrdinal 0. Rows 0 to 2 bring the total to 35; row 3 would reach 45, so the walk
			// stops with SnapOrdinal 2, Snap 35 and the caption of row 2.
			for (int i=heightIn.SnapOrdinal;i<m_rowAttributes.Length;i++)
			{
				// check for snap out caused by page break
				if( newHeight + m_rowAttributes[i].Size + m_rowAttributes[i].SpaceBefore - prevHeight > heightIn.Snap || heightIn.PageBreak)
				{
					// The page ends on the row before the one that overflows or that follows a
					// break, and never before row 0.
					stopOrdinal=i-1;
					if (stopOrdinal<0)
						stopOrdinal=0;
					heightIn.Snap=newHeight-prevHeight;
					heightIn.SnapOrdinal=stopOrdinal;
					heightIn.Caption=m_rowAttributes[stopOrdinal].PageBreakCaption;
					return;
				}

				// if we keepBlocksTogether and the snap increment isn't a page break 
				if (m_keepBlocksTogether>0 && heightIn.PageBreak==false && i<m_rowAttributes.Length-1)
				{
					// Keep-together check, run only when KeepBlocksTogether is positive, no break
					// is pending and row i is not last. ordinal becomes the first non-label row
					// after i; if its level in the innermost label column is higher than row i's,
					// a new block starts there.
					int ordinal=i+1;
					// find the next label increment
					while (ordinal<m_rowAttributes.Length && m_rowAttributes[ordinal].Label)
						ordinal++;
					// check for a level change (ie. next label's level is numerically lower
					if (ordinal<m_rowAttributes.Length && m_cells[m_rowLabelOrdinal+m_dsRowLabelCount-1,i].Level<m_cells[m_rowLabelOrdinal+m_dsRowLabelCount-1,ordinal].Level)
					{
						// calculate the distance from the current position to the end of the current block
						float heightDelta=newHeight+(m_rowAttributes[i].Size+m_rowAttributes[i].SpaceBefore);
						// Adds the heights of up to KeepBlocksTogether-1 following rows. If a
						// non-label row with a lower level than the new block's appears and the
						// running height exceeds Snap, the page is cut after row i so the block
						// moves to the next page.
						for (int blockRows=1;blockRows<m_keepBlocksTogether;blockRows++)
						{
							if (i+blockRows<m_rowAttributes.Length)
							{
								heightDelta+=m_rowAttributes[i+blockRows].Size+m_rowAttributes[i+blockRows].SpaceBefore;
								// see if the block ends before our block limit
								if (m_rowAttributes[i+blockRows].Label==false && m_cells[m_rowLabelOrdinal+m_dsRowLabelCount-1,i+blockRows].Level<m_cells[m_rowLabelOrdinal+m_dsRowLabelCount-1,ordinal].Level)
								{
									if (heightDelta>heightIn.Snap)
									{
										// Here the page ends at row i itself, so Snap includes row
										// i's height.
										stopOrdinal=i;
										if (stopOrdinal<0)
											stopOrdinal=0;
										heightIn.Snap=newHeight+m_rowAttributes[i].Size+m_rowAttributes[i].SpaceBefore-prevHeight;
										heightIn.SnapOrdinal=stopOrdinal;
										heightIn.Caption=m_rowAttributes[stopOrdinal].PageBreakCaption;
										return;
									}
								}
							}
						}
					}
				}

				// accumulate the height of rows up to the reference ordinal
				if (i<=heightIn.RefOrdinal && heightIn.RefOrdinal>0)
					prevHeight+=m_rowAttributes[i].Size+m_rowAttributes[i].SpaceBefore;
				// newHeight counts every walked row, including those up to RefOrdinal that the
				// preceding condition also adds to prevHeight.
				newHeight+=m_rowAttributes[i].Size+m_rowAttributes[i].SpaceBefore;
				// Rows after RefOrdinal carry their PageBreak flag forward, so the next iteration
				// stops right after a break row.
				if (i>heightIn.RefOrdinal)
					heightIn.PageBreak=m_rowAttributes[i].PageBreak;
			}
			// Reaching the end means every remaining row fits; SnappedOut tells the caller the
			// table is finished.
			heightIn.SnapOrdinal=m_rowAttributes.Length-1;
			heightIn.Snap=newHeight-prevHeight;
			heightIn.SnappedOut=true;
		}

		[Category("Table")]
		[Description("Indicates whether the text in the column labels should flow to multiple lines if required.")]
		public bool WordWrapColumns
		{
			// Applied as Multiline on the column-label cells when they are built, so a change
			// needs a rebuild.
			set
			{
				if (m_wordWrapColumns!=value)
				{
					m_wordWrapColumns=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_wordWrapColumns;
			}
		}

		[Description("Indicates whether the text in the row labels should flow to multiple lines if required.")]
		[Category("Table")]
		public bool WordWrapRows
		{
			set
			{
				if (m_wordWrapRows!=value)
				{
					m_wordWrapRows=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_wordWrapRows;
			}
		}

		[Browsable(false)]
		public IDataSet DataSet
		{
			set
			{
				// The first assignment subscribes to the dataset's Executed and Change events.
				// Replacing it with a different non-null dataset moves both subscriptions;
				// assigning null or the same instance leaves everything as it is.
				if (m_dataset==null)
				{
					m_dataset=value;
					// Only the flag is set here; Measure rebuilds the grid later.
					this.m_needInit=true;
					this.Section.Document.IsModified=true;
					if (value!=null)
					{
						value.Executed+=new EventHandler(this.DatasetExecuted);
						value.Change+=new EventHandler(this.DatasetChanged);
					}
					return;
				}
				else
				{
					if (value!=null && m_dataset.Equals(value)==false)
					{
						m_dataset.Executed-=new EventHandler(this.DatasetExecuted);
						m_dataset.Change-=new EventHandler(this.DatasetChanged);
						if (value!=null)
						{
							value.Executed+=new EventHandler(this.DatasetExecuted);
							value.Change+=new EventHandler(this.DatasetChanged);
						}
						m_dataset=value;
						this.m_needInit=true;
						this.Section.Document.IsModified=true;
						return;
					}
				}
			}
			get
			{
				return m_dataset;
			}
		}

		private void DatasetExecuted(object sender, EventArgs args)
		{
			// Goes through the NeedInit property rather than the field, so NeedMeasure is raised
			// too and the next Measure rebuilds the grid.
			this.NeedInit=true;
			this.Section.Document.IsModified=true;
		}

		private void DatasetChanged(object sender, EventArgs args)
		{
			this.NeedInit=true;
			this.Section.Document.IsModified=true;
		}

		/// <summary>
		/// Raising it also raises NeedMeasure, because Measure is where a pending initialisation is
		/// carried out.
		/// </summary>
		private bool NeedInit
		{
			get
			{
				return m_needInit;
			}
			set
			{
				m_needInit=value;
				this.NeedMeasure=true;
			}
		}

		[Browsable(false)]
		public RowColumnAttributes[] ColumnAttributes 
		{
			get
			{
				return m_columnAttributes;
			}
		}

		[Browsable(false)]
		public RowColumnAttributes[] RowAttributes 
		{
			get
			{
				return m_rowAttributes;
			}
		}

		/// <summary>
		/// Rebuilds the whole grid from the dataset. The order matters: data is copied before links
		/// and page breaks read it, collapsing runs before charts, comments and headers because
		/// those insert rows around the heading rows, relocation follows all row insertions because
		/// it permutes columns, and formats come last because their keys use final grid ordinals.
		/// </summary>
		private void InitFromDataSet()
		//===============================
		{
			// IsInitializing reports true while the rebuild runs.
			this.m_isInitializing=true;
			// The document's modified flag is saved here and restored at the end of a full run, so
			// a rebuild on its own does not mark the document changed.
			bool modified=this.Section.Document.IsModified;

			// Execution errors are logged silently and the build carries on; NoData then decides
			// which path is taken.
			try
			{
				m_dataset.Execute();
			}
			catch (Exception e)
			{
				Logger.LogError(e,CYNEZALogLevel.LogSilent);
			}
			if (m_dataset==null || m_dataset.NoData)
			{
				switch (m_noDataBehaviour)
				{
					// DisplayMessage builds a 1×1 grid whose only cell is the message as a row
					// label, then returns before page breaks, headers and formats run.
					case (NoDataBehaviours.DisplayMessage):
					{
						m_rowCount=1;
						m_columnCount=1;
						m_cells=new DocField[1,1];

						DocField d=new DocField(this);
						d.Data=m_noDataMessage;
						d.Level=0;
						d.FieldType=DocFieldType.RowLabel;
						m_cells[0,0]=d;

						m_columnAttributes=new RowColumnAttributes[1];
						m_rowAttributes=new RowColumnAttributes[1];
						m_columnAttributes[0]=new RowColumnAttributes();
						m_columnAttributes[0].AutoSize=RowColumnSize.LargestAny;
						m_rowAttributes[0]=new RowColumnAttributes();
						m_rowAttributes[0].AutoSize=RowColumnSize.LargestAny;

						// With zero label rows and columns, code that indexes by these counts sees
						// a plain one-cell table.
						m_dsRowLabelCount=0;
						m_dsColumnLabelCount=0;
						m_dsRowCount=1;
						m_dsColumnCount=1;;
						return;
					}
					case (NoDataBehaviours.DisplayNothing):
					default:
					{
						// For DisplayNothing the counts still come from the dataset and the normal
						// build continues. A relocation ordinal that falls inside the label
						// columns is pushed past them: with 2 row labels, an ordinal of 1 becomes
						// 3.
						m_dsRowLabelCount=m_dataset.RowLabelCount;
						if (m_rowLabelOrdinal>0 && m_rowLabelOrdinal<m_dsRowLabelCount+1)
							m_rowLabelOrdinal=m_dsRowLabelCount+1;
						m_dsColumnLabelCount=m_dataset.ColumnLabelCount;
						m_dsRowCount=m_dataset.RowCount;
						m_dsColumnCount=m_dataset.ColumnCount;
						break;
					}
				}
			}
			else
			{
				m_dsRowLabelCount=m_dataset.RowLabelCount;
				m_dsColumnLabelCount=m_dataset.ColumnLabelCount;
				m_dsRowCount=m_dataset.RowCount;
				m_dsColumnCount=m_dataset.ColumnCount;
				// An ordinal beyond the last column falls back to zero, keeping the labels at the
				// left.
				if (m_rowLabelOrdinal>m_dsColumnCount)
					m_rowLabelOrdinal=0;
			}

			if (this.Section.Document.ProgressManager!=null)
			{
				this.Section.Document.ProgressManager.Message="Initialising Table...";
				// A cancel here returns with m_needInit still set, so the next Measure starts the
				// rebuild again.
				if (this.Section.Document.ProgressManager.Cancel)
					return;
			}

			// set the count variables and create arrays
			m_columnCount=m_dsColumnCount;
			// Body rows are the dataset rows below the column labels: 12 dataset rows with 2
			// column-label rows give 10 body rows.
			m_rowCount=m_dsRowCount-m_dsColumnLabelCount;
			m_cells = new DocField[m_columnCount,m_rowCount];
			m_headerCells= new DocField[m_columnCount,m_dsColumnLabelCount];
			m_headerRowAttributes = new RowColumnAttributes[m_dsColumnLabelCount];
			// Relocation applies only to a single row label; with several, the labels stay at the
			// left.
			if (m_dsRowLabelCount>1)
				m_rowLabelOrdinal=0;

			for (int j=0;j<m_dsColumnLabelCount;j++)
			{
				// create the header row attributes
				m_headerRowAttributes[j] = new RowColumnAttributes();
				// Header rows are label rows sized to their largest cell, which keeps them out of
				// the column-width measurement and lets MergeCellsColumns span them.
				m_headerRowAttributes[j].AutoSize=RowColumnSize.LargestAny;
				m_headerRowAttributes[j].Label=true;
			}
			for (int i=0;i<m_columnCount;i++)
			{
				for (int j=0;j<m_dsColumnLabelCount;j++)
				{
					// create the header cells
					m_headerCells[i,j] = new DocField(this);
					m_headerCells[i,j].ColumnOrdinal=i; 
					m_headerCells[i,j].RowOrdinal=j;
					// Header columns above the row labels form the empty upper-left corner.
					if (i<m_dsRowLabelCount)
					{
						// upper left corner
						m_headerCells[i,j].Data="";
						m_headerCells[i,j].StyleName="Table Dead Cell";
						m_headerCells[i,j].Multiline=m_wordWrapColumns;
						m_headerCells[i,j].FieldType=DocFieldType.DeadCell;
					}
					else
					{
						// normal header cells
						DataField d=m_dataset.GetData(i,j);
						// Header cells take their content from the dataset at (column, label
						// level), both dataset coordinates.
						m_headerCells[i,j].CopyDocField(d);
						m_headerCells[i,j].StyleName="Table Label (Column)";
						m_headerCells[i,j].Multiline=m_wordWrapColumns;
						m_headerCells[i,j].FieldType=DocFieldType.ColumnLabel;
					}
				}
			}
			for (int i=0;i<m_columnCount;i++)
			{
				for (int j=0;j<m_rowCount;j++)
				{
					// create the field
					m_cells[i,j] = new DocField(this);
					m_cells[i,j].ColumnOrdinal=i; 
					// Body cells record dataset coordinates, offset by the column-label rows, so
					// UpdateData can fetch each value and the query actions can address the
					// dataset directly.
					m_cells[i,j].RowOrdinal=j+m_dsColumnLabelCount;
					// The leading columns hold row labels; the rest are data cells, whose field
					// type is not set here.
					if (i<m_dsRowLabelCount)
					{
						// label cells
						m_cells[i,j].StyleName="Table Label";
						m_cells[i,j].Multiline=false;
						m_cells[i,j].FieldType=DocFieldType.RowLabel;
					}
					else
					{
						// normal data cells
						m_cells[i,j].StyleName="Table Cell Data";
						m_cells[i,j].Multiline=false;
					}
				}
			}

			// create the column attributes
			m_columnAttributes = new RowColumnAttributes[m_columnCount];
			// Label columns and data columns take their attribute objects from the dataset's label
			// and data column attributes.
			for (int i=0;i<m_columnCount;i++)
			{
				if (i<m_dsRowLabelCount)
					m_columnAttributes[i] = m_dataset.LabelColumnAttributes;
				else
					m_columnAttributes[i] = m_dataset.DataColumnAttributes;
			}
			// Column spacing: every data column gets the detail gap, the first data column gets
			// the after-labels gap when labels stay at the left, and a drop in the last column
			// label's level brings the before-change gap.
			for (int i=m_dsRowLabelCount;i<m_columnCount;i++)
			{
				m_columnAttributes[i].SpaceBefore=m_spaceBetweenDetailColumns;
				if (i==m_dsRowLabelCount)
				{
					if (m_spaceAfterLabelsColumns>0)
					{
						if (this.m_rowLabelOrdinal==0)
							m_columnAttributes[i].SpaceBefore=m_spaceAfterLabelsColumns;
					}
				}
				if (i>m_dsRowLabelCount)
				{
					if (m_headerCells[i,this.m_dsColumnLabelCount-1].Level < m_headerCells[i-1,this.m_dsColumnLabelCount-1].Level && m_spaceBeforeLevelChangeColumns>0)
					{
						m_columnAttributes[i].SpaceBefore=m_spaceBeforeLevelChangeColumns;
						// When an after-change gap is also set, the next column receives the
						// before-change amount as well.
						if (i<m_columnCount-1 && m_spaceAfterLevelChangeColumns>0)
							m_columnAttributes[i+1].SpaceBefore=m_spaceBeforeLevelChangeColumns;
					}
				}
			}
			// For relocated labels the gaps go on column 0 and on the target ordinal, with column
			// 1 cleared; RelocateLabels later moves these attribute objects along with their
			// columns.
			if (this.m_rowLabelOrdinal>0)
			{
				m_columnAttributes[0].SpaceBefore=m_spaceAfterLabelsColumns;
				if (m_columnAttributes.Length>1)
					m_columnAttributes[1].SpaceBefore=0;
				if (this.m_rowLabelOrdinal<m_columnAttributes.Length)
					m_columnAttributes[this.m_rowLabelOrdinal].SpaceBefore=this.m_spaceAfterLabelsColumns;
			}

			// create the row attributes
			m_rowAttributes = new RowColumnAttributes[m_rowCount];
			// Every body row starts sized to its largest cell; row 0 gets the after-labels gap and
			// the others the detail gap, which SetPageBreaks and the insert steps may still
			// change.
			for (int j=0;j<m_rowCount;j++)
			{
				m_rowAttributes[j] = new RowColumnAttributes();
				m_rowAttributes[j].AutoSize=RowColumnSize.LargestAny;
				if (j==0)
					m_rowAttributes[j].SpaceBefore=m_spaceAfterLabelsRows;
				if (j>0)
					m_rowAttributes[j].SpaceBefore=m_spaceBetweenDetailRows;
			}

			if (this.Section.Document.ProgressManager!=null)
			{
				this.Section.Document.ProgressManager.Message="Updating Table Data...";
				if (this.Section.Document.ProgressManager.Cancel)
					return;
			}

			// Fills the body cells with values and total styles before anything reads their text
			// or level.
			this.UpdateData();

			// Links are built from cell properties, so they wait until the data is in place.
			if (m_dataset.HasLinks)
				ApplyLinks();

			if (this.Section.Document.ProgressManager!=null)
			{
				this.Section.Document.ProgressManager.Message="Setting Page Breaks...";
				if (this.Section.Document.ProgressManager.Cancel)
					return;
			}

			// Page breaks are set on the data rows before any rows are inserted; InsertRow moves
			// attribute objects with their rows, so the breaks follow them.
			this.SetPageBreaks();
			if (m_collapseRowLabels)
				this.CollapseLabels();
			// Charts are skipped when the dataset reports itself invalid.
			if (m_displayStyle!=DocTableDisplayStyle.Table && m_dataset.Valid!=false)
				this.InsertCharts();
			if (m_showCommentsRows!=CommentStyle.Never)
				this.InsertComments();
			// Column headers are inserted only for the plain table display; chart modes add their
			// own header rows in InsertCharts.
			if (m_columnHeaders!=ColumnHeaders.None && m_displayStyle==DocTableDisplayStyle.Table)
			{
				if (this.Section.Document.ProgressManager!=null)
				{
					this.Section.Document.ProgressManager.Message="Inserting Column Headers...";
					if (this.Section.Document.ProgressManager.Cancel)
						return;
				}
				this.InsertColumnHeaders();
			}
			// Relocation runs after all row insertions because it rearranges the columns of the
			// final grid.
			if (this.RowLabelOrdinal>0)
			{
				if (this.Section.Document.ProgressManager!=null)
				{
					this.Section.Document.ProgressManager.Message="Relocating Row Labels...";
					if (this.Section.Document.ProgressManager.Cancel)
						return;
				}
				this.RelocateLabels();
			}
			// Formats come last because their "R" and "C" keys refer to ordinals in the finished
			// grid.
			this.ApplyFormats();
			NeedMeasure=true;
			// With a temporary path set, the data source is closed once the table holds its data.
			if (this.Section.Document.TempPath!=null && this.m_dataset.DataSource!=null)
				this.m_dataset.DataSource.Close();

			// Reached only when nothing was cancelled: the pending flag is cleared and the saved
			// modified state restored.
			m_needInit=false;
			m_isInitializing=false;
			this.Section.Document.IsModified=modified;
		}

		/// <summary>
		/// Copies dataset values into every bound body cell, gives expanded members a total style
		/// by level and, for an automatic minimum width string, rebuilds it from the widest data
		/// text.
		/// </summary>
		public void UpdateData()
		{
			// The dataset's own progress manager is detached before the per-cell loop.
			m_dataset.ProgressManager=null;

			int maxWidth=4;
			// The loop runs row by row over m_cells[j,i], so here i is the row and j the column.
			for (int i=0;i<m_rowCount;i++)
			{
				for (int j=0;j<m_columnCount;j++)
				{
					DocField docField=m_cells[j,i];
					if (docField.IsBound)
					{
						if (this.Section.Document.ProgressManager!=null)
						{
							// Progress is reported only on every tenth row:
							// Math.Round(i/10.0,0)*10.0 equals i only for multiples of ten, so 20
							// gives 20 but 25 gives 20.
							if (Math.Round(i/10.0,0)*10.0==i)
							{
								this.Section.Document.ProgressManager.Message="Updating Table row "+i.ToString()+" of"+m_rowCount.ToString()+" rows.";
							}
							if (this.Section.Document.ProgressManager.Cancel)
								return;
						}
						DataField d=m_dataset.GetData(docField.ColumnOrdinal,docField.RowOrdinal);
						// Protection levels are fetched only when the document allows data edits.
						if (this.Section.Document.AllowDataEdits)
							docField.ProtectionLevel=m_dataset.GetProtectionLevel(docField.ColumnOrdinal,docField.RowOrdinal);
						docField.CopyDocField(d);
						m_currentColumnOrdinal=docField.ColumnOrdinal;
						m_currentRowOrdinal=docField.RowOrdinal;
						// maxWidth starts at 4 and grows to the longest formatted data text,
						// ignoring texts that begin with "@KPI".
						if (docField.FieldType==DocFieldType.DataCell && !docField.FormattedText.StartsWith("@KPI") && docField.FormattedText.Length>maxWidth)
							maxWidth=docField.FormattedText.Length;

						// An expanded member gets the total style for its level 0 to 5, and the
						// level-0 style for deeper levels; data columns use cell totals and label
						// columns label totals.
						if (d.IsExpanded)
						{
							if (docField.ColumnOrdinal>=m_dsRowLabelCount)
							{
								switch (d.Level)
								{
									case 0:
									{
										docField.Style=TableStyles.TableCellTotal;
										break;
									}
									case 1:
									{
										docField.Style=TableStyles.TableCellTotal1;
										break;
									}
									case 2:
									{
										docField.Style=TableStyles.TableCellTotal2;
										break;
									}
									case 3:
									{
										docField.Style=TableStyles.TableCellTotal3;
										break;
									}
									case 4:
									{
										docField.Style=TableStyles.TableCellTotal4;
										break;
									}
									case 5:
									{
										docField.Style=TableStyles.TableCellTotal5;
										break;
									}
									default:
									{
										docField.Style=TableStyles.TableCellTotal;
										break;
									}
								}
							}
							else
							{
								switch (d.Level)
								{
									case 0:
									{
										docField.Style=TableStyles.TableLabelTotal;
										break;
									}
									case 1:
									{
										docField.Style=TableStyles.TableLabelTotal1;
										break;
									}
									case 2:
									{
										docField.Style=TableStyles.TableLabelTotal2;
										break;
									}
									case 3:
									{
										docField.Style=TableStyles.TableLabelTotal3;
										break;
									}
									case 4:
									{
										docField.Style=TableStyles.TableLabelTotal4;
										break;
									}
									case 5:
									{
										docField.Style=TableStyles.TableLabelTotal5;
										break;
									}
									default:
									{
										docField.Style=TableStyles.TableLabelTotal;
										break;
									}
								}
							}
						}
					}
				}
			}
			// Automatic width: 1,000,000 is formatted with the table format, or "#,###.00" when
			// none, and its tail is kept so the string with its "A" prefix is maxWidth characters
			// long. With comma grouping, "1,000,000.00" and maxWidth 8 give newLen 5 and
			// "A,000.00"; when maxWidth exceeds the formatted length the whole string is kept. The
			// prefix keeps it automatic for the next update.
			if (m_minimumColumnWidthString.StartsWith("A"))
			{
				string numString=m_formatString;
				if (numString==null || m_formatString=="")
					numString="#,###.00";
				
				m_minimumColumnWidthString=1000000.0.ToString(numString);
				int newLen=m_minimumColumnWidthString.Length-maxWidth+1;
				if (newLen<0)
					newLen=0;
				m_minimumColumnWidthString="A"+m_minimumColumnWidthString.Substring(newLen);
			}
		}

		[Description("The number of Rows in the table.")]
		[Category("Table")]
		public int RowCount
		{
			get
			{
				return m_rowCount;
			}
		}

		[Category("Table")]
		[Description("The number of Row Labels in the tables dataset.")]
		public int RowLabelCount 
		{
			get
			{
				return m_dsRowLabelCount;
			}
		}

		[Description("The number of Column Labels in the tables dataset.")]
		[Category("Table")]
		public int ColumnLabelCount 
		{
			get
			{
				return m_dsColumnLabelCount;
			}
		}

		[Category("Table")]
		[Description("The number of Columns in the table.")]
		public int ColumnCount
		{
			get
			{
				return m_columnCount;
			}
		}

		[Category("Table")]
		[Description("A string that is used to set the minimum width that columns in the table should conform to.\nNote: If the string commences with \"A\" the value will be computed automatically for you.")]
		public string MinimumColumnWidthString 
		{
			// Any change remeasures; only an automatic, "A"-prefixed value also rebuilds so that
			// UpdateData can recompute it.
			set
			{
				if (m_minimumColumnWidthString!=value)
				{
					m_minimumColumnWidthString=value;
					this.Section.Document.IsModified=true;
					NeedMeasure=true;
					if (m_minimumColumnWidthString.StartsWith("A"))
						this.RefreshData();
				}
			}
			get
			{
				return m_minimumColumnWidthString;
			}
		}

		[Description("The column number where the row labels should be inserted.")]
		[Category("Table")]
		public int RowLabelOrdinal 
		{
			set
			{
				if (value!=m_rowLabelOrdinal)
				{
					// Zero keeps labels at the left; any other accepted value has to exceed
					// RowLabelCount. With 2 row labels, 1 and 2 throw and 3 is accepted.
					if (value>0 && value<=this.RowLabelCount)
						throw new Exception("The value must be zero or greater than the number of row labels.");
					m_rowLabelOrdinal=value;
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_rowLabelOrdinal;
			}
		}

		[Category("Table")]
		[Description("Indicates that the row labels should be collapsed into a single column with blank rows inserted to show changes in groups.")]
		public bool CollapseRowLabels
		{
			set
			{
				if (m_collapseRowLabels!=value)
				{
					// The field is set before ReconcileProperties runs, so a chart display style
					// can immediately force it back to true.
					m_collapseRowLabels=value;
					ReconcileProperties();
					this.Section.Document.IsModified=true;
					RefreshData();
				}
			}
			get
			{
				return m_collapseRowLabels;
			}
		}

		[Browsable(false)]
		public DocField[,] HeaderCells
		{
			get 
			{
				return m_headerCells;
			}
		}

		/// <summary>
		/// Sizes every column and row and rebuilds WidthIncrements and HeightIncrements. It does
		/// nothing unless NeedMeasure is set, and it first runs any pending initialisation.
		/// </summary>
		public override void Measure(ScaledGraphics e,RectangleF bounds)
		{
			// A data overflow during initialisation is remembered, measuring continues on whatever
			// grid exists, and a DataOverflowException is thrown at the very end; every other
			// error is logged silently.
			bool tooBig=false;
			try
			{
				if (NeedMeasure==false)
					return;

				if (this.Section.Document.ProgressManager!=null)
				{
					this.Section.Document.ProgressManager.Message="Measuring Table...";
					if (this.Section.Document.ProgressManager.Cancel)
						return;
				}

				// check to see if we have to update the dataset
				try
				{
					if (NeedInit)
						InitFromDataSet();
				}
				catch (DataOverflowException de)
				{
					string tmp=de.Message;
					tooBig=true;
				}

				// measure the minimum column width
				SizeF sizeWidth=this.Section.Document.GToD(e,e.Graphics.MeasureString(m_minimumColumnWidthString,this.TableStyles.TableCellTotal.FontDescriptor.Font));
				// The minimum width string is measured in the level-0 total cell font plus that
				// style's margins; its width is the minimum for MinWidthString columns and its
				// height the minimum for every visible row.
				sizeWidth.Width=sizeWidth.Width+this.TableStyles.TableCellTotal.LeftMargin+this.TableStyles.TableCellTotal.RightMargin;
				sizeWidth.Height=sizeWidth.Height+this.TableStyles.TableCellTotal.TopMargin+this.TableStyles.TableCellTotal.BottomMargin;

				// measure and set cell sizes
				for (int i=0;i < m_columnCount;i++)
				{
					// Cells in MinWidthString columns are measured against that width so their
					// text can wrap; all others are measured unconstrained.
					for (int j=0;j<m_rowCount;j++)
					{
						if (m_columnAttributes[i].AutoSize==RowColumnSize.MinWidthString)
							m_cells[i,j].Measure(e,new RectangleF(0,0,sizeWidth.Width,0000));
						else
							m_cells[i,j].Measure(e,new RectangleF(0,0,0,0));
					}
				}

				// measure and set the column widths
				for (int i=0;i < m_columnCount;i++)
				{
					float colWidth=0;
					// Column width by sizing mode: the fixed size, the widest cell, the widest
					// cell below the column-label rows, the widest of the top column-label-count
					// rows, the minimum width, or zero when hidden.
					switch (m_columnAttributes[i].AutoSize)
					{
						case (RowColumnSize.Fixed):
						{
							colWidth=m_columnAttributes[i].Size;
							break;
						}
						case (RowColumnSize.LargestAny):
						{
							// Label rows are skipped so headings, comments and charts do not widen
							// the column; together the two loops cover every body row.
							for (int j=0;j<m_dsColumnLabelCount;j++)
							{
								if (m_rowAttributes[j].Label==false && m_cells[i,j].Width>colWidth)
									colWidth=m_cells[i,j].Width;
							}
							for (int j=m_dsColumnLabelCount;j<m_rowCount;j++)
							{
								if (m_rowAttributes[j].Label==false && m_cells[i,j].Width>colWidth)
									colWidth=m_cells[i,j].Width;
							}
							break;
						}
						case (RowColumnSize.LargestCell):
						{
							for (int j=m_dsColumnLabelCount;j<m_rowCount;j++)
							{
								if (m_rowAttributes[j].Label==false && m_cells[i,j].Width>colWidth)
									colWidth=m_cells[i,j].Width;
							}
							break;
						}
						case (RowColumnSize.LargestHeader):
						{
							for (int j=0;j<this.m_dsColumnLabelCount;j++)
							{
								if (m_cells[i,j].Width>colWidth)
									colWidth=m_cells[i,j].Width;
							}
							break;
						}
						case (RowColumnSize.MinWidthString):
						{
							colWidth=sizeWidth.Width;
							break;
						}
						case (RowColumnSize.Hidden):
						{
							colWidth=0;
							break;
						}
					}
					if (colWidth<sizeWidth.Width && m_columnAttributes[i].AutoSize==RowColumnSize.MinWidthString)
						colWidth=sizeWidth.Width;

					// Every cell in the column takes its final width. LargestCell columns after
					// the first data column remeasure their top rows at that width, so wrapped
					// header text gets the right height.
					m_columnAttributes[i].Size=colWidth;
					for (int j=0;j<m_rowCount;j++)
					{
						m_cells[i,j].Width=colWidth;
						if (i>this.m_dsRowLabelCount && m_columnAttributes[i].AutoSize==RowColumnSize.LargestCell)
						{
							if (j<m_dsColumnLabelCount)
								m_cells[i,j].Measure(e,new RectangleF(0,0,colWidth,0));
							m_cells[i,j].Width=colWidth;
						}
					}
				}

				// update the width and height of the element
				Width=this.Style.LeftMargin;
				// WidthIncrements holds the left margin, the right edge of each column including
				// its gap, and the total width. Margins of 5 and columns (gap 0, width 20) and
				// (gap 3, width 30) give 5, 25, 58, 63.
				WidthIncrements=new ArrayList();
				WidthIncrements.Add(Width);
				for (int i=0;i < m_columnCount;i++)
				{
					Width=Width+m_columnAttributes[i].Size+m_columnAttributes[i].SpaceBefore;
					WidthIncrements.Add(Width);
				}
				Width=Width+this.Style.RightMargin;
				WidthIncrements.Add(Width);

				// measure and set the row heights
				for (int j=0;j<m_rowCount;j++)
				{
					float rowHeight=0;
					// Row height by sizing mode, mirroring the column rules.
					switch (m_rowAttributes[j].AutoSize)
					{
						case (RowColumnSize.Fixed):
						{
							rowHeight=m_rowAttributes[j].Size;
							break;
						}
						case (RowColumnSize.LargestAny):
						{
							// A comment row is spread over the inner table width: every cell's
							// width is zeroed and the innermost label cell is measured across the
							// whole width, which sets the row height.
							if (m_cells[0,j].Style.Name=="Comment Cell")
							{
								for (int i=0;i<this.m_columnCount;i++)
									m_cells[i,j].Width=0;
								float newWidth=Width-this.Style.LeftMargin-this.Style.RightMargin;
								m_cells[m_rowLabelOrdinal+m_dsRowLabelCount-1,j].Measure(e,new RectangleF(m_cells[m_rowLabelOrdinal+m_dsRowLabelCount-1,j].Location.Location,new SizeF(newWidth,0)));;
								m_cells[m_rowLabelOrdinal+m_dsRowLabelCount-1,j].Width=newWidth;
								rowHeight=m_cells[m_rowLabelOrdinal+m_dsRowLabelCount-1,j].Height;
							}
							else
							{
								for (int i=0;i < m_columnCount;i++)
								{
									if (m_cells[i,j].Height>rowHeight)
										rowHeight=m_cells[i,j].Height;
								}
							}
							break;
						}
						case (RowColumnSize.LargestCell):
						{
							for (int i=m_dsRowLabelCount;i < m_columnCount;i++)
							{
								if (m_cells[i,j].Height>rowHeight)
									rowHeight=m_cells[i,j].Height;
							}
							break;
						}
						case (RowColumnSize.LargestHeader):
						{
							
							// For relocated labels the label columns sit just before
							// RowLabelOrdinal.
							if (m_rowLabelOrdinal>0)
							{
								for (int i=m_rowLabelOrdinal-m_dsRowLabelCount;i <this.m_rowLabelOrdinal;i++)
								{
									if (m_cells[i,j].Height>rowHeight)
										rowHeight=m_cells[i,j].Height;
								}
							}
							else
							{
								for (int i=0;i < m_dsRowLabelCount;i++)
								{
									if (m_cells[i,j].Height>rowHeight)
										rowHeight=m_cells[i,j].Height;
								}
							}
							break;
						}
						case (RowColumnSize.MinWidthString):
						{
							rowHeight=sizeWidth.Height;
							break;
						}
						case (RowColumnSize.Hidden):
						{
							rowHeight=0;
							break;
						}
					}
					// No visible row is shorter than the minimum width string's height.
					if (rowHeight<sizeWidth.Height && m_rowAttributes[j].AutoSize!=RowColumnSize.Hidden)
						rowHeight=sizeWidth.Height;

					m_rowAttributes[j].Size=rowHeight;
					for (int i=0;i < m_columnCount;i++)
					{
						m_cells[i,j].Height=rowHeight;
					}
				}

				// update the width and height of the element
				Height=this.Style.TopMargin;
				// HeightIncrements mirrors WidthIncrements: the top margin, the bottom of each row
				// including its gap, then the total height.
				HeightIncrements=new ArrayList();
				HeightIncrements.Add(Height);
				for (int j=0;j<m_rowCount;j++)
				{
					Height=Height+m_rowAttributes[j].Size+m_rowAttributes[j].SpaceBefore;
					HeightIncrements.Add(Height);
				}
				Height=Height+this.Style.BottomMargin;
				HeightIncrements.Add(Height);
				// Cleared only after a successful pass; an exception leaves NeedMeasure set so the
				// next paint tries again.
				NeedMeasure=false;
			}
			catch (Exception e2)
			{
				Logger.LogError(e2,CYNEZALogLevel.LogSilent);
			}
			if (tooBig)
				throw new DataOverflowException(this);
		}

		public override void PostMeasure()
		{
			// Merging runs after measuring because it grows anchor cells by the widths and heights
			// of the cells they absorb.
			if (m_mergeColumnCells)
				this.MergeCellsColumns();
			if (m_mergeRowCells)
				this.MergeCellsRows();
			NeedMeasure=NeedPostMeasure=false;
		}

		/// <summary>
		/// Rebuilds from the dataset and restores the selection by grid position: the selected
		/// cell's column and row are found first, and the cell at the same place is selected again
		/// if it still exists and m_reSelect allows it.
		/// </summary>
		public override void RefreshData()
		{
			// Without a dataset there is nothing to rebuild.
			if (m_dataset==null)
				return;

			// if we're refreshing the data then we store a reference to the
			// selected datafield, and then locate the same field after refresh
			int origRow=-1, origColumn=-1;
			if (this.SelectedCell!=null)
			{
				for (int i=0;i<m_columnCount;i++)
				{
					for (int j=0;j<m_rowCount;j++)
					{
						if (m_cells[i,j].Equals(this.SelectedCell))
						{
							origRow=j;
							m_currentRowOrdinal=j;
							origColumn=i;
							m_currentColumnOrdinal=i;
							break;
						}
					}
				}
			}

			InitFromDataSet();

			// Reselection is by position, so after a rebuild the restored cell may hold a
			// different member.
			if (origRow>=0 && origColumn>=0 && this.m_reSelect && origRow<m_rowCount && origColumn<m_columnCount)
			{
				this.SelectedCell=m_cells[origColumn,origRow];
				this.SelectedCell.Selected=true;
			}
			m_reSelect=true;
			this.Section.NeedMeasure=true;
			Cursor.Current=Cursors.Default;
		}

		/// <summary>
		/// Paints the rows after lowIncrementRow up to highIncrementRow, measuring first if needed.
		/// Positions are taken from the table's bottom-right corner, walking columns right to left
		/// and rows bottom to top, subtracting each size and then its gap.
		/// </summary>
		protected override void PaintCallback(ScaledGraphics e,RectangleF drawRect,int lowIncrementRow,int highIncrementRow,ref Rectangle displayRectangle) 
		{
			if (this.Section.Document.ProgressManager!=null)
			{
				this.Section.Document.ProgressManager.Message="Formatting Table...";
				if (this.Section.Document.ProgressManager.Cancel)
					return;
			}
			if (NeedMeasure)
			{
				Measure(e,drawRect);
				PostMeasure();
			}

			int lowRow=0;
			int highRow=m_rowCount-1;
			// lowIncrementRow is the last row of the previous page, so painting starts on the row
			// after it.
			if (lowIncrementRow>=0)
				lowRow=lowIncrementRow+1;
			base.PaintCallback(e,drawRect,lowIncrementRow,highIncrementRow,ref displayRectangle);
			RectangleF cellRect=new RectangleF();
			cellRect.X=drawRect.X+Width-this.Style.RightMargin;
			bool showTopBorders=false;
			bool showBottomBorders=false;
			bool showLeftBorders=false;
			bool showRightBorders=false;
			for (int i=this.m_columnCount-1;i>=0;i--)
			{
				cellRect.Y=drawRect.Y+Height-this.Style.BottomMargin;
				cellRect.X=cellRect.X-m_columnAttributes[i].Size;
				// Rows after highIncrementRow are still walked so the Y position stays correct,
				// but only rows up to highIncrementRow are painted.
				for (int j=highRow;j>=lowRow;j--)
				{
					// Hidden rows and columns take no space and are not painted.
					if (m_columnAttributes[i].AutoSize!=RowColumnSize.Hidden && m_rowAttributes[j].AutoSize!=RowColumnSize.Hidden)
					{
						cellRect.Y=cellRect.Y-m_rowAttributes[j].Size;
						cellRect.Width=m_cells[i,j].Width;
						cellRect.Height=m_cells[i,j].Height;
						if (j<=highIncrementRow)
						{
							m_currentColumnOrdinal=i;
							m_currentRowOrdinal=j;
							showTopBorders=false;
							showBottomBorders=false;
							showLeftBorders=false;
							showRightBorders=false;
							// Block borders: an edge is drawn where the cell meets the table edge,
							// a page break, a gap, or a neighbour with a different style that does
							// not share its parent style; a cell whose column span reaches the
							// last column gets a right border.
							if (m_blockBorders)
							{
								if (m_rowAttributes[j].PageBreak || j==this.m_rowCount)
									showBottomBorders=true;
								if (i==0 || m_columnAttributes[i].SpaceBefore>0)
									showLeftBorders=true;
								if (i + m_cells[i,j].XlColspan -1 >= this.m_columnCount -1)
									showRightBorders=true;
								if (j>0)
								{
									if (m_cells[i,j].StyleName!=m_cells[i,j-1].StyleName && m_cells[i,j].Style.ParentStyle!=null && m_cells[i,j].Style.ParentStyle.Equals(m_cells[i,j-1].Style)==false)
										showTopBorders=true;
									if (m_rowAttributes[j-1].PageBreak || m_rowAttributes[j].SpaceBefore>0)
										showTopBorders=true;
								}
								else
									showTopBorders=true;
								if (i>0 && m_cells[i,j].StyleName!=m_cells[i-1,j].StyleName && m_cells[i,j].Style.ParentStyle!=null && m_cells[i,j].Style.ParentStyle.Equals(m_cells[i-1,j].Style)==false)
									showLeftBorders=true;
								if (j<this.m_rowCount-1)
								{
									if (m_cells[i,j].StyleName!=m_cells[i,j+1].StyleName && m_cells[i,j].Style.ParentStyle!=null && m_cells[i,j].Style.Equals(m_cells[i,j+1].Style.ParentStyle)==false)
										showBottomBorders=true;
									if (m_rowAttributes[j+1].SpaceBefore>0 || j==this.m_rowCount-1)
										showBottomBorders=true;
								}
								else
									showBottomBorders=true;

								if (i<this.m_columnCount-m_cells[i,j].XlColspan)
								{
									if (m_columnAttributes[i+1+m_cells[i,j].XlColspan-1].SpaceBefore>0)
										showRightBorders=true;
									if (m_cells[i,j].StyleName!=m_cells[i+1,j].StyleName)
										showRightBorders=true;
								}
							}
							// Neighbouring cells are passed to the cell's Paint for shared-border
							// decisions; prevCell is the cell below.
							DocElement prevCell=null;
							DocElement upperCell=null;
							DocElement leftCell=null;
							DocElement rightCell=null;
							
							if (i>0)
								leftCell=m_cells[i-1,j];
							if (j>0)
								upperCell=m_cells[i,j-1];
							if (i<this.m_columnCount-1)
								rightCell=m_cells[i+1,j];
							if (j<this.m_rowCount-1)
								prevCell=m_cells[i,j+1];
							m_cells[i,j].Paint(e,cellRect,this.Datum,this.ScaleToFit,lowIncrementRow,highIncrementRow,showTopBorders,showBottomBorders,showLeftBorders,showRightBorders,upperCell,prevCell,leftCell,rightCell,ref displayRectangle);
						}
					}
					// The row's gap is subtracted after the row whether it was painted, skipped or
					// hidden.
					cellRect.Y=cellRect.Y-m_rowAttributes[j].SpaceBefore;
				}
				cellRect.X=cellRect.X-m_columnAttributes[i].SpaceBefore;
			}
		}

		/// <summary>
		/// Marks a hard break on the given row with a fixed caption; an ordinal past the last row
		/// is ignored.
		/// </summary>
		public override void SetPageBreak(int ordinal)
		{
			if (ordinal<m_rowAttributes.Length)
			{
				m_rowAttributes[ordinal].HardBreak=true;
				m_rowAttributes[ordinal].PageBreakCaption="SetPageBreak...";
			}
		}
		
		[Description("Sets the Background Color for the style associated with the table. Note: This will affect all other elements which inherit the same style")]
		[Category("Appearance")]
		[Browsable(true)]
		public override Color StyleBackgroundColor
		{
			// Background colour edits follow the same rule as SelectedStyle: the selected cell if
			// there is one, otherwise the table's style.
			set 
			{
				if (m_selectedCell!=null)
					m_selectedCell.StyleBackgroundColor=value;
				else
					base.StyleBackgroundColor=value;
			}
			get
			{
				if (m_selectedCell!=null)
					return m_selectedCell.StyleBackgroundColor;
				return base.StyleBackgroundColor;
			}
		}

		// save
		public override XmlElement Save(XmlElement parent)
		{
			// Row and column counts and the minimum width string are always written; each other
			// setting is written only when it differs from the value its test compares against.
			// Load leaves a field untouched when its attribute is absent.
			XmlElement xmlElement=base.Save(parent);
		
			xmlElement.SetAttribute("rowCount",m_rowCount.ToString());
			xmlElement.SetAttribute("columnCount",m_columnCount.ToString());

			if (m_fitToPageWidth!=true)
				xmlElement.SetAttribute("fitToPageWidth",m_fitToPageWidth.ToString());
			if (m_fitToPageHeight!=false)
				xmlElement.SetAttribute("fitToPageHeight",m_fitToPageHeight.ToString());
			if (m_wordWrapColumns!=true)
				xmlElement.SetAttribute("wordWrapColumns",m_wordWrapColumns.ToString());
			xmlElement.SetAttribute("minimumColumnWidthString",m_minimumColumnWidthString);
			if (m_collapseRowLabels!=true)
				xmlElement.SetAttribute("collapseRowLabels",m_collapseRowLabels.ToString());
			if (m_rowLabelOrdinal!=0)
				xmlElement.SetAttribute("rowLabelOrdinal",m_rowLabelOrdinal.ToString());
			if(m_formatString!=null && m_formatString.Length>0)
				xmlElement.SetAttribute("formatString",m_formatString);
			if (m_dataScale!=1)
				xmlElement.SetAttribute("dataScale",m_dataScale.ToString());
			if (m_breakOnLevel!=false)
				xmlElement.SetAttribute("breakOnLevelChange",m_breakOnLevel.ToString());

			// Floats use the document's culture, the same culture Load parses them with.
			if (m_spaceAfterLabelsRows!=0)
				xmlElement.SetAttribute("spaceAfterLabelsRows",m_spaceAfterLabelsRows.ToString(Section.Document.CultureInfo));
			if (m_spaceBetweenDetailRows!=0)
				xmlElement.SetAttribute("spaceBetweenDetailRows",m_spaceBetweenDetailRows.ToString(Section.Document.CultureInfo));
			if (m_spaceBeforeLevelChangeRows!=0)
				xmlElement.SetAttribute("spaceBeforeLevelChangeRows",m_spaceBeforeLevelChangeRows.ToString(Section.Document.CultureInfo));
			if (m_spaceAfterLevelChangeRows!=0)
				xmlElement.SetAttribute("spaceAfterLevelChangeRows",m_spaceAfterLevelChangeRows.ToString(Section.Document.CultureInfo));

			if (m_spaceAfterLabelsColumns!=0)
				xmlElement.SetAttribute("spaceAfterLabelsColumns",m_spaceAfterLabelsColumns.ToString(Section.Document.CultureInfo));
			if (m_spaceBetweenDetailColumns!=0)
				xmlElement.SetAttribute("spaceBetweenDetailColumns",m_spaceBetweenDetailColumns.ToString(Section.Document.CultureInfo));
			if (m_spaceBeforeLevelChangeColumns!=0)
				xmlElement.SetAttribute("spaceBeforeLevelChangeColumns",m_spaceBeforeLevelChangeColumns.ToString(Section.Document.CultureInfo));
			if (m_spaceAfterLevelChangeColumns!=0)
				xmlElement.SetAttribute("spaceAfterLevelChangeColumns",m_spaceAfterLevelChangeColumns.ToString(Section.Document.CultureInfo));

			if (this.PageBreakBlocks0!=30)
				xmlElement.SetAttribute("pageBreakBlocks0",this.PageBreakBlocks0.ToString());
			if (this.PageBreakBlocks1!=1)
				xmlElement.SetAttribute("pageBreakBlocks1",this.PageBreakBlocks1.ToString());
			if (this.PageBreakBlocks2!=1)
				xmlElement.SetAttribute("pageBreakBlocks2",this.PageBreakBlocks2.ToString());

			if (this.m_columnHeaders!=ColumnHeaders.PageBreak)
				xmlElement.SetAttribute("columnHeaders",this.m_columnHeaders.ToString());
	
			if (this.m_headerAfterLabels!=true)
				xmlElement.SetAttribute("headerAfterLabels",this.m_headerAfterLabels.ToString());

			if (this.m_blockBorders!=true)
				xmlElement.SetAttribute("blockBorders",this.m_blockBorders.ToString());

			if (this.m_levelIndent!=LevelIndent.Space)
				xmlElement.SetAttribute("levelIndent",this.m_levelIndent.ToString());

			if (this.m_mergeColumnCells!=true)
				xmlElement.SetAttribute("mergeColumnCells",this.m_mergeColumnCells.ToString());

			if (this.m_mergeRowCells!=true)
				xmlElement.SetAttribute("mergeRowCells",this.m_mergeRowCells.ToString());

			if (this.m_allowInvestigate!=true)
				xmlElement.SetAttribute("allowInvestigate",this.m_allowInvestigate.ToString());

			if (this.m_tableLayoutFixed!=false)
				xmlElement.SetAttribute("tableLayoutFixed",this.m_tableLayoutFixed.ToString());

			if (this.m_navigateOnRows!=NavigationStyle.All)
				xmlElement.SetAttribute("navigateOnRows",this.m_navigateOnRows.ToString());

			if (this.m_navigateOnColumns!=NavigationStyle.All)
				xmlElement.SetAttribute("navigateOnColumns",this.m_navigateOnColumns.ToString());

			if (this.m_useDocumentStyles!=false)
				xmlElement.SetAttribute("useDocumentStyles",this.m_useDocumentStyles.ToString());

			if (this.m_useDocumentFormatting!=false)
				xmlElement.SetAttribute("useDocumentFormatting",this.m_useDocumentFormatting.ToString());

			if (this.m_allowAddDimension!=true)
				xmlElement.SetAttribute("allowAddDimension",this.m_allowAddDimension.ToString());

			if (this.m_commentTitle!="Comment:")
				xmlElement.SetAttribute("commentTitle",this.m_commentTitle);

			if (this.m_showCommentsRows!=CommentStyle.Never)
				xmlElement.SetAttribute("showCommentsRows",this.m_showCommentsRows.ToString());
			
			if (this.m_commentSpace!=0)
				xmlElement.SetAttribute("commentSpace",this.m_commentSpace.ToString(Section.Document.CultureInfo));

			if (this.m_columnFormatPrecedence!=false)
				xmlElement.SetAttribute("columnFormatPrecedence",this.m_columnFormatPrecedence.ToString());

			// The comparison uses "Url" and "CellUrl" while the fields start as "CYNEZA_URL", so
			// both attributes are normally written.
			if (this.m_url!="Url")
				xmlElement.SetAttribute("url",this.m_url);

			if (this.m_cellurl!="CellUrl")
				xmlElement.SetAttribute("cellurl",this.m_cellurl);

			if (this.m_keepBlocksTogether!=0)
				xmlElement.SetAttribute("keepBlocksTogether",this.m_keepBlocksTogether.ToString());

			if (this.m_noDataBehaviour!=NoDataBehaviours.DisplayNothing)
				xmlElement.SetAttribute("noDataBehaviour",this.m_noDataBehaviour.ToString());

			if (this.m_noDataMessage!=null && this.m_noDataMessage!="")
				xmlElement.SetAttribute("noDataMessage",this.m_noDataMessage);

			if (this.m_negativeRed!=false)
				xmlElement.SetAttribute("negativeRed",this.m_negativeRed.ToString());

			// The chart style is saved only for chart display styles.
			if (m_displayStyle!=DocTableDisplayStyle.Table)
			{
				xmlElement.SetAttribute("displayStyle",this.m_displayStyle.ToString());
				this.m_chartStyle.Save(xmlElement);
			}

			// Each format list goes into its own container element with one child per entry, saved
			// by the entry itself; Load rebuilds each list keyed by every entry's Key.
			if (m_rowColumnProperties.Count>0)
			{
				XmlElement records=xmlElement.OwnerDocument.CreateElement("rowColumnProperties");
				xmlElement.InsertAfter(records,xmlElement.LastChild);
				for (int i=0;i<m_rowColumnProperties.Count;i++)
				{
					((RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(i)).Save(records);
				}
			}

			if (m_memberProperties.Count>0)
			{
				XmlElement records=xmlElement.OwnerDocument.CreateElement("memberProperties");
				xmlElement.InsertAfter(records,xmlElement.LastChild);
				for (int i=0;i<m_memberProperties.Count;i++)
				{
					((RowColumnFormatInfo)m_memberProperties.GetByIndex(i)).Save(records);
				}
			}
			
			if (m_cellProperties.Count>0)
			{
				XmlElement records=xmlElement.OwnerDocument.CreateElement("cellProperties");
				xmlElement.InsertAfter(records,xmlElement.LastChild);
				for (int i=0;i<m_cellProperties.Count;i++)
				{
					((CellFormatInfo)m_cellProperties.GetByIndex(i)).Save(records);
				}
			}

			// save the dataset
			if (m_dataset!=null)
			{
				// The dataset is saved under a "dataset" child, which Load passes to the
				// document's LoadDataSet.
				XmlElement rows=parent.OwnerDocument.CreateElement("dataset");
				xmlElement.InsertAfter(rows,xmlElement.LastChild);
				this.m_dataset.Save(rows);
			}

			// save the table styles
			if (this.m_tableStyles!=null)
			{
				// A private style copy is written in full so Load can rebuild it and relink parent
				// styles by name.
				XmlElement rows=parent.OwnerDocument.CreateElement("tableStyles");
				xmlElement.InsertAfter(rows,xmlElement.LastChild);
				for (int i=0;i<this.m_tableStyles.Count;i++)
				{
					this.m_tableStyles.GetByIndex(i).Save(rows);
				}
			}

			return xmlElement;
		}

		// load
		public override void Load(XmlElement parent,string version,bool allowMessageBox)
		{
			// Attributes are applied first and child elements second; any failure, including a bad
			// number or enum name, is logged and rethrown to the caller.
			try
			{
				base.Load(parent,version,allowMessageBox);
				foreach (XmlAttribute attr in parent.Attributes)
				{
					switch (attr.Name)
					{
						case ("rowCount"):
						{
							// InitFromDataSet later recomputes both counts from the dataset.
							m_rowCount=int.Parse(attr.Value);
							break;
						}
						case ("columnCount"):
						{
							m_columnCount=int.Parse(attr.Value);
							break;
						}
						case ("fitToPageWidth"):
						{
							m_fitToPageWidth=bool.Parse(attr.Value);
							break;
						}
						case ("fitToPageHeight"):
						{
							m_fitToPageHeight=bool.Parse(attr.Value);
							break;
						}
						case ("wordWrapColumns"):
						{
							m_wordWrapColumns=bool.Parse(attr.Value);
							break;
						}
						case ("wordWrapRows"):
						{
							m_wordWrapRows=bool.Parse(attr.Value);
							break;
						}
						case ("collapseRowLabels"):
						{
							m_collapseRowLabels=bool.Parse(attr.Value);
							break;
						}
						case ("rowLabelOrdinal"):
						{
							m_rowLabelOrdinal=int.Parse(attr.Value);
							break;
						}
						case ("minimumColumnWidthString"):
						{
							m_minimumColumnWidthString=attr.Value;
							break;
						}
						case ("formatString"):
						{
							m_formatString=attr.Value;
							break;
						}
						case ("dataScale"):
						{
							m_dataScale=int.Parse(attr.Value);
							break;
						}
						case ("breakOnLevelChange"):
						{
							m_breakOnLevel=bool.Parse(attr.Value);
							break;
						}
						case ("spaceAfterLabelsRows"):
						{
							// Spacing floats are parsed with the document culture, matching Save.
							m_spaceAfterLabelsRows=float.Parse(attr.Value,Section.Document.CultureInfo);
							break;
						}
						case ("spaceBetweenDetailRows"):
						{
							m_spaceBetweenDetailRows=float.Parse(attr.Value,Section.Document.CultureInfo);
							break;
						}
						case ("spaceBeforeLevelChangeRows"):
						{
							m_spaceBeforeLevelChangeRows=float.Parse(attr.Value,Section.Document.CultureInfo);
							break;
						}
						case ("spaceAfterLevelChangeRows"):
						{
							m_spaceAfterLevelChangeRows=float.Parse(attr.Value,Section.Document.CultureInfo);
							break;
						}
						case ("spaceAfterLabelsColumns"):
						{
							m_spaceAfterLabelsColumns=float.Parse(attr.Value,Section.Document.CultureInfo);
							break;
						}
						case ("spaceBetweenDetailColumns"):
						{
							m_spaceBetweenDetailColumns=float.Parse(attr.Value,Section.Document.CultureInfo);
							break;
						}
						case ("spaceBeforeLevelChangeColumns"):
						{
							m_spaceBeforeLevelChangeColumns=float.Parse(attr.Value,Section.Document.CultureInfo);
							break;
						}
						case ("spaceAfterLevelChangeColumns"):
						{
							m_spaceAfterLevelChangeColumns=float.Parse(attr.Value,Section.Document.CultureInfo);
							break;
						}
						case ("pageBreakBlocks0"):
						{
							m_pageBreakBlocks[0]=int.Parse(attr.Value);
							break;
						}
						case ("pageBreakBlocks1"):
						{
							m_pageBreakBlocks[1]=int.Parse(attr.Value);
							break;
						}
						case ("pageBreakBlocks2"):
						{
							m_pageBreakBlocks[2]=int.Parse(attr.Value);
							break;
						}
						case ("tableLayoutFixed"):
						{
							m_tableLayoutFixed=bool.Parse(attr.Value);
							break;
						}
						// Older boolean form of ColumnHeaders: true maps to PageBreak and false to
						// TableStart.
						case ("headersOnPageBreak"):
						{
							// depreciated table property
							bool b=bool.Parse(attr.Value);
							if (b==true)
								m_columnHeaders=ColumnHeaders.PageBreak;
							else
								m_columnHeaders=ColumnHeaders.TableStart;
							break;
						}
						case ("columnHeaders"):
						{
							m_columnHeaders=(ColumnHeaders)Enum.Parse(typeof(ColumnHeaders),attr.Value);
							break;
						}
						case ("headerAfterLabels"):
						{
							m_headerAfterLabels=bool.Parse(attr.Value);
							break;
						}
						case ("blockBorders"):
						{
							m_blockBorders=bool.Parse(attr.Value);
							break;
						}
						// Older boolean chart flag: true maps to ChartAndTable, while false leaves
						// the display style as it is.
						case ("chart"):
						{
							bool chartTable=bool.Parse(attr.Value);
							if (chartTable)
								this.m_displayStyle=DocTableDisplayStyle.ChartAndTable;
							break;
						}
						case ("levelIndent"):
						{
							m_levelIndent=(LevelIndent)Enum.Parse(typeof(LevelIndent),attr.Value);
							break;
						}
						case ("mergeColumnCells"):
						{
							m_mergeColumnCells=bool.Parse(attr.Value);
							break;
						}
						case ("mergeRowCells"):
						{
							m_mergeRowCells=bool.Parse(attr.Value);
							break;
						}
						case ("allowInvestigate"):
						{
							m_allowInvestigate=bool.Parse(attr.Value);
							break;
						}
						case ("navigateOnRows"):
						{
							m_navigateOnRows=(NavigationStyle)Enum.Parse(typeof(NavigationStyle),attr.Value);
							break;
						}
						case ("navigateOnColumns"):
						{
							m_navigateOnColumns=(NavigationStyle)Enum.Parse(typeof(NavigationStyle),attr.Value);
							break;
						}
						case ("displayStyle"):
						{
							this.m_displayStyle=(DocTableDisplayStyle)Enum.Parse(typeof(DocTableDisplayStyle),attr.Value);
							break;
						}
						case ("useDocumentStyles"):
						{
							m_useDocumentStyles=bool.Parse(attr.Value);
							break;
						}
						case ("useDocumentFormatting"):
						{
							m_useDocumentFormatting=bool.Parse(attr.Value);
							break;
						}
						case ("allowAddDimension"):
						{
							m_allowAddDimension=bool.Parse(attr.Value);
							break;
						}
						case ("commentTitle"):
						{
							m_commentTitle=attr.Value;
							break;
						}
						case ("showCommentsRows"):
						{
							// Older comment style names are mapped to their group equivalents; any
							// other value is parsed by enum name.
							if (attr.Value=="OnLevelChangeAlways")
								m_showCommentsRows=CommentStyle.GroupAlways;
							else
							{
								if (attr.Value=="OnLevelChangeConditional")
									m_showCommentsRows=CommentStyle.GroupConditional;
								else
									m_showCommentsRows=(CommentStyle)Enum.Parse(typeof(CommentStyle),attr.Value);
							}	
							break;
						}
						case ("commentSpace"):
						{
							m_commentSpace=float.Parse(attr.Value,Section.Document.CultureInfo);
							break;
						}
						case ("url"):
						{
							m_url=attr.Value;
							break;
						}
						case ("cellurl"):
						{
							m_cellurl=attr.Value;
							break;
						}
						case ("columnFormatPrecedence"):
						{
							m_columnFormatPrecedence=bool.Parse(attr.Value);
							break;
						}
						case ("keepBlocksTogether"):
						{
							m_keepBlocksTogether=int.Parse(attr.Value);
							break;
						}
						case ("noDataBehaviour"):
						{
							m_noDataBehaviour=(NoDataBehaviours)Enum.Parse(typeof(NoDataBehaviours),attr.Value);
							break;
						}
						case ("noDataMessage"):
						{
							m_noDataMessage=attr.Value;
							break;
						}
						case ("negativeRed"):
						{
							m_negativeRed=bool.Parse(attr.Value);
							break;
						}
					}
				}
		
				// load the child records
				foreach (XmlElement child in parent.ChildNodes)
				{
					switch (child.Name)
					{
						case ("dataset"):
						{
							IDataSet dataSet=null;
							try
							{
								// A dataset that fails to load is logged and null is assigned,
								// which leaves a table that already has a dataset unchanged.
								dataSet=Section.Document.LoadDataSet(child,version,allowMessageBox);
							}
							catch (Exception e2)
							{
								Logger.LogError(e2,CYNEZALogLevel.LogSilent);
							}

							DataSet=dataSet;

							// The dataset's load errors are moved into the document's error
							// collection and cleared from the dataset.
							if (dataSet!=null && dataSet.ErrorCollection.Count>0)
							{
								for (int i=0;i<dataSet.ErrorCollection.Count;i++)
								{
									this.Section.Document.ErrorCollection.Add(dataSet.ErrorCollection[i]);
								}
							dataSet.ErrorCollection.Clear();
							}
							break;
						}
						case ("CYNEZA.DocModel.DocTable.ChartStyle"):
						{
							m_chartStyle.Load(child,version);
							break;
						}
						case ("rowColumnProperties"):
						{
							foreach (XmlElement e in child.ChildNodes)
							{
								// Entries are keyed by their own Key; a duplicate key in the file
								// makes SortedList.Add throw, which ends the load.
								RowColumnFormatInfo obj = new RowColumnFormatInfo(null);
								obj.Load(e,version,allowMessageBox);
								m_rowColumnProperties.Add(obj.Key,obj);
							}
							break;
						}
						case ("memberProperties"):
						{
							foreach (XmlElement e in child.ChildNodes)
							{
								RowColumnFormatInfo obj = new RowColumnFormatInfo(null);
								obj.Load(e,version,allowMessageBox);
								m_memberProperties.Add(obj.Key,obj);
							}
							break;
						}
						case ("cellProperties"):
						{
							foreach (XmlElement e in child.ChildNodes)
							{
								CellFormatInfo obj = new CellFormatInfo(null);
								obj.Load(e,version,allowMessageBox);
								m_cellProperties.Add(obj.Key,obj);
							}
							break;
						}
						case ("formatAttributes"):
						{
							foreach (XmlElement f in child.ChildNodes)
							{
								// Older format records: slot 0 names the kind, 1 is the ordinal,
								// then size mode, size, gap, page break and an optional format
								// string. Each becomes a "C" or "R" entry, merging into any entry
								// already present under that key.
								object[] loadedData=LoadFormat(f);
								string type=(string)loadedData[0];
								int ordinal=(int)loadedData[1];
								string key;
								if (type=="SetColumnAttribute")
									key="C"+ordinal.ToString();
								else
									key="R"+ordinal.ToString();

								RowColumnFormatInfo rinfo;
								if (m_rowColumnProperties.ContainsKey(key))
									rinfo=(RowColumnFormatInfo)m_rowColumnProperties[key];
								else
								{
									rinfo=new RowColumnFormatInfo(key);
									m_rowColumnProperties.Add(rinfo.Key,rinfo);
								}
								rinfo.AutoSize=(RowColumnSize)loadedData[2];
								rinfo.Size=(float)loadedData[3];
								rinfo.SpaceBefore=(float)loadedData[4];
								rinfo.PageBreak=(bool)loadedData[5];
								if (loadedData[6]!=null){
									rinfo.FormatString=(string)loadedData[6];
								}
							}
							break;
						}
						case ("tableStyles"):
						{
							// A saved style collection replaces the inherited one; a later style
							// with the same name overwrites an earlier one, and each parent is
							// then looked up by name within this collection.
							m_tableStyles = new StyleCollection();
							foreach (XmlElement e in child.ChildNodes)
							{
								Style style=new Style();
								style.Load(e,version);
								if (m_tableStyles.ContainsKey(style.Name))
									m_tableStyles.SetByIndex(m_tableStyles.IndexOfKey(style.Name),style);
								else
									m_tableStyles.Add(style.Name,style);
							}
							// set the parent styles
							for (int i=0;i<m_tableStyles.Count;i++)
							{
								Style style=m_tableStyles.GetByIndex(i);
								if (style.ParentName!=null)
									style.ParentStyle=m_tableStyles.GetByIndex(m_tableStyles.IndexOfKey(style.ParentName));
							}
							// Reapplying the table style name points Style into the loaded
							// collection.
							StyleName="Table";
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogError(e,CYNEZALogLevel.LogSilent);
				throw e;
			}
		}
		
		/// <summary>
		/// Turns a record of typed child elements into an object array of the declared count. Each
		/// child fills the next slot, and an unknown element name leaves its slot null but still
		/// advances. Float and double values are parsed with the current culture.
		/// </summary>
		private object[] LoadFormat(XmlElement parent)
		{
			int count = int.Parse(parent.GetAttribute("count"));
			object[] result=new object[count];

			int i=0;
			foreach (XmlElement e in parent.ChildNodes)
			{
				switch (e.Name)
				{	
					case ("System.String"):
					{
						result[i]=e.GetAttribute("value");
						break;
					}
					case ("System.Int32"):
					{
						result[i]=int.Parse(e.GetAttribute("value"));
						break;
					}
					case ("System.Single"):
					{
						result[i]=float.Parse(e.GetAttribute("value"));
						break;
					}
					case ("System.Double"):
					{
						result[i]=double.Parse(e.GetAttribute("value"));
						break;
					}
					case ("CYNEZA.DocModel.DocTable.RowColumnSize"):
					{
						result[i]=(RowColumnSize)Enum.Parse(typeof(RowColumnSize),e.GetAttribute("value"));
						break;
					}
					case ("System.Boolean"):
					{
						result[i]=bool.Parse(e.GetAttribute("value"));
						break;
					}
					case ("CYNEZA.NullValue"):
					{
						result[i]=null;
						break;
					}
				}
				i++;
			}
			return result;
		}

		/// <summary>
		/// Selects the first cell, column by column, whose hit test matches within the visible
		/// rows, which run from the row after LowIncrementRow through HighIncrementRow; without
		/// paint info every row is searched.
		/// </summary>
		public override void Select(DocView viewer,DocElementCollection selections,PointF point,bool shift,System.Windows.Forms.MouseButtons button,PaintInfo paintInfo)
		{
			Cursor.Current=Cursors.WaitCursor;
			int lowRow=0;
			int highRow=m_rowCount;
			if (paintInfo!=null)
			{
				if (paintInfo.LowIncrementRow>=0)
					lowRow=paintInfo.LowIncrementRow+1;
				if (paintInfo.HighIncrementRow>=0)
					highRow=paintInfo.HighIncrementRow+1;
			}
			for (int j=0;j<m_columnCount;j++)
			{
				for (int i=lowRow;i<highRow;i++)
				{
					if (m_cells[j,i].HitTest(point,paintInfo)!=null)
					{
						// this is a nasty hack to prevent a light selection (as per normal) but allow a click on a dimension
						// to pop up the Investigate window - which requires the "cell" to be selected.
						if (selections.ContainsValue(m_cells[j,i])==false)
						{
							// The previously selected cell is removed from the viewer's selections
							// and deselected before the new cell selects itself.
							if (m_selectedCell!=null)
							{
								for (int k=0;k<selections.Count;k++)
								{
									if (selections.GetByIndex(k).Equals(m_selectedCell))
										selections.RemoveAt(k);
								}
								m_selectedCell.Selected=false;
							}
							m_cells[j,i].Select(viewer,selections,point,shift,button,paintInfo);
							m_selectedCell=m_cells[j,i];
						}
						return;
					}
				}
			}
			Cursor.Current=Cursors.Default;
		}

		/// <summary>
		/// Uses the same row range as Select; the extra bound check covers HighIncrementRow+1 lying
		/// past the grid. Returns the matching cell itself, or null.
		/// </summary>
		public override DocElement HitTest(PointF point,PaintInfo paintInfo)
		{
			int lowRow=0;
			int highRow=m_rowCount;
			if (paintInfo!=null)
			{
				if (paintInfo.LowIncrementRow>=0)
					lowRow=paintInfo.LowIncrementRow+1;
				if (paintInfo.HighIncrementRow>=0)
					highRow=paintInfo.HighIncrementRow+1;
			}
			for (int j=0;j<m_columnCount;j++)
			{
				for (int i=lowRow;i<highRow;i++)
				{
					if (i<m_rowCount && m_cells[j,i].HitTest(point,paintInfo)!=null)
					{
						return m_cells[j,i];
					}
				}
			}
			return null;
		}

		// this overrides the base method to allow TAB to navigate around the DataEntry Cells
		public override bool ProcessCmdKey (ref Message msg, Keys keyData, DocView viewer)
		{
			// Tab and the arrow keys move to the next data-entry cell in their direction, starting
			// from the selected cell's grid position (column 0, row 0 when it is not found), and
			// flag the key as handled for OnKeyPress. Tab moves right, as the Right key does.
			switch (keyData)
			{
				case (Keys.Tab):
				{
					int startColumn=0;
					int startRow=0;
					for (int i=0;i<this.m_columnCount;i++)
					{
						for (int j=0;j<m_rowCount;j++)
						{
							if (m_cells[i,j].Equals(SelectedCell))
							{
								startColumn=i;
								startRow=j;
							}
						}
					}
					this.NextEditableCell(startColumn,startRow,'R',viewer,true);
					m_keyDownEventHandled=true;
					return true;
				}
				case (Keys.Right):
				{
					int startColumn=0;
					int startRow=0;
					for (int i=0;i<this.m_columnCount;i++)
					{
						for (int j=0;j<m_rowCount;j++)
						{
							if (m_cells[i,j].Equals(SelectedCell))
							{
								startColumn=i;
								startRow=j;
							}
						}
					}
					this.NextEditableCell(startColumn,startRow,'R',viewer,true);
					m_keyDownEventHandled=true;
					return true;
				}
				case (Keys.Left):
				{
					int startColumn=0;
					int startRow=0;
					for (int i=0;i<this.m_columnCount;i++)
					{
						for (int j=0;j<m_rowCount;j++)
						{
							if (m_cells[i,j].Equals(SelectedCell))
							{
								startColumn=i;
								startRow=j;
							}
						}
					}
					this.NextEditableCell(startColumn,startRow,'L',viewer,true);
					m_keyDownEventHandled=true;
					return true;
				}
				case (Keys.Up):
				{
					int startColumn=0;
					int startRow=0;
					for (int i=0;i<this.m_columnCount;i++)
					{
						for (int j=0;j<m_rowCount;j++)
						{
							if (m_cells[i,j].Equals(SelectedCell))
							{
								startColumn=i;
								startRow=j;
							}
						}
					}
					this.NextEditableCell(startColumn,startRow,'U',viewer,true);
					m_keyDownEventHandled=true;
					return true;
				}
				case (Keys.Down):
				{
					int startColumn=0;
					int startRow=0;
					for (int i=0;i<this.m_columnCount;i++)
					{
						for (int j=0;j<m_rowCount;j++)
						{
							if (m_cells[i,j].Equals(SelectedCell))
							{
								startColumn=i;
								startRow=j;
							}
						}
					}
					this.NextEditableCell(startColumn,startRow,'D',viewer,true);
					m_keyDownEventHandled=true;
					return true;
				}
			}
			// For other keys: true when edits are not allowed or no cell is selected; otherwise
			// the selected cell decides.
			return !this.Section.Document.AllowDataEdits || (m_selectedCell==null || m_selectedCell.ProcessCmdKey(ref msg,keyData,viewer));
		}

		public override void OnKeyDown(KeyEventArgs e,DocView viewer) 
		{ 
			// Key-down events reach the cell only while it has input focus.
			if (SelectedCell!=null && SelectedCell.InputFocus)
				SelectedCell.OnKeyDown(e,viewer);
		}

		/// <summary>
		/// Makes this table copy another's settings. The three format lists and the chart style are
		/// shared by reference rather than copied, so later format changes on either table affect
		/// both. Each assignment goes through its setter, which can rebuild, and a final
		/// RefreshData follows.
		/// </summary>
		public void SyncToPrototype(DocTable prototype)
		{
			m_rowColumnProperties=prototype.m_rowColumnProperties;
			m_cellProperties=prototype.m_cellProperties;
			m_memberProperties=prototype.m_memberProperties;
			BlockBorders=prototype.BlockBorders;
			// Level-change page breaks are always turned off rather than copied.
			BreakOnLevelChange=false;
			CollapseRowLabels=prototype.CollapseRowLabels;
			DisplayStyle=prototype.DisplayStyle;
			this.ChartStyle=prototype.ChartStyle;
			this.ColumnHeaders=prototype.ColumnHeaders;
			CommentSpace=prototype.CommentSpace;
			CommentTitle=prototype.CommentTitle;
			this.FormatString=prototype.FormatString;
			HeaderAfterLabels=prototype.HeaderAfterLabels;
			MergeColumnCells=prototype.MergeColumnCells;
			MergeRowCells=prototype.MergeRowCells;
			MinimumColumnWidthString=prototype.MinimumColumnWidthString;
			DimensionControl=prototype.DimensionControl;
			RowLabelOrdinal=prototype.RowLabelOrdinal;
			ShareBorders=prototype.ShareBorders;
			ShowCommentsRows=prototype.ShowCommentsRows;
			SpaceAfterLabelsRows=prototype.SpaceAfterLabelsRows;
			SpaceBetweenDetailRows=prototype.SpaceBetweenDetailRows;
			SpaceAfterLevelChangeRows=prototype.SpaceAfterLevelChangeRows;
			SpaceBeforeLevelChangeRows=prototype.SpaceBeforeLevelChangeRows;
			this.StyleName=prototype.StyleName;
			WordWrapColumns=prototype.WordWrapColumns;
			WordWrapRows=prototype.WordWrapRows;
			this.PageBreakBlocks0=prototype.PageBreakBlocks0;
			this.PageBreakBlocks1=prototype.PageBreakBlocks1;
			this.PageBreakBlocks2=prototype.PageBreakBlocks2;
			this.RefreshData();
		}

		/// <summary>
		/// Finds the next cell whose data entry is not None in the given direction, wrapping around
		/// the grid, deselects the current cell and selects the one found. allowRecursion permits
		/// one restart from the grid's start or end, so the search cannot repeat for ever.
		/// </summary>
		private void NextEditableCell(int startColumn,int startRow,char direction,DocView viewer, bool allowRecursion)
		{
			DocField nextCell=null;
			if (direction=='R')
			{
				// Right: scans the rest of the start row, then each following row from the first
				// data column. From column 3 of row 5, with 2 label columns and 6 columns, it
				// checks columns 4 and 5, then row 6 from column 2.
				int j=startColumn+1;
				for (int i=startRow;i<m_rowCount;i++)
				{
					for (;j<m_columnCount;j++)
					{
						if (m_cells[j,i].AllowDataEntry!=AllowDataEntry.None)
						{
							nextCell=m_cells[j,i];
							j=m_columnCount;
							i=m_rowCount;
						}
					}
					j=m_dsRowLabelCount;
				}
				if (nextCell==null && allowRecursion)
				{
					// Restarts once from the first data column at row index m_dsColumnLabelCount.
					NextEditableCell(m_dsRowLabelCount-1,m_dsColumnLabelCount,'R',viewer,false);
					return;
				}
			}
			else
			{
				if (direction=='L')
				{
					// Left mirrors Right, scanning back to the first data column and no higher
					// than row index m_dsColumnLabelCount, then restarting once from the
					// bottom-right cell.
					int j=startColumn-1;
					for (int i=startRow;i>=m_dsColumnLabelCount;i--)
					{
						for (;j>=m_dsRowLabelCount;j--)
						{
							if (m_cells[j,i].AllowDataEntry!=AllowDataEntry.None)
							{
								nextCell=m_cells[j,i];
								j=m_dsRowLabelCount-1;
								i=m_dsColumnLabelCount-1;
							}
						}
						j=m_columnCount-1;
					}
					if (nextCell==null && allowRecursion)
					{
						NextEditableCell(m_columnCount,m_rowCount-1,'L',viewer,false);
						return;
					}
				}
				else
				{
					if (direction=='U')
					{
						// Up and Down stay in the start column and wrap vertically until they come
						// back to the start row.
						int j=startColumn;
						int i=startRow-1;
						while (i!=startRow)
						{
							if (i<m_dsColumnLabelCount-1)
								i=m_rowCount-1;
							if (m_cells[j,i].AllowDataEntry!=AllowDataEntry.None)
							{
								nextCell=m_cells[j,i];
								i=startRow;
							}
							else
								i--;
						}
					}
					else
					{
						if (direction=='D')
						{
							int j=startColumn;
							int i=startRow+1;
							while (i!=startRow)
							{
								if (i>=m_rowCount)
									i=m_dsColumnLabelCount-1;
								if (m_cells[j,i].AllowDataEntry!=AllowDataEntry.None)
								{
									nextCell=m_cells[j,i];
									i=startRow;
								}
								else
									i++;
							}
						}
					}
				}
			}
			// The current cell is removed from the viewer's selections and deselected before the
			// found cell is selected.
			if (m_selectedCell!=null)
			{
				for (int k=0;k<viewer.Selections.Count;k++)
				{
					if (viewer.Selections.GetByIndex(k).Equals(m_selectedCell))
						viewer.Selections.RemoveAt(k);
				}
				m_selectedCell.Selected=false;
			}
			if (nextCell!=null)
			{
				nextCell.Select(viewer,viewer.Selections,new PointF(0,0),false,MouseButtons.Left,null);
				m_selectedCell=nextCell;
			}
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			// Swallows the character event produced by a navigation key already handled in
			// ProcessCmdKey.
			if (m_keyDownEventHandled)
			{
				m_keyDownEventHandled=false;
				return;
			}
			if (SelectedCell!=null)
				SelectedCell.OnKeyPress(e);
		}

		[Browsable(false)]
		public DocElementCollection Selections 
		{
			get
			{
				// Collects the selected cells keyed "[column:row]", such as "[2:5]".
				DocElementCollection result =new DocElementCollection();
				for (int i=0;i<m_columnCount;i++)
					for (int j=0;j<m_rowCount;j++)
						if (m_cells[i,j].Selected==true)
							result.Add("["+i+":"+j+"]",m_cells[i,j]);
				return result;
			}
		}

		public override void PaintSelection(ScaledGraphics e,int lowIncrementRow,int highIncrementRow)
		{
			base.PaintSelection(e,lowIncrementRow,highIncrementRow);
			// The selected cell's highlight is drawn only while the table itself is selected and
			// allows data entry.
			if (Selected==false || m_allowDataEntry==AllowDataEntry.None)
				return;

			if (m_selectedCell!=null)
			{
				m_selectedCell.PaintSelection(e,lowIncrementRow,highIncrementRow);
			}
		}

		/// <summary>
		/// Adds one unit of gap before the column of the first selected cell found, scanning column
		/// by column, and records it in that column's "C" entry so ApplyFormats restores it after a
		/// rebuild. Column 0 is never given a gap here.
		/// </summary>
		public void InsertSpaceColumn()
		{
			int ordinal=-1;
			for (int i=0;i<m_columnCount;i++)
			{
				for (int j=0;j<m_rowCount;j++)
				{
					if (m_cells[i,j].Selected==true)
					{
						ordinal=i;
						break;
					}
				}
				if (ordinal>-1)
					break;
			}
			if (ordinal>0)
			{
				RowColumnAttributes attr=m_columnAttributes[ordinal];
				RowColumnFormatInfo fInfo;
				if (m_rowColumnProperties.ContainsKey("C"+ordinal.ToString())==true)
				{
					int index=m_rowColumnProperties.IndexOfKey("C"+ordinal.ToString());
					fInfo=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(index);
				}
				else
				{
					// A new entry is seeded from the column's current attributes.
					fInfo = new RowColumnFormatInfo("C"+ordinal.ToString(),attr);
					m_rowColumnProperties.Add(fInfo.Key,fInfo);
				}
				fInfo.SpaceBefore=attr.SpaceBefore=attr.SpaceBefore+1f;
				Section.NeedMeasure=true;
				Section.Document.IsModified=true;
			}
		}

		public void DeleteSpaceColumn()
		{
			int ordinal=-1;
			for (int i=0;i<m_columnCount;i++)
			{
				for (int j=0;j<m_rowCount;j++)
				{
					if (m_cells[i,j].Selected==true)
					{
						ordinal=i;
						break;
					}
				}
				if (ordinal>-1)
					break;
			}
			// Removes the gap only when the column has one, again recording the zero in the
			// column's entry.
			if (ordinal>0 && m_columnAttributes[ordinal].SpaceBefore>0)
			{
				RowColumnAttributes attr=m_columnAttributes[ordinal];
				RowColumnFormatInfo fInfo;
				if (m_rowColumnProperties.ContainsKey("C"+ordinal.ToString())==true)
				{
					int index=m_rowColumnProperties.IndexOfKey("C"+ordinal.ToString());
					fInfo=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(index);
				}
				else
				{
					fInfo = new RowColumnFormatInfo("C"+ordinal.ToString(),attr);
					m_rowColumnProperties.Add(fInfo.Key,fInfo);
				}
				fInfo.SpaceBefore=attr.SpaceBefore=0f;
				Section.NeedMeasure=true;
				Section.Document.IsModified=true;
			}
		}

		/// <summary>
		/// Row counterpart of InsertSpaceColumn: the gap goes above the first selected cell's row
		/// and is stored under its "R" key. That key refers to the finished grid, including
		/// inserted heading and header rows.
		/// </summary>
		public void InsertSpaceRow()
		{
			int ordinal=-1;
			for (int i=0;i<m_columnCount;i++)
			{
				for (int j=0;j<m_rowCount;j++)
				{
					if (m_cells[i,j].Selected==true)
					{
						ordinal=j;
						break;
					}
				}
				if (ordinal>-1)
					break;
			}
			if (ordinal>0)
			{
				RowColumnAttributes attr=m_rowAttributes[ordinal];
				RowColumnFormatInfo fInfo;
				if (m_rowColumnProperties.ContainsKey("R"+ordinal.ToString())==true)
				{
					int index=m_rowColumnProperties.IndexOfKey("R"+ordinal.ToString());
					fInfo=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(index);
				}
				else
				{
					fInfo = new RowColumnFormatInfo("R"+ordinal.ToString(),attr);
					m_rowColumnProperties.Add(fInfo.Key,fInfo);
				}
				fInfo.SpaceBefore=attr.SpaceBefore=attr.SpaceBefore+1f;
				Section.NeedMeasure=true;
				Section.Document.IsModified=true;
			}
		}

		public void DeleteSpaceRow()
		{
			int ordinal=-1;
			for (int i=0;i<m_columnCount;i++)
			{
				for (int j=0;j<m_rowCount;j++)
				{
					if (m_cells[i,j].Selected==true)
					{
						ordinal=j;
						break;
					}
				}
				if (ordinal>-1)
					break;
			}
			// Clears a row gap only when one exists.
			if (ordinal>0 && m_rowAttributes[ordinal].SpaceBefore>0)
			{
				RowColumnAttributes attr=m_rowAttributes[ordinal];
				RowColumnFormatInfo fInfo;
				if (m_rowColumnProperties.ContainsKey("R"+ordinal.ToString())==true)
				{
					int index=m_rowColumnProperties.IndexOfKey("R"+ordinal.ToString());
					fInfo=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(index);
				}
				else
				{
					fInfo = new RowColumnFormatInfo("R"+ordinal.ToString(),attr);
					m_rowColumnProperties.Add(fInfo.Key,fInfo);
				}
				fInfo.SpaceBefore=attr.SpaceBefore=0f;
				Section.NeedMeasure=true;
				Section.Document.IsModified=true;
			}
		}

		/// <summary>
		/// Edits a column's attributes in a dialog, for the last column in the scan that holds a
		/// selected cell; with no cell selected it throws.
		/// </summary>
		public bool ShowColumnProperties()
		{
			bool result=false;
			int ordinal=-1;
			for (int i=0;i<m_columnCount;i++)
				for (int j=0;j<m_rowCount;j++)
					if (m_cells[i,j].Selected==true)
					{
						ordinal=i;
						break;
					}
			if (ordinal<0)
				throw new Exception("CYNEZA.DocModel.DocTable.ShowColumnProperties() - no cell is selected");
			RowColumnFormatInfo fInfo;
			bool newProperty=false;
			if (m_rowColumnProperties.ContainsKey("C"+ordinal.ToString())==true)
			{
				int index=m_rowColumnProperties.IndexOfKey("C"+ordinal.ToString());
				fInfo=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(index);
			}
			else
			{
				fInfo = new RowColumnFormatInfo("C"+ordinal.ToString());
				newProperty=true;
			}

			RowColumnAttributes attr=m_columnAttributes[ordinal];
			RowColumnAttributesDialog d = new RowColumnAttributesDialog();
			d.Rows=false;
			d.Text=NLS.GetString(15)+" (C"+ordinal.ToString()+")";
			d.ColumnSize=attr.Size;
			d.AutoSize=attr.AutoSize;
			d.SpaceBefore=attr.SpaceBefore;
			d.Headers=attr.Headers;
			d.PageBreak=attr.HardBreak;
			d.CellFormat=attr.FormatString;
			d.CellFormatInfo=fInfo.CellFormatInfo;
			d.ColumnDialog=true;
			// On OK the values go into both the live attributes and the stored "C" entry, so they
			// apply now and survive rebuilds; an empty format string is stored as null so
			// GetFormatString falls back to the next level.
			if (d.ShowDialog()==DialogResult.OK)
			{
				result=true;
				fInfo.Size=attr.Size=d.ColumnSize;
				fInfo.SpaceBefore=attr.SpaceBefore=d.SpaceBefore;
				fInfo.AutoSize=attr.AutoSize=d.AutoSize;
				fInfo.Headers=attr.Headers=d.Headers;
				fInfo.PageBreak=attr.HardBreak=d.PageBreak;
				if (d.CellFormat=="")
					fInfo.FormatString=attr.FormatString=null;
				else
					fInfo.FormatString=attr.FormatString=d.CellFormat;
				fInfo.CellFormatInfo=d.CellFormatInfo;
				// A new entry is added only when the dialog was accepted.
				if (newProperty)
					m_rowColumnProperties.Add(fInfo.Key,fInfo);
				Section.NeedMeasure=true;
				Section.Document.IsModified=true;
			}
			return result;
		}

		/// <summary>
		/// Edits formatting tied to the selected cell's member, keyed by its "UniqueName" property,
		/// so it follows the member wherever it appears. A selected cell is required.
		/// </summary>
		public bool ShowMemberProperties()
		{
			if (!SelectedCell.Properties.ContainsKey("UniqueName"))
				return false;

			bool result=false;
			string key=(string)SelectedCell.Properties["UniqueName"];
			RowColumnFormatInfo rInfo=null;
			if (m_memberProperties.ContainsKey(key))
				rInfo=(RowColumnFormatInfo)m_memberProperties[key];

			MemberDialog d = new MemberDialog();
			d.DocField= SelectedCell;
			d.RowColumnFormatInfo=rInfo;
			if(d.ShowDialog()==DialogResult.OK)
			{
				result=true;
				// load the rinfo from the dialog
				if (d.RowColumnFormatInfo!=null)
				{
					// The dialog returns null to delete the member's entry; a new entry is added
					// only when none existed.
					if (rInfo==null)
					{
						d.RowColumnFormatInfo.Key =key;
						m_memberProperties.Add(key,d.RowColumnFormatInfo);
					}
				}
				else
				{
					if (rInfo!=null)
						m_memberProperties.Remove(key);
				}
			}
			return result;
		}

		/// <summary>
		/// Row counterpart of ShowColumnProperties, using the "R" key of the last selected row
		/// found; the dialog's ColumnSize carries the row height.
		/// </summary>
		public bool ShowRowProperties()
		{
			bool result=false;
			int ordinal=-1;
			for (int i=0;i<m_columnCount;i++)
				for (int j=0;j<m_rowCount;j++)
					if (m_cells[i,j].Selected==true)
					{
						ordinal=j;
						break;
					}
			if (ordinal<0)
				throw new Exception("CYNEZA.DocModel.DocTable.ShowColumnProperties() - no cell is selected");

			RowColumnFormatInfo fInfo;
			bool newProperty=false;
			if (m_rowColumnProperties.ContainsKey("R"+ordinal.ToString())==true)
			{
				int index=m_rowColumnProperties.IndexOfKey("R"+ordinal.ToString());
				fInfo=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(index);
			}
			else
			{
				fInfo = new RowColumnFormatInfo("R"+ordinal.ToString());
				newProperty=true;
			}
			
			RowColumnAttributes attr=m_rowAttributes[ordinal];
			RowColumnAttributesDialog d = new RowColumnAttributesDialog();
			d.Rows=true;
			d.Text=NLS.GetString(16)+" (R"+ordinal.ToString()+")";
			d.ColumnSize=attr.Size;
			d.AutoSize=attr.AutoSize;
			d.SpaceBefore=attr.SpaceBefore;
			d.Headers=attr.Headers;
			d.PageBreak=attr.HardBreak;
			d.CellFormat=attr.FormatString;
			d.CellFormatInfo=fInfo.CellFormatInfo;
			if (d.ShowDialog()==DialogResult.OK)
			{
				result=true;
				fInfo.Size=attr.Size=d.ColumnSize;
				fInfo.SpaceBefore=attr.SpaceBefore=d.SpaceBefore;
				fInfo.AutoSize=attr.AutoSize=d.AutoSize;
				fInfo.Headers=attr.Headers=d.Headers;
				fInfo.PageBreak=attr.HardBreak=d.PageBreak;
				if (d.CellFormat=="")
					fInfo.FormatString=attr.FormatString=null;
				else
					fInfo.FormatString=attr.FormatString=d.CellFormat;
				fInfo.CellFormatInfo=d.CellFormatInfo;
				if (newProperty)
					m_rowColumnProperties.Add(fInfo.Key,fInfo);
				Section.NeedMeasure=true;
				Section.Document.IsModified=true;
			}
			return result;
		}

		/// <summary>
		/// Edits one cell's format, stored under CellKey of the selected position. The dialog may
		/// return null to delete an existing entry, and a new entry is added only if the dialog
		/// produced one.
		/// </summary>
		public bool ShowCellProperties()
		{
			bool result=false;
			if (m_selectedCell!=null)
			{
				int rowOrdinal=-1;
				int columnOrdinal=-1;
				for (int i=0;i<m_columnCount;i++)
					for (int j=0;j<m_rowCount;j++)
						if (m_cells[i,j].Selected==true)
						{
							columnOrdinal=i;
							rowOrdinal=j;
							break;
						}
				DocFieldDialog d = new DocFieldDialog();
				d.DocField=m_selectedCell;
				string key=CellKey(columnOrdinal,rowOrdinal);
				if (m_cellProperties.ContainsKey(key))
				{
					d.CellFormatInfo=(CellFormatInfo)m_cellProperties.GetByIndex(m_cellProperties.IndexOfKey(key));
					if (d.ShowDialog()==DialogResult.OK)
					{
						result=true;
						if (d.CellFormatInfo==null)
							m_cellProperties.Remove(key);
					}
				}
				else
				{
					if (d.ShowDialog()==DialogResult.OK)
					{
						result=true;
						if (d.CellFormatInfo!=null)
						{
							d.CellFormatInfo.Key=key;
							m_cellProperties.Add(key,d.CellFormatInfo);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Edits the table's ChartStyle in place; no rebuild is triggered here.
		/// </summary>
		public void ShowChartProperties(DocView viewer)
		{
			ChartDialog d = new ChartDialog();
			d.ChartStyle=this.ChartStyle;
			d.ShowDialog();
		}

		/// <summary>
		/// Opens an empty row with new cells and new attributes at ordinal, or after it when before
		/// is false; later rows move down one and keep their objects. With 3 rows,
		/// InsertRow(1,false) gives old 0, old 1, new, old 2. Header cells are not touched.
		/// </summary>
		public void InsertRow(int ordinal,bool before)
		{
			if (!before)
				ordinal++;

			DocField[,] newCells=new DocField[m_columnCount,m_rowCount+1];
			RowColumnAttributes[] newRowAttributes=new RowColumnAttributes[m_rowCount+1];
			m_rowCount=m_rowCount+1;

			for (int j=0;j<m_rowCount;j++)
			{
				if (j<ordinal)
				{
					newRowAttributes[j]=m_rowAttributes[j];
					for (int i=0;i<m_columnCount;i++)
					{
						newCells[i,j]=m_cells[i,j];
					}
				}
				else if (j==ordinal)
				{
					newRowAttributes[j] = new RowColumnAttributes();
					for (int i=0;i<m_columnCount;i++)
					{
						newCells[i,j] = new DocField(this);
					}
				}
				else
				{
					newRowAttributes[j]=m_rowAttributes[j-1];
					for (int i=0;i<m_columnCount;i++)
					{
						newCells[i,j]=m_cells[i,j-1];
					}
				}
			}
			m_cells=newCells;
			m_rowAttributes=newRowAttributes;
		}

		// private helper functions
		private void CollapseLabels()
		//==================================
		{
			try
			{
				// For each outer row-label column, from the one beside the innermost out to column
				// 0, hides the column and walks its rows bottom-up, inserting a heading row above
				// each group of equal text. Walking upward means an insertion never shifts rows
				// still to be visited.
				for (int i=m_dsRowLabelCount-2;i>=0;i--)
				{
					if (i>=m_columnAttributes.Length)
						break;
					m_columnAttributes[i].AutoSize=RowColumnSize.Hidden;
					// value starts as the last row's text, so the bottom group gets its heading
					// when the text changes above it.
					string value=m_cells[i,m_rowCount-1].Text;
					for (int j=m_rowCount-1;j>=0;j--)
					{
						if (j>=m_rowAttributes.Length)
							break;
						if (this.Section.Document.ProgressManager!=null)
						{
							if (Math.Round(j/10.0,0)*10.0==j)
							{
								this.Section.Document.ProgressManager.Message="Collapsing Row Labels - label "+i.ToString()+" row "+j.ToString()+" of "+m_rowCount;
							}
							if (this.Section.Document.ProgressManager.Cancel)
								return;
						}
						bool insertLabel=false;
						if (m_cells[i,j].Text!=value)
						{
							value=m_cells[i,j].Text;
							insertLabel=true;
						}
						if (insertLabel)
						{
							// The heading is inserted at j+1 and copies the first row of the group
							// below, which has moved to j+2; label columns left of the innermost
							// copy their own text and the rest copy the collapsed label's text.
							int origOrdinal=j;
							int ordinal=j+1;					
							InsertRow(ordinal,true);
							m_rowAttributes[ordinal].Label=true;
							m_rowAttributes[ordinal].AutoSize=RowColumnSize.LargestAny;
							for (int q=0;q<m_columnCount;q++)
							{
								if (q<m_dsRowLabelCount-1)
									m_cells[q,ordinal].Copy(m_cells[q,origOrdinal+2]);
								else
									m_cells[q,ordinal].Copy(m_cells[i,origOrdinal+2]);
								// The outermost label's headings get the H1 style and the others
								// H2.
								if (i==0)
									m_cells[q,ordinal].StyleName="Table Label H1";
								else
									m_cells[q,ordinal].StyleName="Table Label H2";
								m_cells[q,ordinal].FieldType=DocFieldType.CollapsedLabel;
							}
						}
						// At the top, a heading for the first group is inserted at row 0, copied
						// from the row that is now row 1. For labels A, A, B this gives A-heading,
						// A, A, B-heading, B.
						if (j==0)
						{
							// add a row for the last row value
							value=m_cells[i,j].Text;
							int origOrdinal=j;
							int ordinal=origOrdinal;					
							InsertRow(ordinal,true);
							m_rowAttributes[ordinal].Label=true;
							m_rowAttributes[ordinal].AutoSize=RowColumnSize.LargestAny;
							for (int q=0;q<m_columnCount;q++)
							{
								if (q<m_dsRowLabelCount-1)
								{
									if (origOrdinal+1<m_rowCount)
										m_cells[q,ordinal].Copy(m_cells[q,origOrdinal+1]);
								}
								else
								{
									if (origOrdinal+1<m_rowCount)
										m_cells[q,ordinal].Copy(m_cells[i,origOrdinal+1]);
								}
								if (i==0)
									m_cells[q,ordinal].StyleName="Table Label H1";
								else
									m_cells[q,ordinal].StyleName="Table Label H2";
								m_cells[q,ordinal].FieldType=DocFieldType.CollapsedLabel;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogError(e,CYNEZALogLevel.DisplayAndLog);
			}
		}

		/// <summary>
		/// Moves the row-label columns to end just before RowLabelOrdinal by building a permuted
		/// grid. With one label column, 5 columns and ordinal 3, new columns 0 to 4 take old
		/// columns 1, 2, 0, 3, 4, putting the label at index 2. Cells keep their dataset ordinals.
		/// </summary>
		private void RelocateLabels()
		{
			try
			{
				if (m_dataset==null || m_dataset.NoData)
					return;

				DocField[,] newCells=new DocField[m_columnCount,m_rowCount];
				RowColumnAttributes[] newColumnAttributes=new RowColumnAttributes[m_columnCount];
				for (int i=0;i<m_columnCount;i++)
				{
					int iRef=i;
					if ((i+m_dsRowLabelCount<m_rowLabelOrdinal))
						iRef=i+m_dsRowLabelCount;
					else if (m_rowLabelOrdinal-i>0)
						iRef=m_dsRowLabelCount-(m_rowLabelOrdinal-i);
					// Attribute objects move with their columns, carrying the gaps set during
					// initialisation.
					newColumnAttributes[i]=m_columnAttributes[iRef];
					for (int j=0;j<m_rowCount;j++)
					{
						newCells[i,j]=m_cells[iRef,j];
					}
				}
				m_columnAttributes=newColumnAttributes;
				m_cells=newCells;
			}
			catch (Exception e)
			{
				Logger.LogError(e,CYNEZALogLevel.DisplayAndLog);
			}
		}

		/// <summary>
		/// Returns the first row whose attributes Equals the reference, or -1. Header rows share
		/// attribute objects, so a header reference finds the first copy.
		/// </summary>
		public int GetRowOrdinal(RowColumnAttributes reference)
		{
			for (int j=0;j<m_rowCount;j++)
			{
				if (m_rowAttributes[j].Equals(reference))
					return j;
			}
			return -1;
		}

		/// <summary>
		/// Returns null for ordinals outside the grid; with relocated labels the column is shifted
		/// by one on either side of the label position before the lookup.
		/// </summary>
		public DocField GetCell(int columnOrdinal,int rowOrdinal)
		{
			if (columnOrdinal<0 || rowOrdinal<0  || columnOrdinal>m_columnCount-1 || rowOrdinal>m_rowCount-1)
				return null;
			if (m_rowLabelOrdinal>0)
			{
				if (columnOrdinal<this.m_rowLabelOrdinal-1)
					columnOrdinal++;
				else if (columnOrdinal>m_rowLabelOrdinal)
					columnOrdinal--;
			}
			try
			{
				return m_cells[columnOrdinal,rowOrdinal];
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Applies stored formats to the finished grid. Column attributes come from column members
		/// first, then from the table-level "C" entry, which overrides them. Data cell styles
		/// follow this order: cell entry, column entry when column formats take precedence, row
		/// entry, column entry. Row member formats then style every cell unless a column formatter
		/// takes precedence, otherwise the column member format does.
		/// </summary>
		public void ApplyFormats()
		{
			if (m_cells.Length==0)
				return;
			CellFormatInfo columnCFormat=null;
			CellFormatInfo columnRFormat=null;
			CellFormatInfo rowCFormat=null;
			CellFormatInfo rowRFormat=null;
			CellFormatInfo cellFormat=null;

			// for each column
			for (int i=0;i<m_columnCount;i++)
			{
				// for all column members, check the Member Properties for style info
				if (i>=m_dsRowLabelCount)
				{
					// When several column-label levels have member entries, the last one found
					// wins.
					for (int j=0;j<m_dsColumnLabelCount;j++)
					{
						if (m_headerCells[i,j].Properties!=null && m_headerCells[i,j].Properties.ContainsKey("UniqueName"))
						{
							string key=(string)m_headerCells[i,j].Properties["UniqueName"];
							if (m_memberProperties.ContainsKey(key))
							{
								RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_memberProperties[key];
								if (rInfo.CellFormatInfo!=null)
									columnRFormat=rInfo.CellFormatInfo;
								// A member's size mode applies unless it is NotSet or Ignore, and
								// a non-zero gap replaces the column's gap.
								if (rInfo.AutoSize!=RowColumnSize.NotSet && rInfo.AutoSize!=RowColumnSize.Ignore)
								{
									m_columnAttributes[i].AutoSize=rInfo.AutoSize;
									m_columnAttributes[i].Size=rInfo.Size;
								}
								if (rInfo.SpaceBefore!=0)
									m_columnAttributes[i].SpaceBefore=rInfo.SpaceBefore;
							}
						}
					}
				}
				// check the column attribs stored at the table level - CFormat eg. $"C"+i.ToString()
				string columnKey="C"+i.ToString();
				if (m_rowColumnProperties.ContainsKey(columnKey))
				{
					// The table-level column entry replaces every column attribute
					// unconditionally.
					RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(m_rowColumnProperties.IndexOfKey(columnKey));
					m_columnAttributes[i].AutoSize=rInfo.AutoSize;
					m_columnAttributes[i].FormatString=rInfo.FormatString;
					m_columnAttributes[i].Headers=rInfo.Headers;
					m_columnAttributes[i].HardBreak=rInfo.PageBreak;
					m_columnAttributes[i].Size=rInfo.Size;
					m_columnAttributes[i].SpaceBefore=rInfo.SpaceBefore;
					if (rInfo.CellFormatInfo!=null)
						columnCFormat=rInfo.CellFormatInfo;
				}

				// for each row
				for (int j=0;j<m_rowCount;j++)
				{
					// for all row members, check the Member Properties for style info
					for (int k=0;k<m_dsRowLabelCount;k++)
					{
						if (m_cells[k,j].Properties!=null && m_cells[k,j].Properties.ContainsKey("UniqueName"))
						{
							string key=(string)m_cells[k,j].Properties["UniqueName"];
							if (m_memberProperties.ContainsKey(key))
							{
								RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_memberProperties[key];
								rowCFormat=rInfo.CellFormatInfo;
							}
						}
					}
					// check the row attribs stored at the table level - RFormat eg. $"R"+j.ToString()
					string rowKey="R"+j.ToString();
					// Row entries are applied once, on the first column, and only their
					// non-default fields: a size mode other than LargestHeader, a non-null format,
					// set flags, a size other than 10 and a non-zero gap.
					if (i==0 && m_rowColumnProperties.ContainsKey(rowKey))
					{
						RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(m_rowColumnProperties.IndexOfKey(rowKey));
						if (rInfo.AutoSize!=RowColumnSize.LargestHeader)
							m_rowAttributes[j].AutoSize=rInfo.AutoSize;
						if (rInfo.FormatString!=null)
							m_rowAttributes[j].FormatString=rInfo.FormatString;
						if (rInfo.Headers==true)
							m_rowAttributes[j].Headers=true;
						if (rInfo.PageBreak==true)
							m_rowAttributes[j].HardBreak=true;
						if (rInfo.Size!=10)
							m_rowAttributes[j].Size=rInfo.Size;
						if (rInfo.SpaceBefore!=0)
							m_rowAttributes[j].SpaceBefore=rInfo.SpaceBefore;
						if (rInfo.CellFormatInfo!=null)							
							rowRFormat=rInfo.CellFormatInfo;
					}

					// check for a cell format
					if (m_cells[i,j].FieldType==DocFieldType.DataCell)
					{
						// Cell keys have the CellKey form, such as "C2::R5".
						string key3=columnKey+"::"+rowKey;
						if (m_cellProperties.ContainsKey(key3))
							cellFormat=(CellFormatInfo)m_cellProperties.GetByIndex(m_cellProperties.IndexOfKey(key3));

						// finally set the cell style and format string (font & back color to follow at some later date)
						if (cellFormat!=null)
						{
							cellFormat.SetStyle(this,m_cells,i,j);
						}
						else if (columnCFormat!=null && m_columnFormatPrecedence)
							columnCFormat.SetStyle(this,m_cells,i,j);
						else if (rowRFormat!=null)
						{
							if (columnCFormat==null || m_columnFormatPrecedence==false)
								rowRFormat.SetStyle(this,m_cells,i,j);
						}
						else if (columnCFormat!=null && m_columnFormatPrecedence==false)
							columnCFormat.SetStyle(this,m_cells,i,j);
					}
					bool doRowCFormat=false;
					if (columnCFormat!=null && columnCFormat.CellFormatter!=null && m_columnFormatPrecedence)
						doRowCFormat=true;
					if (rowCFormat!=null && !doRowCFormat)
						rowCFormat.SetStyle(this,m_cells,i,j);
					else if (columnRFormat!=null)
						columnRFormat.SetStyle(this,m_cells,i,j);
					// Per-row formats are reset before the next row, and column formats before the
					// next column.
					cellFormat=null;
					rowRFormat=null;
					rowCFormat=null;
				}
				columnCFormat=null;
				columnRFormat=null;
			}
		}

		/// <summary>
		/// Builds link properties for data cells from their row and column members. Per row, the
		/// label cells supply a link template (a string property whose key contains the cell URL
		/// name in brackets), a list of quoted unique names and other values, and a query string of
		/// Parm0, Parm1 and so on; the header cells supply the same per column.
		/// </summary>
		private void ApplyLinks()
		{
			for (int j=0;j<m_rowCount;j++)
			{
				string lastRowHRefs="";
				string lastRowStrings="";
				string lastRowParms="";
				for (int i=0;i<m_columnCount;i++)
				{
					if (i<m_dsRowLabelCount) // only for row labels
					{
						if (m_cells[i,j].Properties!=null)
						{
							for (int x=0;x<m_cells[i,j].Properties.Count;x++)
							{
								if (((string)m_cells[i,j].Properties.GetKey(x)).IndexOf("["+this.m_cellurl+"]")>=0 && m_cells[i,j].Properties.GetByIndex(x).GetType()==typeof(string))
									lastRowHRefs=(string)m_cells[i,j].Properties.GetByIndex(x);
							}
							lastRowStrings+=", \""+(string)m_cells[i,j].Properties["UniqueName"]+"\"";
							for (int y=0;y<m_cells[i,j].Properties.Count;y++)
							{
								if (m_cells[i,j].Properties.GetKey(y).ToString().ToLower().IndexOf("url")==-1 && m_cells[i,j].Properties.GetKey(y).ToString().ToLower()!="uniquename")
									lastRowStrings+=", \""+(string)m_cells[i,j].Properties.GetByIndex(y)+"\"";
							}
							if (i==0)
								lastRowParms="?";
							else
								lastRowParms+="&";
							lastRowParms+="Parm"+i.ToString()+"="+Document.UrlEncode((string)m_cells[i,j].Properties["UniqueName"]);
						}
					}
					else // only for column labels
					{
						string HRef="";
						string cellStrings="";
						string cellParms="";
						for (int x=0;x<m_dsColumnLabelCount;x++)
						{
							if (m_headerCells[i, x].Properties != null)
							{
								for (int y = 0; y < m_headerCells[i, x].Properties.Count; y++)
								{
									if (((string)m_headerCells[i, x].Properties.GetKey(y)).IndexOf("[" + this.m_cellurl + "]") >= 0 && m_headerCells[i, x].Properties.GetByIndex(y).GetType() == typeof(string))
										HRef = (string)m_headerCells[i, x].Properties.GetByIndex(y);
								}
								cellStrings += ", \"" + (string)m_headerCells[i, x].Properties["UniqueName"] + "\"";
								if (x == 0)
									cellParms = "?";
								else
									cellParms += "&";
								cellParms += "Parm" + x.ToString() + "=" + Document.UrlEncode((string)m_headerCells[i, x].Properties["UniqueName"]);
							}
						}
						// A row link wins over a column link, and the result is added under the
						// Url name. A JavaScript link has the other axis's quoted names inserted
						// before each closing parenthesis; any other link gets the other axis's
						// query string, so "detail.aspx" with column members A and B becomes
						// "detail.aspx?Parm0=A&Parm1=B", values shown before encoding.
						if (lastRowHRefs.Length>0)
						{
							if (m_cells[i,j].Properties==null)
								m_cells[i,j].Properties = new SortedList();
							if (lastRowHRefs.ToUpper().IndexOf("JAVASCRIPT:")>=0)
								m_cells[i,j].Properties.Add(m_url,lastRowHRefs.Replace(")",cellStrings+")"));
							else									
								m_cells[i,j].Properties.Add(m_url,lastRowHRefs+cellParms);
						}
						else
						if (HRef.Length>0)
						{
							if (m_cells[i,j].Properties==null)
								m_cells[i,j].Properties = new SortedList();
							if (HRef.ToUpper().IndexOf("JAVASCRIPT:")>=0)
								m_cells[i,j].Properties.Add(m_url,HRef.Replace(")",lastRowStrings+")"));
							else									
								m_cells[i,j].Properties.Add(m_url,HRef+lastRowParms);
						}
					}
				}
			}
		}

		/// <summary>
		/// Key for one cell's format: column 2, row 5 gives "C2::R5", the same form ApplyFormats
		/// builds.
		/// </summary>
		private string CellKey(int i, int j)
		{
			return "C"+i.ToString()+"::R"+j.ToString();
		}

		/// <summary>
		/// Merges cells across label rows only, left to right. The first visible cell anchors; each
		/// following cell with the same text and no gap, or after a chart, is absorbed, as is every
		/// collapsed-label or comment cell. The anchor grows by each absorbed width, and XlColspan
		/// counts absorbed cells plus one per gap: header cells Q1, Q1, Q2 of width 20 give a Q1
		/// anchor 40 wide with span 2.
		/// </summary>
		private void MergeCellsColumns()
		{
			DocField prevCell=null;
			int lastCellOrdinal=0;
			for (int j=0;j<m_rowCount;j++)
			{
				this.m_currentRowOrdinal=j;
				prevCell=null;
				if (m_rowAttributes[j].Label)
				{
					for (int i=0;i<m_columnCount;i++)
					{
						this.m_currentColumnOrdinal=i;
						if (prevCell==null && m_columnAttributes[i].AutoSize!=RowColumnSize.Hidden)
						{
							prevCell=m_cells[i,j];
							m_cells[i,j].XlColspan=1;
							lastCellOrdinal=i;
						}
						else if (prevCell!=null)
						{
							if (m_cells[i,j].Text==prevCell.Text && (m_columnAttributes[i].SpaceBefore==0 || prevCell.GetType()==typeof(DocChart)) && m_columnAttributes[i].AutoSize!=RowColumnSize.Hidden || m_cells[i,j].FieldType==DocFieldType.CollapsedLabel || m_cells[i,j].StyleName=="Comment Cell")
							{
								// if we are doing comments then only merge cells if the previous field above has the same value
								if (j>0)
								{
									// Below the first row a merge also needs the cells above to
									// agree, unless the anchor is a chart or collapsed label or
									// the cell above is not a data cell, so spans nest under the
									// spans above them.
									if (m_cells[i,j-1].Text==m_cells[lastCellOrdinal,j-1].Text || prevCell.GetType()==typeof(DocChart) || prevCell.FieldType==DocFieldType.CollapsedLabel || m_cells[i,j-1].FieldType!=DocFieldType.DataCell)
									{
										m_cells[i,j].AnchorElement=prevCell;
										prevCell.Width=prevCell.Width+m_cells[i,j].Width;
										prevCell.XlColspan=(short)(prevCell.XlColspan+1);
										// For comment cells with CommentSpace zero the gap width
										// is not added to the anchor.
										if (m_cells[i,j].Style.Name!="Comment Cell" || m_commentSpace!=0f)
										{
											prevCell.Width=prevCell.Width+m_columnAttributes[i].SpaceBefore;
											if (m_columnAttributes[i].SpaceBefore>0)
												prevCell.XlColspan=(short)(prevCell.XlColspan+1);
										}
									}
									else
									{
										prevCell=m_cells[i,j];								
										lastCellOrdinal=i;
									}

								}
								else
								{
									// we are on the first row so merge everything
									m_cells[i,j].AnchorElement=prevCell;
									prevCell.Width=prevCell.Width+m_cells[i,j].Width;
									prevCell.XlColspan=(short)(prevCell.XlColspan+1);
									prevCell.Width=prevCell.Width+m_columnAttributes[i].SpaceBefore;
									if (m_columnAttributes[i].SpaceBefore>0)
										prevCell.XlColspan=(short)(prevCell.XlColspan+1);
								}
							}
							else
							{
								prevCell=m_cells[i,j];								
								m_cells[i,j].XlColspan=1;
								lastCellOrdinal=i;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges runs of equal row-label text down each label column except the innermost, for
		/// rows with no gap and the same label flag. Inner columns merge only where the column to
		/// their left also continues, so spans nest.
		/// </summary>
		private void MergeCellsRows()
		{
			DocField prevCell=null;
			int lastCellOrdinal=0;
			for (int i=this.m_rowLabelOrdinal;i<this.m_rowLabelOrdinal+m_dsRowLabelCount-1;i++)
			{
				if (i>=m_columnCount)
					return;
				this.m_currentColumnOrdinal=i;
				prevCell=m_cells[i,0];
				lastCellOrdinal=0;
				for (int j=1;j<m_rowCount;j++)
				{
					this.m_currentRowOrdinal=j;
					if (m_cells[i,j].FieldType==DocFieldType.RowLabel && m_cells[i,j].Text==prevCell.Text && m_rowAttributes[j].SpaceBefore==0 && m_rowAttributes[j].Label==m_rowAttributes[lastCellOrdinal].Label)
					{
						if (i>m_rowLabelOrdinal)
						{
							if (m_cells[i-1,j].Text==m_cells[i-1,lastCellOrdinal].Text)
							{
								m_cells[i,j].AnchorElement=prevCell;
								prevCell.Height=prevCell.Height+m_cells[i,j].Height;
								prevCell.XlRowspan=(short)(prevCell.XlRowspan+1);
							}
							else
							{
								prevCell=m_cells[i,j];								
								m_cells[i,j].XlRowspan=1;
								lastCellOrdinal=j;
							}
						}
						else
						{
							m_cells[i,j].AnchorElement=prevCell;
							prevCell.Height=prevCell.Height+m_cells[i,j].Height;
							prevCell.XlRowspan=(short)(prevCell.XlRowspan+1);
						}
					}
					else
					{
						prevCell=m_cells[i,j];								
						m_cells[i,j].XlRowspan=1;
						lastCellOrdinal=j;
					}
					// A page-break row ends the run: the next row starts a new anchor and is
					// skipped, so no span crosses a page.
					if (m_rowAttributes[j].PageBreak==true && j<m_rowCount-1)
					{
						// move through here one single step
						prevCell=m_cells[i,j+1];
						m_cells[i,j+1].XlRowspan=1;
						lastCellOrdinal=j;
						j++;
					}
				}
			}
		}

		/// <summary>
		/// Sets soft page breaks by counting label changes, plus level-change hard breaks and gaps,
		/// on the data rows before any rows are inserted. The guards return without changes when
		/// the grid is empty or its sizes disagree, logging a code in the latter case.
		/// </summary>
		private void SetPageBreaks()
		{
			if (m_cells==null ||  m_cells.Length==0 || m_rowAttributes==null  || m_columnAttributes==null || m_dsColumnLabelCount<=0 || m_dsRowLabelCount<=0 || m_columnCount==0 || m_rowCount==0)
				return;
			if (m_rowCount>m_rowAttributes.Length)
			{
				Logger.LogError(new Exception("DocTable::SetPageBreaks:1"),CYNEZALogLevel.LogOnly);
				return;
			}
			if (m_columnCount>m_columnAttributes.Length)
			{
				Logger.LogError(new Exception("DocTable::SetPageBreaks:2"),CYNEZALogLevel.LogOnly);
				return;
			}
			if (m_rowCount*m_columnCount>m_cells.Length)
			{
				Logger.LogError(new Exception("DocTable::SetPageBreaks:3"),CYNEZALogLevel.LogOnly);
				return;
			}

			// set the pagebreaks
			int blockOrdinal=0;
			int pageBreakValue=0;
			for (int i=0;i<m_dsRowLabelCount;i++)
			{
				// blockOrdinal numbers the label columns from the innermost (0) outward and picks
				// the matching PageBreakBlocks value.
				blockOrdinal=m_dsRowLabelCount-i-1;
				if (blockOrdinal<3)
					pageBreakValue=this.m_pageBreakBlocks[blockOrdinal];
				else
					pageBreakValue=1;
				if (pageBreakValue>0)
				{
					int count=0;
					if (this.RowCount>m_dsColumnLabelCount)
					{
						DocField prevCell=m_cells[i,0];
						for (int j=1;j<m_rowCount;j++)
						{
							if (j>0 && m_breakOnLevel && m_cells[i,j].Level>m_cells[i,j-1].Level)
							{
								m_rowAttributes[j-1].HardBreak=true;
								count=0;
							}

							// Level-change gaps always look at the innermost label column,
							// whichever column i is being counted.
							if (j>0 && m_spaceBeforeLevelChangeRows>0 && m_cells[m_dsRowLabelCount-1,j].Level<m_cells[m_dsRowLabelCount-1,j-1].Level)
							{
								m_rowAttributes[j].SpaceBefore=m_spaceBeforeLevelChangeRows;
							}

							if (j>0 && j<m_rowCount-1 && m_spaceAfterLevelChangeRows>0 && m_rowAttributes[j].PageBreak==false)
							{
								if (m_cells[m_dsRowLabelCount-1,j].Level<m_cells[m_dsRowLabelCount-1,j-1].Level)
								{
									int ordinal=j;
									if (ordinal<m_rowCount-1)
									{
										m_rowAttributes[ordinal+1].SpaceBefore=m_spaceAfterLevelChangeRows;
									}
								}
							}

							// With PageBreakBlocks0 of 2 and innermost labels A, A, B, C, the
							// change to B counts 1 and the change to C counts 2, so row 2 gets a
							// soft break captioned C and the count restarts.
							if (m_cells[i,j].Text!=prevCell.Text)
							{
								prevCell=m_cells[i,j];
								count++;
								if (count==pageBreakValue)
								{
									m_rowAttributes[j-1].SoftBreak=true;
									m_rowAttributes[j-1].PageBreakCaption=m_cells[i,j].FormattedText;
									count=0;
								}
							}
							// After a row that already breaks, counting restarts and the next row
							// becomes the new reference.
							if (m_rowAttributes[j].PageBreak)
							{
								count=0;
								j++;
								if (j<m_rowCount)
									prevCell=m_cells[i,j];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds member comments according to ShowCommentsRows: a comment row after each group of
		/// the outer row labels, always or only when a comment exists, or, for tooltips, properties
		/// on the label cells.
		/// </summary>
		private void InsertComments()
		{
			switch (this.m_showCommentsRows)
			{
				case (CommentStyle.GroupAlways):
				{
					// work up each row label (except the last one which is the innermost label) checking for 
					// changes in a dimension, where a change is found we add a row and insert the cell comment
					for (int i=0;i<m_dsRowLabelCount-1;i++)
					{
						for (int j=1;j<m_rowCount;j++)
						{
							// A group ends where Data changes or at the last row; at the last row
							// j moves past it so the comment row follows the final row.
							if (m_cells[i,j].Data.ToString()!=m_cells[i,j-1].Data.ToString() || j==m_rowCount-1)
							{
								if (j==m_rowCount-1)
									j++;
								// get the comment
								string comment="";
								// The comment comes from the member of the group's last row,
								// through its CellFormatInfo.
								DocField cell=m_cells[i,j-1];
								if (cell.Properties!=null)
								{
									if (cell.Properties.ContainsKey("UniqueName"))
									{
										string key=(string)cell.Properties["UniqueName"];
										if (m_memberProperties.ContainsKey(key))
										{
											RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_memberProperties[key];
											// A member format without a CellFormatInfo gives no
											// comment.
											if (rInfo.CellFormatInfo!=null)
												comment = rInfo.CellFormatInfo.Comment;
										}
									}
								}
								this.InsertRow(j-1,false);
								for (int k=0;k<this.ColumnCount;k++)
								{
									// The title is prefixed, with each backslash-n sequence turned
									// into a line break.
									if (this.m_commentTitle!=null && this.m_commentTitle.Length>0)
										this.m_cells[k,j].Data=this.m_commentTitle.Replace("\\n","\n")+comment;
									else
										this.m_cells[k,j].Data=comment;
									this.m_cells[k,j].StyleName="Comment Cell";
								}
								this.m_rowAttributes[j].Label=true;
								this.m_rowAttributes[j].AutoSize=RowColumnSize.LargestAny;
								// A positive CommentSpace fixes the row height; zero lets the row
								// size to the comment.
								if (this.m_commentSpace>0)
								{
									this.m_rowAttributes[j].AutoSize=RowColumnSize.Fixed;
									this.m_rowAttributes[j].Size=this.m_commentSpace;
								}
								// If the group's last row breaks a page, its soft break moves to
								// the comment row so the comment stays with its group.
								if (this.m_rowAttributes[j-1].PageBreak)
								{
									this.m_rowAttributes[j-1].SoftBreak=false;
									this.m_rowAttributes[j].SoftBreak=true;
								}
								// Skips the inserted row.
								j++;
							}
						}
					}
					break;
				}
				case (CommentStyle.GroupConditional):
				{
					// work up each row label (except the last one which is the innermost label) checking for 
					// changes in a dimension, where a change is found we add a row and insert the cell comment
					for (int i=0;i<m_dsRowLabelCount-1;i++)
					{
						for (int j=1;j<m_rowCount;j++)
						{
							if (m_cells[i,j].Data.ToString()!=m_cells[i,j-1].Data.ToString() || j==m_rowCount-1)
							{
								if (j==m_rowCount-1)
									j++;
								// get the comment
								string comment="";
								DocField cell=m_cells[i,j-1];
								if (cell.Properties!=null)
								{
									if (cell.Properties.ContainsKey("UniqueName"))
									{
										string key=(string)cell.Properties["UniqueName"];
										if (m_memberProperties.ContainsKey(key))
										{
											RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_memberProperties[key];
											if (rInfo.CellFormatInfo!=null)
												comment = rInfo.CellFormatInfo.Comment;
										}
									}
								}
								// Conditional mode inserts a row only when the member has a
								// non-empty comment.
								if (comment!=null && comment.Length>0)
								{
									this.InsertRow(j-1,false);
									for (int k=0;k<this.ColumnCount;k++)
									{
										if (this.m_commentTitle!=null && this.m_commentTitle.Length>0)
											this.m_cells[k,j].Data=this.m_commentTitle.Replace("\\n","\n")+comment;
										else
											this.m_cells[k,j].Data=comment;
										this.m_cells[k,j].StyleName="Comment Cell";
									}
									this.m_rowAttributes[j].Label=true;
									this.m_rowAttributes[j].AutoSize=RowColumnSize.LargestAny;
									if (this.m_commentSpace>0)
									{
										this.m_rowAttributes[j].AutoSize=RowColumnSize.Fixed;
										this.m_rowAttributes[j].Size=this.m_commentSpace;
									}
									if (this.m_rowAttributes[j-1].PageBreak)
									{
										this.m_rowAttributes[j-1].SoftBreak=false;
										this.m_rowAttributes[j].SoftBreak=true;
									}
									j++;
								}
							}
						}
					}
					break;
				}
				case (CommentStyle.Tooltip):
				{
					// work up each row label (except the last one which is the innermost label) and attach
					// any member comment to the label cells of the same row
					for (int i=0;i<m_dsRowLabelCount-1;i++)
					{
						for (int j=0;j<m_rowCount;j++)
						{
							string comment="";
							DocField cell=m_cells[i,j];
							if (cell.Properties!=null)
							{
								if (cell.Properties.ContainsKey("UniqueName"))
								{
									string key=(string)cell.Properties["UniqueName"];
									if (m_memberProperties.ContainsKey(key))
									{
										RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_memberProperties[key];
										if (rInfo.CellFormatInfo!=null)
											comment = rInfo.CellFormatInfo.Comment;
										if (comment!=null && comment.Length>0)
										{
											// The comment is stored on every label cell of the row
											// under the member's Data text, replacing any earlier
											// value.
											for (int k=0;k<m_dsRowLabelCount;k++)
											{
												// add this comment to the current cell (and all other cells that reference it as a member - ie the label cells on the same line)
												DocField docField=m_cells[k,j];
												if (docField.Properties==null)
													docField.Properties=new SortedList();
												string currentKey=cell.Data.ToString();
												if (docField.Properties.ContainsKey(currentKey))
													docField.Properties.SetByIndex(docField.Properties.IndexOfKey(currentKey),comment);
												else
													docField.Properties.Add(currentKey,comment);
											}
										}
									}
								}
							}
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Builds one chart per group and inserts a chart row and column-label rows for each. With
		/// several row labels, groups follow the second-innermost label column; otherwise the whole
		/// table is one chart. The Chart display style hides the charted rows so only the charts
		/// remain.
		/// </summary>
		private void InsertCharts()
		{
			ArrayList chartRows=new ArrayList();
			if (m_dsRowLabelCount>1)
			{
				int j=m_rowLabelOrdinal+m_dsRowLabelCount-2;
				if (RowCount>0)
				{
					DocChart chart = new DocChart(this,this.m_chartStyle);
					int firstRow=0;
					DocField prevCell=m_cells[j,0];
					for (int i=1;i<m_rowCount;i++)
					{
						// Only non-label rows feed the chart.
						if (!m_rowAttributes[i].Label)
						{
							DocField[] cells = new DocField[m_columnCount];
							for (int k=0;k<m_columnCount;k++)
								cells[k]=m_cells[k,i];
							chart.AddRow(cells);
							if (this.m_displayStyle==DocTableDisplayStyle.Chart)
								m_rowAttributes[i].AutoSize=RowColumnSize.Hidden;
						}
						// A change of group text closes the current chart at its first row and
						// starts a new one.
						if (m_cells[j,i].Text!=prevCell.Text)
						{
							chartRows.Add(new ChartReference(firstRow,chart));
							prevCell=m_cells[j,i];
							chart = new DocChart(this,this.m_chartStyle);
							firstRow=i;
						}
					}
					chartRows.Add(new ChartReference(firstRow,chart));
				}
			}
			else
			{
				DocChart chart = new DocChart(this,this.m_chartStyle);
				for (int i=0;i<m_rowCount;i++)
				{
					if (!m_rowAttributes[i].Label)
					{
						DocField[] cells = new DocField[m_columnCount];
						for (int k=0;k<m_columnCount;k++)
							cells[k]=m_cells[k,i];
						chart.AddRow(cells);
						if (this.m_displayStyle==DocTableDisplayStyle.Chart)
							m_rowAttributes[i].AutoSize=RowColumnSize.Hidden;
					}
				}
				chartRows.Add(new ChartReference(0,chart));
			}

			// loop in reverse so that inserting rows works ok (ordinals won't change
			for (int i=chartRows.Count-1;i>=0;i--)
			{
				ChartReference chartReference=(ChartReference)chartRows[i];
				DocChart docChart=chartReference.Chart;
				int refOrdinal=chartReference.RefOrdinal;
				int ordinal=refOrdinal;
				// With HeaderAfterLabels the chart row goes after the group's label rows.
				if (this.m_headerAfterLabels)
				{
					while (m_rowAttributes[ordinal].Label)
						ordinal++;
				}
				this.InsertRow(ordinal,true);
				m_rowAttributes[ordinal].Label=true;
				m_rowAttributes[ordinal].AutoSize=RowColumnSize.LargestAny;
				for (int j=0;j<m_dsRowLabelCount-1;j++)
					m_cells[j,ordinal].Data="";
				// The chart object replaces the innermost label cell, and that cell and those
				// after it get the same placeholder data so MergeCellsColumns can join them into
				// one span.
				for (int j=m_dsRowLabelCount-1;j<m_columnCount;j++)
				{
					if (j==m_dsRowLabelCount-1)
					{
						m_cells[j,ordinal]=docChart;
					}
					m_cells[j,ordinal].Data="@@@Chart@@@";
				}

				// Column-label rows follow for each label level, built from the dataset. Chart
				// rows are label rows, so with HeaderAfterLabels the labels land below the chart;
				// otherwise each insertion at the chart's position pushes it down and the labels
				// end up above it.
				for (int k=0;k<this.m_dsColumnLabelCount;k++)
				{
					int nOrdinal=refOrdinal+k;
					if (this.m_headerAfterLabels)
					{
						while (m_rowAttributes[nOrdinal].Label)
							nOrdinal++;
					}
					this.InsertRow(nOrdinal,true);

					for (int j=0;j<m_columnCount;j++)
					{
						m_rowAttributes[nOrdinal].Label=true;
						m_rowAttributes[nOrdinal].AutoSize=RowColumnSize.LargestAny;
						m_cells[j,nOrdinal].ColumnOrdinal=j; 
						m_cells[j,nOrdinal].RowOrdinal=k;
						if (j<m_dsRowLabelCount)
						{
							m_cells[j,nOrdinal].Data="";
							m_cells[j,nOrdinal].StyleName="Table Dead Cell";
							m_cells[j,nOrdinal].Multiline=true;
							m_cells[j,nOrdinal].FieldType=DocFieldType.DeadCell;
						}
						else
						{
							DataField d=m_dataset.GetData(j,k);
							m_cells[j,nOrdinal].CopyDocField(d);
							m_cells[j,nOrdinal].Style=TableStyles.TableLabelColumn;
							m_cells[j,nOrdinal].Multiline=true;
							m_cells[j,nOrdinal].FieldType=DocFieldType.ColumnLabel;
						}
					}
				}
			}

		}

		/// <summary>
		/// Copies the column-label rows into the body according to ColumnHeaders. Rows are walked
		/// bottom-up so insertions do not shift rows still to be visited, and each inserted row
		/// reuses the shared header attributes.
		/// </summary>
		private void InsertColumnHeaders()
		{
			RowColumnFormatInfo rInfo=null;
			if (this.m_columnHeaders==ColumnHeaders.PageBreak)
			{
				// PageBreak mode: after each row that breaks a page or whose member asks for
				// headers, the label rows are inserted; none follow the final row, and row 0 gets
				// them above it.
				for (int i=m_rowCount-1;i>=0;i--)
				{
					if (m_dsRowLabelCount>0)
					{
						// A member's Headers setting, taken from the innermost row label, is
						// copied into the row attributes first.
						int j=m_dsRowLabelCount-1;
						if (m_cells[j,i].Properties!=null && m_cells[j,i].Properties.ContainsKey("UniqueName"))
						{
							string key=(string)m_cells[j,i].Properties["UniqueName"];
							if (m_memberProperties.ContainsKey(key))
							{
								rInfo=(RowColumnFormatInfo)m_memberProperties[key];
								m_rowAttributes[i].Headers=rInfo.Headers;
							}
						}
					}
					if (m_rowAttributes[i].PageBreak || m_rowAttributes[i].Headers)
					{
						for (int j=0;j<m_dsColumnLabelCount;j++)
						{
							int origOrdinal=i+j+1;
							if (origOrdinal>=this.RowCount)
								break;
							int ordinal=i+j+1;
							if (this.m_headerAfterLabels)
							{
								while (m_rowAttributes[ordinal].Label)
									ordinal++;
							}
							InsertRow(ordinal-1,false);
							m_rowAttributes[ordinal]=this.m_headerRowAttributes[j];
							for (int k=0;k<this.m_columnCount;k++)
							{
								m_cells[k,ordinal].Copy(m_headerCells[k,j]);
							}
						}
					}
					else if (i==0)
					{
						for (int j=0;j<this.m_dsColumnLabelCount;j++)
						{
							int ordinal=i+j;
							if (this.m_headerAfterLabels)
							{
								while (m_rowAttributes[ordinal].Label)
									ordinal++;
							}
							InsertRow(ordinal,true);
							m_rowAttributes[ordinal]=this.m_headerRowAttributes[j];
							for (int k=0;k<this.m_columnCount;k++)
							{
								m_cells[k,ordinal].Copy(m_headerCells[k,j]);
								m_cells[k,ordinal].ColumnOrdinal=k;
								m_cells[k,ordinal].RowOrdinal=j;
							}
						}
					}
				}
			}
			else if (this.m_columnHeaders==ColumnHeaders.TableStart)
			{
				// TableStart mode: label rows once at the top, then after each row whose member
				// asks for headers.
				for (int j=0;j<this.m_dsColumnLabelCount;j++)
				{
					int ordinal=j;
					if (this.m_headerAfterLabels)
					{
						while (m_rowAttributes[ordinal].Label)
							ordinal++;
					}
					InsertRow(ordinal,true);
					m_rowAttributes[ordinal]=this.m_headerRowAttributes[j];
					for (int k=0;k<this.m_columnCount;k++)
					{
						m_cells[k,ordinal].Copy(m_headerCells[k,j]);
						m_cells[k,ordinal].ColumnOrdinal=k;
						m_cells[k,ordinal].RowOrdinal=j;
					}
				}

				for (int i=m_rowCount-1;i>=0;i--)
				{
					if (m_dsRowLabelCount>0)
					{
						int j=m_dsRowLabelCount-1;
						if (m_cells[j,i].Properties!=null && m_cells[j,i].Properties.ContainsKey("UniqueName"))
						{
							string key=(string)m_cells[j,i].Properties["UniqueName"];
							if (m_memberProperties.ContainsKey(key))
							{
								rInfo=(RowColumnFormatInfo)m_memberProperties[key];
								m_rowAttributes[i].Headers=rInfo.Headers;
							}
						}
					}
					
					if (m_rowAttributes[i].Headers)
					{
						for (int j=0;j<this.m_dsColumnLabelCount;j++)
						{
							int origOrdinal=i+j+1;
							if (origOrdinal>=this.RowCount)
								break;
							int ordinal=i+j+1;
							if (this.m_headerAfterLabels)
							{
								while (m_rowAttributes[ordinal].Label)
									ordinal++;
							}
							InsertRow(ordinal-1,false);
							m_rowAttributes[ordinal]=this.m_headerRowAttributes[j];
							for (int k=0;k<this.m_columnCount;k++)
							{
								m_cells[k,ordinal].Copy(m_headerCells[k,j]);
								m_cells[k,ordinal].ColumnOrdinal=k;
								m_cells[k,ordinal].RowOrdinal=i;
							}
						}
					}
					
				}
			}
			else if (this.m_columnHeaders==ColumnHeaders.Group)
			{
				// Group mode: with several row labels, label rows go before each detail block,
				// found where a non-label row follows a label row, or before a row whose member
				// asks for headers; they are also placed at the top in every case.
				if (this.m_dsRowLabelCount>1)
				{
					for (int i=m_rowCount-1;i>1;i--)
					{
						int j=m_dsRowLabelCount-1;
						if (m_cells[j,i].Properties!=null && m_cells[j,i].Properties.ContainsKey("UniqueName"))
						{
							string key=(string)m_cells[j,i].Properties["UniqueName"];
							if (m_memberProperties.ContainsKey(key))
							{
								rInfo=(RowColumnFormatInfo)m_memberProperties[key];
								m_rowAttributes[i].Headers=rInfo.Headers;
							}
						}
						if ((!m_rowAttributes[i].Label && m_rowAttributes[i-1].Label) || m_rowAttributes[i].Headers)
						{
							for (int k=0;k<this.m_dsColumnLabelCount;k++)
							{
								int ordinal=i+k;
								if (this.m_headerAfterLabels)
								{
									while (m_rowAttributes[ordinal].Label)
										ordinal++;
								}
								InsertRow(ordinal,true);
								if (k==0 && m_rowAttributes[i+1].SpaceBefore>0)
								{
									m_rowAttributes[i].SpaceBefore=m_rowAttributes[i+1].SpaceBefore;
									m_rowAttributes[i+1].SpaceBefore=0;
								}
								m_rowAttributes[ordinal]=this.m_headerRowAttributes[k];
								for (int q=0;q<this.m_columnCount;q++)
								{
									m_cells[q,ordinal].Copy(m_headerCells[q,k]);
									m_cells[q,ordinal].ColumnOrdinal=q;
									m_cells[q,ordinal].RowOrdinal=k;
								}
							}
						}
					}
				}
				for (int j=0;j<this.m_dsColumnLabelCount;j++)
				{
					int ordinal=j;
					if (this.m_headerAfterLabels)
					{
						while (m_rowAttributes[ordinal].Label)
							ordinal++;
					}
					this.InsertRow(ordinal,true);
					m_rowAttributes[ordinal]=this.m_headerRowAttributes[j];
					for (int k=0;k<this.m_columnCount;k++)
					{
						m_cells[k,ordinal].Copy(m_headerCells[k,j]);
						m_cells[k,ordinal].ColumnOrdinal=k;
						m_cells[k,ordinal].RowOrdinal=j;
					}
				}
			}
		}

		private void CopyRow(int fromOrdinal, int toOrdinal)
		{
			for (int i=0;i<m_columnCount;i++)
			{
				m_cells[i,toOrdinal].Copy(m_cells[i,fromOrdinal]);
			}
			m_rowAttributes[toOrdinal].Copy(m_rowAttributes[fromOrdinal]);
		}

		/// <summary>
		/// Returns the format for the cell last recorded in the current ordinals: a non-null row
		/// format, else a non-empty column format, else the table default.
		/// </summary>
		public string GetFormatString()
		{
			if (this.m_currentRowOrdinal<m_rowAttributes.Length && m_rowAttributes[this.m_currentRowOrdinal].FormatString!=null)
				return m_rowAttributes[this.m_currentRowOrdinal].FormatString;
			if (this.m_currentColumnOrdinal<m_columnAttributes.Length && m_columnAttributes[this.m_currentColumnOrdinal].FormatString!=null && m_columnAttributes[this.m_currentColumnOrdinal].FormatString.Length>0)
				return m_columnAttributes[this.m_currentColumnOrdinal].FormatString;
			return m_formatString;
		}

		/// <summary>
		/// Scales the table to the paper width between margins and never above 1: paper 210 wide
		/// with margins 20 and 20 and a table 200 wide gives 0.85.
		/// </summary>
		public override void RenderHtml(System.Web.UI.HtmlTextWriter writer,int lowIncrementRow,int highIncrementRow)
		{
			float scale=(float)(this.Section.Paper.Size.Width-(this.Section.Paper.LeftMargin+this.Section.Paper.RightMargin))/this.Width;
			if (scale>1)
				scale=1;
			RenderHtml(writer,lowIncrementRow,highIncrementRow,scale);
		}

		/// <summary>
		/// Writes the rows after lowIncrementRow through highIncrementRow as an HTML table; lengths
		/// are divided by 10 and written in centimetres.
		/// </summary>
		public void RenderHtml(System.Web.UI.HtmlTextWriter writer,int lowIncrementRow,int highIncrementRow,float scaleToFit)
		{
			if (m_rowCount==0)
				return;
			this.ScaleToFit=scaleToFit;
			if (this.ScaleToFit>1)
				this.ScaleToFit=1;
			writer.WriteLine("<div align='"+this.Style.Align.ToString()+"'>");
			if (this.Section.Document.HTMLTableLayoutStyle==HTMLTableLayout.Fixed ||m_tableLayoutFixed)
				writer.WriteLine("<table style='border-collapse:collapse; table-layout:fixed; width:"+Math.Round((double)(scaleToFit*Width/10.0),3).ToString(System.Globalization.CultureInfo.InvariantCulture)+"cm' cellpadding='0' cellspacing='0'>");
			else
				writer.WriteLine("<table style='border-collapse:collapse; table-layout:auto; width:"+Math.Round((double)(scaleToFit*Width/10.0),3).ToString(System.Globalization.CultureInfo.InvariantCulture)+"cm' cellpadding='0' cellspacing='0'>");
			writer.WriteLine("<tbody>");

			int lowRow=0;
			if (lowIncrementRow>=0)
				lowRow=lowIncrementRow+1;
			for (int rowOrdinal=lowRow; rowOrdinal <= highIncrementRow; rowOrdinal++)
			{
				// handle space before
				if (m_rowAttributes[rowOrdinal].SpaceBefore>0)
					writer.Write("<tr style='height:"+Math.Round((double)(scaleToFit*m_rowAttributes[rowOrdinal].SpaceBefore/10.0),3).ToString(System.Globalization.CultureInfo.InvariantCulture)+"cm'><td><div class='cynezaHidden'>&nbsp;</div></td></tr>");

				// start row tag
				writer.WriteLine("<tr style='height: "+Math.Round((double)(scaleToFit*m_rowAttributes[rowOrdinal].Size/10),3).ToString(System.Globalization.CultureInfo.InvariantCulture)+"cm'>");
				// Gaps are written as separate spacer rows and cells, and cells absorbed by a
				// merge are skipped because their anchor spans them.
				for (int columnOrdinal=0; columnOrdinal < m_columnCount; columnOrdinal++)
				{
					m_currentColumnOrdinal=columnOrdinal;
					m_currentRowOrdinal=rowOrdinal;
					if (m_columnAttributes[columnOrdinal].AutoSize!=RowColumnSize.Hidden && m_rowAttributes[rowOrdinal].AutoSize!=RowColumnSize.Hidden && m_cells[columnOrdinal,rowOrdinal].AnchorElement==null)
					{
						// colspan counts the following cells anchored to this one, plus one for
						// each absorbed gap column because its spacer cell is spanned too; rowspan
						// counts the anchored cells below.
						int colSpanNum=columnOrdinal+1;
						int colspan=1;
						while (colSpanNum<m_columnCount)
						{
							if (m_cells[colSpanNum,rowOrdinal].AnchorElement==null)
								break;							
							if (m_cells[colSpanNum,rowOrdinal].AnchorElement.Equals(m_cells[columnOrdinal,rowOrdinal]) && m_columnAttributes[colSpanNum].AutoSize!=RowColumnSize.Hidden)
							{
								colspan++;
								if (m_columnAttributes[colSpanNum].SpaceBefore>0)
									colspan++;
							}
							colSpanNum++;
						}
						int rowSpanNum=rowOrdinal+1;
						int rowspan=1;
						while (rowSpanNum<m_rowCount)
						{
							if (m_cells[columnOrdinal,rowSpanNum].AnchorElement==null)
								break;							
							if (m_cells[columnOrdinal,rowSpanNum].AnchorElement.Equals(m_cells[columnOrdinal,rowOrdinal]))
								rowspan++;
							rowSpanNum++;
						}
							

						// handle space before
						if (m_columnAttributes[columnOrdinal].SpaceBefore>0)
							writer.Write("<td style='width:"+Math.Round((double)(scaleToFit*m_columnAttributes[columnOrdinal].SpaceBefore/10.0),3).ToString(System.Globalization.CultureInfo.InvariantCulture)+"cm'><div class='cynezaHidden'>&nbsp</div></td>");
						// write the opening <td tag
						writer.Write("<td ");
						// write the members of table (for right-click)
						if (this.Section.Document.ClipboardMode==false)
						{
							// In clipboard mode no script handlers are written.
							string rightClick="";
							bool doInvestigate=false;
							bool doSelect=false;
							bool doIsolate=false;
							bool doExpand=false;
							bool doDrillDown=false;
							bool doAddDimensionRow=false;
							bool doRemoveDimensionRow=false;
							bool doAddDimensionColumn=false;
							bool doRemoveDimensionColumn=false;
							string documentId;
							// The document is identified by its numeric id, or by its quoted,
							// URL-encoded unique name when the id is zero.
							if (this.Section.Document.DocumentId!=0)
								documentId=this.Section.Document.DocumentId.ToString();
							else 
								documentId="'"+System.Web.HttpUtility.UrlEncode(this.Section.Document.UniqueName)+"'";

							// find the section ordinal
							int sectionOrdinal=0;
							if (m_cells[columnOrdinal,rowOrdinal].Data!=null && m_cells[columnOrdinal,rowOrdinal].Data.ToString()!="No Data")
							{
								if (m_cells[columnOrdinal,rowOrdinal].FieldType==DocFieldType.RowLabel || m_cells[columnOrdinal,rowOrdinal].FieldType==DocFieldType.DataCell)
								{
									// sectionOrdinal is the table's position in the section body
									// along the Successor chain; the action flags depend on the
									// document being a query and on the navigation settings.
									int i=0;
									for (DocElement ide=this.Section.Body;ide!=null;ide=ide.Successor)
									{
										if (ide.Equals(this))
										{
											doInvestigate=this.Section.Document.DocumentType!=DocumentType.Query && this.AllowInvestigate;
											NavigationStyle navigateStyle;
											if (m_cells[columnOrdinal,rowOrdinal].FieldType==DocFieldType.RowLabel)
												navigateStyle=this.NavigateOnRows;
											else
												navigateStyle=this.NavigateOnColumns;
											doSelect=this.Section.Document.DocumentType==DocumentType.Query && this.SupportsAction(DataSetAction.SelectMember,m_cells[columnOrdinal,rowOrdinal].ColumnOrdinal,m_cells[columnOrdinal,rowOrdinal].RowOrdinal) && navigateStyle!=NavigationStyle.None;
											doIsolate=this.Section.Document.DocumentType==DocumentType.Query && this.SupportsAction(DataSetAction.Isolate,m_cells[columnOrdinal,rowOrdinal].ColumnOrdinal,m_cells[columnOrdinal,rowOrdinal].RowOrdinal) && navigateStyle!=NavigationStyle.None;
											doDrillDown=this.Section.Document.DocumentType==DocumentType.Query && this.SupportsAction(DataSetAction.DrillDown,m_cells[columnOrdinal,rowOrdinal].ColumnOrdinal,m_cells[columnOrdinal,rowOrdinal].RowOrdinal) && navigateStyle!=NavigationStyle.None;
											doExpand=this.Section.Document.DocumentType==DocumentType.Query &&  this.SupportsAction(DataSetAction.ToggleExpand,m_cells[columnOrdinal,rowOrdinal].ColumnOrdinal,m_cells[columnOrdinal,rowOrdinal].RowOrdinal)&& navigateStyle==NavigationStyle.All;
											doAddDimensionRow=this.Section.Document.DocumentType==DocumentType.Query && this.SupportsAction(DataSetAction.AddDimensionRow,m_cells[columnOrdinal,rowOrdinal].ColumnOrdinal,m_cells[columnOrdinal,rowOrdinal].RowOrdinal) && this.NavigateOnRows==NavigationStyle.All;
											doRemoveDimensionRow=this.Section.Document.DocumentType==DocumentType.Query && this.SupportsAction(DataSetAction.RemoveDimensionRow,m_cells[columnOrdinal,rowOrdinal].ColumnOrdinal,m_cells[columnOrdinal,rowOrdinal].RowOrdinal) && this.NavigateOnRows==NavigationStyle.All;
											doAddDimensionColumn=this.Section.Document.DocumentType==DocumentType.Query && this.SupportsAction(DataSetAction.AddDimensionColumn,m_cells[columnOrdinal,rowOrdinal].ColumnOrdinal,m_cells[columnOrdinal,rowOrdinal].RowOrdinal) && this.NavigateOnColumns==NavigationStyle.All;
											doRemoveDimensionColumn=this.Section.Document.DocumentType==DocumentType.Query && this.SupportsAction(DataSetAction.RemoveDimensionColumn,m_cells[columnOrdinal,rowOrdinal].ColumnOrdinal,m_cells[columnOrdinal,rowOrdinal].RowOrdinal) && this.NavigateOnColumns==NavigationStyle.All;
											sectionOrdinal=i;
											break;
										}
										i++;										
									}
									// Handlers go only on cells with a UniqueName, whose
									// apostrophes are removed before encoding so it can sit inside
									// quotes.
									if (m_cells[columnOrdinal,rowOrdinal].Properties!=null && m_cells[columnOrdinal,rowOrdinal].Properties.ContainsKey("UniqueName"))
									{
										rightClick+="oncontextmenu=\"CYNEZAContextMenu("+documentId+", "+doInvestigate.ToString().ToLower()+", "+doSelect.ToString().ToLower()+", "+doIsolate.ToString().ToLower()+", "+doDrillDown.ToString().ToLower()+","+doDrillDown.ToString().ToLower()+", "+doExpand.ToString().ToLower()+", ";
										if (m_cells[columnOrdinal,rowOrdinal].FieldType == DocFieldType.RowLabel)
											rightClick+="'row',"+doAddDimensionRow.ToString().ToLower()+","+doRemoveDimensionRow.ToString().ToLower()+",";
										else
											rightClick+="'col',"+doAddDimensionColumn.ToString().ToLower()+","+doRemoveDimensionColumn.ToString().ToLower()+",";
										rightClick+=m_cells[columnOrdinal,rowOrdinal].ColumnOrdinal.ToString()+","+m_cells[columnOrdinal,rowOrdinal].RowOrdinal.ToString()+","+sectionOrdinal.ToString()+","+this.Section.Document.Sections.FindByName(this.Section.Name).ToString()+",'"+System.Web.HttpUtility.UrlEncode(m_cells[columnOrdinal,rowOrdinal].Properties["UniqueName"].ToString().Replace("'",""))+"')\" onfocus=\"blur()\" onmousedown=\"CYNEZAHideMenu()\"";

										if (doExpand==true)
											rightClick+=" ondblclick=\"CYNEZADoubleClick("+documentId+", "+columnOrdinal.ToString()+", "+rowOrdinal.ToString()+","+sectionOrdinal.ToString()+","+this.Section.Document.Sections.FindByName(this.Section.Name).ToString()+",'"+System.Web.HttpUtility.UrlEncode(m_cells[columnOrdinal,rowOrdinal].Properties["UniqueName"].ToString().Replace("'",""))+"')\"";
									}
								}
							}
							writer.Write(rightClick);
						}

						Type t;
						if (m_cells[columnOrdinal,rowOrdinal].Data!=null)
							t = m_cells[columnOrdinal,rowOrdinal].Data.GetType();
						else
							t = typeof(System.String);
						
						bool contiguousTop=false;
						bool contiguousBottom=false;
						bool contiguousLeft=false;
						bool contiguousRight=false;
						// The contiguous flags mark edges on the table boundary or next to a gap
						// and are passed to GetTdStyle for border drawing.
						if (rowOrdinal==0 || m_rowAttributes[rowOrdinal].SpaceBefore>0)
							contiguousTop=true;
						if (rowOrdinal==m_rowCount-1 || (rowOrdinal<m_rowCount-1 && m_rowAttributes[rowOrdinal+1].SpaceBefore>0))
							contiguousBottom=true;
						if (columnOrdinal==0 || m_columnAttributes[columnOrdinal].SpaceBefore>0)
							contiguousLeft=true;
						if (columnOrdinal==m_columnCount-1 || (columnOrdinal<m_columnCount-1 && m_columnAttributes[columnOrdinal+1].SpaceBefore>0))
							contiguousRight=true;

						string tdStyle=m_cells[columnOrdinal,rowOrdinal].Style.GetTdStyle(this.ScaleToFit*this.Section.Document.DocumentToPixel(this.ScaleToFit),m_cells[columnOrdinal,rowOrdinal].BackgroundColor,t,contiguousTop,contiguousBottom,contiguousLeft,contiguousRight);
						if (colspan==1)
							tdStyle+="width:"+Math.Round((double)(scaleToFit*m_cells[columnOrdinal,rowOrdinal].Width/10.0),4).ToString(System.Globalization.CultureInfo.InvariantCulture)+"cm;'";
						else
							tdStyle+="width: "+Math.Round((double)(scaleToFit*m_cells[columnOrdinal,rowOrdinal].Width/10.0),4).ToString(System.Globalization.CultureInfo.InvariantCulture)+"cm;'";

						writer.Write(tdStyle);

						// output cell data
						if (colspan>1)
							writer.Write(" colspan='"+colspan.ToString()+"'");
						if (rowspan>1)
							writer.Write(" rowspan='"+rowspan.ToString()+"'");  

						writer.Write(">");
						m_currentColumnOrdinal=columnOrdinal;
						m_currentRowOrdinal=rowOrdinal;
						writer.Write(m_cells[columnOrdinal,rowOrdinal].Style.GetDiv(scaleToFit,m_cells[columnOrdinal,rowOrdinal].ForegroundColor));
						m_cells[columnOrdinal,rowOrdinal].RenderHtml(writer,0,0);
						writer.Write("</div>");
						writer.WriteLine("</td>");
					}
				}
				writer.WriteLine("</tr>");
				// In clipboard mode a page-break row closes the table, writes a page-break marker
				// and opens a new table.
				if (this.m_rowAttributes[rowOrdinal].PageBreak && this.Section.Document.ClipboardMode)
				{
					writer.WriteLine("</tbody>");
					writer.WriteLine("</table>");
					if (this.Section.Document.HTMLTableLayoutStyle==HTMLTableLayout.Fixed ||m_tableLayoutFixed)
						writer.WriteLine("<p>[page-break]</p><table style='border-collapse:collapse; table-layout:fixed;' cellpadding='0' cellspacing='0'>");
					else
						writer.WriteLine("<p>[page-break]</p><table style='border-collapse:collapse; table-layout:auto;' cellpadding='0' cellspacing='0'>");
					writer.WriteLine("<tbody>");
				}
			}
			writer.WriteLine("</tbody>");
			writer.WriteLine("</table>");
			writer.WriteLine("</div>");
		}

		/// <summary>
		/// Suppresses reselection on the next refresh, since a double click can change the grid,
		/// and forwards the click to the selected cell.
		/// </summary>
		public override void OnDoubleClick(DocView viewer,EventArgs e)
		{
			this.m_reSelect=false;
			if (m_selectedCell!=null)
				m_selectedCell.OnDoubleClick(viewer,e);
		}

		#region public inline query methods
		/// <summary>
		/// The navigation actions share one pattern: suppress reselection, deselect the cell, pass
		/// its dataset ordinals and unique name (null without one) to the dataset, mark the
		/// document modified and rebuild. The cell's Properties list is read without a null check.
		/// </summary>
		public void SelectMembers()
		{
			if (m_selectedCell!=null)
			{
				this.m_reSelect=false;
				if (m_selectedCell!=null)
					m_selectedCell.Selected=false;
				string uniqueName=null;
				if (m_selectedCell.Properties.ContainsKey("UniqueName"))
					uniqueName = (string)m_selectedCell.Properties["UniqueName"];
				this.DataSet.DoAction(DataSetAction.SelectMember,m_selectedCell.ColumnOrdinal,m_selectedCell.RowOrdinal,uniqueName);
				this.Section.Document.IsModified=true;
				RefreshData();
			}
		}

		/// <summary>
		/// Same pattern with the ToggleExpand action for the selected member.
		/// </summary>
		public void ToggleExpand()
		{
			if (m_selectedCell!=null)
			{
				this.m_reSelect=false;
				if (m_selectedCell!=null)
					m_selectedCell.Selected=false;
				string uniqueName=null;
				if (m_selectedCell.Properties.ContainsKey("UniqueName"))
					uniqueName = (string)m_selectedCell.Properties["UniqueName"];
				this.DataSet.DoAction(DataSetAction.ToggleExpand,m_selectedCell.ColumnOrdinal,m_selectedCell.RowOrdinal,uniqueName);
				this.Section.Document.IsModified=true;
				RefreshData();
			}
		}

		/// <summary>
		/// Same pattern with the Isolate action.
		/// </summary>
		public void Isolate()
		{
			if (m_selectedCell!=null)
			{
				this.m_reSelect=false;
				if (m_selectedCell!=null)
					m_selectedCell.Selected=false;
				string uniqueName=null;
				if (m_selectedCell.Properties.ContainsKey("UniqueName"))
					uniqueName = (string)m_selectedCell.Properties["UniqueName"];
				this.DataSet.DoAction(DataSetAction.Isolate,m_selectedCell.ColumnOrdinal,m_selectedCell.RowOrdinal,uniqueName);
				this.Section.Document.IsModified=true;
				RefreshData();
			}
		}

		/// <summary>
		/// Same pattern with the DrillUp action.
		/// </summary>
		public void DrillUp()
		{
			if (m_selectedCell!=null)
			{
				this.m_reSelect=false;
				if (m_selectedCell!=null)
					m_selectedCell.Selected=false;
				string uniqueName=null;
				if (m_selectedCell.Properties.ContainsKey("UniqueName"))
					uniqueName = (string)m_selectedCell.Properties["UniqueName"];
				this.DataSet.DoAction(DataSetAction.DrillUp,m_selectedCell.ColumnOrdinal,m_selectedCell.RowOrdinal,uniqueName);
				this.Section.Document.IsModified=true;
				RefreshData();
			}
		}

		/// <summary>
		/// Same pattern with the DrillDown action.
		/// </summary>
		public void DrillDown()
		{
			if (m_selectedCell!=null)
			{
				this.m_reSelect=false;
				if (m_selectedCell!=null)
					m_selectedCell.Selected=false;
				string uniqueName=null;
				if (m_selectedCell.Properties.ContainsKey("UniqueName"))
					uniqueName = (string)m_selectedCell.Properties["UniqueName"];
				this.DataSet.DoAction(DataSetAction.DrillDown,m_selectedCell.ColumnOrdinal,m_selectedCell.RowOrdinal,uniqueName);
				this.Section.Document.IsModified=true;
				RefreshData();
			}
		}

		/// <summary>
		/// Needs a selected cell. Reselection stays on here, so the cell at the same grid position
		/// is selected again after the rebuild.
		/// </summary>
		public void InsertComputedMember(bool before)
		{
			string uniqueName=null;
			if (m_selectedCell.Properties.ContainsKey("UniqueName"))
				uniqueName = (string)m_selectedCell.Properties["UniqueName"];
			this.DataSet.DoAction(DataSetAction.InsertComputedMember,m_selectedCell.ColumnOrdinal,m_selectedCell.RowOrdinal,uniqueName);
			this.Section.Document.IsModified=true;
			RefreshData();
		}

		#endregion

		#region resize
		/// <summary>
		/// Resize mode chosen on mouse down and applied on mouse up.
		/// </summary>
		private DragOperation m_dragOperation=DragOperation.None;
		private enum DragOperation : short
		{
			None = 0,
			ResizeColumnL = 1,
			ResizeColumnR = 2,
			ResizeRowT = 3,
			ResizeRowB = 4
		}

		/// <summary>
		/// A left press within 2 of the selected cell's right edge starts a right resize, and near
		/// its left edge, except for column 0, a left resize; the event then reaches the cell as
		/// well.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if (e.Button==MouseButtons.Left)
			{
				if (m_selectedCell!=null)
				{
					if (e.X >= m_selectedCell.Location.Right - 2)
					{
						Cursor.Current = Cursors.VSplit;
						m_dragOperation=DragOperation.ResizeColumnR;
					}
					else
					{
						if (e.X <= m_selectedCell.Location.Left + 2 && m_selectedCell.ColumnOrdinal>0)
						{
							Cursor.Current=Cursors.VSplit;
							m_dragOperation=DragOperation.ResizeColumnL;
						}
						else
						{
							Cursor.Current=Cursors.Default;
						}
					}
				}
				else
				{
					Cursor.Current=Cursors.Default;
				}
			}
			if (m_selectedCell!=null)
				m_selectedCell.OnMouseDown(e);
		}

		/// <summary>
		/// Applies a finished drag. The pixel distance is converted to document units by dividing
		/// by pixels per unit times the viewer scale: 30 pixels at 3 per unit and scale 2 give 5.
		/// </summary>
		public override void OnMouseUp(MouseEventArgs e) 
		{
			if (m_dragging)
			{
				// adjust the borders accordingly
				float deltaX=(e.X-m_mouseDownLocation.X)/(Section.Document.DocumentToPixel((float)1.0)*Section.Document.Viewer.ScaleFactor);
				// A left-edge drag resizes the previous column, or with Ctrl held changes the gap
				// before this column. Changes are recorded in the "C" entries so they survive a
				// rebuild, and are applied only if the result stays positive.
				if (m_dragOperation==DragOperation.ResizeColumnL)
				{
					RowColumnFormatInfo rInfoC;
					RowColumnFormatInfo rInfoCPrev;
					if (m_rowColumnProperties.ContainsKey("C"+this.SelectedCell.ColumnOrdinal.ToString()))
						rInfoC=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(m_rowColumnProperties.IndexOfKey("C"+this.SelectedCell.ColumnOrdinal.ToString()));
					else
					{
						rInfoC= new RowColumnFormatInfo("C"+this.SelectedCell.ColumnOrdinal.ToString());
						m_rowColumnProperties.Add("C"+this.SelectedCell.ColumnOrdinal.ToString(),rInfoC);
					}
					if (this.m_rowColumnProperties.ContainsKey("C"+(this.SelectedCell.ColumnOrdinal-1).ToString()))
						rInfoCPrev=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(m_rowColumnProperties.IndexOfKey("C"+(this.SelectedCell.ColumnOrdinal-1).ToString()));
					else
					{
						rInfoCPrev= new RowColumnFormatInfo("C"+(this.SelectedCell.ColumnOrdinal-1).ToString());
						m_rowColumnProperties.Add("C"+(this.SelectedCell.ColumnOrdinal-1).ToString(),rInfoCPrev);
					}
					if (this.Section.Document.Viewer.Ctrl)
					{
						if (deltaX>-this.m_columnAttributes[this.SelectedCell.ColumnOrdinal].SpaceBefore)
						{
							this.m_columnAttributes[this.SelectedCell.ColumnOrdinal].SpaceBefore+=deltaX;
							rInfoC.SpaceBefore=this.m_columnAttributes[this.SelectedCell.ColumnOrdinal].SpaceBefore;
							this.NeedMeasure=true;
						}
					}
					else
					{
						if (deltaX>-this.m_columnAttributes[this.SelectedCell.ColumnOrdinal-1].Size)
						{
							rInfoCPrev.AutoSize=this.m_columnAttributes[this.SelectedCell.ColumnOrdinal-1].AutoSize=RowColumnSize.Fixed;
							this.m_columnAttributes[this.SelectedCell.ColumnOrdinal-1].Size+=deltaX;
							rInfoCPrev.Size=this.m_columnAttributes[this.SelectedCell.ColumnOrdinal-1].Size;
							this.NeedMeasure=true;
						}
					}
				}
				else if (m_dragOperation==DragOperation.ResizeColumnR)
				{
					// A right-edge drag resizes this column, or with Ctrl held and a next column
					// present changes the gap before the next column.
					RowColumnFormatInfo rInfoC;
					RowColumnFormatInfo rInfoCNext;
					if (m_rowColumnProperties.ContainsKey("C"+this.SelectedCell.ColumnOrdinal.ToString()))
						rInfoC=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(m_rowColumnProperties.IndexOfKey("C"+this.SelectedCell.ColumnOrdinal.ToString()));
					else
					{
						rInfoC= new RowColumnFormatInfo("C"+this.SelectedCell.ColumnOrdinal.ToString());
						m_rowColumnProperties.Add("C"+this.SelectedCell.ColumnOrdinal.ToString(),rInfoC);
					}
					if (this.m_rowColumnProperties.ContainsKey("C"+(this.SelectedCell.ColumnOrdinal+1).ToString()))
						rInfoCNext=(RowColumnFormatInfo)m_rowColumnProperties.GetByIndex(m_rowColumnProperties.IndexOfKey("C"+(this.SelectedCell.ColumnOrdinal+1).ToString()));
					else
					{
						rInfoCNext= new RowColumnFormatInfo("C"+(this.SelectedCell.ColumnOrdinal+1).ToString());
						m_rowColumnProperties.Add("C"+(this.SelectedCell.ColumnOrdinal+1).ToString(),rInfoCNext);
					}
					if (this.Section.Document.Viewer.Ctrl && this.SelectedCell.ColumnOrdinal<this.m_columnCount-1)
					{
						if (deltaX>-this.m_columnAttributes[this.SelectedCell.ColumnOrdinal+1].SpaceBefore)
						{
							this.m_columnAttributes[this.SelectedCell.ColumnOrdinal+1].SpaceBefore+=deltaX;
							rInfoCNext.SpaceBefore=this.m_columnAttributes[this.SelectedCell.ColumnOrdinal+1].SpaceBefore;
							this.NeedMeasure=true;
						}
					}
					else
					{
						if (deltaX>-this.m_columnAttributes[this.SelectedCell.ColumnOrdinal].Size)
						{
							rInfoC.AutoSize=this.m_columnAttributes[this.SelectedCell.ColumnOrdinal].AutoSize=RowColumnSize.Fixed;
							this.m_columnAttributes[this.SelectedCell.ColumnOrdinal].Size+=deltaX;
							rInfoC.Size=this.m_columnAttributes[this.SelectedCell.ColumnOrdinal].Size;
							this.NeedMeasure=true;
						}
					}
				}
				// The drag mode is cleared after every drag.
				m_dragOperation=DragOperation.None;
			}
			base.OnMouseUp (e);
			if (SelectedCell!=null)
				SelectedCell.OnMouseUp(e);
		}

		/// <summary>
		/// Shows the split cursor during a resize or near a cell edge, and the default cursor
		/// otherwise; it always returns false.
		/// </summary>
		public bool HandleMouseMove(DocView viewer,System.Windows.Forms.MouseEventArgs e,DocField field)
		{
			if (this.m_dragOperation==DragOperation.ResizeColumnL || this.m_dragOperation==DragOperation.ResizeColumnR || e.X >= field.Location.Right - 2 || field.ColumnOrdinal>0 && e.X <= field.Location.Left + 2)
			{
				Cursor.Current = Cursors.VSplit;
				return false;
			}
			Cursor.Current=Cursors.Default;
			return false;
		}
		#endregion

		#region attributes
		/// <summary>
		/// Removes the chosen kinds of stored formatting, then shows hidden columns and rows again,
		/// keeping any stored entry in step so ApplyFormats does not hide them again. Only a
		/// remeasure follows, not a rebuild.
		/// </summary>
		public void Unhide(bool unhideColumns,bool unhideRows,bool removeColumnFormatting,
							bool removeRowFormatting,bool removeMemberFormatting,bool removeCellFormatting)
		{
			if (removeCellFormatting)
				m_cellProperties.Clear();
			if (removeMemberFormatting)
				m_memberProperties.Clear();
			if (removeColumnFormatting)
				this.ClearColumnFormats();
			if (removeRowFormatting)
				this.ClearRowFormats();
			if (unhideColumns)
			{
				for (int i=0;i<this.m_columnAttributes.Length;i++)
				{
					if (this.m_columnAttributes[i].AutoSize==RowColumnSize.Hidden)
					{
						string key="C"+i.ToString();
						if (m_rowColumnProperties.ContainsKey(key))
						{
							RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_rowColumnProperties[key];
							// A hidden column comes back sized to its cells when row 0 holds text,
							// otherwise at the minimum width.
							if (this.m_cells[i,0].Data.GetType()==typeof(string))
								rInfo.AutoSize=RowColumnSize.LargestCell;
							else
								rInfo.AutoSize=RowColumnSize.MinWidthString;
						}
						if (this.m_cells[i,0].Data.GetType()==typeof(string))
							this.m_columnAttributes[i].AutoSize=RowColumnSize.LargestCell;
						else
							this.m_columnAttributes[i].AutoSize=RowColumnSize.MinWidthString;
					}
					else if (this.m_columnAttributes[i].Size<=0)
					{
						// A saved column format, if any, takes the same size.
						string key="C"+i.ToString();
						if (m_rowColumnProperties.ContainsKey(key))
						{
							RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_rowColumnProperties[key];
							rInfo.Size=10;
						}
						this.m_columnAttributes[i].Size=10;
					}
				}
			}
			if (unhideRows)
			{
				for (int i=0;i<this.m_rowAttributes.Length;i++)
				{
					if (this.m_rowAttributes[i].AutoSize==RowColumnSize.Hidden)
					{
						string key="R"+i.ToString();
						if (m_rowColumnProperties.ContainsKey(key))
						{
							RowColumnFormatInfo rInfo=(RowColumnFormatInfo)m_rowColumnProperties[key];
							rInfo.AutoSize=RowColumnSize.LargestAny;
						}
						// Hidden rows return to LargestAny sizing.
						this.m_rowAttributes[i].AutoSize=RowColumnSize.LargestAny;
					}
				}
			}
			NeedMeasure=true;
		}

		public void ClearMemberFormats()
		{
			m_memberProperties.Clear();
		}
		public void ClearRowColumnFormats()
		{
			m_rowColumnProperties.Clear();
		}
		public void ClearColumnFormats()
		{
			// Removes entries whose key starts with "C"; iterating backwards keeps the remaining
			// indexes valid while entries are removed.
			for (int i=m_rowColumnProperties.Count-1;i>=0;i--)
			{
				if (((string)m_rowColumnProperties.GetKey(i)).Substring(0,1)=="C")
					m_rowColumnProperties.RemoveAt(i);
			}
		}
		public void ClearRowFormats()
		{
			// Same for the "R" keys.
			for (int i=m_rowColumnProperties.Count-1;i>=0;i--)
			{
				if (((string)m_rowColumnProperties.GetKey(i)).Substring(0,1)=="R")
					m_rowColumnProperties.RemoveAt(i);
			}
		}
		public void ClearCellFormats()
		{
			m_cellProperties.Clear();
		}				
		#endregion

		#region supported dataset operations with navigation settings
		/// <summary>
		/// Combines the dataset's own support with the table's navigation settings. The cell kind
		/// comes from dataset ordinals: inside both label counts is the dead corner, then row
		/// label, column label or data. Data cells follow NavigateOnColumns and row labels
		/// NavigateOnRows; column labels and the corner are refused for the listed actions, and
		/// other actions go straight to the dataset.
		/// </summary>
		public bool SupportsAction(DataSetAction action,int columnOrdinal,int rowOrdinal)
		{
			DocFieldType fieldType=DocFieldType.DataCell;
			if (columnOrdinal<m_dataset.RowLabelCount && rowOrdinal<m_dataset.ColumnLabelCount)
				fieldType=DocFieldType.DeadCell;
			else if (columnOrdinal<m_dataset.RowLabelCount)
				fieldType=DocFieldType.RowLabel;
			else if (rowOrdinal<m_dataset.ColumnLabelCount)
				fieldType=DocFieldType.ColumnLabel;

			switch (action)
			{
				case (DataSetAction.DrillDown):
				{
					if (fieldType==DocFieldType.DataCell)
						return this.m_navigateOnColumns!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					if (fieldType==DocFieldType.RowLabel)
						return this.m_navigateOnRows!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					return false;
				}
				case (DataSetAction.DrillUp):
					if (fieldType==DocFieldType.DataCell)
						return this.m_navigateOnColumns!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					if (fieldType==DocFieldType.RowLabel)
						return this.m_navigateOnRows!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					return false;
				// Expanding needs full navigation, not just any.
				case (DataSetAction.ToggleExpand):
					if (fieldType==DocFieldType.DataCell)
						return this.m_navigateOnColumns==NavigationStyle.All && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					if (fieldType==DocFieldType.RowLabel)
						return this.m_navigateOnRows==NavigationStyle.All && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					return false;
				case (DataSetAction.AddDimensionColumn):
					if (fieldType==DocFieldType.DataCell)
						return this.m_navigateOnColumns!=NavigationStyle.None  && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					if (fieldType==DocFieldType.RowLabel)
						return this.m_navigateOnRows!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					return false;
				case (DataSetAction.AddDimensionRow):
					if (fieldType==DocFieldType.DataCell)
						return this.m_navigateOnColumns!=NavigationStyle.None  && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					if (fieldType==DocFieldType.RowLabel)
						return this.m_navigateOnRows!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					return false;
				case (DataSetAction.RemoveDimensionColumn):
					if (fieldType==DocFieldType.DataCell)
						return this.m_navigateOnColumns!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					if (fieldType==DocFieldType.RowLabel)
						return this.m_navigateOnRows!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					return false;
				case (DataSetAction.RemoveDimensionRow):
					if (fieldType==DocFieldType.DataCell)
						return this.m_navigateOnColumns!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					if (fieldType==DocFieldType.RowLabel)
						return this.m_navigateOnRows!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					return false;
				case (DataSetAction.Isolate):
					if (fieldType==DocFieldType.DataCell)
						return this.m_navigateOnColumns!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					if (fieldType==DocFieldType.RowLabel)
						return this.m_navigateOnRows!=NavigationStyle.None && m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
					return false;
				default:
					return m_dataset.SupportsAction(action,columnOrdinal,rowOrdinal);
			}
		}
		#endregion
	}
}
