/*
 * Shows an OLAP result as a spreadsheet-like grid made of four areas: a corner control, a column
 * header panel, a row header panel and a scrolling matrix panel that holds the cell control.
 * Assigning an Investigator does several things: it builds axis controls that match the
 * investigator's runtime type, subscribes to the investigator's events and makes the areas
 * visible. Each execution then runs Populate, which rebuilds headers and cells, lays out the areas
 * and updates the paging buttons. Custom row heights and column widths are kept as lists keyed by
 * MDX tuple address and override the default sizes. Selection changes flow from the cell matrix to
 * the headers and from the headers to the corner control.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	internal class OlapGridControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Source of all data and counts; most members dereference it and so need an investigator
		/// to be assigned first.
		/// </summary>
		private Investigator m_investigator;
		private System.Windows.Forms.Panel m_rowAxisPanel;
		private System.Windows.Forms.Panel m_columnAxisPanel;
		private System.ComponentModel.IContainer components;
		private OlapGridAxisControl m_columnAxisControl;
		private OlapGridAxisControl m_rowAxisControl;
		private System.Windows.Forms.ImageList m_imageList;
		private CellMatrixControl m_cellMatrixControl;
		private OlapGridTopLeftControl m_topLeftControl;
		private MatrixPanel m_matrixPanel;
		/// <summary>
		/// Default column width; the constructor replaces it with the width from
		/// InvestigatorOptions.
		/// </summary>
		private int m_columnWidth = 120;
		private int m_rowHeight = 22;
		private string m_formatString;
		private bool m_initialized;
		private CalculationControl m_calculationControl;
		private bool m_feedbackMode;
		/// <summary>
		/// Reset to false by the Executed subscription each time the investigator executes.
		/// </summary>
		private bool m_suppressErrorDialog;
		/// <summary>
		/// Set only when SetColumnWidth appends a new attribute; the next valid Populate then runs
		/// a second column-axis pass and resets it.
		/// </summary>
		private bool m_columnWidthChanged;
		private bool m_rowHeightChanged;
		/// <summary>
		/// RowColumnAttribute entries keyed by column MDX tuple address. Both lists are emptied by
		/// Clear and by Populate(false).
		/// </summary>
		private System.Collections.ArrayList m_columnAttributes = new System.Collections.ArrayList();
		private System.Collections.ArrayList m_rowAttributes = new System.Collections.ArrayList();
		private DevComponents.DotNetBar.ButtonX m_btnNextPageRow;
		private DevComponents.DotNetBar.ButtonX m_btnPrevPageRow;
		private DevComponents.DotNetBar.ButtonX m_btnPrevPageColumn;
		private DevComponents.DotNetBar.ButtonX m_btnNextPageColumn;

		internal OlapGridControl()
		{
			this.InitializeComponent();
			// Paging buttons stay hidden until UpdateMenuItems finds a paged Analysis Services
			// result.
			m_btnNextPageRow.Visible = m_btnPrevPageColumn.Visible = m_btnPrevPageRow.Visible = m_btnNextPageColumn.Visible = false;
			if(m_columnAxisControl != null)
				m_columnAxisControl.Dispose();
			if(m_rowAxisControl != null)
				m_rowAxisControl.Dispose();
			// The cell control lives inside the AutoScroll matrix panel, so scrolling that panel
			// moves the cell control to negative offsets. MatrixPanelScroll copies those offsets
			// to the headers.
			m_matrixPanel = new MatrixPanel();
			m_matrixPanel.AutoScroll = true;
			m_cellMatrixControl = new CYNEZA.Olap.UI.CellMatrixControl(this);
			m_topLeftControl = new CYNEZA.Olap.UI.OlapGridTopLeftControl(this);
			this.Controls.Add(this.m_topLeftControl);
			this.Controls.Add(this.m_matrixPanel);
			m_matrixPanel.Controls.Add(this.m_cellMatrixControl);

			this.BackColor = OlapGridControl.BackgroundColor;
			m_columnWidth = InvestigatorOptions.GetInstance().ColumnWidth;
			m_matrixPanel.Scroll += new ScrollEventHandler(this.MatrixPanelScroll);
			m_cellMatrixControl.SelectionsChanged += new EventHandler(this.CellMatrixControlSelectionsChanged);
			// All grid areas stay hidden until an investigator is assigned, leaving only the
			// background and the Paint message visible.
			m_topLeftControl.Visible = m_rowAxisPanel.Visible = m_columnAxisPanel.Visible = m_matrixPanel.Visible = false;

		}
		/// <summary>
		/// Resolves the row's MDX address through the row axis and scans the attributes in order.
		/// The first tuple match with a size of 0 or more wins; otherwise the default height is
		/// used. Example: default 22 and a matching attribute of size 40 gives 40, while a matching
		/// size of -1 is skipped.
		/// </summary>
		internal int GetRowHeight(int rowOrdinal)
		{
			if(m_rowAttributes.Count > 0)
			{
				string address = m_rowAxisControl.GetMdxAddress(rowOrdinal);
				for(int i = 0; i < m_rowAttributes.Count; i++)
				{
					RowColumnAttribute attr = (RowColumnAttribute)m_rowAttributes[i];
					if(CYNEZA.Olap.Mdx2.MdxParser.CompareTuples(attr.Key, address) && attr.Size >= 0)
						return attr.Size;
				}
			}
			return m_rowHeight;
		}
		/// <summary>
		/// Same lookup as GetRowHeight, but against the column axis and the default column width.
		/// </summary>
		internal int GetColumnWidth(int columnOrdinal)
		{
			if(m_columnAttributes.Count > 0)
			{
				string address = m_columnAxisControl.GetMdxAddress(columnOrdinal);
				for(int i = 0; i < m_columnAttributes.Count; i++)
				{
					RowColumnAttribute attr = (RowColumnAttribute)m_columnAttributes[i];
					if(CYNEZA.Olap.Mdx2.MdxParser.CompareTuples(attr.Key, address) && attr.Size >= 0)
						return attr.Size;
				}
			}
			return m_columnWidth;
		}
		/// <summary>
		/// Updates the size of an existing attribute with the same tuple, or appends a new one.
		/// Only an append sets the width-changed flag, so a resize of an already stored column does
		/// not trigger the extra axis pass in Populate.
		/// </summary>
		internal void SetColumnWidth(int columnOrdinal, int width)
		{
			string address = m_columnAxisControl.GetMdxAddress(columnOrdinal);
			for(int i = 0; i < m_columnAttributes.Count; i++)
			{
				RowColumnAttribute attr = (RowColumnAttribute)m_columnAttributes[i];
				if(CYNEZA.Olap.Mdx2.MdxParser.CompareTuples(attr.Key, address))
				{
					attr.Size = width;
					return;
				}
			}
			m_columnAttributes.Add(new RowColumnAttribute(address, width));
			m_columnWidthChanged = true;
		}
		/// <summary>
		/// The ordinal is resolved against the row axis; otherwise this behaves the same as
		/// SetColumnWidth, using the row list and the height flag.
		/// </summary>
		internal void SetRowHeight(int columnOrdinal, int width)
		{
			string address = m_rowAxisControl.GetMdxAddress(columnOrdinal);
			for(int i = 0; i < m_rowAttributes.Count; i++)
			{
				RowColumnAttribute attr = (RowColumnAttribute)m_rowAttributes[i];
				if(CYNEZA.Olap.Mdx2.MdxParser.CompareTuples(attr.Key, address))
				{
					attr.Size = width;
					return;
				}
			}
			m_rowAttributes.Add(new RowColumnAttribute(address, width));
			m_rowHeightChanged = true;
		}
		//+
		//Initialize Axes
		//+
		internal void InitializeAxes()
		{
			if(m_columnAxisControl != null)
			{
				m_columnAxisControl.SelectionsChanged -= new EventHandler(this.AxisSelectionsChanged);
				m_columnAxisPanel.Controls.Clear();
			}
			if(m_rowAxisControl != null)
			{
				m_rowAxisControl.SelectionsChanged -= new EventHandler(this.AxisSelectionsChanged);
				m_rowAxisPanel.Controls.Clear();
			}
			// GetType equality is an exact match, so a subclass of either investigator type
			// matches neither branch.
			if(m_investigator.GetType() == typeof(AdomdInvestigator))
			{
				m_topLeftControl.ColumnAxisControl   = m_columnAxisControl = new CYNEZA.Olap.UI.AdomdOlapGridAxisControl(this, AxisOrientation.Column);
				m_topLeftControl.RowAxisControl      = m_rowAxisControl    = new CYNEZA.Olap.UI.AdomdOlapGridAxisControl(this, AxisOrientation.Row);
			}
			else if(m_investigator.GetType() == typeof(OdboInvestigator))
			{
				m_topLeftControl.ColumnAxisControl = m_columnAxisControl	= new CYNEZA.Olap.UI.OdboOlapGridAxisControl(this, AxisOrientation.Column);
				m_topLeftControl.RowAxisControl = m_rowAxisControl		= new CYNEZA.Olap.UI.OdboOlapGridAxisControl(this, AxisOrientation.Row);
			}
			
			m_rowAxisPanel.Controls.Add(m_rowAxisControl);
			m_columnAxisPanel.Controls.Add(m_columnAxisControl);

			m_columnAxisControl.SelectionsChanged += new EventHandler(this.AxisSelectionsChanged);
			m_rowAxisControl.SelectionsChanged    += new EventHandler(this.AxisSelectionsChanged);

			m_initialized = true;
		}

		/// <summary>
		/// Theme-dependent light background. Blue and unknown themes share the same colour.
		/// </summary>
		internal static System.Drawing.Color BackgroundColor
		{
			get
			{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
						return Color.FromArgb(211, 220, 233);
					case Office2007Global.Theme.Silver:
						return Color.FromArgb(200, 201, 202);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(223, 223, 223);
					default:
						return Color.FromArgb(211, 220, 233);
				}
			}
		}
		/// <summary>
		/// Darker theme colour; only the Blue theme and unknown themes differ from BackgroundColor.
		/// </summary>
		internal static System.Drawing.Color DarkBackgroundColor
		{	get{
				switch(Office2007Global.CurrentTheme)
				{
					case Office2007Global.Theme.Blue:
						return Color.FromArgb(112, 154, 209);
					case Office2007Global.Theme.Silver:
						return Color.FromArgb(200, 201, 202);
					case Office2007Global.Theme.Black:
						return Color.FromArgb(223, 223, 223);
					default:
						return Color.FromArgb(112, 154, 209);
				}
			}
		}
		internal System.Windows.Forms.ImageList Images
		{
			get{return m_imageList;}
		}
		internal MatrixSelection ActiveSelection
		{
			get{return m_cellMatrixControl.CurrentSelection;}
		}
		internal CalculationControl CalculationControl
		{
			get{return m_calculationControl;}
			// The value must not be null, because its GridControl is read immediately. The two
			// objects are linked both ways, and the link is only assigned when it is not already
			// this grid.
			set
			{
				m_calculationControl = value;
				if(m_calculationControl.GridControl == null || !m_calculationControl.GridControl.Equals(this))
					m_calculationControl.GridControl = this;
			}
		}
		internal bool SuppressErrorDialog
		{
			get{return m_suppressErrorDialog;}
			set{m_suppressErrorDialog = value;}
		}
		internal bool FeedbackMode
		{
			get{return m_feedbackMode;}
			set{m_feedbackMode = value;}
		}
		internal OlapGridAxisControl RowAxisControl
		{
			get{return m_rowAxisControl;}
		}
		internal OlapGridAxisControl ColumnAxisControl
		{
			get{return m_columnAxisControl;}
		}
		internal CellMatrixControl CellMatrixControl
		{
			get{return m_cellMatrixControl;}
		}
		internal OlapGridTopLeftControl TopLeftControl
		{
			get{return m_topLeftControl;}
		}
		/// <summary>
		/// DataRefreshed is not hooked by the Investigator setter. Callers pair Attach and Detach
		/// themselves, and attaching twice makes the handler run twice.
		/// </summary>
		internal void AttachRefreshData()
		{
			m_investigator.DataRefreshed += new EventHandler(this.m_investigator_DataRefreshed);
		}
		internal void DetachRefreshData()
		{
			m_investigator.DataRefreshed -= new EventHandler(this.m_investigator_DataRefreshed);
		}

		private void m_investigator_DataRefreshed(object sender, System.EventArgs e)
		{
			// Headers are repopulated before the cells, and the cells are told whether the refresh
			// committed data.
			Investigator.DataRefreshedEventArgs args = (Investigator.DataRefreshedEventArgs)e;
			m_columnAxisControl.RePopulate();
			m_rowAxisControl.RePopulate();
			m_cellMatrixControl.RePopulate(args.DataCommitted);
		}
		internal bool CanPaste
		{
			get{return m_cellMatrixControl.CanPaste;}
		}
		internal bool CanCopy
		{
			get{return m_cellMatrixControl.CanCopy;}
		}
		internal bool CanCut
		{
			get{return m_cellMatrixControl.CanCut;}
		}
		internal void Cut()
		{
			m_cellMatrixControl.Cut();
		}
		internal void Copy()
		{
			m_cellMatrixControl.Copy();
		}
		/// <summary>
		/// Copies the investigator's full result rather than the selection. Rows are separated by
		/// CRLF, cells by tabs, and null values become empty fields. Example: 2 rows of 3 give
		/// "a\tb\tc\r\nd\te\tf". It returns without touching the clipboard when there is no cube or
		/// either count is zero.
		/// </summary>
		internal void CopyAll()
		{
			if(m_investigator == null 
				|| m_investigator.Cube == null
				|| m_investigator.Cube.Length == 0 
				|| m_investigator.ColumnCount == 0 
				|| m_investigator.RowCount == 0)
				return;
			Clipboard.Clear();
			System.Text.StringBuilder buff = new System.Text.StringBuilder("");
			for(int row = 0; row < m_investigator.RowCount; row++)
			{
				if(row > 0)
					buff.Append("\r\n");
				for(int col = 0; col < m_investigator.ColumnCount; col++)
				{
					if(col > 0 && col < m_investigator.ColumnCount)
						buff.Append("\t");
					object oValue = m_investigator.GetData(col, row).Data;
					if(oValue != null)
						buff.Append(oValue.ToString());
				}
			}
			Clipboard.SetText(buff.ToString(), TextDataFormat.Text);
		}
		internal void Paste()
		{
			m_cellMatrixControl.Paste();
		}
		internal Investigator Investigator
		{
			get{return m_investigator;}
			// Unhooking and hiding happen only when null replaces an existing investigator. A
			// non-null value shows the areas, rebuilds the headers and subscribes two handlers to
			// Executed. They run in subscription order, so the error flag is reset before the grid
			// is repopulated.
			set
			{
				if(value == null && m_investigator != null)
				{
					m_investigator.Executed -= new EventHandler(m_investigator_BeforeExecute);
					m_investigator.Executed -= new EventHandler(m_investigator_Executed);
					m_investigator.CubeChanged -= new System.EventHandler(this.m_investigator_CubeChanged);
					m_topLeftControl.Visible = m_rowAxisPanel.Visible = m_columnAxisPanel.Visible = m_matrixPanel.Visible = false;
				}
				m_investigator = value;
				if(m_investigator != null)
				{
					m_topLeftControl.Visible = m_rowAxisPanel.Visible = m_columnAxisPanel.Visible = m_matrixPanel.Visible = true;
					InitializeAxes();
					m_investigator.Executed += new EventHandler(m_investigator_BeforeExecute);
					m_investigator.Executed += new EventHandler(m_investigator_Executed);
					m_investigator.CubeChanged += new System.EventHandler(this.m_investigator_CubeChanged);
					// Populates right away only if the investigator already holds a valid cell
					// set; otherwise the first Executed does it.
					if(m_investigator.ValidCellSet)
						Populate(m_investigator.ValidCellSet);
				}
			}
		}
		/// <summary>
		/// Drops all custom sizes and lays out the empty placeholder grid.
		/// </summary>
		internal void Clear()
		{
			m_columnAttributes.Clear();
			m_rowAttributes.Clear();
			Populate(false);
		}
		/// <summary>
		/// Forces a full rebuild without checking ValidCellSet, so it needs an investigator with
		/// populated axes.
		/// </summary>
		internal void Redraw()
		{
			Populate(true);
		}
		private void m_investigator_CubeChanged(object sender, System.EventArgs e)
		{
			Clear();
		}

		private void m_investigator_BeforeExecute(object sender, System.EventArgs e)
		{
			m_suppressErrorDialog = false;
		}
		private void m_investigator_Executed(object sender, System.EventArgs e)
		{
			Populate(m_investigator.ValidCellSet);
			UpdateMenuItems();
			this.Invalidate(true);
		}
		/// <summary>
		/// Applies only to Microsoft Analysis Services sources. Buttons show only while the matrix
		/// panel has a vertical scrollbar. Previous is enabled when the page number is above 0;
		/// Next when the count exceeds the page size. Example: PageSizeRow 1000 and RowCount 1001
		/// on page 0 gives Previous disabled and Next enabled.
		/// </summary>
		private void UpdateMenuItems()
		{
			if(m_investigator.OlapDataSource.SourceType != CYNEZA.DocModel.DataSourceType.MicrosoftAnalysisServices)
				return;
			if(m_matrixPanel.VerticalScroll.Visible )
			{
				m_btnNextPageRow.Visible = m_btnPrevPageColumn.Visible = m_btnPrevPageRow.Visible = m_btnNextPageColumn.Visible = true;
			}
			else
			{
				m_btnNextPageRow.Visible = m_btnPrevPageColumn.Visible = m_btnPrevPageRow.Visible = m_btnNextPageColumn.Visible = false;
				return;
			}
			// First page with everything fitting in one page: both row buttons are disabled.
			if(m_investigator.PageNumberRow == 0 && m_investigator.RowCount <= m_investigator.PageSizeRow )
				m_btnPrevPageRow.Enabled = m_btnNextPageRow.Enabled = false;
			else
			{
				if(m_investigator.PageNumberRow > 0)
					m_btnPrevPageRow.Enabled = true;
				else
					m_btnPrevPageRow.Enabled = false;
				if(m_investigator.RowCount > m_investigator.PageSizeRow)
					m_btnNextPageRow.Enabled = true;
				else
					m_btnNextPageRow.Enabled = false;
			}
			// Same rule for columns, using the column page number, count and size.
			if(m_investigator.PageNumberColumn == 0 && m_investigator.ColumnCount <= m_investigator.PageSizeColumn)
				m_btnPrevPageColumn.Enabled = m_btnNextPageColumn.Enabled = false;
			else
			{
				if(m_investigator.PageNumberColumn > 0)
					m_btnPrevPageColumn.Enabled = true;
				else
					m_btnPrevPageColumn.Enabled = false;
				if(m_investigator.ColumnCount > m_investigator.PageSizeColumn )
					m_btnNextPageColumn.Enabled = true;
				else
					m_btnNextPageColumn.Enabled = false;
			}
		}
		private bool m_spreadsheetMode = true;
		internal bool SpreadsheetMode
		{
			get{return m_spreadsheetMode;}
			set{m_spreadsheetMode = value;}
		}
		internal string FormatString
		{
			get{return m_formatString;}
			set{m_formatString = value;}
		}
		/// <summary>
		/// Defaults to 1; this class only stores it.
		/// </summary>
		private int m_dataScale = 1;
		internal int DataScale
		{
			get{return m_dataScale;}
			set{m_dataScale = value;}
		}
		/// <summary>
		/// With a valid cell set, clears and repopulates headers and cells in order: column axis,
		/// row axis, then cells, all measured with one Graphics. It then positions the areas with
		/// one-pixel overlaps. Without a valid set, it resets to a fixed 200 by 100 corner layout.
		/// </summary>
		private void Populate(bool validCellSet)
		{

			if(validCellSet)
			{
				//Populate Column Axis
				m_columnAxisControl.Clear();
				m_rowAxisControl.Clear();
				m_cellMatrixControl.Clear();
				// The Graphics comes from this control's window handle, so the handle must already
				// exist.
				System.Drawing.Graphics gr = System.Drawing.Graphics.FromHwnd(this.Handle);
				m_columnAxisControl.Populate(gr);
				//Populate Row Axis
				m_rowAxisControl.Populate(gr);
				m_cellMatrixControl.Populate(gr);
				if(m_columnWidthChanged)
				{
					m_columnAxisControl.Populate(gr);
					m_columnWidthChanged = false;
				}
				if(m_rowHeightChanged)
				{
					m_rowAxisControl.Populate(gr);
					m_rowHeightChanged = false;
				}
				// An axis with no dimensions gets fixed placeholder sizes: a column header height
				// of 100 and a row header width of 200. Example: client width 698 with no row
				// dimensions puts the column panel at x 199 with width 498.
				if(m_investigator.ColumnAxis.DimensionCount == 0)
				{
					if(m_investigator.RowAxis.DimensionCount == 0)
					{
						m_columnAxisPanel.Location = new Point(200 - 1, 0);
						//Note: Adjusted by one to suppress left border display
						m_columnAxisControl.Size = m_columnAxisPanel.Size = new Size(this.ClientRectangle.Width - 200, 100);
					}
					else
					{
						m_columnAxisPanel.Location = new Point(m_rowAxisControl.Width - 1, 0);
						//Note: Adjusted by one to suppress left border display
						m_columnAxisControl.Size = m_columnAxisPanel.Size = new Size(this.ClientRectangle.Width - m_rowAxisControl.Width, 100);
					}
				}
				else
				{
					if(m_investigator.RowAxis.DimensionCount == 0)
					{
						m_columnAxisPanel.Location = new System.Drawing.Point(200 - 1, 0);
						//Note: Adjusted by one to suppress left border display
						m_columnAxisPanel.Size = new System.Drawing.Size(this.ClientRectangle.Width - 200, m_columnAxisControl.Height);
					}
					else
					{
						m_columnAxisPanel.Location = new Point(m_rowAxisControl.Width - 1, 0);
						//Note: Adjusted by one to suppress left border display
						m_columnAxisPanel.Size = new Size(this.ClientRectangle.Width - m_rowAxisControl.Width, m_columnAxisControl.Height);
					}
				}
				// Starts one pixel above the column header's bottom edge so the two borders
				// overlap.
				m_rowAxisPanel.Location = new Point(0, m_columnAxisControl.Height - 1);
				if(m_investigator.RowAxis.DimensionCount == 0)
					m_rowAxisControl.Size = m_rowAxisPanel.Size = new Size(200, this.ClientRectangle.Height - m_columnAxisControl.Height);
				else
					m_rowAxisPanel.Size = new Size(m_rowAxisControl.Width, this.ClientRectangle.Height - m_columnAxisControl.Height);
				// The matrix panel starts where the headers end, and the cell control takes the
				// full header extents so the panel can scroll over them.
				m_matrixPanel.Location = new Point(m_rowAxisControl.Width - 1, m_columnAxisControl.Height - 1);
				m_cellMatrixControl.Width = m_columnAxisControl.Width;
				m_cellMatrixControl.Height = m_rowAxisControl.Height; 
				m_topLeftControl.Populate();
				// Fits the panels to the current client size once the content sizes are known.
				SetDynamicControlAttributes();
			}
			else
			{
				m_topLeftControl.Clear();
				m_columnAttributes.Clear();
				m_rowAttributes.Clear();
				// Header controls may not exist yet, for example if Clear runs before an
				// investigator is assigned, hence the null checks.
				if(m_rowAxisControl != null) m_rowAxisControl.Clear();
				if(m_columnAxisControl != null) m_columnAxisControl.Clear();
				m_topLeftControl.Location = new Point(0,0);
				m_topLeftControl.Size = new Size(200, 100);
				m_columnAxisPanel.Location = new Point(200 - 1, 0);
				if(m_columnAxisControl != null)
					m_columnAxisControl.Size = m_columnAxisPanel.Size = new Size(this.ClientRectangle.Width - 200, 100);
				m_rowAxisPanel.Location = new Point(0, 100 - 1);
				if(m_rowAxisControl != null)
					m_rowAxisControl.Size = m_rowAxisPanel.Size  = new Size(200, this.ClientRectangle.Height - 100);
				m_matrixPanel.Location = new Point(200 - 1, 100 - 1);
				// Example: a 698 by 398 client gives a 498 by 298 matrix at (199, 99).
				m_cellMatrixControl.Size = m_matrixPanel.Size = new Size(this.ClientRectangle.Width - 200, this.ClientRectangle.Height - 100);
			}
			m_cellMatrixControl.Focus();
			// Invalidate(true) also repaints every child control.
			this.Invalidate(true);
		}
		internal int ColumnWidth
		{
			get{return m_columnWidth;}
			set{m_columnWidth = value;}
		}
		internal int RowHeight
		{
			get{return m_rowHeight;}
			set{m_rowHeight = value;}
		}
		/// <summary>
		/// Returns 0 when the column axis has no dimensions, even if the axis control holds
		/// placeholder positions.
		/// </summary>
		internal int ColumnCount
		{
			get{if(m_investigator.ColumnAxis.DimensionCount == 0) return 0;else return m_columnAxisControl.PositionCount;}
		}
		internal int RowCount
		{
			get{if(m_investigator.RowAxis.DimensionCount == 0) return 0;else return m_rowAxisControl.PositionCount;}
		}
		private EventHandler m_selectionChanged;
		/// <summary>
		/// Explicit accessors marked Synchronized, so adding and removing handlers are serialized
		/// per instance.
		/// </summary>
		internal event System.EventHandler SelectionChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {m_selectionChanged += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {m_selectionChanged -= value;}
		}
		/// <summary>
		/// Raises SelectionChanged to current subscribers, if any.
		/// </summary>
		internal void InvokeSelectionChanged(object caller, SelectionChangedEventArgs args)
		{
			if(m_selectionChanged != null)
				m_selectionChanged(caller, args);
		}
		/// <summary>
		/// Keeps headers aligned with the scrolled cells. Example: scrolling right by 240 pixels
		/// leaves the cell control at x -240, and the column header is moved to x -240 too.
		/// Vertical scrolls do the same for the row header.
		/// </summary>
		internal void MatrixPanelScroll(object sender, System.EventArgs e)
		{
			ScrollEventArgs a = (ScrollEventArgs)e;
			if(a.ScrollOrientation == ScrollOrientation.HorizontalScroll)
			{
				m_columnAxisControl.Location = new Point(m_cellMatrixControl.Location.X, 0);
			}
			else
			{
				m_rowAxisControl.Location = new Point(0, m_cellMatrixControl.Location.Y);
			}
			m_cellMatrixControl.SetDisplayPosition();
			m_cellMatrixControl.Invalidate();
		}

		/// <summary>
		/// Any exception from the base handler or from the relayout is discarded, so a resize never
		/// raises an error.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			try
			{
				base.OnSizeChanged (e);
				SetDynamicControlAttributes();
			}
			catch
			{

			}
		}
		/// <summary>
		/// Cell count text for a status display. Example: 1200 rows with PageSizeRow 1000 and 5
		/// columns gives "&gt;6000", where the "&gt;" marks counts beyond one page. The cell
		/// control's own text is appended.
		/// </summary>
		internal string Information
		{
			get
			{
				if(m_investigator == null)
					return "";
				string s;
				if(RowCount == 0 || ColumnCount == 0)
					s = "   " + CYNEZA.Olap.Tools.NLS.GetString(93) + ": 0";
				else
				{
					s = "   " + CYNEZA.Olap.Tools.NLS.GetString(93) + ": ";
					if(RowCount > m_investigator.PageSizeRow || ColumnCount > m_investigator.PageSizeColumn)
						s += ">";
					s += (RowCount * ColumnCount).ToString();
				}
				s += "  " + this.m_cellMatrixControl.Information;
				return s;
			}
		}

		/// <summary>
		/// Does nothing before InitializeAxes. Without a valid set it uses the 200 by 100
		/// placeholder layout. When the row header plus two default columns exceed the client
		/// width, panels take the full content extents. Otherwise panels fit the client area.
		/// Example: row header 150 with column width 120 gives 390, which fits a 698 client, so the
		/// matrix width becomes 548.
		/// </summary>
		private void SetDynamicControlAttributes()
		{ 

			if(!m_initialized)
				return;
			if(!m_investigator.ValidCellSet)
			{
				m_topLeftControl.Size = new System.Drawing.Size(200, 100);
				m_columnAxisPanel.Height = m_columnAxisControl.Height = 100;
				m_columnAxisPanel.Width = m_columnAxisControl.Width = this.ClientRectangle.Width - 200;
				m_columnAxisPanel.Location = new Point(200 - 1, 0);
				m_rowAxisPanel.Width = m_rowAxisControl.Width = 200;
				m_rowAxisPanel.Height = m_rowAxisControl.Height = this.ClientRectangle.Height - 100;
				m_rowAxisPanel.Location = new Point(0, 100 - 1);
				m_matrixPanel.Size = m_cellMatrixControl.Size = new Size(this.ClientRectangle.Width - 200, this.ClientRectangle.Height - 100);
				m_matrixPanel.Location = new Point(200 - 1, 100 - 1);
			}
			else if(m_rowAxisControl.Width + m_columnWidth * 2 > this.ClientRectangle.Width)
			{
				this.HorizontalScroll.Visible = true;
				m_columnAxisPanel.Width = m_matrixPanel.Width = m_columnAxisControl.Width;
				m_rowAxisPanel.Height = m_matrixPanel.Height = m_rowAxisControl.Height;
				m_cellMatrixControl.SetDisplayPosition();
				m_columnAxisControl.Location = new Point(m_cellMatrixControl.Location.X, 0);
				m_rowAxisControl.Location = new Point(0, m_cellMatrixControl.Location.Y);
			}
			else
			{
				this.HorizontalScroll.Visible = false;
				m_columnAxisPanel.Width = m_matrixPanel.Width = this.ClientRectangle.Width - m_rowAxisControl.Width;
				m_rowAxisPanel.Height = m_matrixPanel.Height = this.ClientRectangle.Height - m_columnAxisControl.Height;
				// Trims 16 pixels so the headers do not extend beside the matrix panel's own
				// scrollbars.
				if(m_matrixPanel.VerticalScroll.Visible)
					m_columnAxisPanel.Width = m_matrixPanel.Width - 16;
				if(m_matrixPanel.HorizontalScroll.Visible)
					m_rowAxisPanel.Height = m_matrixPanel.Height - 16;
				else if (m_investigator.PageNumberRow > 0 || m_investigator.RowCount > m_investigator.PageSizeRow )
					m_rowAxisPanel.Height = m_matrixPanel.Height = this.ClientRectangle.Height - m_columnAxisControl.Height - 16;
				// Recomputes the scroll position first so the header offsets copied next match it.
				m_cellMatrixControl.SetDisplayPosition();
				m_columnAxisControl.Location = new Point(m_cellMatrixControl.Location.X, 0);
				m_rowAxisControl.Location = new Point(0, m_cellMatrixControl.Location.Y);
			}
		}
		/// <summary>
		/// The corner control takes over the selections of whichever header raised the event.
		/// </summary>
		private void AxisSelectionsChanged(object sender, EventArgs e)
		{
			OlapGridAxisControl a = (CYNEZA.Olap.UI.OlapGridAxisControl)sender;
			if(a.Orientation == AxisOrientation.Column)
			{
				//TopLeftControl inherits last selection
				m_topLeftControl.SetInheritedSelections(m_columnAxisControl);
			}
			else
			{
				//TopLeftControl inherits last selection
				m_topLeftControl.SetInheritedSelections(m_rowAxisControl);
			}
		}
		/// <summary>
		/// The header matching the selection orientation receives the event's maximum state; the
		/// other header, and both for any other orientation, receive plain Selected.
		/// </summary>
		private void CellMatrixControlSelectionsChanged(object sender, EventArgs e)
		{
			CYNEZA.Olap.UI.MatrixSelectionEventArgs args = (CYNEZA.Olap.UI.MatrixSelectionEventArgs)e;
			switch(args.SelectOrientation)
			{
				case AxisOrientation.Column:
					m_columnAxisControl.SetMatrixSelections(m_cellMatrixControl, args.MaximumSelectionState);
					m_rowAxisControl.SetMatrixSelections(m_cellMatrixControl, CellBase.CellSelectionState.Selected);
					break;
				case AxisOrientation.Row:
					m_columnAxisControl.SetMatrixSelections(m_cellMatrixControl, CellBase.CellSelectionState.Selected);
					m_rowAxisControl.SetMatrixSelections(m_cellMatrixControl, args.MaximumSelectionState);
					break;
				default:
					m_columnAxisControl.SetMatrixSelections(m_cellMatrixControl, CellBase.CellSelectionState.Selected);
					m_rowAxisControl.SetMatrixSelections(m_cellMatrixControl, CellBase.CellSelectionState.Selected);
					break;
			}
		}
		/// <summary>
		/// Ordinals at or beyond the column count are ignored; only this upper bound is checked.
		/// </summary>
		internal void SelectColumn(int ordinal)
		{
			if(ordinal >= m_columnAxisControl.PositionCount)
				return;
			m_cellMatrixControl.SelectColumn(ordinal);
		}
		/// <summary>
		/// Clears selections in all four areas so none keeps stale highlights.
		/// </summary>
		internal void ClearSelections()
		{
			m_columnAxisControl.ClearAllSelections();
			m_rowAxisControl.ClearAllSelections();
			m_cellMatrixControl.ClearAllSelections();
			m_topLeftControl.ClearAllSelections();
		}
		/// <summary>
		/// Same upper-bound check as SelectColumn, against the row count.
		/// </summary>
		internal void SelectRow(int ordinal)
		{
			if(ordinal >= m_rowAxisControl.PositionCount)
				return;
			m_cellMatrixControl.SelectRow(ordinal);
		}

		//+
		//Zero Based ordinals (to Lotus 1-2-3 A-ZZZ addressing)
		//+
		internal static string Label(AxisOrientation orientation, int index)
		{
			// Columns get 1-based numbers; rows get letters.
			if(orientation == AxisOrientation.Column)
				return (index+1).ToString();
			if(index < 26)
				return ((char)(65 + index)).ToString();
			// Two letters for indexes 26 to 701. Example for 26: the loop stops at divFactor 2,
			// which is reduced to 1, giving "A" plus remainder 0, so "AA". For 701 the factor
			// becomes 26, giving "Z" plus remainder 25, so "ZZ".
			if(index < 702)
			{
				int divFactor = 1;
				while(divFactor * 26 - 1 < index)
					divFactor++;
				divFactor--;

				string s = ((char)(65 + (divFactor -1))).ToString();
				int remainder = index - divFactor * 26;
				s += ((char)(65 + remainder)).ToString();
				return s;
			}
			// Indexes from 702 up fall back to "C" plus the number, for example "C702".
			return "C" + index.ToString();
		}
		/// <summary>
		/// Carries a selection's spreadsheet-style and MDX addresses. The two-argument constructor
		/// leaves IsCalculatedMember false.
		/// </summary>
		internal class SelectionChangedEventArgs : System.EventArgs
		{
			private string m_spreadSheetAddress;
			private string m_mdxAddress;
			private bool m_isCalculatedMember;
			internal SelectionChangedEventArgs(string spreadsheetAddress, string mdxAddress)
			{
				m_spreadSheetAddress = spreadsheetAddress;
				m_mdxAddress = mdxAddress;
			}
			internal SelectionChangedEventArgs(string spreadsheetAddress, string mdxAddress, bool isCalculatedMember)
			{
				m_spreadSheetAddress = spreadsheetAddress;
				m_mdxAddress = mdxAddress;
				m_isCalculatedMember = isCalculatedMember;
			}
			internal bool IsCalculatedMember
			{
				get{return m_isCalculatedMember;}
			}
			internal string SpreadsheetAddress
			{
				get{return m_spreadSheetAddress;}
			}
			internal string MdxAddress
			{
				get{return m_mdxAddress;}
			}
		}
		/// <summary>
		/// A custom size for one header position, keyed by MDX tuple address and matched with
		/// MdxParser.CompareTuples. The getters ignore negative sizes. The one-argument constructor
		/// leaves the size at 0, which is used as a real size.
		/// </summary>
		internal class RowColumnAttribute
		{
			private string m_key;
			private int m_size;
			internal RowColumnAttribute(string key)
			{
				m_key = key;
			}
			internal RowColumnAttribute(string key, int size)
			{
				m_key = key;
				m_size = size;
			}
			internal string Key
			{
				get{return m_key;}
			}
			internal int Size
			{
				get{return m_size;}
				set{m_size = value;}
			}
		}


		#region Component Designer generated code
		/// <summary>
		/// Disposes the designer container holding the image list; the base Dispose handles the
		/// child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: the two header panels, the image list, and four 16-pixel paging buttons
		/// anchored bottom-left with click handlers, plus a centred background image and the Paint
		/// handler. The BackColor set here is replaced by the constructor's theme colour.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OlapGridControl));
			this.m_rowAxisPanel = new System.Windows.Forms.Panel();
			this.m_columnAxisPanel = new System.Windows.Forms.Panel();
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.m_btnNextPageRow = new DevComponents.DotNetBar.ButtonX();
			this.m_btnPrevPageRow = new DevComponents.DotNetBar.ButtonX();
			this.m_btnPrevPageColumn = new DevComponents.DotNetBar.ButtonX();
			this.m_btnNextPageColumn = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// 
			// m_rowAxisPanel
			// 
			this.m_rowAxisPanel.Location = new System.Drawing.Point(-1, 25);
			this.m_rowAxisPanel.Name = "m_rowAxisPanel";
			this.m_rowAxisPanel.Size = new System.Drawing.Size(17, 13);
			this.m_rowAxisPanel.TabIndex = 0;
			// 
			// m_columnAxisPanel
			// 
			this.m_columnAxisPanel.Location = new System.Drawing.Point(3, -1);
			this.m_columnAxisPanel.Name = "m_columnAxisPanel";
			this.m_columnAxisPanel.Size = new System.Drawing.Size(16, 16);
			this.m_columnAxisPanel.TabIndex = 1;
			// 
			// m_imageList
			// 
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageList.Images.SetKeyName(0, "Copy16");
			// 
			// m_btnNextPageRow
			// 
			this.m_btnNextPageRow.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnNextPageRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_btnNextPageRow.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNextPageRow.Image")));
			this.m_btnNextPageRow.Location = new System.Drawing.Point(3, 379);
			this.m_btnNextPageRow.Name = "m_btnNextPageRow";
			this.m_btnNextPageRow.Size = new System.Drawing.Size(16, 16);
			this.m_btnNextPageRow.TabIndex = 2;
			this.m_btnNextPageRow.Tooltip = "<b>Next Page Rows</b><br/>\r\nLoads the next page (rows) of data from the server for " +
				"large queries.";
			this.m_btnNextPageRow.Click += new System.EventHandler(this.m_btnNextPageRow_Click);
			// 
			// m_btnPrevPageRow
			// 
			this.m_btnPrevPageRow.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnPrevPageRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_btnPrevPageRow.Image = ((System.Drawing.Image)(resources.GetObject("m_btnPrevPageRow.Image")));
			this.m_btnPrevPageRow.Location = new System.Drawing.Point(22, 379);
			this.m_btnPrevPageRow.Name = "m_btnPrevPageRow";
			this.m_btnPrevPageRow.Size = new System.Drawing.Size(16, 16);
			this.m_btnPrevPageRow.TabIndex = 3;
			this.m_btnPrevPageRow.Tooltip = "<b>Previous Page Rows</b><br/>\r\nLoads the previous page (rows) of data from the serv" +
				"er for large queries.";
			this.m_btnPrevPageRow.Click += new System.EventHandler(this.m_btnPrevPageRow_Click);
			// 
			// m_btnPrevPageColumn
			// 
			this.m_btnPrevPageColumn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnPrevPageColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_btnPrevPageColumn.Image = ((System.Drawing.Image)(resources.GetObject("m_btnPrevPageColumn.Image")));
			this.m_btnPrevPageColumn.Location = new System.Drawing.Point(47, 379);
			this.m_btnPrevPageColumn.Name = "m_btnPrevPageColumn";
			this.m_btnPrevPageColumn.Size = new System.Drawing.Size(16, 16);
			this.m_btnPrevPageColumn.TabIndex = 5;
			this.m_btnPrevPageColumn.Tooltip = "<b>Previous Page Columns</b><br/>\r\nLoads the previous page (columns) of data from t" +
				"he server for large queries.";
			this.m_btnPrevPageColumn.Click += new System.EventHandler(this.m_btnPrevPageColumn_Click);
			// 
			// m_btnNextPageColumn
			// 
			this.m_btnNextPageColumn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnNextPageColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_btnNextPageColumn.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNextPageColumn.Image")));
			this.m_btnNextPageColumn.Location = new System.Drawing.Point(66, 379);
			this.m_btnNextPageColumn.Name = "m_btnNextPageColumn";
			this.m_btnNextPageColumn.Size = new System.Drawing.Size(16, 16);
			this.m_btnNextPageColumn.TabIndex = 4;
			this.m_btnNextPageColumn.Tooltip = "<b>Next Page Columns</b><br/>\r\nLoads the next page (columns) of data from the serv" +
				"er for large queries.";
			this.m_btnNextPageColumn.Click += new System.EventHandler(this.m_btnNextPageColumn_Click);
			// 
			// OlapGridControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.LightSkyBlue;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.m_btnPrevPageColumn);
			this.Controls.Add(this.m_btnNextPageColumn);
			this.Controls.Add(this.m_btnPrevPageRow);
			this.Controls.Add(this.m_btnNextPageRow);
			this.Controls.Add(this.m_columnAxisPanel);
			this.Controls.Add(this.m_rowAxisPanel);
			this.DoubleBuffered = true;
			this.Name = "OlapGridControl";
			this.Size = new System.Drawing.Size(698, 398);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OlapGridControl_Paint);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Advances only while the row count exceeds a page. Execute raises Executed, which
		/// repopulates the grid and the buttons.
		/// </summary>
		private void m_btnNextPageRow_Click(object sender, System.EventArgs e)
		{
			if(m_investigator.RowCount > m_investigator.PageSizeRow)
			{
				m_investigator.PageNumberRow++;
				m_investigator.Execute();
			}
		}

		/// <summary>
		/// Steps back only from page 1 or later, then re-executes.
		/// </summary>
		private void m_btnPrevPageRow_Click(object sender, System.EventArgs e)
		{
			if(m_investigator.PageNumberRow > 0)
			{
				m_investigator.PageNumberRow--;
				m_investigator.Execute();
			}
		}

		//+
		//Adjust Column range
		//+
		private void m_btnPrevPageColumn_Click(object sender, System.EventArgs e)
		{
			// Column counterpart of the previous-row handler.
			if(m_investigator.PageNumberColumn > 0)
			{
				m_investigator.PageNumberColumn--;
				m_investigator.Execute();
			}
		}

		/// <summary>
		/// Column counterpart of the next-row handler.
		/// </summary>
		private void m_btnNextPageColumn_Click(object sender, System.EventArgs e)
		{
			if(m_investigator.ColumnCount > m_investigator.PageSizeColumn)
			{
				m_investigator.PageNumberColumn++;
				m_investigator.Execute();
			}
		}
		/// <summary>
		/// Draws a localized message in a 160 by 100 box, centred horizontally and raised 155
		/// pixels above the vertical centre. The child panels cover it once they are shown.
		/// </summary>
		private void OlapGridControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Brush b = new SolidBrush(Color.Black);
			StringFormat sFormat = new StringFormat();
			sFormat.Alignment = StringAlignment.Center;
			sFormat.LineAlignment = StringAlignment.Center;
			e.Graphics.DrawString(CYNEZA.Olap.Tools.NLS.GetString(548), new Font("Segoe", 8.5f), b, new System.Drawing.Rectangle(this.ClientRectangle.Width/2 - 80, this.ClientRectangle.Height/2 - 55 -100, 160, 100), sFormat);
			sFormat.Dispose();
			b.Dispose();
		}
	}
}
