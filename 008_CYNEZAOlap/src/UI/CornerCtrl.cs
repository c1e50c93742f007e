using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// How a caption is filled: one flat colour, or two gradient bands.
	/// </summary>
	internal enum BrushType
	{
		Solid,
		Gradient
	}

	/// <summary>
	/// A double-buffered control whose outline is a rectangle with rounded corners. A subclass sets
	/// cornerSquare, the side of the square each corner arc is drawn in, and then builds the paths:
	/// graphicPath is the outline to fill and draw, regionPath (one pixel wider and taller) is the
	/// outline for the window region.
	/// </summary>
	internal class CornerCtrl : BufferPaintingCtrl
	{
		protected int cornerSquare;
		protected GraphicsPath graphicPath;
		protected GraphicsPath regionPath;

		internal CornerCtrl()
		{
		}

		/// <summary>
		/// Rebuilds both paths for the current size. The old paths are released first, since this
		/// runs on every resize.
		/// </summary>
		protected virtual void InitializeGraphicPath()
		{
			if (graphicPath != null)
			{
				graphicPath.Dispose();
			}
			if (regionPath != null)
			{
				regionPath.Dispose();
			}
			graphicPath = CreateRoundedPath(Width - 1, Height - 1);
			regionPath = CreateRoundedPath(Width, Height);
		}

		private GraphicsPath CreateRoundedPath(int width, int height)
		{
			GraphicsPath path = new GraphicsPath();
			// Two arcs must fit along each side. A corner of 0, or a control too small for one,
			// gives a plain rectangle, since an arc of size 0 is refused.
			int corner = Math.Min(cornerSquare, Math.Min(width, height) / 2);
			if (corner <= 0)
			{
				path.AddRectangle(new Rectangle(0, 0, Math.Max(width, 1), Math.Max(height, 1)));
				return path;
			}
			path.AddArc(0, 0, corner, corner, 180, 90);
			path.AddArc(width - corner, 0, corner, corner, 270, 90);
			path.AddArc(width - corner, height - corner, corner, corner, 0, 90);
			path.AddArc(0, height - corner, corner, corner, 90, 90);
			path.CloseFigure();
			return path;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (graphicPath != null)
				{
					graphicPath.Dispose();
					graphicPath = null;
				}
				if (regionPath != null)
				{
					regionPath.Dispose();
					regionPath = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
