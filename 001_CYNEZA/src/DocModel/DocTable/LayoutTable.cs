/*
 * Lays out arbitrary document elements in a grid of cells stored column-first as [column, row],
 * with one RowColumnAttributes entry per column and per row giving its size mode, size and leading
 * gap. Measure sizes every cell, turns every measured column into a percentage of the inner width
 * and records cumulative boundaries in WidthIncrements and HeightIncrements. PaintCallback then
 * walks the same sizes back from the bottom-right corner. Select and ProcessCmdKey keep
 * m_selectedCell, which style edits, key and mouse forwarding and the insert, delete and property
 * helpers all act on. Save writes cells column by column, and Load reads them back by that
 * position.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.ComponentModel;
using Microsoft.Win32;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// LayoutTable is a DocElement class used for putting elements like
	/// images, paragraphs, and tables stitched together - it is more like
	/// the old HTML table, where you could put arbitrary contents in a cell.
	/// </summary>
	public class LayoutTable : DocElement
	{
		/// <summary>
		/// With both counts at zero and null arrays, every grid loop does nothing until Load sets
		/// the counts and allocates the arrays.
		/// </summary>
		public LayoutTable(Section section): base(section)
		{
            this.StyleName = "Layout Table";
		}

		/// <summary>
		/// Every cell starts as an empty DocText, columns start as equal whole-number percentages,
		/// and rows get default attributes.
		/// </summary>
		public LayoutTable(Section section, int columnCount, int rowCount): base(section)
		{
            this.StyleName = "Table";
			m_columnCount = columnCount;
			m_rowCount = rowCount;
			m_cells = new DocElement[m_columnCount, m_rowCount];

			for (int i = 0; i < m_columnCount; i++)
			{
				for (int j = 0; j < m_rowCount; j++)
				{
					m_cells[i,j] = new DocText(this.Section);
				}
			}

			m_columnAttributes = new RowColumnAttributes[m_columnCount];

			for (int i = 0; i < m_columnCount; i++)
			{
				m_columnAttributes[i] = new RowColumnAttributes();
				m_columnAttributes[i].AutoSize = RowColumnSize.Percent;
				// Integer division runs first and the floor then keeps a whole percent. With 3
				// columns, 10000/3 is 3333, /100.0 is 33.33, floored to 33, so the columns total
				// 99.
				m_columnAttributes[i].Size = (float)Math.Floor((10000 / m_columnCount) / 100.0);
			}

			m_rowAttributes = new RowColumnAttributes[m_rowCount];

			for (int i = 0; i < m_rowCount; i++)
			{
				m_rowAttributes[i] = new RowColumnAttributes();
			}
		}

		[Browsable(false)]
        public override string Caption
		{
			get
			{
                return "Layout Table...";
			}
		}

		[Browsable(false)]
        public override string Summary
		{
			get
			{
				string summary = "";

                summary += "Layout Table:" + this.Caption;

				// Walks column by column and appends the Summary of each non-null cell, separated
				// by blank lines.
				for (int i = 0; i < m_columnCount; i++)
				{
					for (int j = 0; j < m_rowCount; j++)
					{
						if (m_cells[i,j] != null)
						{
							summary += "Cell Ordinal r" + i.ToString() + ":c" + j.ToString() + "\n";
							summary += m_cells[i,j].Summary + "\n\n";
						}
					}
				}

				return summary;
			}
		}

		[Browsable(false)]
		public int ColumnCount
		{
			get
			{
				return m_columnCount;
			}
		}

		[Browsable(false)]
		public int RowCount
		{
			get
			{
				return m_rowCount;
			}
		}

		[Browsable(false)]
		[Category("Appearance"), Description("Sets the Background Color for the style associated with the table. Note: This will affect all other elements which inherit the same style")]
        public override Color StyleBackgroundColor
		{
			get
			{
				// When a cell is selected, the colour is read from and written to that cell's
				// style instead of the table's, so one property edits either the cell or the whole
				// table depending on the selection.
				if (m_selectedCell != null)
				{
					return m_selectedCell.StyleBackgroundColor;
				}

				return base.StyleBackgroundColor;
			}
			set
			{
				if (m_selectedCell != null)
				{
					m_selectedCell.StyleBackgroundColor = value;
				}
				else
				{
                    base.StyleBackgroundColor = value;
				}
			}
		}

		[Browsable(false)]
		public DocElement SelectedCell
		{
			get
			{
				return m_selectedCell;
			}
		}

		[Browsable(false)]
        public override Style SelectedStyle
		{
			get
			{
				// Same routing as StyleBackgroundColor; assigning only changes the StyleName of
				// the table or of the selected cell to the given style's name.
				if (m_selectedCell == null)
				{
					return this.Style;
				}
				else
				{
					return m_selectedCell.Style;
				}
			}
			set
			{
				if (m_selectedCell == null)
				{
                    this.StyleName = value.Name;
				}
				else
				{
					m_selectedCell.StyleName = value.Name;
				}
			}
		}

		[Browsable(false)]
		public DocElementCollection Selections
		{
			get
			{
				// Keys are "[column:row]", e.g. "[2:0]" for the third column of the first row, and
				// only cells whose Selected flag is set are included.
				DocElementCollection result = new DocElementCollection();

				for (int i = 0; i < m_columnCount; i++)
				{
					for (int j = 0; j < m_rowCount; j++)
					{
						if (m_cells[i,j].Selected)
						{
							result.Add("[" + i.ToString() + ":" + j.ToString() + "]", m_cells[i,j]);
						}
					}
				}

				return result;
			}
		}

		[Category("Appearance"), Description("Sets the alignment attribute of the style associated with the table.")]
		public HorizontalAlign TableStyleHorizontalAlignment
		{
			get
			{
				return this.Style.Align;
			}
			set
			{
				// Alignment moves the table, so the section is asked to measure again; the
				// background colour setter below only marks the document modified.
				this.Style.Align = value;
                this.Section.NeedMeasure = true;
                this.Section.Document.IsModified = true;
			}
		}

        [Category("Appearance"), Description("Sets the background color attribute of the style associated with the table.")]
		public Color TableStyleBackgroundColor
		{
			get
			{
				return this.Style.BackgroundColor;
			}
			set
			{
				this.Style.BackgroundColor = value;
                this.Section.Document.IsModified = true;
			}
		}

		[Category("Table"), Description("A string that is used to set the minimum width that columns in the table should conform to.")]
		public string MinimumColumnWidthString
		{
			get
			{
				return m_minimumColumnWidthString;
			}
			set
			{
				// Only a real change marks the document modified; the new text takes effect the
				// next time Measure runs.
				if (m_minimumColumnWidthString != value)
				{
					this.Section.Document.IsModified = true;
					m_minimumColumnWidthString = value;
				}
			}
		}

		public override void Measure(ScaledGraphics e, RectangleF bounds)
		{
			// The sample text plus one extra "9" is measured in the table's font and converted by
			// GToD; with the margins added, its width is the minimum for non-percent columns and
			// its height the minimum for rows.
			SizeF minColWidthSize = this.Section.Document.GToD(e, e.Graphics.MeasureString(m_minimumColumnWidthString + "9", this.Style.FontDescriptor.Font));
			minColWidthSize.Width += this.Style.LeftMargin + this.Style.RightMargin;
			minColWidthSize.Height += this.Style.TopMargin + this.Style.BottomMargin;

			// First pass: each cell is measured against the width it will get, either its percent
			// share of the inner width (bounds minus left and right margins) or the minimum column
			// width, so wrapped heights are known before the row pass.
			for (int i = 0; i < m_columnCount; i++)
			{
				for (int j = 0; j < m_rowCount; j++)
				{
					if (m_columnAttributes[i].AutoSize == RowColumnSize.Percent)
					{
						m_cells[i,j].Measure(e, new RectangleF(0, 0, (bounds.Width - this.Style.LeftMargin - this.Style.RightMargin) * (m_columnAttributes[i].Size/100), 0));
					}
					else
					{
						m_cells[i,j].Measure(e, new RectangleF(0, 0, minColWidthSize.Width, 0));
					}
				}
			}

			// Loop over all columns and get the maximum width of cells in that column
		    for (int columnCounter = 0; columnCounter < m_columnCount; columnCounter++)
		    {
			    // For a percent column, the width is fixed by its share and written into the
			    // cells; other columns take their widest measured cell, so cells 80 and 120 wide
			    // give 120.
			    float columnWidth = 0;

				for (int rowCounter = 0; rowCounter < m_rowCount; rowCounter++)
			    {
					if (m_columnAttributes[columnCounter].AutoSize == RowColumnSize.Percent)
					{
						columnWidth = (bounds.Width - this.Style.LeftMargin - this.Style.RightMargin) * (m_columnAttributes[columnCounter].Size/100);

						// Nested DocTable cells keep their own width here; they are scaled when
						// painted instead.
						if (m_cells[columnCounter, rowCounter].GetType() != typeof(DocTable))
						{
							m_cells[columnCounter, rowCounter].Width = columnWidth;
						}
					}
					else if (m_cells[columnCounter, rowCounter].Width > columnWidth)
				    {
					    columnWidth = m_cells[columnCounter, rowCounter].Width;
				    }
			    }
					
				// Hidden and percent columns are exempt from the minimum width.
				if ((columnWidth < minColWidthSize.Width) && ((m_columnAttributes[columnCounter].AutoSize != RowColumnSize.Hidden) && (m_columnAttributes[columnCounter].AutoSize != RowColumnSize.Percent)))
				{
					columnWidth = minColWidthSize.Width;
				}

				// A measured column becomes a percentage of the inner width and is switched to
				// Percent, so after one Measure every column is Percent; 120 wide over an inner
				// width of 500 gives Size 24.
				if (m_columnAttributes[columnCounter].AutoSize != RowColumnSize.Percent)
				{
					m_columnAttributes[columnCounter].Size = 100 * columnWidth / (bounds.Width - this.Style.LeftMargin - this.Style.RightMargin);
					m_columnAttributes[columnCounter].AutoSize = RowColumnSize.Percent;
				}

			    // Every non-table cell in the column gets the final column width.
			    for (int rowCounter = 0; rowCounter < m_rowCount; rowCounter++)
			    {
					if (m_cells[columnCounter, rowCounter].GetType() != typeof(DocTable))
					{
						m_cells[columnCounter, rowCounter].Width = columnWidth;
					}
			    }
			}
			
			// Loop over all rows and get the max height of cells in that row
			for (int rowCounter = 0; rowCounter < m_rowCount; rowCounter++)
			{
				// Row pass: a hidden row keeps its stored Size as its height, and other rows take
				// their tallest cell.
				float rowHeight = 0;

				if (m_rowAttributes[rowCounter].AutoSize == RowColumnSize.Hidden)
				{
					rowHeight = m_rowAttributes[rowCounter].Size;
				}
				else
				{
					for (int columnCounter = 0; columnCounter < m_columnCount; columnCounter++)
					{
						// A nested table wider than its column is painted shrunk, so its height
						// counts scaled by the same ratio. A 400-wide table in a 200-wide column
						// counts at half height, and a ratio above 1 is not applied.
						if (m_cells[columnCounter, rowCounter].GetType() == typeof(DocTable))
						{
							float fraction = 1;

							if (m_columnAttributes[columnCounter].AutoSize == RowColumnSize.Percent)
							{
								fraction = (bounds.Width - this.Style.LeftMargin - this.Style.RightMargin) * (m_columnAttributes[columnCounter].Size/100) / m_cells[columnCounter, rowCounter].Width;
							}
							else
							{
								fraction = m_columnAttributes[columnCounter].Size / m_cells[columnCounter, rowCounter].Width;
							}

							float height;
							if (fraction < 1)
							{
								height = m_cells[columnCounter, rowCounter].Height * fraction;
							}
							else
							{
								height = m_cells[columnCounter, rowCounter].Height;
							}

							if (height > rowHeight)
							{
								rowHeight = height;
							}
						}
						else if (m_cells[columnCounter, rowCounter].Height > rowHeight)
						{
							rowHeight = m_cells[columnCounter, rowCounter].Height;
						}
					}

					// Rows shorter than the sample text height are raised to it.
					if ((rowHeight < minColWidthSize.Height) && (m_rowAttributes[rowCounter].AutoSize != RowColumnSize.Hidden))
					{
						rowHeight = minColWidthSize.Height;
					}

					// Percent rows keep their percentage; other rows store the measured height as
					// Size, which the totals below, PaintCallback and RenderHtml read back.
					if (m_rowAttributes[rowCounter].AutoSize != RowColumnSize.Percent)
					{
						m_rowAttributes[rowCounter].Size = rowHeight;
					}
				}

				// Non-table cells are stretched to the row height so backgrounds and outlines line
				// up across the row.
				for (int columnCounter = 0; columnCounter < m_columnCount; columnCounter++)
				{
					if ((m_cells[columnCounter, rowCounter].GetType() != typeof(DocTable)) &&
						(m_cells[columnCounter, rowCounter].GetType() != typeof(DocTable)))
					{
						m_cells[columnCounter, rowCounter].Height = rowHeight;
					}
				}
			}

			// Width is built as a running total, and WidthIncrements records each boundary: the
			// left margin, then the right edge of every column including its SpaceBefore gap, then
			// the right margin, giving columnCount + 2 entries. With margins of 10 and two 50
			// percent columns of an inner width of 200, the entries are 10, 110, 210, 220.
			Width = this.Style.LeftMargin;
			WidthIncrements = new ArrayList();
			WidthIncrements.Add(Width);
			for (int i = 0; i < m_columnCount; i++)
			{
				if (m_columnAttributes[i].AutoSize == RowColumnSize.Percent)
				{
					Width += ((bounds.Width - this.Style.LeftMargin - this.Style.RightMargin) * (m_columnAttributes[i].Size/100)) + m_columnAttributes[i].SpaceBefore;
				}
				else
				{
					Width += m_columnAttributes[i].Size + m_columnAttributes[i].SpaceBefore;
				}
				WidthIncrements.Add(Width);
			}
			Width += this.Style.RightMargin;
			WidthIncrements.Add(Width);

			// Heights follow the same scheme. Percent rows take their share of the inner height of
			// bounds, other rows take their stored Size, and hidden rows still add their Size
			// here.
			Height = this.Style.TopMargin;
			HeightIncrements = new ArrayList();
			HeightIncrements.Add(Height);
			for (int i = 0; i < m_rowCount; i++)
			{
				if (m_rowAttributes[i].AutoSize == RowColumnSize.Percent)
				{
					Height += (((bounds.Height - this.Style.TopMargin - this.Style.BottomMargin) * m_rowAttributes[i].Size / 100) + m_rowAttributes[i].SpaceBefore);
				}
				else
				{
					Height += (m_rowAttributes[i].Size + m_rowAttributes[i].SpaceBefore);
				}
				HeightIncrements.Add(Height);
			}
			Height += this.Style.BottomMargin;
			HeightIncrements.Add(Height);
		}

        public override bool ProcessCmdKey(ref Message msg, Keys keyData, DocView viewer)
        {
			switch (keyData)
			{
				// Tab moves to the next cell in row order, wrapping from the last column to the
				// first column of the next row and from the last cell back to the first. In a 3 by
				// 2 table, column 2 of row 1 goes to column 0 of row 0. With no selected cell it
				// returns false so the key is handled elsewhere.
				case Keys.Tab:
					if (m_selectedCell != null)
					{
						m_selectedCell.Selected = false;

						// The viewer's list holds the table first and the cell after it, so only a
						// trailing cell entry is removed and the table entry stays.
						if (viewer.Selections.Count > 1)
						{
							viewer.Selections.RemoveAt(viewer.Selections.Count - 1);
						}
						
						int colOrdinal = 0;
						int rowOrdinal = 0;
						this.GetSelectedCellOrdinals(ref colOrdinal, ref rowOrdinal);

						colOrdinal++;

						if (colOrdinal > (m_columnCount - 1))
						{
							colOrdinal = 0;
							rowOrdinal++;
						}

						if (rowOrdinal > (m_rowCount - 1))
						{
							rowOrdinal = 0;
						}

						m_selectedCell = m_cells[colOrdinal, rowOrdinal];
						m_cells[colOrdinal, rowOrdinal].Selected = true;
						viewer.Selections.Add(null, m_cells[colOrdinal, rowOrdinal]);

						return true;
					}
					else
					{
						return false;
					}
			}

			return false;
		}

		/// <summary>
		/// Forwards PostMeasure only to cells that report NeedPostMeasure.
		/// </summary>
		public override void PostMeasure()
		{
			for (int i = 0; i < m_columnCount; i++)
			{
				for (int j = 0; j < m_rowCount; j++)
				{
					if (m_cells[i,j].NeedPostMeasure)
					{
						m_cells[i,j].PostMeasure();
					}
				}
			}
		}

        protected override void PaintCallback(ScaledGraphics e, RectangleF drawRect, int lowIncrementRow, int highIncrementRow, ref Rectangle displayRectangle)
        {
			// Painting starts at lowIncrementRow + 1, so a negative lowIncrementRow paints from
			// the first row; it always runs to the last row.
			int startRow = 0;
			int endRow = m_rowCount - 1;

			if (lowIncrementRow >= 0)
			{
				startRow = lowIncrementRow + 1;
			}
			         
			base.PaintCallback(e, drawRect, lowIncrementRow, highIncrementRow, ref displayRectangle);

			RectangleF paintRect = new RectangleF();
			// Cells are placed from the bottom-right corner back towards the top-left. X starts at
			// the right inner edge and moves left one column at a time, and Y restarts at the
			// bottom inner edge for each column. Percent sizes here use drawRect, not the bounds
			// used by Measure.
			paintRect.X = drawRect.X + Width - this.Style.RightMargin;

			for (int i = (m_columnCount - 1); i >= 0; i--)
			{
				paintRect.Y = drawRect.Y + Height - this.Style.BottomMargin;

				if (m_columnAttributes[i].AutoSize == RowColumnSize.Percent)
				{
					paintRect.X -= ((drawRect.Width - this.Style.LeftMargin - this.Style.RightMargin) * (m_columnAttributes[i].Size / 100));
				}
				else
				{
					paintRect.X -= m_columnAttributes[i].Size;
				}

				// Cells in hidden rows or columns are not painted, and a hidden row's Size is not
				// subtracted, but every row's and column's SpaceBefore gap is always subtracted.
				for (int j = endRow; j >= startRow; j--)
				{
					if (m_columnAttributes[i].AutoSize != RowColumnSize.Hidden && m_rowAttributes[j].AutoSize != RowColumnSize.Hidden)
					{
						if (m_rowAttributes[j].AutoSize == RowColumnSize.Percent)
						{
							paintRect.Y -= (drawRect.Height - this.Style.TopMargin - this.Style.BottomMargin) * (m_rowAttributes[j].Size / 100);
						}
						else
						{
							paintRect.Y -= m_rowAttributes[j].Size;
						}

						if (m_columnAttributes[i].AutoSize == RowColumnSize.Percent)
						{
							paintRect.Width = ((drawRect.Width - this.Style.LeftMargin - this.Style.RightMargin) * (m_columnAttributes[i].Size / 100));
						}
						else
						{
							paintRect.Width = m_columnAttributes[i].Size;
						}

						// Height comes from the cell itself, which Measure set to the row height
						// for non-table cells.
						paintRect.Height = m_cells[i, j].Height;

						// Neighbours as the code assigns them: prevHorz is the cell to the left,
						// nextHorz to the right, nextVert the one above and prevVert the one
						// below; cells on an edge get null on that side.
						DocElement nextVert = null;
						DocElement prevVert = null;
						DocElement prevHorz = null;
						DocElement nextHorz = null;

						if (i > 0)
						{
							prevHorz = m_cells[i-1, j];
						}

						if (j > 0)
						{
							nextVert = m_cells[i, j-1];
						}

						if (i < (m_columnCount - 1))
						{
							nextHorz = m_cells[i+1, j];
						}

						if (j < (m_rowCount - 1))
						{
							prevVert = m_cells[i, j+1];
						}

						// A nested table is painted at its own size with a scale of column width
						// over its width, capped at 1 so it can shrink but never grow; 200 over
						// 400 gives 0.5. It is given its full row range.
						if (m_cells[i, j].GetType() == typeof(DocTable))
						{
							float scaleToFit = paintRect.Width / m_cells[i, j].Width;
							if (scaleToFit > 1)
							{
								scaleToFit = 1;
							}
							m_cells[i, j].Paint(e, new RectangleF(paintRect.X, paintRect.Y, m_cells[i, j].Width, m_cells[i, j].Height), new PointF(paintRect.X, paintRect.Y), scaleToFit, -1, ((DocTable) m_cells[i, j]).RowCount, false, false, false, false, nextVert, prevVert, prevHorz, nextHorz, ref displayRectangle);
						}
						else
						{
							// Other cells share the table's Datum, ScaleToFit and row range.
							m_cells[i, j].Paint(e, paintRect, this.Datum, this.ScaleToFit, lowIncrementRow, highIncrementRow, false, false, false, false, nextVert, prevVert, prevHorz, nextHorz,  ref displayRectangle);
						}
					}

					paintRect.Y -= m_rowAttributes[j].SpaceBefore;
				}

				paintRect.X -= m_columnAttributes[i].SpaceBefore;
			}
		}

        protected override void PaintMouseOver(ScaledGraphics e, RectangleF drawRect, int lowIncrementRow, int highIncrementRow)
        {
	        base.PaintMouseOver(e, drawRect,lowIncrementRow, highIncrementRow);

	        // Left and top edges are drawn only for the first column or row, or where a
	        // SpaceBefore gap separates a cell from its neighbour. Right and bottom edges are
	        // always drawn, so touching cells share one line instead of two.
	        Pen pen = new Pen(System.Drawing.Color.FromKnownColor(KnownColor.ControlLight), 1);

			for (int i = 0; i < m_columnCount; i++)
			{
				for (int j = 0; j < m_rowCount; j++)
				{
					if ((i == 0) || (m_columnAttributes[i].SpaceBefore > 0))
					{
						e.DrawLine(pen, m_cells[i,j].GraphicsRect.Left, m_cells[i,j].GraphicsRect.Top, m_cells[i,j].GraphicsRect.Left, m_cells[i,j].GraphicsRect.Bottom);
					}

					if ((j == 0) || (m_rowAttributes[j].SpaceBefore > 0))
					{
						e.DrawLine(pen, m_cells[i,j].GraphicsRect.Left, m_cells[i,j].GraphicsRect.Top, m_cells[i,j].GraphicsRect.Right, m_cells[i,j].GraphicsRect.Top);
					}

					e.DrawLine(pen, m_cells[i,j].GraphicsRect.Left, m_cells[i,j].GraphicsRect.Bottom, m_cells[i,j].GraphicsRect.Right, m_cells[i,j].GraphicsRect.Bottom);
					e.DrawLine(pen, m_cells[i,j].GraphicsRect.Right, m_cells[i,j].GraphicsRect.Top, m_cells[i,j].GraphicsRect.Right, m_cells[i,j].GraphicsRect.Bottom);
				}
			}

	        pen.Dispose();
        }

        public override void PaintSelection(ScaledGraphics e, int lowIncrementRow, int highIncrementRow)
        {
        	// The selected cell's highlight is drawn over the table's own, and only while the
        	// table itself is selected.
        	base.PaintSelection(e, lowIncrementRow, highIncrementRow);

			if (!Selected)
				return;

			if (m_selectedCell != null)
			{
				m_selectedCell.PaintSelection(e, lowIncrementRow, highIncrementRow);
			}
		}

        public override void Select(DocView viewer, DocElementCollection selections, PointF point, bool shift, MouseButtons button, PaintInfo paintInfo)
		{
			// When nothing is selected in the viewer, the table becomes selected and the hit cell
			// is only remembered in m_selectedCell; it is not marked Selected.
			if ((viewer.Selections.Count == 0) && (this.Section.Document.AllowDocumentEdits))
			{
				Selected = true;
				selections.Add(null, this);

				// paintInfo narrows the tested rows to LowIncrementRow - 1 through
				// HighIncrementRow, with the end capped at the row count; 3 and 5 test rows 2 to
				// 5.
				int startRow = 0;
				int endRow = m_rowCount;

				if (paintInfo != null)
				{
					if (paintInfo.LowIncrementRow > 0)
					{
						startRow = paintInfo.LowIncrementRow - 1;
					}

					if (paintInfo.HighIncrementRow >= 0)
					{
						endRow = paintInfo.HighIncrementRow + 1;
					}

					if (endRow > m_rowCount)
					{
						endRow = m_rowCount;
					}
				}

			    for (int i=0; i<m_columnCount; ++i)
			    {
					for (int j=startRow; j<endRow; ++j)
				    {
						if (m_cells[i,j].HitTest(point, null) != null)
						{
							m_selectedCell = m_cells[i,j];
				            return;
						}
				    }
			    }
			}
			else if (selections.Values.Contains(this) || !this.Section.Document.AllowDocumentEdits)
			{
				// When the table is already selected, or the document is read-only, clicks inside
				// go to the hit cell, testing the same row range as above.
				int startRow = 0;
				int endRow = m_rowCount;

				if (paintInfo != null)
				{
					if (paintInfo.LowIncrementRow > 0)
					{
						startRow = paintInfo.LowIncrementRow - 1;
					}

					if (paintInfo.HighIncrementRow >= 0)
					{
						endRow = paintInfo.HighIncrementRow + 1;
					}

					if (endRow > m_rowCount)
					{
						endRow = m_rowCount;
					}
				}

				for (int i=0; i<m_columnCount; ++i)
				{
					for (int j=startRow; j<endRow; ++j)
					{
						if (m_cells[i,j].HitTest(point, null) != null)
						{
							// With edits allowed, a right click on a cell returns before anything
							// changes, so the current selection is kept.
							if (button == MouseButtons.Right && this.Section.Document.AllowDocumentEdits)
							{
								return;
							}

							// Moving to another cell, or to a cell whose flag was cleared,
							// deselects everything, lets the cell select itself, and then puts the
							// table back at index 0. The list then reads table first and cell
							// second, which ProcessCmdKey relies on.
							if (!m_cells[i,j].Equals(m_selectedCell) || !m_selectedCell.Selected)
							{
								for (int k=0; k<selections.Count; ++k)
								{
									selections.GetByIndex(k).Selected = false;
								}
								selections.Clear();

								m_cells[i,j].Select(viewer, selections, point, true, button, null);
								m_selectedCell = m_cells[i,j];
								selections.Insert(0, null, this);
							}

							Selected = true;
                            return;
						}
					}
				}
			}
			else
			{
				// For a click outside the current selection, a right click changes nothing; any
				// other button replaces the whole selection with the table alone and leaves
				// m_selectedCell as it was.
				if (button == MouseButtons.Right)
				{
					return;
				}

                for (int i=0; i<selections.Count; ++i)
				{
					selections.GetByIndex(i).Selected = false;
				}
				selections.Clear();

				Selected = true;
				selections.Add(null, this);
			}
		}

		/// <summary>
		/// Uses the selected cell's row, or row 0 when no cell is selected or it is not found.
		/// </summary>
		public void InsertRow(bool before)
		{
			int columnOrdinal = 0;
			int rowOrdinal = 0;
			GetSelectedCellOrdinals(ref columnOrdinal, ref rowOrdinal);
			InsertRow(rowOrdinal, before);
		}

		public void InsertRow(int ordinal, bool before)
		{
			// With before set, the new row goes at ordinal; otherwise it goes after it, so ordinal
			// 2 with before false puts the new row at index 3.
			if (!before)
			{
				ordinal = ordinal + 1;
			}

			// First create some arrays to hold our cells and attributes...
			DocElement[,] cells = new DocElement[m_columnCount, m_rowCount + 1];
			RowColumnAttributes[] attributes = new RowColumnAttributes[m_rowCount + 1];

			// Now increment the row count...
			m_rowCount++;

			// The count has already been raised, so this loop covers the new size. Rows past the
			// new one are read from index i - 1 of the old arrays, and existing cells and
			// attribute objects are moved, not copied.
			for (int i = 0; i < m_rowCount; i++)
			{
				if (i < ordinal)
				{
					attributes[i] = m_rowAttributes[i];

					for (int j = 0; j < m_columnCount; j++)
					{
						cells[j,i] = m_cells[j,i];
					}
				}
				else if (i == ordinal)
				{
					attributes[i] = new RowColumnAttributes();

					for (int j = 0; j < m_columnCount; j++)
					{
						// New cells are empty DocText cells styled like the cell now at that
						// position when inserting before, or like the cell above when inserting
						// after.
						cells[j,i] = new DocText(this.Section);
						if (before)
						{
							cells[j,i].SelectedStyle = m_cells[j,i].SelectedStyle;
						}
						else
						{
							cells[j,i].SelectedStyle = m_cells[j,i-1].SelectedStyle;
						}
					}
				}
				else
				{
					attributes[i] = m_rowAttributes[i-1];

					for (int j = 0; j < m_columnCount; j++)
					{
						cells[j,i] = m_cells[j,i-1];
					}
				}
			}

			m_cells = cells;
			m_rowAttributes = attributes;

			this.NeedMeasure = true;
		}

		/// <summary>
		/// Leaves both refs unchanged when no cell is selected or the selected cell is not in the
		/// grid, so callers starting from 0, 0 then act on the first cell. If one element fills
		/// several cells, the last match in column order wins.
		/// </summary>
		private void GetSelectedCellOrdinals(ref int columnOrdinal, ref int rowOrdinal)
		{
			if (m_selectedCell != null)
			{
				for (int i = 0; i < m_columnCount; i++)
				{
					for (int j = 0; j < m_rowCount; j++)
					{
						if (m_cells[i,j].Equals(m_selectedCell))
						{
							columnOrdinal = i;
							rowOrdinal = j;
						}
					}
				}
			}
		}

		public void InsertColumn(bool before)
		{
			int columnOrdinal = 0;
			int rowOrdinal = 0;
			GetSelectedCellOrdinals(ref columnOrdinal, ref rowOrdinal);
			InsertColumn(columnOrdinal, before);
		}

		public void InsertColumn(int ordinal, bool before)
		{
			if (!before)
			{
				ordinal = ordinal + 1;
			}

			// First create some arrays to hold our cells and attributes...
			DocElement[,] cells = new DocElement[m_columnCount + 1, m_rowCount];
			RowColumnAttributes[] attributes = new RowColumnAttributes[m_columnCount + 1];

			// Now increment the column count...
			m_columnCount++;

			for (int i = 0; i < m_columnCount; i++)
			{
				if (i < ordinal)
				{
					attributes[i] = m_columnAttributes[i];
					if (attributes[i].AutoSize == RowColumnSize.Percent)
					{
						// Each existing percent column gives up a whole share to make room for the
						// new 10 percent column. With 3 old columns, 1000/3 is 333, /100.0 is
						// 3.33, floored to 3, so three 33 percent columns become 30 each. This
						// changes the attribute objects the table keeps.
						attributes[i].Size -= (float) Math.Floor((1000 / (m_columnCount - 1)) / 100.0);
					}

					for (int j = 0; j < m_rowCount; j++)
					{
						cells[i,j] = m_cells[i,j];
					}
				}
				else if (i == ordinal)
				{
					attributes[i] = new RowColumnAttributes();
					attributes[i].AutoSize = RowColumnSize.Percent;
					attributes[i].Size = 10;

					for (int j = 0; j < m_rowCount; j++)
					{
						cells[i,j] = new DocText(this.Section);
					}
				}
				else
				{
					attributes[i] = m_columnAttributes[i-1];
					if (attributes[i].AutoSize == RowColumnSize.Percent)
					{
						attributes[i].Size -= (float) Math.Floor((1000 / (m_columnCount - 1)) / 100.0);
					}

					for (int j = 0; j < m_rowCount; j++)
					{
						cells[i,j] = m_cells[i-1,j];
					}
				}
			}

			m_cells = cells;
			m_columnAttributes = attributes;
			
			this.NeedMeasure = true;
		}

		/// <summary>
		/// Puts newElement at the selected cell's position (0, 0 if none) and makes it the selected
		/// cell; the cell it replaces leaves the grid.
		/// </summary>
		public void SetSelectedCell(DocElement newElement)
		{
			int columnOrdinal = 0;
			int rowOrdinal = 0;
			GetSelectedCellOrdinals(ref columnOrdinal, ref rowOrdinal);

			m_cells[columnOrdinal, rowOrdinal] = newElement;
			m_selectedCell = newElement;
		}

		public void DeleteColumn()
		{
			int columnOrdinal = 0;
			int rowOrdinal = 0;
			GetSelectedCellOrdinals(ref columnOrdinal, ref rowOrdinal);
			DeleteColumn(columnOrdinal);
		}

		/// <summary>
		/// Columns after ordinal shift left by one, and the remaining percentages are rebalanced
		/// afterwards.
		/// </summary>
		public void DeleteColumn(int ordinal)
		{
			// First create some arrays to hold our cells and attributes...
			DocElement[,] cells = new DocElement[m_columnCount - 1, m_rowCount];
			RowColumnAttributes[] attributes = new RowColumnAttributes[m_columnCount - 1];

			for (int i = 0; i < (m_columnCount - 1); i++)
			{
				if (i < ordinal)
				{
					attributes[i] = m_columnAttributes[i];

					for (int j = 0; j < m_rowCount; j++)
					{
						cells[i,j] = m_cells[i,j];
					}
				}
				else
				{
					attributes[i] = m_columnAttributes[i+1];

					for (int j = 0; j < m_rowCount; j++)
					{
						cells[i,j] = m_cells[i+1,j];
					}
				}
			}

			m_columnCount--;

			m_cells = cells;
			m_columnAttributes = attributes;

			// A target of -1 puts every percent column in the "after" group, so the freed share is
			// spread evenly over all of them.
			ReconcileColumnWidths(-1);

			this.Section.NeedMeasure = NeedMeasure = true;
		}

		/// <summary>
		/// targetSize is the percent of Width left after the fixed sizes of LargestCell columns.
		/// The gap between it and the sum of all percent columns is spread evenly over the percent
		/// columns after targetColumn, or over those before it when none follow, and the target
		/// itself is unchanged. With Width 500 and one LargestCell column of 100, the target is 80,
		/// so two following columns of 30 each gain (80 - 60) / 2 = 10.
		/// </summary>
		private void ReconcileColumnWidths(int targetColumn)
		{
			float hardSize = 0;
			int k;

			for (k = 0; k < m_columnCount; k++)
			{
				if (m_columnAttributes[k].AutoSize == RowColumnSize.LargestCell)
				{
					hardSize += m_columnAttributes[k].Size;
				}
			}

			float targetSize = ((float) 100.00 * (this.Width - hardSize)) / this.Width;

			float totalBefore = 0, totalAfter = 0, totalCurrent = 0;
			int beforeCount = 0, afterCount = 0;

			for (int i = 0; i < m_columnCount; i++)
			{
				if (m_columnAttributes[i].AutoSize == RowColumnSize.Percent)
				{
					if (i < targetColumn)
					{
						totalBefore += m_columnAttributes[i].Size;
						beforeCount++;
					}
					else if (i == targetColumn)
					{
						totalCurrent += m_columnAttributes[i].Size;
					}
					else
					{
						totalAfter += m_columnAttributes[i].Size;
						afterCount++;
					}
				}
			}

			if (totalAfter > 0)
			{
				for (int i = (targetColumn + 1); i < m_columnCount; i++)
				{
					if (m_columnAttributes[i].AutoSize == RowColumnSize.Percent && i != targetColumn)
					{
						m_columnAttributes[i].Size += (targetSize - totalBefore - totalAfter - totalCurrent) / afterCount;
					}
				}
			}
			else if (totalBefore > 0)
			{
				for (int i = 0; i < (targetColumn); i++)
				{
					if (m_columnAttributes[i].AutoSize == RowColumnSize.Percent && i != targetColumn)
					{
						m_columnAttributes[i].Size += (targetSize - totalBefore - totalAfter - totalCurrent) / beforeCount;
					}
				}
			}
			else
			{
				// When neither side has a positive percent total, every column is switched to
				// Percent and gains 100 / columnCount by integer division, so each of 3 columns
				// gains 33.
				for (k = 0; k < m_columnCount; k++)
				{
					m_columnAttributes[k].AutoSize = RowColumnSize.Percent;
					m_columnAttributes[k].Size += 100 / m_columnCount;
				}
			}
		}

		public void DeleteRow()
		{
			int columnOrdinal = 0;
			int rowOrdinal = 0;
			GetSelectedCellOrdinals(ref columnOrdinal, ref rowOrdinal);
			DeleteRow(rowOrdinal);
		}

		/// <summary>
		/// Mirrors DeleteColumn for rows, but no sizes are rebalanced and only the table, not the
		/// section, is flagged to measure.
		/// </summary>
		public void DeleteRow(int ordinal)
		{
			// First create some arrays to hold our cells and attributes...
			DocElement[,] cells = new DocElement[m_columnCount, m_rowCount - 1];
			RowColumnAttributes[] attributes = new RowColumnAttributes[m_rowCount - 1];

			for (int i = 0; i < (m_rowCount - 1); i++)
			{
				if (i < ordinal)
				{
					attributes[i] = m_rowAttributes[i];

					for (int j = 0; j < m_columnCount; j++)
					{
						cells[j,i] = m_cells[j,i];
					}
				}
				else
				{
					attributes[i] = m_rowAttributes[i+1];

					for (int j = 0; j < m_columnCount; j++)
					{
						cells[j,i] = m_cells[j,i+1];
					}
				}
			}

			m_rowCount--;

			m_cells = cells;
			m_rowAttributes = attributes;

			NeedMeasure = true;
		}

		/// <summary>
		/// Arguments are column first, then row, matching the [column, row] layout.
		/// </summary>
		public DocElement GetCell(int columnOrdinal, int rowOrdinal)
		{
			return m_cells[columnOrdinal, rowOrdinal];
		}
		
		/// <summary>
		/// A DocText cell opens its own dialog and the table is remeasured, with the result staying
		/// false. A DocImage cell opens a file picker: cancel returns false, otherwise the chosen
		/// file is loaded into the cell, the table remeasured and the document marked modified.
		/// Other cell types do nothing.
		/// </summary>
		public bool ShowCellProperties()
		{
			bool queryResult = false;
			int columnOrdinal = 0;
			int rowOrdinal = 0;
			GetSelectedCellOrdinals(ref columnOrdinal, ref rowOrdinal);

			if (m_selectedCell.GetType() == typeof(DocText))
			{
				((DocText) m_selectedCell).ShowDialog();
				NeedMeasure = true;
			}
			else if (m_selectedCell.GetType() == typeof(DocImage))
			{
				OpenFileDialog dialog = new OpenFileDialog();
				dialog.Filter = "All Pictures (*.emf;*.wmf,*.jpg;*.jpeg;*.jfif;*.jpe;*.png;*.bmp;*.dib;*.rle;*.bmz;*.gif;*.gfa;*.emz;*.pcz;*.pcd;*.pcx;*.cdr;*.cgm;*.eps;*.fpx;*.mix;*.pct;*.pict;*.tif;*.tiff;*.wpg)|*.emf;*.wmf,*.jpg;*.jpeg;*.jfif;*.jpe;*.png;*.bmp;*.dib;*.rle;*.bmz;*.gif;*.gfa;*.emz;*.pcz;*.pcd;*.pcx;*.cdr;*.cgm;*.eps;*.fpx;*.mix;*.pct;*.pict;*.tif;*.tiff;*.wpg|Windows Enhanced Metefile (*.emf)|*.emf|Windows Metafile (*.wmf)|*.wmf|JPEG File Interchange Format (*.jpg;*.jpeg;*.jfif;*.jpe)|*.jpg;*.jpeg;*.jfif;*.jpe|Portable Network Graphics (*.png)|*.png|Windows Bitmap (*.bmp;*.dib;*.rle;*.bmz)|*.bmp;*.dib;*.rle;*.bmz|Graphics Interchange Format (*.gif;*.gfa)|*.gif;*.gfa|Compressed Windows Metafile (*.emz)|*.emz|Compressed Macintosh PICT (*.pcz)|*.pcz|Kodak Photo CD (*.pcd)|*.pcd|PC Paintbrush (*.pcx)|*.pcx|CorelDraw (*.cdr)|*.cdr|Encapsulated Postscript (*.eps)|*.eps|FPX Format (*.fpx)|*.fpx|PictureIt! Format (*.mix)|*.mix|Macintosh PICT (*.pct|*.pict)|*.pct;*.pict|Tag Image File Format (*.tif|*.tiff)|*.tif;*.tiff|WordPerfect Graphics (*.wpg)|*.wpg";
				if (dialog.ShowDialog() != DialogResult.OK)
					return queryResult;

				queryResult = true;
				DocImage element = (DocImage) m_selectedCell;
				element.Image = System.Drawing.Image.FromFile(dialog.FileName);

				NeedMeasure = true;
				this.Section.Document.IsModified = true;
			}

			return queryResult;
		}

		public bool ShowColumnProperties()
		{
			bool queryResult = false;
			int selectedColumn = -1;
			int i, j;

			// Get the selected column ordinal...
			for (i = 0; i<m_columnCount; i++)
			{
				// break leaves only the inner loop, so the scan goes on and the last column
				// holding a Selected cell is used. The first branch of Select records
				// m_selectedCell without setting its Selected flag, and with no flagged cell this
				// throws.
				for (j = 0; j<m_rowCount; j++)
				{
					if (m_cells[i,j].Selected)
					{
						selectedColumn = i;
						break;
					}
				}
			}

			if (selectedColumn < 0)
			{
				throw new Exception("CYNEZA.DocModel.DocTable.ShowColumnProperties() - no cell is selected");
			}
			else
			{
				// The dialog's values are written straight into the stored attribute object once
				// OK is pressed, and an empty format string is stored as null.
				RowColumnAttributes attributes = m_columnAttributes[selectedColumn];
				RowColumnAttributesDialog dialog = new RowColumnAttributesDialog();
				dialog.Rows = false;
				dialog.Percent = true;

				dialog.ColumnSize = attributes.Size;
				dialog.AutoSize = attributes.AutoSize;
				dialog.SpaceBefore = attributes.SpaceBefore;
				dialog.PageBreak = attributes.HardBreak;
				dialog.CellFormat = attributes.FormatString;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					queryResult = true;
					attributes.Size = dialog.ColumnSize;
					attributes.SpaceBefore = dialog.SpaceBefore;
					attributes.AutoSize = dialog.AutoSize;
					attributes.HardBreak = dialog.PageBreak;
					if (dialog.CellFormat == "")
					{
						attributes.FormatString = null;

					}
					else
					{
						attributes.FormatString = dialog.CellFormat;
					}

					// After this column's new size is set, the other percent columns absorb the
					// difference.
					ReconcileColumnWidths(selectedColumn);

                    this.Section.NeedMeasure = true;
                    this.Section.Document.IsModified = true;
				}
			}

			return queryResult;
		}

		public bool ShowRowProperties()
		{
			bool queryResult = false;
			int selectedRow = -1;
			int i, j;

			// Get the selected row ordinal...
			for (i = 0; i<m_columnCount; i++)
			{
				// Same scan as ShowColumnProperties, taking the row of the last flagged cell found
				// column by column.
				for (j = 0; j<m_rowCount; j++)
				{
					if (m_cells[i,j].Selected)
					{
						selectedRow = j;
						break;
					}
				}
			}

			if (selectedRow < 0)
			{
				throw new Exception("CYNEZA.DocModel.DocTable.ShowColumnProperties() - no cell is selected");
			}
			else
			{
				RowColumnAttributes attributes = m_rowAttributes[selectedRow];
				RowColumnAttributesDialog dialog = new RowColumnAttributesDialog();
				dialog.Rows = true;
				dialog.ColumnSize = attributes.Size;
				dialog.AutoSize = attributes.AutoSize;
				dialog.SpaceBefore = attributes.SpaceBefore;
				dialog.PageBreak = attributes.HardBreak;
				dialog.CellFormat = attributes.FormatString;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					queryResult = true;
					attributes.Size = dialog.ColumnSize;
					attributes.SpaceBefore = dialog.SpaceBefore;
					attributes.AutoSize = dialog.AutoSize;
					attributes.HardBreak = dialog.PageBreak;
					if (dialog.CellFormat == "")
					{
						attributes.FormatString = null;

					}
					else
					{
						attributes.FormatString = dialog.CellFormat;
					}
				}
			}

            // The section is flagged to measure and the document marked modified whatever the
            // dialog result.
            this.Section.NeedMeasure = true;
            this.Section.Document.IsModified = true;

			return queryResult;
		}
       
        public override XmlElement Save(XmlElement parent)
		{
			// The counts and the minimum width string become attributes, followed by "cells",
			// "columnAttributes" and "rowAttributes" child elements, each appended after the last
			// child.
			XmlElement e = base.Save(parent);

			// Save our attributes...
			e.SetAttribute("rowCount", m_rowCount.ToString());
			e.SetAttribute("columnCount", m_columnCount.ToString());
			e.SetAttribute("minimumColumnWidthString", m_minimumColumnWidthString);

			// Save our cells...
			XmlElement cells = parent.OwnerDocument.CreateElement("cells");
			e.InsertAfter(cells, e.LastChild);

			// Cells are written column by column, which Load depends on because it reads them back
			// by position; the ordinal attributes are written but Load does not read them.
			for (int i = 0; i < m_columnCount; i++)
			{
				for (int j = 0; j < m_rowCount; j++)
				{
					XmlElement cell = m_cells[i,j].Save(cells);
					cell.SetAttribute("columnOrdinal", i.ToString());
					cell.SetAttribute("rowOrdinal", j.ToString());
				}
			}

			// Save our column attributes...
			XmlElement columnAttributes = e.OwnerDocument.CreateElement("columnAttributes");
			e.InsertAfter(columnAttributes, e.LastChild);

			for (int i = 0; i < m_columnCount; i++)
			{
				m_columnAttributes[i].Save(columnAttributes);
			}

			// Save our row attributes...
			XmlElement rowAttributes = e.OwnerDocument.CreateElement("rowAttributes");
			e.InsertAfter(rowAttributes, e.LastChild);

			for (int i = 0; i < m_rowCount; i++)
			{
				m_rowAttributes[i].Save(rowAttributes);
			}

			return e;
		}
        
        public override void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			base.Load(parent, version, allowMessageBox);

			// The counts are read before the arrays are allocated below, and the attribute objects
			// are created fresh, so entries missing from the XML keep their defaults.
			foreach (XmlAttribute attr in parent.Attributes)
			{
				switch (attr.Name)
				{
					case "rowCount":
						m_rowCount = int.Parse(attr.Value);
						break;
					case "columnCount":
						m_columnCount = int.Parse(attr.Value);
						break;
					case "minimumColumnWidthString":
						m_minimumColumnWidthString = attr.Value;
						break;
				}
			}

			m_cells = new DocElement[m_columnCount, m_rowCount];
			m_columnAttributes = new RowColumnAttributes[m_columnCount];

            for (int i = 0; i < m_columnCount; i++)
			{
				m_columnAttributes[i] = new RowColumnAttributes();
			}
			m_rowAttributes = new RowColumnAttributes[m_rowCount];

            for (int i = 0; i < m_rowCount; i++)
			{
				m_rowAttributes[i] = new RowColumnAttributes();
			}

            foreach (XmlElement xmlNode in parent.ChildNodes)
			{
				switch (xmlNode.Name)
				{
					case "columnAttributes":
						// Attribute children are matched to columns or rows by position.
						for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
						{
							XmlElement columnXmlElement = (XmlElement) xmlNode.ChildNodes[i];
							m_columnAttributes[i].Load(columnXmlElement, version);
						}
						break;
					case "rowAttributes":
						for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
						{
							XmlElement rowXmlElement = (XmlElement) xmlNode.ChildNodes[i];
							m_rowAttributes[i].Load(rowXmlElement, version);
						}
						break;
					case "cells":
						for (int i = 0; i < m_columnCount; i++)
						{
							for (int j = 0; j < m_rowCount; j++)
							{
								// Child k belongs to column k / rowCount and row k % rowCount, so
								// with 3 rows child 5 is column 1, row 2. A short cells list
								// leaves the remaining cells null.
								if ((i * m_rowCount) + j < xmlNode.ChildNodes.Count)
								{
									XmlElement cellXmlElement = (XmlElement) xmlNode.ChildNodes[(i * m_rowCount) + j];

									string typeName = cellXmlElement.Name;
									// The element name is resolved as a type name. Only concrete
									// DocElement types are accepted, each is built through a
									// constructor taking the Section, and then it loads its own
									// content.
									Type cellType = Type.GetType(typeName);

									if (cellType == null || cellType.IsAbstract || !typeof(DocElement).IsAssignableFrom(cellType))
									{
										throw new Exception("CYNEZA.DocModel.DocTable.Load() - unsupported cell element type: " + typeName);
									}

									m_cells[i,j] = (DocElement) Activator.CreateInstance(cellType, BindingFlags.CreateInstance, null, new object[] {this.Section}, null, null);
									m_cells[i,j].Load(cellXmlElement, version, allowMessageBox);
								}
							}
						}
						break;
				}
			}
		}

        public override void RenderHtml(HtmlTextWriter writer, int lowIncrementRow, int highIncrementRow)
        {
			// ScaleToFit is reset to 1 so the HTML sizes are not scaled by the last paint.
			ScaleToFit = 1;
			writer.WriteLine("<!-- Layout table start-->");
			// The table tag that follows strips trailing single quotes from the style text and
			// closes it with ";'", so the style stays one quoted attribute.
			writer.WriteLine("<div align='" + this.Style.Align + "'>");

			// Write out the table from left to right, top to bottom is how HTML generally works...
			writer.WriteLine("<table width='100%' " + this.Style.ToHtml().TrimEnd("'".ToCharArray()) + ";'>");

			for (int rowCounter = 0; rowCounter < m_rowCount; rowCounter++)
			{
				// Row heights come from the Size stored by Measure, converted to pixels.
				writer.WriteLine("<tr height='" + (ScaleToFit * this.Section.Document.DocumentToPixel(m_rowAttributes[rowCounter].Size)) + "px'>");

				for (int columnCounter = 0; columnCounter < m_columnCount; columnCounter++)
				{
					// A pixel width is written only for WidthFixed cells or when the document does
					// not PaperResize; otherwise the browser sizes the cell within the 100 percent
					// table.
					if (m_cells[columnCounter, rowCounter].WidthFixed || !this.Section.Document.PaperResize)
					{
						writer.Write("<td width='" + this.Section.Document.DocumentToPixel(m_cells[columnCounter, rowCounter].Width) + "px'");
					}
					else
					{
						writer.Write("<td");
					}

					writer.Write(m_cells[columnCounter, rowCounter].Style.GetWebStyle(this.Section.Document.DocumentToPixel(ScaleToFit), m_cells[columnCounter, rowCounter].BackgroundColor));
					writer.Write(">");

					// A nested table is scaled by column width over its own width, as in
					// PaintCallback but without the cap, so a 200 column and a 400 table give 0.5.
					// For a non-percent column the whole table Width is used, and the nested table
					// renders all its rows.
					if (m_cells[columnCounter, rowCounter].GetType() == typeof(DocTable))
					{
						DocTable nestedTable = (DocTable) m_cells[columnCounter, rowCounter];
						float fraction = 0.5F;

						if (m_columnAttributes[columnCounter].AutoSize == RowColumnSize.Percent)
						{
							fraction = (this.Width - this.Style.LeftMargin - this.Style.RightMargin) * (m_columnAttributes[columnCounter].Size/100);
						}
						else
						{
							fraction = this.Width;
						}

						fraction = fraction / m_cells[columnCounter, rowCounter].Width;

						nestedTable.RenderHtml(writer, -1, nestedTable.RowCount - 1, fraction);
						nestedTable = null;
					}
					else
					{
						m_cells[columnCounter, rowCounter].RenderHtml(writer, 0, 0);
					}

					writer.WriteLine("</td>");
				}

				writer.WriteLine("</tr>");
			}

			writer.WriteLine("</table>");
			writer.WriteLine("</div>");

			writer.WriteLine("<!-- Layout table end-->");
		}

		/// <summary>
		/// Keys go only to a selected DocText cell; the table and other cell types ignore them.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e, DocView viewer)
		{
			if (this.SelectedCell != null)
			{
				if (this.SelectedCell.GetType() == typeof(DocText))
				{
					this.SelectedCell.OnKeyDown(e, viewer);
				}
			}

			return;
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			if (this.SelectedCell != null)
			{
				if (this.SelectedCell.GetType() == typeof(DocText))
				{
					this.SelectedCell.OnKeyPress(e);
				}
			}

			return;
		}

		/// <summary>
		/// Mouse events reach the table first, then the selected cell whatever its type.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (this.SelectedCell != null)
			{
				this.SelectedCell.OnMouseDown(e);
			}
		}

        public override void OnMouseUp(MouseEventArgs e)
        {
			base.OnMouseUp(e);

			if (this.SelectedCell != null)
			{
				this.SelectedCell.OnMouseUp(e);
			}
		}

        public override void OnMouseMove(DocView viewer, MouseEventArgs e)
        {
			base.OnMouseMove(viewer, e);

			if (this.SelectedCell != null)
			{
				this.SelectedCell.OnMouseMove(viewer, e);
			}
		}

		/// <summary>
		/// A double click goes only to the selected cell, not to the base class.
		/// </summary>
		public override void OnDoubleClick(DocView viewer, EventArgs e)
		{
			if (m_selectedCell != null)
			{
				m_selectedCell.OnDoubleClick(viewer, e);
			}
		}

		/// <summary>
		/// Each DocText cell's Text is replaced by its FormattedText, so the cell keeps the
		/// formatted result as literal text; other cell types are untouched.
		/// </summary>
		public void ConvertToSnapshot()
		{
			for (int i = 0; i < m_columnCount; i++)
			{
				for (int j = 0; j < m_rowCount; j++)
				{
					if (m_cells[i,j].GetType() == typeof(DocText))
					{
						DocText element = (DocText) m_cells[i,j];
						element.Text = element.FormattedText;
					}
				}
			}
		}

		private int m_columnCount = 0;
		private int m_rowCount = 0;

		/// <summary>
		/// Indexed [column, row]; its bounds track m_columnCount and m_rowCount through every
		/// insert, delete and load.
		/// </summary>
		private DocElement[,] m_cells = null;

		/// <summary>
		/// One entry per row or column. Size is a percentage when AutoSize is Percent and a length
		/// otherwise, and inserts and deletes replace these arrays rather than resize them.
		/// </summary>
		private RowColumnAttributes[] m_rowAttributes = null;
		private RowColumnAttributes[] m_columnAttributes = null;

		/// <summary>
		/// Target for style edits, event forwarding and the insert, delete and property helpers; it
		/// is a reference into m_cells.
		/// </summary>
		private DocElement m_selectedCell = null;

		/// <summary>
		/// Sample text whose measured size in the table font sets the minimum column width and row
		/// height.
		/// </summary>
		private string m_minimumColumnWidthString = "C999,999,999.00";
	}
}
