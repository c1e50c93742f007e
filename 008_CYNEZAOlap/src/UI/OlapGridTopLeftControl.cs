/*
 * Draws and handles input for the top-left corner of an OLAP grid, where the row and column axes
 * meet. Populate builds one grip control and one label cell per dimension of each axis, placing
 * the cells from the axis controls' member positions and sizes. The mouse handlers hit-test those
 * cells to track hover, open a copy-all menu in the corner, select a hierarchy on the matching
 * axis and resize row-axis label widths by dragging. ClearAllSelections and SetInheritedSelections
 * change cell states from outside, and OnPaint draws gradients, borders, a corner notch and the
 * cells. Both axis properties must be set, and those axes laid out, before Populate runs, since it
 * reads their widths, heights and positions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CYNEZA.Common.Utils;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Summary description for OlapGridTopLeftControl.
	/// </summary>
	internal class OlapGridTopLeftControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Owning grid, used to clear and report selections, copy, redraw, get menu images and
		/// share the error-suppression flag.
		/// </summary>
		private OlapGridControl m_gridControl;
		private OlapGridAxisControl m_columnAxisControl;
		private OlapGridAxisControl m_rowAxisControl;

		/// <summary>
		/// One cell per row-axis dimension, laid left to right across the top strip; null when the
		/// row axis has no dimensions.
		/// </summary>
		private TopLeftLabelCell[] m_columnLabelCells;
		/// <summary>
		/// One cell per column-axis dimension, stacked down the left strip; null when the column
		/// axis has no dimensions.
		/// </summary>
		private TopLeftLabelCell[] m_rowLabelCells;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Cell under the pointer at the last mouse event, kept so a move between cells can send
		/// leave to the old cell and enter to the new one.
		/// </summary>
		private TopLeftLabelCell m_mouseOverCell;
		/// <summary>
		/// True between mouse down and mouse up; while set, OnMouseMove still tracks the cell under
		/// the pointer but sends no hover notifications.
		/// </summary>
		private bool m_mouseDown;
		/// <summary>
		/// Set on mouse down when a column-orientation cell reports a resize edge, and read on
		/// mouse up to apply the new width.
		/// </summary>
		private TopLeftLabelCell m_resizeCell;
		private System.Drawing.Font m_spreadsheetLabelFont = new Font("Calibri", 11);

		internal OlapGridTopLeftControl(OlapGridControl gridControl)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_gridControl = gridControl;

			// When this current-user registry key is absent, the label font falls back to the
			// other font at size 10.
			if(Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\12.0\Common", false) == null)
			{
				m_spreadsheetLabelFont = new Font("Verdana", 10);
			}
			this.AllowDrop = true;
		}
		internal Font SSLabelFont
		{
			get
			{
				return m_spreadsheetLabelFont;
			}
			set
			{
				m_spreadsheetLabelFont = value;
			}
		}
		internal OlapGridAxisControl ColumnAxisControl
		{
			get
			{
				return m_columnAxisControl;
			}
			set
			{
				m_columnAxisControl = value;
			}
		}
		internal OlapGridAxisControl RowAxisControl
		{
			get
			{
				return m_rowAxisControl;
			}
			set
			{
				m_rowAxisControl = value;
			}
		}
		internal void Clear()
		{
			Controls.Clear();
		}
		internal void Populate()
		{
			// Existing grip controls are removed first, so repeated calls rebuild rather than
			// stack child controls.
			Controls.Clear();
			if(m_rowAxisControl.DimensionCount > 0)
			{
				// A null array makes OnMouseClick return early and makes hit-testing and selection
				// clearing skip that strip.
				m_columnLabelCells = new TopLeftLabelCell[m_rowAxisControl.DimensionCount];
			}
			else
			{
				m_columnLabelCells = null;
			}
			if(m_columnAxisControl.DimensionCount > 0)
			{
				m_rowLabelCells = new TopLeftLabelCell[m_columnAxisControl.DimensionCount];
			}
			else 
			{
				m_rowLabelCells = null;
			}
			// The corner is one pixel narrower than the row axis and one pixel shorter than the
			// column axis.
			Width = m_rowAxisControl.Width - 1;
			Height = m_columnAxisControl.Height - 1;

			if(m_rowAxisControl != null && m_columnAxisControl != null)
			{
				for(int i = 0; i < m_columnAxisControl.DimensionCount; i++)
				{
					AxisGripControl axisGripControl = new AxisGripControl(m_columnAxisControl, i);
					Controls.Add(axisGripControl);
					axisGripControl.PositionControl();

					// Row cell i spans from x 0 to one pixel past the first row-axis member
					// position, with the top and height of column-axis member i; with column
					// positions [0, 20], sizes [20, 20] and row position 150, cell 1 is (0, 20,
					// 151, 20).
					TopLeftLabelCell cell = new TopLeftLabelCell(this, AxisOrientation.Row, i, OlapGridControl.Label(AxisOrientation.Row, i));
					m_rowLabelCells[i] = cell;
					cell.DrawRect =	new Rectangle(0, m_columnAxisControl.MemberPositions[i], m_rowAxisControl.MemberPositions[0] + 1, m_columnAxisControl.MemberSizes[i]);
				}
				for(int i = 0; i < m_rowAxisControl.DimensionCount; i++)
				{
					AxisGripControl axisGripControl = new AxisGripControl(m_rowAxisControl, i);
					Controls.Add(axisGripControl);
					axisGripControl.PositionControl();

					TopLeftLabelCell cell = new TopLeftLabelCell(this, AxisOrientation.Column, i, OlapGridControl.Label(AxisOrientation.Column, i));
					m_columnLabelCells[i] = cell;
					// Column cell i takes the left and width of row-axis member i and spans from y
					// 0 to one pixel past the first column-axis member position.
					cell.DrawRect =	new Rectangle(m_rowAxisControl.MemberPositions[i], 0, m_rowAxisControl.MemberSizes[i], m_columnAxisControl.MemberPositions[0] + 1);
				}
			}
		}
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick (e);

			if(m_columnLabelCells == null || m_rowLabelCells == null)
			{
				return;
			}
			// A click left of the first row cell's width and above the first column cell's height
			// opens only the copy-all menu, leaving selections unchanged.
			if(m_columnLabelCells.Length > 0 && m_rowLabelCells.Length > 0)
			{
				// Do the copy all for upper left cell.
				if(e.X < m_rowLabelCells[0].DrawRect.Width)
				{
					if(e.Y < m_columnLabelCells[0].DrawRect.Height)
					{
						ContextMenuStrip c = new ContextMenuStrip();
						c.Items.Add(new ToolStripMenuItem(NLS.GetString(115), m_gridControl.Images.Images["Copy16"], new EventHandler(OnCopyAll)));
						c.Show(this, e.Location);
						return;
					}
				}
			}

			TopLeftLabelCell labelCell = this.GetCellFromLocation(e.Location);
			// Selections are cleared even when no cell is hit, so clicking empty space deselects,
			// and SelectionChanged is raised in both cases.
			m_gridControl.ClearSelections();
			if(labelCell != null)
			{
				labelCell.OnMouseClick(e.Location.X - labelCell.DrawRect.X, e.Location.Y - labelCell.DrawRect.Y);
				m_gridControl.ClearSelections();
				labelCell.SelectionState = CellBase.CellSelectionState.Selected;
				Invalidate(labelCell.DrawRect);
				// A column-orientation cell is indexed by row-axis dimension, so it selects that
				// hierarchy on the row axis; a row-orientation cell selects on the column axis.
				if(labelCell.Orientation == AxisOrientation.Column)
                {
					m_rowAxisControl.SelectHierarchy(labelCell.Ordinal);
				}
				else
				{
					m_columnAxisControl.SelectHierarchy(labelCell.Ordinal);
				}
			}
			m_gridControl.InvokeSelectionChanged(this, null);
		}

		internal void OnCopyAll(object sender, EventArgs e)
		{
			m_gridControl.CopyAll();
		}

		/// <summary>
		/// Only cells whose state actually changes are reset and invalidated, so unchanged cells
		/// are not repainted.
		/// </summary>
		internal void ClearAllSelections()
		{
			if(m_columnLabelCells != null)
			{
				for (int i = 0; i < m_columnLabelCells.Length; i++)
				{
					if(m_columnLabelCells[i].SelectionState != CellBase.CellSelectionState.NotSelected)
					{
						m_columnLabelCells[i].SelectionState = CellBase.CellSelectionState.NotSelected;
						Invalidate(m_columnLabelCells[i].DrawRect);
					}
				}
			}
			if(m_rowLabelCells != null)
			{
				for (int i = 0; i < m_rowLabelCells.Length; i++)
				{
					if(m_rowLabelCells[i].SelectionState != CellBase.CellSelectionState.NotSelected)
					{
						m_rowLabelCells[i].SelectionState = CellBase.CellSelectionState.NotSelected;
						Invalidate(m_rowLabelCells[i].DrawRect);
					}
				}
			}
		}

		/// <summary>
		/// For a column axis, each selected label's MemberOrdinal indexes m_rowLabelCells,
		/// otherwise m_columnLabelCells; a NotSelected cell becomes Inherited and a Selected one
		/// stays Selected, so a label with ordinal 1 marks cell 1. Nothing changes when the
		/// opposite axis has no positions.
		/// </summary>
		internal void SetInheritedSelections(OlapGridAxisControl axisControl)
		{
			if(axisControl.Orientation == AxisOrientation.Column)
			{
				if(m_rowAxisControl.PositionCount == 0)
				{
					return;
				}
				for (int i = 0; i < axisControl.Selections.Count; i++)
				{
					AxisSelection selection = (AxisSelection) axisControl.Selections[i];
					for (int j = 0; j < selection.Selections.Count; j++)
					{
						AxisLabelCell labelCell = (AxisLabelCell) selection.Selections[j];
						if(m_rowLabelCells[labelCell.MemberOrdinal].SelectionState == CellBase.CellSelectionState.NotSelected)
						{
							m_rowLabelCells[labelCell.MemberOrdinal].SelectionState = CellBase.CellSelectionState.Inherited;
							Invalidate(m_rowLabelCells[labelCell.MemberOrdinal].DrawRect);
						}
					}
				}
			}
			else
			{
				if(m_columnAxisControl.PositionCount == 0)
				{
					return;
				}
				for (int i = 0; i < axisControl.Selections.Count; i++)
				{
					AxisSelection selection = (AxisSelection) axisControl.Selections[i];
					for (int j = 0; j < selection.Selections.Count; j++)
					{
						AxisLabelCell labelCell = (AxisLabelCell) selection.Selections[j];
						if(m_columnLabelCells[labelCell.MemberOrdinal].SelectionState == CellBase.CellSelectionState.NotSelected)
						{
							m_columnLabelCells[labelCell.MemberOrdinal].SelectionState = CellBase.CellSelectionState.Inherited;
							Invalidate(m_columnLabelCells[labelCell.MemberOrdinal].DrawRect);
						}
					}
				}
			}
		}
		#region Mouse methods

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			m_mouseDown = true;
			m_mouseOverCell = GetCellFromLocation(e.Location);
			// Only column-orientation cells can start a resize; DoResize gets cell-local
			// coordinates and returns a drag direction, and None means a plain press.
			if(m_mouseOverCell != null && m_mouseOverCell.Orientation == AxisOrientation.Column)
			{
				CellBase.DragEnum dragDir = m_mouseOverCell.DoResize(e.X - m_mouseOverCell.DrawRect.X, e.Y - m_mouseOverCell.DrawRect.Y); 
				if(dragDir != CellBase.DragEnum.None)
				{
					m_resizeCell = m_mouseOverCell;
					Cursor.Current = Cursors.VSplit;
				}
				else
				{
					m_resizeCell = null;
				}
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			m_mouseDown = false;
			if(m_resizeCell != null)
			{
				// The new width is the release X minus the cell's left edge; a result of zero or
				// less is ignored and anything below 75 becomes 75, so with a cell at x 150 a
				// release at 190 gives 75 and one at 400 gives 250.
				int newSize = e.X - m_resizeCell.DrawRect.X;
				if(newSize > 0)
				{
					if(newSize < 75)
					{
						newSize = 75;
					}
					// Both the maximum and the default label width of that row-axis selection tree
					// are set to the new size before the whole grid redraws.
					m_gridControl.RowAxisControl.GetSelectionTree(m_resizeCell.Ordinal).MaxLabelWidth = m_gridControl.RowAxisControl.GetSelectionTree(m_resizeCell.Ordinal).DefaultLabelWidth = newSize;
					m_gridControl.Redraw();
				}
				m_resizeCell = null;
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			// The previous hover cell is kept before hit-testing so a change of cell can be
			// detected.
			TopLeftLabelCell tmpCell = m_mouseOverCell;
			m_mouseOverCell = GetCellFromLocation(e.Location);
			if(m_mouseDown) // drag mode
			{
				return;
			}
			if(m_mouseOverCell != null)
			{
				if(tmpCell != null)
				{
					// Moving between two different cells sends leave to the old one and enter to
					// the new one, invalidating both.
					if(!m_mouseOverCell.Equals(tmpCell))
					{
						tmpCell.OnMouseLeave();
						Invalidate(tmpCell.DrawRect);
						
						m_mouseOverCell.OnMouseEnter();
						Invalidate(m_mouseOverCell.DrawRect);
					}
				}
				else
				{
					m_mouseOverCell.OnMouseEnter();
					Invalidate(m_mouseOverCell.DrawRect);
				}
				m_mouseOverCell.OnMouseMove(e.X - m_mouseOverCell.DrawRect.X, e.Y - m_mouseOverCell.DrawRect.Y);
			}
			else if(tmpCell != null)
			{
				tmpCell.OnMouseLeave();
				Invalidate(tmpCell.DrawRect);
			}
			if(m_mouseOverCell != null)
			{
				m_mouseOverCell.OnMouseMove(e.Location.X - m_mouseOverCell.DrawRect.X, e.Location.Y - m_mouseOverCell.DrawRect.Y);
			}
		}
		/// <summary>
		/// Leaving the control ends hover on the current cell and forgets it, so the next entry
		/// starts with no previous cell.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			if(m_mouseOverCell != null)
			{
				m_mouseOverCell.OnMouseLeave();
				Invalidate(m_mouseOverCell.DrawRect);
				m_mouseOverCell = null;
			}
		}
		
		#endregion

		#region Helper methods
		
		/// <summary>
		/// Edges are inclusive on every side, so a point on a shared border matches the cell
		/// checked first, and column cells are checked before row cells; for cells (0, 0, 100, 20)
		/// and (100, 0, 50, 20), x 100 returns the first.
		/// </summary>
		private TopLeftLabelCell GetCellFromLocation(Point location)
		{
			int i;
			if(m_columnLabelCells != null)
			{
				for (i = 0; i < m_columnLabelCells.Length; i++)
				{
					if(location.X >= m_columnLabelCells[i].DrawRect.Left)
					{
						if(location.X <= m_columnLabelCells[i].DrawRect.Right)
						{
							if(location.Y >= m_columnLabelCells[i].DrawRect.Top)
							{
								if(location.Y <= m_columnLabelCells[i].DrawRect.Bottom)
								{
									return m_columnLabelCells[i];
								}
							}
						}
					}
				}
			}
			if(m_rowLabelCells != null)
			{
				for (i = 0; i < m_rowLabelCells.Length; i++)
				{
					if(location.X >= m_rowLabelCells[i].DrawRect.Left)
					{
						if(location.X <= m_rowLabelCells[i].DrawRect.Right)
						{
							if(location.Y >= m_rowLabelCells[i].DrawRect.Top)
							{
								if(location.Y <= m_rowLabelCells[i].DrawRect.Bottom)
								{
									return m_rowLabelCells[i];
								}
							}
						}
					}
				}
			}
			return null;
		}

		#endregion

		#region Painting methods

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				// Painting is skipped entirely, including the base painting, while there is no
				// investigator or it is executing.
				if(m_gridControl.Investigator == null || m_gridControl.Investigator.Executing)
				{
					return;
				}
				base.OnPaint (e);

				if(m_columnAxisControl == null)
				{
					return;
				}
				// Without a valid cell set only the outline of the client area is drawn.
				if(!m_columnAxisControl.GridControl.Investigator.ValidCellSet)
				{
					Pen blackPen = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1);
					e.Graphics.DrawRectangle(blackPen, ClientRectangle);
					return;
				}
										
				Pen whitePen = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1);
				// Spreadsheet mode fills the top strip right of the row-label area and the left
				// strip below the column-label area with a vertical gradient, then draws the
				// cells.
				if(m_columnAxisControl.GridControl.SpreadsheetMode)
				{
					// Top right
					Rectangle drawRect = new Rectangle(m_rowAxisControl.MemberPositions[0], 0, Width - m_rowAxisControl.MemberPositions[0], m_columnAxisControl.MemberPositions[0]);
					Brush tmpBrush = new LinearGradientBrush(
						drawRect,
						OlapGridAxisControl.SSLabelTopColor,
						OlapGridAxisControl.SSLabelBottomColor,
						90);
					e.Graphics.FillRectangle(tmpBrush, drawRect);
					// Bottom left
					drawRect = new Rectangle(0, m_columnAxisControl.MemberPositions[0], m_rowAxisControl.MemberPositions[0], Height - m_columnAxisControl.MemberPositions[0]);
					// A zero width or height would make the gradient brush constructor throw, so
					// each is raised to 1.
					if(drawRect.Width == 0)
					{
						drawRect.Width = 1;
					}
					if(drawRect.Height == 0)
					{
						drawRect.Height = 1;
					}
					tmpBrush.Dispose();
					tmpBrush = new LinearGradientBrush(
						drawRect,
						OlapGridAxisControl.SSLabelTopColor,
						OlapGridAxisControl.SSLabelBottomColor,
						90);
					e.Graphics.FillRectangle(tmpBrush, drawRect);
					// These lines separate the bottom-left area from the top strip and mark the
					// right edge of the row-label area.
					e.Graphics.DrawLine(whitePen, 0, drawRect.Top, Width, drawRect.Top);
					e.Graphics.DrawLine(whitePen, drawRect.Right, 0, drawRect.Right, drawRect.Bottom);

					// Draw notch for swapping axis.
					Pen tmpPen = new Pen(SystemColors.Window);
					// Light lines run along the inner top and left edges, then an 11-pixel
					// triangle in the bottom-right of the corner square is outlined and filled
					// with the dark background colour.
					e.Graphics.DrawLine(tmpPen, 1, 1, drawRect.Right - 1 , 1);
					e.Graphics.DrawLine(tmpPen, 1, 1, 1, drawRect.Top - 1);
					e.Graphics.DrawLine(tmpPen, drawRect.Right - 13, drawRect.Top - 2, drawRect.Right - 2, drawRect.Top - 2);
					e.Graphics.DrawLine(tmpPen, drawRect.Right - 2, drawRect.Top - 13, drawRect.Right - 2, drawRect.Top - 2);
					e.Graphics.DrawLine(tmpPen, drawRect.Right - 13, drawRect.Top - 2, drawRect.Right - 2, drawRect.Top - 13);
					tmpPen.Dispose();

					GraphicsPath tmpPath = new GraphicsPath();
					tmpPath.AddLine(drawRect.Right - 11, drawRect.Top - 2, drawRect.Right - 2, drawRect.Top - 2);
					tmpPath.AddLine(drawRect.Right - 2, drawRect.Top - 2, drawRect.Right - 2, drawRect.Top - 11);
					tmpPath.AddLine(drawRect.Right - 2, drawRect.Top - 11, drawRect.Right - 11, drawRect.Top - 2);
					tmpPath.CloseAllFigures();

					Brush darkBrush = new SolidBrush(OlapGridControl.DarkBackgroundColor);
					e.Graphics.FillPath(darkBrush, tmpPath);
					tmpPath.Dispose();
					darkBrush.Dispose();

					if(m_columnLabelCells != null)
					{
						for(int i = 0; i < m_columnLabelCells.Length; i++)
						{
							// For column cells, slot 0 takes the previous cell and slot 2 the
							// following one, within the bounds checks shown.
							CellBase[] neighbors = new CellBase[4];
							if(i > 0)
							{
								neighbors[0] = m_columnLabelCells[i - 1];
							}
							if(i < m_columnLabelCells.Length - 2)
							{
								neighbors[2] = m_columnLabelCells[i + 1];
							}
							if(m_columnLabelCells[i] != null)
							{
								m_columnLabelCells[i].Paint(e.Graphics, neighbors);
							}
						}
					}
					if(m_rowLabelCells != null)
					{
						for(int i = 0; i < m_rowLabelCells.Length; i++)
						{
							CellBase[] neighbors = new CellBase[4];
							if(i > 0)
							{
								neighbors[1] = m_rowLabelCells[i - 1];
							}
							if(i < m_rowLabelCells.Length - 2)
							{
								neighbors[3] = m_rowLabelCells[i + 1];
							}
							if(m_rowLabelCells[i] != null)
							{
								m_rowLabelCells[i].Paint(e.Graphics, null);
							}
						}
					}
				}
				// Draw top and left border lines.
				e.Graphics.DrawLine(whitePen, 0, 0, ClientRectangle.Width, 0);
				// The top and left border lines are drawn whenever the cell set is valid, in
				// either mode.
				e.Graphics.DrawLine(whitePen, 0, 0, 0, ClientRectangle.Height);
				whitePen.Dispose();
			}
			catch(Exception exc)
			{
				// Only the first paint error is logged; setting the grid's shared flag makes later
				// paint errors pass silently.
				if(!m_gridControl.SuppressErrorDialog)
				{
					m_gridControl.SuppressErrorDialog = true;
					Logger.LogError(exc, CYNEZALogLevel.Debug);
				}
			}
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// OlapGridTopLeftControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "OlapGridTopLeftControl";
			this.Size = new Size(441, 130);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
