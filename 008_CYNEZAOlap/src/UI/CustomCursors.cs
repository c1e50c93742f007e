using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Cursors shared by the grid's drag sources (axis grips and captions).
	/// </summary>
	internal static class CustomCursors
	{
		private static Cursor s_dragCursor;

		/// <summary>
		/// Shown while the mouse is over something that can be dragged to another axis: the
		/// four-way move cursor, made once and shared.
		/// </summary>
		internal static Cursor DragCursor
		{
			get
			{
				if (s_dragCursor == null)
					s_dragCursor = Cursors.SizeAll;
				return s_dragCursor;
			}
		}
	}
}
