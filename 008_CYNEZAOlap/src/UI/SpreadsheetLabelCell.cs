namespace CYNEZA.Olap.UI
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	/// <summary>
	/// A spreadsheet-mode label of an axis: the column letter or the row number of one position.
	/// Clicking it selects the whole column or row, and on the column axis its edges resize the
	/// column.
	/// </summary>
	internal class SpreadsheetLabelCell : CellBase
	{
		// Pens shared by every spreadsheet label, one per selection state
		private static Pen m_borderPen = null;
		private static Pen m_borderPenSelected = null;
		private static Pen m_borderPenInherited = null;

		/// <summary>
		/// The host supplies the orientation and, at paint time, the label font.
		/// </summary>
		private OlapGridAxisControl m_axisControl;
		private int m_ordinal;
		private string m_label;

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="axisControl">Host axis control</param>
		/// <param name="ordinal">Position of the label on the axis</param>
		/// <param name="label">Column letters or row number</param>
		internal SpreadsheetLabelCell(OlapGridAxisControl axisControl, int ordinal, string label)
		{
			m_axisControl = axisControl;
			m_ordinal = ordinal;
			m_label = label;
		}

		#endregion

		#region Public properties

		internal override Pen BorderPenNotSelected
		{
			get
			{
				if (m_borderPen == null)
				{
					m_borderPen = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1.0f);
				}
				return m_borderPen;
			}
		}

		internal override Pen BorderPenSelected
		{
			get
			{
				if (m_borderPenSelected == null)
				{
					m_borderPenSelected = new Pen(OlapGridAxisControl.SSLabelBorderColorSelected, 1.0f);
				}
				return m_borderPenSelected;
			}
		}

		internal override Pen BorderPenInherited
		{
			get
			{
				if (m_borderPenInherited == null)
				{
					m_borderPenInherited = new Pen(OlapGridAxisControl.SSLabelBorderColorInherited, 1.0f);
				}
				return m_borderPenInherited;
			}
		}

		/// <summary>
		/// Brushes are built per call, sized to DrawRect; CellBase.Paint disposes them.
		/// </summary>
		internal override Brush BackgroundBrushNotSelected
		{
			get
			{
				return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelBottomColor, 90.0f);
			}
		}

		internal override Brush BackgroundBrushSelected
		{
			get
			{
				return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColorSelected, OlapGridAxisControl.SSLabelBottomColorSelected, 90.0f);
			}
		}

		internal override Brush BackgroundBrushInherited
		{
			get
			{
				return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColorInherited, OlapGridAxisControl.SSLabelBottomColorInherited, 90.0f);
			}
		}

		/// <summary>
		/// The position of the label on its axis
		/// </summary>
		internal int Ordinal
		{
			get
			{
				return m_ordinal;
			}
		}

		/// <summary>
		/// The label text, used in spreadsheet addresses (A, B, ... or 1, 2, ...)
		/// </summary>
		internal string Label
		{
			get
			{
				return m_label;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Paints background and border, then the centred label, then the hover shading on top.
		/// </summary>
		internal override void Paint(Graphics g, CellBase[] neighbours)
		{
			if (Hidden)
			{
				return;
			}

			base.Paint(g, neighbours);

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			sf.FormatFlags = StringFormatFlags.NoWrap;

			Brush textBrush = new SolidBrush(OlapGridAxisControl.SSLabelForegroundColor);
			g.DrawString(m_label, m_axisControl.SSLabelFont, textBrush, DrawRect, sf);
			textBrush.Dispose();
			sf.Dispose();

			if (m_mouseOver)
			{
				Brush mouseOverBrush = new SolidBrush(Color.FromArgb(30, 0, 0, 0));
				g.FillRectangle(mouseOverBrush, DrawRect);
				mouseOverBrush.Dispose();
			}
		}

		/// <summary>
		/// Says which column a press at (x, y), relative to the cell, would resize. Only column
		/// labels resize: the last 4 pixels grab this column, the first 3 the column before
		/// (except on the first label, which has none).
		/// </summary>
		internal CellBase.DragEnum DoResize(int x, int y)
		{
			if (m_axisControl.Orientation != AxisOrientation.Column)
			{
				return CellBase.DragEnum.None;
			}
			if (x >= DrawRect.Width - 4)
			{
				return CellBase.DragEnum.CurrentCell;
			}
			if (x <= 2 && m_ordinal != 0)
			{
				return CellBase.DragEnum.PrevCell;
			}
			return CellBase.DragEnum.None;
		}

		/// <summary>
		/// Shows the split cursor over a resize edge (the zones DoResize uses), otherwise an arrow
		/// pointing along the column or row that a click selects.
		/// </summary>
		internal override void OnMouseMove(int x, int y)
		{
			base.OnMouseMove(x, y);

			if (DoResize(x, y) != CellBase.DragEnum.None)
			{
				Cursor.Current = Cursors.VSplit;
			}
			else if (m_axisControl.Orientation == AxisOrientation.Column)
			{
				Cursor.Current = Cursors.PanSouth;
			}
			else
			{
				Cursor.Current = Cursors.PanEast;
			}
		}

		#endregion
	}
}
