/*
 * Wraps a Graphics so callers can draw in logical page units. Every drawing call maps a logical
 * coordinate to a device coordinate as offset plus coordinate times scale, scales sizes by the
 * scale alone, and then forwards the call to the wrapped Graphics. The scale, the wrapped Graphics
 * and the Y offset are fixed at construction, while the X offset can be changed between calls, and
 * each call reads the current values.
 */
using System.Drawing;

namespace CYNEZA.DocModel
{
	public class ScaledGraphics
	{
		/// <summary>
		/// Multiplier from logical units to device units. The offsets are added after multiplying,
		/// so they are already in device units.
		/// </summary>
		private float m_scale;
		private Graphics m_graphics;
		private float m_xOff;
		private float m_yOff;
		/// <summary>
		/// Held for callers through TrueBounds; none of the drawing methods here read it.
		/// </summary>
		private PrinterBounds m_trueBounds;

		public ScaledGraphics(Graphics g, float scale, float xOff, float yOff)
		{
			m_graphics = g;
			m_scale = scale;
			m_xOff = xOff;
			m_yOff = yOff;
		}

		public float Scale
		{
			get { return m_scale; }
		}

		public Graphics Graphics
		{
			get { return m_graphics; }
		}

		public float XOff
		{
			get { return m_xOff; }
			// Changing this moves everything drawn by later calls horizontally; calls already made
			// are unaffected.
			set { m_xOff = value; }
		}

		public float YOff
		{
			get { return m_yOff; }
		}

		public PrinterBounds TrueBounds
		{
			get { return m_trueBounds; }
			set { m_trueBounds = value; }
		}

		public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
		{
			// Example with scale 2, XOff 10 and YOff 0: the logical point (5, 3) is drawn at (20,
			// 6).
			m_graphics.DrawLine(
				pen,
				m_xOff+x1 * m_scale, 
				m_yOff+y1 * m_scale,
				m_xOff+x2 * m_scale,
				m_yOff+y2 * m_scale);
		}

		public void FillRectangle(Brush brush, RectangleF r)
		{
			// RectangleF is a struct passed by value, so mapping its fields here leaves the
			// caller's rectangle unchanged. Width and height get the scale but no offset.
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			m_graphics.FillRectangle(brush, r);
		}

		public void FillPolygon(RectangleF r, System.Drawing.Drawing2D.LinearGradientMode gradientMode, System.Drawing.Color StartColor, System.Drawing.Color EndColor, Point[] points)
		{
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			// The gradient brush is built on the mapped rectangle, so the colour ramp spans the
			// same device area that the mapped polygon points lie in.
			Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(r, StartColor, EndColor, gradientMode);
			// The points array is rewritten in place, so the caller's array holds device
			// coordinates afterwards, and passing it again maps it a second time.
			for (int i=0;i<points.Length;i++)
			{
				// The int cast truncates toward zero, e.g. 10 + 3 * 1.5 = 14.5 becomes 14.
				points[i].X = (int)(m_xOff + points[i].X * m_scale);
				points[i].Y = (int)(m_yOff + points[i].Y * m_scale);
			}
			m_graphics.FillPolygon(brush, points);
			// The brush is created per call and disposed here, so it does not outlive the draw.
			brush.Dispose();
		}

		public void FillPolygon(RectangleF r, System.Drawing.Drawing2D.LinearGradientMode gradientMode, System.Drawing.Color StartColor, System.Drawing.Color EndColor, PointF[] points)
		{
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(r, StartColor, EndColor, gradientMode);
			for (int i=0;i<points.Length;i++)
			{
				// As in the Point overload, the caller's array is mapped in place, but here the
				// values stay fractional.
				points[i].X = (float)(m_xOff + points[i].X * m_scale);
				points[i].Y = (float)(m_yOff + points[i].Y * m_scale);
			}
			m_graphics.FillPolygon(brush, points);
			brush.Dispose();
		}


		public void FillRectangleGradient(RectangleF r, Color startColor,
			Color endColor, System.Drawing.Drawing2D.LinearGradientMode mode)
		{
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(r, startColor, endColor, mode);
			m_graphics.FillRectangle(brush, r);
			brush.Dispose();
		}

