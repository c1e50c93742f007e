/*
 * Builds a closed GraphicsPath outlining a rectangle with rounded corners, for use by the UI's
 * drawing code.
 */
using Microsoft.AnalysisServices;
using Microsoft.AnalysisServices.AdomdClient;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CYNEZA.Olap
{
	public class DrawingUtils
	{

		/// <summary>
		/// Each corner is a quarter arc in a square of side 2 × radius at that corner, and straight
		/// edges join them in clockwise order (top-left, top, top-right, right, bottom-right,
		/// bottom, bottom-left, left). A new path is returned on each call, and the caller owns the
		/// GraphicsPath, which is IDisposable.
		/// </summary>
		public static GraphicsPath GetRoundedRectangle(RectangleF rect, float radius)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddArc (new RectangleF(rect.Location, new SizeF (radius * 2, radius * 2)), 180, 90); // Top Left corner
			path.AddLine (rect.Left + radius, rect.Y, rect.Right - radius, rect.Top); // Top
			path.AddArc (new RectangleF(new PointF(rect.Right - (radius * 2),rect.Top), new SizeF (radius * 2, radius *2)), 270, 90); // Top right corner
			path.AddLine (rect.Right, rect.Top + (radius * 2), rect.Right, rect.Bottom - (radius * 2)); // Right
			// A start angle of 360 is the same as 0, so this arc sweeps from the right edge down
			// to the bottom.
			path.AddArc (new RectangleF(new PointF(rect.Right - (radius * 2),rect.Bottom - (radius * 2)), new SizeF (radius * 2, radius * 2)), 360, 90); // Bottom Right
			path.AddLine (rect.Right - radius, rect.Bottom, rect.Left + radius, rect.Bottom); // Bottom
			path.AddArc (new RectangleF(new PointF(rect.Left,rect.Bottom - (radius * 2)), new SizeF (radius * 2, radius * 2)), 90, 90); // Bottom left
			path.AddLine (rect.Left, rect.Bottom - (radius * 2), rect.Left, rect.Top + (radius * 2)); // Left
			// Closes the figure so that filling the path treats the outline as one shape.
			path.CloseAllFigures();
			return path;
		}
	}
}
