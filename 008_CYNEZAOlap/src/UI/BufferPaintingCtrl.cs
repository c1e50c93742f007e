using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// A panel that paints its content itself, using double buffering.
	/// </summary>
	public class BufferPaintingCtrl : Panel
	{
		protected BufferPaintingCtrl()
		{
			// UserPaint with AllPaintingInWmPaint skips the separate background erase, which
			// avoids flicker. UpdateStyles applies the styles at once.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer |
				ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();
		}
	}
}
