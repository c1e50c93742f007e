/*
 * Draws a small 15x15 drop-down button with a downward arrow and shows the parent's hierarchy
 * caption as its tooltip. Mouse enter and leave flip one hover flag and repaint. OnPaint reads
 * that flag to choose between a gradient "hot" look and a flat look whose border and arrow colors
 * depend on the current theme. The control must sit directly inside an AxisGripControl, since the
 * tooltip code casts Parent to that type.
 */
using System;
using System.Windows.Forms;
using CYNEZA.Olap.Tools;
using System.Drawing;
using CYNEZA.Olap.UI;
using System.Drawing.Drawing2D;

namespace CYNEZA.Olap.UI
{
	internal class AxisGripSelectControl : UserControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Needed for the designer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// AxisGripSelectControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "AxisGripSelectControl";
			this.Size = new System.Drawing.Size(15, 15);
			this.ResumeLayout(false);
		}

		
		/// <summary>
		/// True between OnMouseEnter and OnMouseLeave; OnPaint reads it to choose the hover or the
		/// flat look.
		/// </summary>
		private bool m_mouseOver;

		internal AxisGripSelectControl()
		{
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (m_mouseOver)
			{
				// Insets the fill by one pixel on every side, so a 15x15 control fills 13x13 at
				// (1,1) and leaves the outer ring for the border path.
				Rectangle fill = new Rectangle(ClientRectangle.X + 1, ClientRectangle.Y + 1, ClientRectangle.Width - 2, ClientRectangle.Height - 2);
				// An angle of 90 runs the gradient vertically, from the top color to the bottom
				// color.
				Brush brushFill = new LinearGradientBrush(fill, OlapGridAxisControl.SSLabelTopColorInherited, 
					OlapGridAxisControl.SSLabelBottomColorInherited, 90);
				
				e.Graphics.FillRectangle(brushFill, fill);
				brushFill.Dispose();

				Pen borderPen = new Pen(OlapGridAxisControl.SSLabelBorderColorInherited, 1.0f);
				Pen arrowPen = new Pen(Color.Black);

				System.Drawing.Drawing2D.GraphicsPath roundRect =
					DrawingUtils.GetRoundedRectangle(new RectangleF(0, 0, Width - 1, Height - 1), 1.0f);
				e.Graphics.DrawPath(borderPen, roundRect);
				roundRect.Dispose();

				// draw arrow
				e.Graphics.DrawLine(arrowPen, 3, 5, 11, 5);
				// The first row spans x 3..11 at y=5, and each later row trims one pixel per side
				// (4..10, 5..9, 6..8). The last call adds the tip at x=7 for y 8..9, giving a
				// downward triangle whose fixed coordinates assume the 15x15 size.
				e.Graphics.DrawLine(arrowPen, 4, 6, 10, 6);
				e.Graphics.DrawLine(arrowPen, 5, 7,9 , 7);
				e.Graphics.DrawLine(arrowPen, 6, 8, 8, 8);
				e.Graphics.DrawLine(arrowPen, 7, 8,7 , 9);
				borderPen.Dispose();
				arrowPen.Dispose();
			}
			else
			{
				Brush brushBG = new SolidBrush(OlapGridControl.BackgroundColor);
				e.Graphics.FillRectangle(brushBG, new Rectangle(this.ClientRectangle.X+1, ClientRectangle.Y+1,
					ClientRectangle.Width-2, ClientRectangle.Height-2));
				brushBG.Dispose();

				Pen borderPen;
				Pen arrowPen;

				// Blue swaps the roles of the two colors: the label border color outlines the
				// button and the dark background color draws the arrow, while other themes do the
				// reverse.
				if (Office2007Global.CurrentTheme == Office2007Global.Theme.Blue)
				{
					borderPen = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1.0f);
					arrowPen = new Pen(OlapGridControl.DarkBackgroundColor);
				}
				else
				{
					borderPen = new Pen(OlapGridControl.DarkBackgroundColor, 1.0f);
					arrowPen = new Pen(OlapGridAxisControl.SSLabelBorderColor);
				}

				System.Drawing.Drawing2D.GraphicsPath roundRect =
					DrawingUtils.GetRoundedRectangle(new RectangleF(0, 0, Width - 1, Height - 1), 1.0f);
				e.Graphics.DrawPath(borderPen, roundRect);
				roundRect.Dispose();

				// draw arrow
				e.Graphics.DrawLine(arrowPen, 3, 5, 11, 5);
				e.Graphics.DrawLine(arrowPen, 4, 6, 10, 6);
				e.Graphics.DrawLine(arrowPen, 5, 7,9 , 7);
				e.Graphics.DrawLine(arrowPen, 6, 8, 8, 8);
				e.Graphics.DrawLine(arrowPen, 7, 8,7 , 9);
				borderPen.Dispose();
				arrowPen.Dispose();
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			m_mouseOver = true;
			// Forces OnPaint to run again with the new hover state.
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			m_mouseOver = false;
			Invalidate();
		}

		protected override void OnMouseHover(EventArgs e)
		{
			// Throws InvalidCastException unless Parent is an AxisGripControl. The caption comes
			// from the dimension at the parent's AxisOrdinal on its axis control's SelectionAxis.
			base.OnMouseHover(e);

			// tooltip
			((AxisGripControl)Parent).ToolTip.SetToolTip(this, ((AxisGripControl)Parent).AxisControl.SelectionAxis.GetDimensionByIndex(((AxisGripControl)Parent).AxisOrdinal).HierarchyCaption);
		}
	}
}