		public void DrawPie(Pen pen, RectangleF r, float startAngle, float sweepAngle)
		{
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			// The mapped rectangle is truncated to whole numbers for the integer DrawPie overload,
			// e.g. a width of 7.9 becomes 7.
			Rectangle rr = new Rectangle((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height);
			m_graphics.DrawPie(pen, rr, startAngle, sweepAngle);
		}

		public void FillPie(Brush brush, RectangleF r, float startAngle, float sweepAngle)
		{
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			Rectangle rr = new Rectangle((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height);
			m_graphics.FillPie(brush, rr, startAngle, sweepAngle);
		}

		public void FillPieGradient(RectangleF r, float startAngle, float sweepAngle, Color startColor,
					Color endColor, System.Drawing.Drawing2D.LinearGradientMode mode)
		{
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(r, startColor, endColor, mode);
			// The gradient uses the fractional rectangle, while the pie itself is drawn on this
			// truncated copy.
			Rectangle rr = new Rectangle((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height);
			m_graphics.FillPie(brush, rr, startAngle, sweepAngle);
			brush.Dispose();
		}

		public void DrawRectangle(Pen pen, Rectangle r)
		{
			// Each mapped value is truncated by the int cast before drawing.
			r.X = (int)(m_xOff + r.X * m_scale);
			r.Y = (int)(m_yOff + r.Y * m_scale);
			r.Width = (int)(r.Width * m_scale);
			r.Height = (int)(r.Height * m_scale);
			m_graphics.DrawRectangle(pen, r);
		}

		public void DrawRectangle(Pen pen, RectangleF r)
		{
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			m_graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
		}

		public void DrawString(string text, FontDescriptor font, Brush brush, PointF point)
		{
			FontDescriptor tempFont;
			// The font size is multiplied by both this object's scale and the descriptor's own
			// Scale, e.g. size 12 with scale 0.5 and font.Scale 1 gives 6. When the product is
			// exactly 1, the descriptor is used as given. Otherwise the new size goes on a new
			// FontDescriptor built from font rather than on font itself.
			if (m_scale * font.Scale != 1.0f)
			{
				tempFont = new FontDescriptor(font);
				tempFont.Size = tempFont.Size * m_scale * font.Scale;
			}
			else
			{
				tempFont = font;
			}
			Font sFont = tempFont.Font;

			point.X = m_xOff + point.X * m_scale;
			point.Y = m_yOff + point.Y * m_scale;

			m_graphics.DrawString(text, sFont, brush, point);
			
			sFont = null;
		}

		public void DrawString(string text, FontDescriptor font, Brush brush, RectangleF rectangle)
		{
			FontDescriptor tempFont;
			if (m_scale * font.Scale != 1.0f)
			{
				tempFont = new FontDescriptor(font);
				tempFont.Size = tempFont.Size * m_scale * font.Scale;
			}
			else
			{
				tempFont = font;
			}
			Font sFont = tempFont.Font;

			// Only the layout rectangle's position is mapped; its Width and Height reach
			// Graphics.DrawString as given.
			rectangle.X = m_xOff + rectangle.X * m_scale;
			rectangle.Y = m_yOff + rectangle.Y * m_scale;

			m_graphics.DrawString(text, sFont, brush, rectangle);
			
			sFont = null;
		}

		public void DrawString(string text, FontDescriptor font, Brush brush, RectangleF rectangle, StringFormat format)
		{
			FontDescriptor tempFont;
			if (m_scale * font.Scale != 1.0f)
			{
				tempFont = new FontDescriptor(font);
				tempFont.Size = tempFont.Size * m_scale * font.Scale;
			}
			else
			{
				tempFont = font;
			}
			Font sFont = tempFont.Font;

			rectangle.X = m_xOff + rectangle.X * m_scale;
			rectangle.Y = m_yOff + rectangle.Y * m_scale;

			m_graphics.DrawString(text, sFont, brush, rectangle, format);
			
			sFont = null;
		}

		public void DrawString(string text, FontDescriptor font, Brush brush, PointF point, StringFormat format)
		{
			FontDescriptor tempFont;
			if (m_scale * font.Scale != 1.0f)
			{
				tempFont = new FontDescriptor(font);
				tempFont.Size = tempFont.Size * m_scale * font.Scale;
			}
			else
			{
				tempFont = font;
			}
			Font sFont = tempFont.Font;

			point.X = m_xOff + point.X * m_scale;
			point.Y = m_yOff + point.Y * m_scale;

			m_graphics.DrawString(text, sFont, brush, point, format);
			
			sFont = null;
		}

		public void DrawString(string text, FontDescriptor font, Brush brush, PointF point, StringFormat format, float angle)
		{
			FontDescriptor tempFont;
			if (m_scale * font.Scale != 1.0f)
			{
				tempFont = new FontDescriptor(font);
				tempFont.Size = tempFont.Size * m_scale * font.Scale;
			}
			else
			{
				tempFont = font;
			}
			Font sFont = tempFont.Font;

			point.X = m_xOff + point.X * m_scale;
			point.Y = m_yOff + point.Y * m_scale;

			// The state is saved before transforming so that Restore below undoes the translation
			// and rotation, leaving later calls on this Graphics unrotated.
			System.Drawing.Drawing2D.GraphicsState state = m_graphics.Save();
			
			m_graphics.TranslateTransform(point.X, point.Y);

			// Rotate about the translated origin.
			m_graphics.RotateTransform(angle);

			// Drawing at (0, 0) lands on the mapped point because the translation moved the origin
			// there. The angle is in degrees, as RotateTransform takes it.
			m_graphics.DrawString(text, sFont, brush, 0.0f, 0.0f, format);
			
			sFont = null;
			
			// Restore our graphics
			m_graphics.Restore(state);

		}

		public void DrawImage(Image image, PointF point)
		{
			float x,y,width,height;
			x = m_xOff + point.X * m_scale;
			y = m_yOff + point.Y * m_scale;
			// The drawn size comes from the image's own Width and Height times the scale, e.g. a
			// 100 by 40 image at scale 0.5 is drawn 50 by 20.
			width = m_scale * image.Width;
			height = m_scale * image.Height;
			m_graphics.DrawImage(image,x,y,width,height);
		}

		public void DrawImage(Image image, float x, float y, float width, float height)
		{
			x = m_xOff + x * m_scale;
			y = m_yOff + y * m_scale;
			// As in the PointF overload, the size is recomputed from the image's dimensions,
			// replacing the width and height passed in.
			width = m_scale * image.Width;
			height = m_scale * image.Height;
			m_graphics.DrawImage(image,x,y,width,height);
		}

		public void FillEllipse(Brush b, RectangleF r)
		{
			// Mapped like FillRectangle, and the fractional values go to GDI+ without truncation.
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			m_graphics.FillEllipse(b,r.X,r.Y,r.Width,r.Height);
		}

		public void DrawEllipse(Pen pen, RectangleF r)
		{
			r.X = m_xOff + r.X * m_scale;
			r.Y = m_yOff + r.Y * m_scale;
			r.Width = r.Width * m_scale;
			r.Height = r.Height * m_scale;
			m_graphics.DrawEllipse(pen, r.X, r.Y, r.Width, r.Height);
		}

	}
}
