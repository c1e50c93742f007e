namespace CYNEZA.Olap.UI
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Windows.Forms;
	using Microsoft.AnalysisServices;

	/// <summary>
	/// This class represents a cell for the cx1 label
	/// </summary>
	internal class TopLeftLabelCell : CellBase
	{
		// Pen for the border
		private static Pen m_borderPen = null;

		// Pen for the border while hovering over
		private static Pen m_borderPenSelected = null;

		// Pen for the border while inheritance is selected
		private static Pen m_borderPenInherited = null;

		/// <summary>
		/// The host control supplies the label font at paint time, so font changes on the host show
		/// up on the next repaint.
		/// </summary>
		private OlapGridTopLeftControl m_topLeftControl;
		private int m_ordinal;
		private string m_label;
		private AxisOrientation m_orientation;

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="topLeftControl">Host control</param>
		/// <param name="orientation">Axis orientation</param>
		/// <param name="label">Label</param>
		internal TopLeftLabelCell(OlapGridTopLeftControl topLeftControl, AxisOrientation orientation, int ordinal, string label)
		{
			m_topLeftControl = topLeftControl;
			m_orientation = orientation;
			m_ordinal = ordinal;
			m_label = label;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Pen for drawing the border
		/// </summary>
		internal override Pen BorderPenNotSelected
		{
			// The three border pens are static and created on first use, so every label cell
			// shares one pen per state.
			get
			{
				if (m_borderPen == null)
				{
					m_borderPen = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1.0f);
				}
				return m_borderPen;
			}
		}

		/// <summary>
		/// Pen for drawing the border
		/// </summary>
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

		/// <summary>
		/// Pen for drawing the border
		/// </summary>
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
		/// Brush for drawing the background
		/// </summary>
		internal override Brush BackgroundBrushNotSelected
		{
			get
			{
				// A new gradient is built on each call because it is sized to the current
				// DrawRect. The 90 degree angle runs the gradient from top colour to bottom
				// colour.
				return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelBottomColor, 90.0f);
			}
		}

		/// <summary>
		/// Brush for drawing the background
		/// </summary>
		internal override Brush BackgroundBrushSelected
		{
			get
			{
				return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColorSelected, OlapGridAxisControl.SSLabelBottomColorSelected, 90.0f);
			}
		}

		/// <summary>
		/// Brush for drawing the background
		/// </summary>
		internal override Brush BackgroundBrushInherited
		{
			get
			{
				return new LinearGradientBrush(DrawRect, OlapGridAxisControl.SSLabelTopColorInherited, OlapGridAxisControl.SSLabelBottomColorInherited, 90.0f);
			}
		}

		/// <summary>
		/// The orientation of the cell
		/// </summary>
		internal AxisOrientation Orientation
		{
			get
			{
				return m_orientation;
			}
		}

		/// <summary>
		/// The ordinal of the dimension the cell represents
		/// </summary>
		internal int Ordinal
		{
			get
			{
				return m_ordinal;
			}
		}

		/// <summary>
		/// The label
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
		/// Paints the cell
		/// </summary>
		/// <param name="g"></param>
		/// <param name="neighbours"></param>
		internal override void Paint(Graphics g, CellBase[] neighbours)
		{
			// The base paints the background and border first, so the text and hover overlay drawn
			// after it sit on top.
			base.Paint(g, neighbours);

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			// Draw the text
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Brush textBrush = new SolidBrush(OlapGridAxisControl.SSLabelForegroundColor);
			g.DrawString(
				m_label,
				m_topLeftControl.SSLabelFont,
				textBrush,
				DrawRect,
				sf);

			sf.Dispose();
			textBrush.Dispose();

			// If the mouse is over the cell, slightly lighten it
			if (m_mouseOver)
			{
				// Translucent black with alpha 30 of 255 is laid over the finished cell as the
				// hover overlay. It must be drawn after the text so that it covers the text too.
				Brush mouseOverBrush = new SolidBrush(Color.FromArgb(30, 0, 0, 0));
				g.FillRectangle(mouseOverBrush, DrawRect);
				mouseOverBrush.Dispose();
			}
		}

		/// <summary>
		/// Check whether the cell is to be resized
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		internal CellBase.DragEnum DoResize(int x, int y)
		{
			// Only column-axis label cells can be resized. Row-axis cells always report no drag.
			if (m_orientation == AxisOrientation.Column)
			{
				// The grab zone is the last 4 pixels of the cell width. For example, a 100 pixel
				// wide cell starts a resize for x from 96 upwards.
				if (x >= DrawRect.Width - 4)
				{
					// Make sure we're the far right cell
					return CellBase.DragEnum.CurrentCell;
				}
				else
				{
					return CellBase.DragEnum.None;
				}				
			}
			else
			{
				return CellBase.DragEnum.None;
			}
		}

		/// <summary>
		/// Change the cursor to the size cursor when resizing is possible
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		internal override void OnMouseMove(int x, int y)
		{
			// Do base processing
			base.OnMouseMove (x, y);

			// Are we an X axis cell?
			if (m_orientation == AxisOrientation.Column)
			{
				// Are we above or below the divider lines? - allow a 3 pixel grab zone - make it less for label for Cx1 to stop it starting a resize when you really
				// want to sort by Cx1 member
				if ((x <= 2 && m_ordinal != 0) || x >= DrawRect.Width - 4)
				{
					// We're above/below - change to the VSplit cursor
					System.Windows.Forms.Cursor.Current = Cursors.VSplit;
				}
				else
				{
					// We're between the divider lines - return to the ordinary cursor            
					System.Windows.Forms.Cursor.Current = Cursors.PanSouth;
				}
			}
			else
			{
				// We're on the Y axis
				System.Windows.Forms.Cursor.Current = Cursors.PanEast;
			}
		}

		/// <summary>
		/// Handle an on mouse leave event
		/// </summary>
		internal override void OnMouseLeave()
		{
			// Do base processing
			base.OnMouseLeave ();
		}

		#endregion
	}
}
