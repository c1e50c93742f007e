/*
 * Draws a caption bar with a two-tone fill, a direction control and a selection control, and makes
 * the bar a drag source. brush1 fills the whole outline; brush2 is then painted over a band
 * clipped to the last 60% along the axis chosen by the direction control's style. Both brushes are
 * rebuilt on resize, on Refresh and on brush type changes, and are swapped for mouse-over colors
 * while the pointer is over the bar or, through ChildCtrlMouseEnter and ChildCtrlMouseLeave, its
 * children. Bars at least as wide as tall draw text horizontally; narrower ones draw it
 * vertically. A click on the selection control is raised again as SelectionControlClicked, and a
 * mouse press starts a copy drag of the selection tree unless the form is protected and disallows
 * adding or removing dimensions.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace CYNEZA.Olap.UI
{
    /// <summary>
    /// Represents a caption control for caption
    /// It contains a direction control and a selection bttn
    /// </summary>
    internal class CaptionCtrl : CornerCtrl 
    {
        private Icon captionIcon;
        private string text = "Caption";
        private BrushType brushType = BrushType.Gradient;
        private DirectionCtrl directionCtrl;
        private SelectionCtrl selectionCtrl;
        /// <summary>
        /// Serves as the drag data in OnMouseDown and supplies the form attributes that can block
        /// that drag.
        /// </summary>
        SelectionTree m_selectionTree;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// brush1 covers the whole path and brush2 is painted over its far band. InitializeBrushes
        /// and InitializeBrushesMo dispose both brushes and replace them each time they run.
        /// </summary>
        private Brush brush1;
        private Brush brush2;
        
        /// <summary>
        /// Private backing event. Outside code subscribes through SelectionControlClicked below.
        /// </summary>
        private event EventHandler SelCtrlClicked;
        internal event EventHandler SelectionControlClicked
        {
            add { SelCtrlClicked += value; }
            remove { SelCtrlClicked -= value; }
        }

        /// <summary>
        /// InitializeComponent must run before InitializeBrushes. The default brush type is
        /// Gradient, and that path reads directionCtrl.DirectionStyle, so directionCtrl has to
        /// exist first.
        /// </summary>
        internal CaptionCtrl(SelectionTree selectionTree)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            InitializeBrushes();
            m_selectionTree = selectionTree;

            selectionCtrl.Click += new EventHandler(selectionCtrl_Click);
        }

        private void selectionCtrl_Click(object sender, EventArgs e)
        {
            // Raises the event with this caption as the sender rather than the child control, with
            // empty arguments.
            if (SelCtrlClicked != null)
                SelCtrlClicked(this, EventArgs.Empty);
        }

        [Description("Get or set the image to be displayed in the caption")]
        [Category("Appearance")]
        internal Icon CaptionIcon
        {
            get { return captionIcon; }
            // Update only paints regions that are already invalid, so the new icon shows on the
            // control's next paint.
            set { captionIcon = value; this.Update(); }
        }

        [Category("Appearance"),
        Description("Get/Set the text to be displayed")]
        internal string CaptionText
        {
            get { return text; }
            set { text = value; this.Update();  }
        }

        [Category("Appearance"),
        Description("The font for this control also used to draw the text in the caption")]
        internal Font CaptionFont
        {
            get { return Font; }
            set 
            { 
                // Goes through the overridden Refresh, which rebuilds the brushes before
                // repainting.
                Font = value; 
                Refresh();
            }
        }

        [Category("Appearance"),
        Description("The brush used in painting the caption")]
        internal BrushType BrushType
        {
            get 
            { 
                return brushType; 
            }
            set 
            {
                // Assigning the current value again does nothing, so no brushes are rebuilt and no
                // repaint happens.
                if (value != brushType)
                {
                    brushType = value;

                    InitializeBrushes();

                    Refresh();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ( components != null ) )
                components.Dispose();
            base.Dispose(disposing);
        }

        protected override void InitializeGraphicPath()
        {
            // The corner size is 5% of the larger side, cut to an int. For example, a 200x24 bar
            // gives 10. It is set before base.InitializeGraphicPath runs.
            cornerSquare = ((this.Height > this.Width)) ?
                        (int)(this.Height * 0.05f) :
                        (int)(this.Width * 0.05f);

            base.InitializeGraphicPath();
        }

        /// <summary>
        /// Only creates, names, anchors and adds the two child controls. Their size and position
        /// are set in OnResize.
        /// </summary>
        private void InitializeComponent()
        {
            directionCtrl = new DirectionCtrl();
            selectionCtrl = new SelectionCtrl();
            this.SuspendLayout();

            this.Name = "CaptionCtrl";

            directionCtrl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
            directionCtrl.Name = "directionCtrl";
            this.Controls.Add(directionCtrl);

            selectionCtrl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
            selectionCtrl.Name = "selectionCtrl";
            this.Controls.Add(selectionCtrl);


            this.ResumeLayout(false);
        }

        public override void Refresh()
        {
            // Rebuilding the brushes first lets a repaint pick up changes to size, style or brush
            // type.
            InitializeBrushes();

            base.Refresh();
        }

        /// <summary>
        /// Builds the normal-state brushes. Solid mode gives both brushes the same color. Gradient
        /// mode builds brush1 for the first 40% and brush2 from 40% onward, laid out vertically for
        /// Up and Down styles and horizontally otherwise.
        /// </summary>
        private void InitializeBrushes()
        {
            // Both old brushes are disposed before replacement, because this runs on every resize,
            // refresh and mouse leave.
            if (brush1 != null)
            {
                brush1.Dispose();
            }
            if (brush2 != null) 
            {
                brush2.Dispose();
            }

            
            if (this.brushType == BrushType.Solid)
            {
                brush1 = new SolidBrush(Office2007Global.Color1);
            }
            else
            {

                int x = this.Width;
                int y = this.Height;
                
                // A LinearGradientBrush cannot take a zero-width or zero-height rectangle, and
                // Width and Height can be 0 before layout, so 3 stands in.
                if (x == 0) x = 3;
                if (y == 0) y = 3;

                // For a height of 20 this gives brush1 a rectangle of height (int)8.0+1 = 9. That
                // makes it overlap brush2's start at y 8 by one pixel.
                if (
                        (directionCtrl.DirectionStyle == DirectionStyle.Up)
                    ||  (directionCtrl.DirectionStyle == DirectionStyle.Down)
                    )
                    brush1 = new LinearGradientBrush(new Rectangle(
                        0,
                        0,
                        x,
                        (int) (y * 0.4)+1),
                        Office2007Global.Color1,
                        Office2007Global.Color2,
                        LinearGradientMode.Vertical);
                else
                    brush1 = new LinearGradientBrush(new Rectangle(
                    (int)(x * 0.4),
                    0,
                    (int)(x * 0.6),
                    y),
                    Office2007Global.Color1,
                    Office2007Global.Color2,
                    LinearGradientMode.Horizontal);

            }

            if (this.brushType == BrushType.Solid)
            {
                brush2 = new SolidBrush(Office2007Global.Color1);
            }
            else
            {
                int x = this.Width;
                int y = this.Height;

                if (x == 0) x = 3;
                if (y == 0) y = 3;

                if (
                        (directionCtrl.DirectionStyle == DirectionStyle.Up)
                    ||  (directionCtrl.DirectionStyle == DirectionStyle.Down)
                    )
                    brush2 = new LinearGradientBrush(new Rectangle(
                        0,
                        (int) (y * 0.4),
                        x,
                        (int) (y * 0.6)),
                        Office2007Global.Color3,
                        Office2007Global.Color4,
                        LinearGradientMode.Vertical);
                else
                    brush2 = new LinearGradientBrush(new Rectangle(
                    (int)(x * 0.4),
                    0,
                    (int)(x * 0.6),
                    y),
                    Office2007Global.Color3,
                    Office2007Global.Color4,
                    LinearGradientMode.Horizontal);

            }
        }

        /// <summary>
        /// Initialize the brushes for mouse over
        /// </summary>
        private void InitializeBrushesMo()
        {
            // Same geometry as InitializeBrushes, but with the mouse-over colors. The one
            // difference is that the vertical brush1 rectangle has no +1.
            if (brush1 != null)
            {
                brush1.Dispose();
            }
            if (brush2 != null)
            {
                brush2.Dispose();
            }

            
            if (this.brushType == BrushType.Solid)
            {
                brush1 = new SolidBrush(Office2007Global.MouseOverColor1);
            }
            else
            {

                int x = this.Width;
                int y = this.Height;
                
                if (x == 0) x = 3;
                if (y == 0) y = 3;

                if (
                        (directionCtrl.DirectionStyle == DirectionStyle.Up)
                    ||  (directionCtrl.DirectionStyle == DirectionStyle.Down)
                    )
                    brush1 = new LinearGradientBrush(new Rectangle(
                        0,
                        0,
                        x,
                        (int) (y * 0.4)),
                        Office2007Global.MouseOverColor1,
                        Office2007Global.MouseOverColor2,
                        LinearGradientMode.Vertical);
                else
                    brush1 = new LinearGradientBrush(new Rectangle(
                    (int)(x * 0.4),
                    0,
                    (int)(x * 0.6),
                    y),
                    Office2007Global.MouseOverColor1,
                    Office2007Global.MouseOverColor2,
                    LinearGradientMode.Horizontal);

            }

            if (this.brushType == BrushType.Solid)
            {
                brush2 = new SolidBrush(Office2007Global.MouseOverColor1);
            }
            else
            {
                int x = this.Width;
                int y = this.Height;

                if (x == 0) x = 3;
                if (y == 0) y = 3;

                if (
                        (directionCtrl.DirectionStyle == DirectionStyle.Up)
                    ||  (directionCtrl.DirectionStyle == DirectionStyle.Down)
                    )
                    brush2 = new LinearGradientBrush(new Rectangle(
                        0,
                        (int) (y * 0.4),
                        x,
                        (int) (y * 0.6)),
                        Office2007Global.MouseOverColor3,
                        Office2007Global.MouseOverColor4,
                        LinearGradientMode.Vertical);
                else
                    brush2 = new LinearGradientBrush(new Rectangle(
                    (int)(x * 0.4),
                    0,
                    (int)(x * 0.6),
                    y),
                    Office2007Global.MouseOverColor3,
                    Office2007Global.MouseOverColor4,
                    LinearGradientMode.Horizontal);

            }
        }

        internal void SetStyleChangedHandler(DirectionCtrlStyleChangedEvent handler)
        {
            // Adds to the existing subscribers, so calling this twice registers the handler twice.
            directionCtrl.handlerStyleChange += handler;
        }

        internal void SetDirectionStyle(DirectionStyle style)
        {
            // The brush geometry depends on this style, so the new orientation shows in the fill
            // only after InitializeBrushes or InitializeBrushesMo runs again.
            this.directionCtrl.DirectionStyle = style;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint (e);

            // set smoothing
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = InterpolationMode.High;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // The path is built lazily in case painting happens before any resize has created it.
            if (this.graphicPath == null)
                InitializeGraphicPath();
            
            // paint first part of the caption
            e.Graphics.FillPath(brush1, graphicPath);

            // Only the far 60% band is repainted with brush2, so the first 40% keeps brush1. For a
            // 24-pixel-high horizontal bar the clip is y 9 and height 14.
            if ( (this.directionCtrl.DirectionStyle == DirectionStyle.Down )
                || (this.directionCtrl.DirectionStyle == DirectionStyle.Up) )
                e.Graphics.SetClip(
                    new Rectangle(
                        0,
                        (int) (this.Height * 0.4),
                        this.Width,
                        (int) (this.Height * 0.6) ));
            else
                e.Graphics.SetClip(
                    new Rectangle(
                        (int) (this.Width * 0.4),
                        0,
                        (int) (this.Width * 0.6),
                        this.Height ));
            
            e.Graphics.FillPath(brush2, graphicPath);
            // The clip is reset before drawing the border so the whole outline is stroked, not
            // just the band.
            e.Graphics.ResetClip();

            e.Graphics.DrawPath(new Pen(Office2007Global.Border1), graphicPath);
            StringFormat stringFormat = null;
            RectangleF rectF = new RectangleF();

            // Bars at least as wide as tall are treated as top or bottom captions. Narrower ones
            // are left or right captions with vertical text.
            if(this.Width >= this.Height)
            {
                // in case this is the top most or bottom
                // caption ctrl
                // space for the text is from left edge
                // to left of the selection button
                stringFormat = new StringFormat();
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;

                // The measuring width is limited to the selection control's left edge so wrapped
                // or trimmed text stays clear of the buttons. The text rectangle then uses the
                // measured width and the full height.
                SizeF size = e.Graphics.MeasureString(
                    text,
                    this.Font,
                    this.selectionCtrl.Left,
                    stringFormat);

                rectF = new RectangleF(new PointF(0,0),
                    new SizeF((float)size.Width, 
                    this.Height));
            }
            else
            {
                // in case this is the left or right 
                // most caption ctrl
                // draw the text vertical and space from top
                // to top of the selction control
                stringFormat = 
                    new StringFormat(
                        StringFormatFlags.DirectionVertical);
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;

                SizeF size = e.Graphics.MeasureString(
                    text,
                    this.Font,
                    this.selectionCtrl.Top,
                    stringFormat);

                rectF = new RectangleF(
                    new PointF(0,0),
                    new SizeF(
                        (float) size.Width,
                        this.Height));
            }


            if ( captionIcon != null )
            {
                // The icon sits at cornerSquare/6 on both axes. For example, a corner size of 10
                // places it at (1,1).
                if(this.Width >= this.Height)
                {
                    // this is to be drawn from left
                    e.Graphics.DrawIcon(
                        captionIcon,
                        this.cornerSquare / 6,
                        this.cornerSquare / 6);

                    e.Graphics.DrawString(
                        text,
                        this.Font,
                        new SolidBrush(Office2007Global.TextColor2),
                        rectF,
                        stringFormat);
                }
                else
                {
                    e.Graphics.DrawIcon(
                        captionIcon,
                        this.cornerSquare / 6,
                        this.cornerSquare / 6);

                    e.Graphics.DrawString(
                        text,
                        this.Font,
                        new SolidBrush(Office2007Global.TextColor2),
                        rectF,
                        stringFormat);
                }
            }
            else
            {
                e.Graphics.DrawString(
                    text,
                    this.Font,
                    new SolidBrush(Office2007Global.TextColor2),
                    rectF,
                    stringFormat);
                
            }

            // The StringFormat is created fresh on every paint and disposed here after drawing.
            stringFormat.Dispose();
        }

       
		
        protected override void OnMouseEnter(EventArgs e)
        {
			base.OnMouseEnter(e);
            
            // Switches to the mouse-over brushes, then invalidates so the highlight is painted.
            InitializeBrushesMo();

            Cursor.Current = CustomCursors.DragCursor;
			this.Invalidate();
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove (e);
            // Cursor.Current lasts only until the cursor is next updated, so the drag cursor is
            // set again on every move.
            Cursor.Current = CustomCursors.DragCursor;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
			base.OnMouseLeave(e);
            // Restores the normal brushes and cursor. Moving onto a child control also raises
            // MouseLeave on this control.
            InitializeBrushes();
            Cursor.Current = Cursors.Default;
			this.Invalidate();
        }

        /// <summary>
        /// Lets child controls bring back the highlight that OnMouseLeave drops when the pointer
        /// moves from the bar onto them.
        /// </summary>
        internal void ChildCtrlMouseEnter()
        {
            InitializeBrushesMo();
            this.Invalidate();
        }

        internal void ChildCtrlMouseLeave()
        {
            InitializeBrushes();
            this.Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize (e);

            // The outline is rebuilt first because its corner size and path depend on the new
            // size.
            InitializeGraphicPath();

            // resize the drect ctrl
            this.directionCtrl.Width = 16;
            this.directionCtrl.Height = 16;
            this.selectionCtrl.Width = 16;
            this.selectionCtrl.Height = 16;
            // Both children are 16x16. Horizontal bars put the direction control 17 pixels from
            // the right and the selection control 17 pixels further left, centered vertically. For
            // 200x24 this gives (183,4) and (166,4). Vertical bars mirror this along the bottom,
            // so 24x200 gives (4,183) and (4,166).
            if(this.Width >= this.Height)
            {
                this.directionCtrl.Location = 
                    new Point(
                        this.Width - 17, 
                        (this.Height - 16)/2);

                this.selectionCtrl.Location =
                    new Point(this.Width - 34, (Height - 16) / 2);
            }
            else
            {
                this.directionCtrl.Location = 
                    new Point(
                        (Width - 16)/2, 
                        Height - 17);

                this.selectionCtrl.Location = 
                    new Point(
                        (Width - 16)/2, 
                        Height - 34);
            }

            // The brushes are sized from Width and Height, so they are rebuilt for the new
            // dimensions.
            InitializeBrushes();

            // Clips the window itself to the shape held in regionPath, so the area outside the
            // rounded outline is not part of the control.
            Region = new Region(regionPath);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

			// A protected form that disallows adding or removing dimensions makes the caption
			// inert as a drag source. The base mouse-down handling has already run by this point.
			if ( m_selectionTree.Investigator.FormAttributes.Protected
				&& !m_selectionTree.Investigator.FormAttributes.AllowAddRemoveDimensions )
				return;
			
			// Offers the SelectionTree object itself as the drag data with only the Copy effect.
			// DoDragDrop does not return until the drag ends.
			this.DoDragDrop(m_selectionTree, DragDropEffects.Copy);
        }
    }
}
