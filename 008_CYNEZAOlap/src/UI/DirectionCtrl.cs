using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Where a direction arrow points. Up and Down belong to horizontal captions, Left and Right to
	/// vertical ones.
	/// </summary>
	public enum DirectionStyle
	{
		Up,
		Down,
		Left,
		Right
	}

	/// <summary>
	/// Raised by a DirectionCtrl when the user turns its arrow round.
	/// </summary>
	public delegate void DirectionCtrlStyleChangedEvent(object sender, ChangeStyleEventArgs e);

	/// <summary>
	/// Arrow button drawn inside a caption control. A click turns the arrow to the opposite
	/// direction and raises handlerStyleChange with the old and the new style.
	/// </summary>
	internal class DirectionCtrl : BufferPaintingCtrl
	{
		private DirectionStyle directionStyle = DirectionStyle.Up;
		private bool mouseInside = false;

		internal event DirectionCtrlStyleChangedEvent handlerStyleChange;

		internal DirectionCtrl()
		{
		}

		[Category("Apperance")]
		[Description("Get/Set where this control points to")]
		[DefaultValue(DirectionStyle.Up)]
		internal DirectionStyle DirectionStyle
		{
			get { return directionStyle; }
			set
			{
				// Setting the style from code only repaints; the event is for the user's clicks.
				directionStyle = value;
				Invalidate();
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			DirectionStyle oldStyle = directionStyle;
			switch (directionStyle)
			{
				case DirectionStyle.Up:
					DirectionStyle = DirectionStyle.Down;
					break;
				case DirectionStyle.Down:
					DirectionStyle = DirectionStyle.Up;
					break;
				case DirectionStyle.Left:
					DirectionStyle = DirectionStyle.Right;
					break;
				default:
					DirectionStyle = DirectionStyle.Left;
					break;
			}

			if (handlerStyleChange != null)
				handlerStyleChange(this, new ChangeStyleEventArgs(oldStyle, directionStyle));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

			// A triangle inset by a quarter of the size, pointing the way of the style. The hover
			// colour is the one SelectionCtrl uses for its hover arrow.
			float left = Width / 4f;
			float top = Height / 4f;
			float right = Width - left;
			float bottom = Height - top;
			float midX = Width / 2f;
			float midY = Height / 2f;
			PointF[] points;
			switch (directionStyle)
			{
				case DirectionStyle.Up:
					points = new PointF[] { new PointF(left, bottom), new PointF(right, bottom), new PointF(midX, top) };
					break;
				case DirectionStyle.Down:
					points = new PointF[] { new PointF(left, top), new PointF(right, top), new PointF(midX, bottom) };
					break;
				case DirectionStyle.Left:
					points = new PointF[] { new PointF(right, top), new PointF(right, bottom), new PointF(left, midY) };
					break;
				default:
					points = new PointF[] { new PointF(left, top), new PointF(left, bottom), new PointF(right, midY) };
					break;
			}

			Brush brush = new SolidBrush(mouseInside ? Office2007Global.SelectedTextColor2 : Office2007Global.TextColor2);
			e.Graphics.FillPolygon(brush, points);
			brush.Dispose();

			base.OnPaint(e);
		}

		/// <summary>
		/// Moving onto the arrow leaves the caption, so the caption is told to keep its hover
		/// shading, as SelectionCtrl does.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			mouseInside = true;
			Invalidate();
			CaptionCtrl caption = Parent as CaptionCtrl;
			if (caption != null)
				caption.ChildCtrlMouseEnter();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			mouseInside = false;
			Invalidate();
			CaptionCtrl caption = Parent as CaptionCtrl;
			if (caption != null)
				caption.ChildCtrlMouseLeave();
		}
	}
}
