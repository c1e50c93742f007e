/*
 * Draws a caret arrow button that points up, down, left or right and changes under the mouse. Two
 * bitmaps the size of the control are cached and built together by InitializeImage: a 12-point
 * caret in the normal text colour and a 14-point one in the selected colour. They are rebuilt on
 * resize, and after a direction change on the next paint. Mouse enter and leave switch which
 * bitmap is painted and are also passed on to the parent, which must be a CaptionCtrl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Arrow button drawn inside a caption control.
	/// </summary>
	internal class SelectionCtrl : BufferPaintingCtrl
	{
		/// <summary>
		/// Rotation applied to the caret when the bitmaps are built; a change shows only after the
		/// next rebuild.
		/// </summary>
		private DirectionStyle	directionStyle	= DirectionStyle.Up;
		/// <summary>
		/// True between MouseEnter and MouseLeave; OnPaint uses it to choose imageHover over image.
		/// </summary>
		private bool			mouseInside		= false;
		private Image			image			= null;
		private Image			imageHover		= null;

		internal SelectionCtrl()
		{
			this.MouseEnter	+= new EventHandler(OnMouseEnterEvent);
			this.MouseLeave	+= new EventHandler(OnMouseLeaveEvent);
		}

		[Category("Apperance")]
		[Description("Get/Set where this control points to")]
		[DefaultValue(DirectionStyle.Up)]
		internal DirectionStyle DirectionStyle
		{
			get{ return directionStyle; }
			set
			{	
				// Disposing only the normal image is enough: OnPaint finds it null, and
				// InitializeImage then rebuilds the hover image as well. Setting the same
				// direction keeps the cached bitmaps.
				if (image != null && directionStyle != value )
				{
					image.Dispose();
					image = null;
				}

				directionStyle = value; 
			}
		}

		private void InitializeImage()
		{
			if (image != null)
			{
				image.Dispose();
				image = null;
			}
			
			if (imageHover != null)
			{
				imageHover.Dispose();
				imageHover = null;
			}

			// Each brush is disposed as soon as its image is drawn, because CreateImage finishes
			// all drawing before it returns.
			Brush brush = new SolidBrush(Office2007Global.TextColor2);
			image = CreateImage(brush,true);
			brush.Dispose();

			brush = new SolidBrush(Office2007Global.SelectedTextColor2);
			imageHover = CreateImage(brush,false);
			brush.Dispose();
		}

		private Image CreateImage(Brush brush, bool flag)
		{
			string upArrow = "^";

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			int width  = Width;
			int height = Height;

			// Bitmap rejects a zero width or height, so a control that has not been laid out yet
			// still gets a 1 by 1 image.
			if (width == 0)
				width = 1;
			
			if ( height == 0 )
				height = 1;
			

			Image drawingImage = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
			Graphics drawingGraphics = Graphics.FromImage(drawingImage);

			drawingGraphics.Clear(Color.Transparent);

			drawingGraphics.SmoothingMode		= System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			drawingGraphics.InterpolationMode	= System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			drawingGraphics.TextRenderingHint	= System.Drawing.Text.TextRenderingHint.AntiAlias;

			SizeF sizeF = drawingGraphics.MeasureString(upArrow, Font);
			Font arrowFont = null;

			// The flag picks the smaller 12-point caret for the normal image; the hover image gets
			// 14 points, so the arrow grows under the mouse.
			if(flag)
			{
				arrowFont = new Font("Arial",12.0F,FontStyle.Bold);
			}

			else
			{
				arrowFont = new Font("Arial",14.0F,FontStyle.Bold);
			}

			drawingGraphics.DrawString(upArrow, arrowFont, brush, new RectangleF(0, 0, Width, Height), sf);

			sf.Dispose();
			arrowFont.Dispose();
			drawingGraphics.Dispose();

			// The caret is drawn upright and then turned a quarter turn clockwise past the
			// direction: Up gives a caret pointing right, Right one pointing down, Down one
			// pointing left and Left one pointing up. A quarter turn swaps width and height, so a
			// 20 by 16 control gives a 16 by 20 image.
			switch (directionStyle)
			{
				case DirectionStyle.Right: drawingImage.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
				case DirectionStyle.Down: drawingImage.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
				case DirectionStyle.Left: break;
				default: drawingImage.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
			}

			return drawingImage;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (image == null)
				InitializeImage();

			e.Graphics.CompositingQuality	= System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			e.Graphics.SmoothingMode		= System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.InterpolationMode	= System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			
			// Both images are drawn at the origin without scaling, since they were built at the
			// control's size.
			if (mouseInside == false)
				e.Graphics.DrawImage(image, new Point(0, 0));
			else
				e.Graphics.DrawImage(imageHover,new Point(0, 0));

			base.OnPaint (e);
		}

		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Rebuilds both bitmaps at the new size, then Update paints any invalidated area
			// straight away.
			InitializeImage();
			Update();
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			// base.OnMouseEnter raises MouseEnter first, so OnMouseEnterEvent has already set
			// mouseInside and refreshed before the parent is told. The cast requires the parent to
			// be a CaptionCtrl.
			base.OnMouseEnter (e);
			((CaptionCtrl)Parent).ChildCtrlMouseEnter();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Same order as on enter: the hover state is cleared and repainted before the parent
			// is notified.
			base.OnMouseLeave (e);
			((CaptionCtrl)Parent).ChildCtrlMouseLeave();
		}

		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseEnterEvent(object sender, EventArgs e)
		{
			mouseInside = true;
			// Refresh repaints at once, so the hover bitmap appears as soon as the pointer enters.
			Refresh();
		}

		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseLeaveEvent(object sender, EventArgs e)
		{
			mouseInside = false;
			Refresh();
		}
	}
}
