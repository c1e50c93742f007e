/*
 * Holds the drawing style of one chart series and draws it as bars, cylinders, lines, areas,
 * markers or pie slices through a ScaledGraphics, using positions taken from ChartPoint values.
 * Opacity is baked into colour alpha: the constructor and the colour and opacity setters store
 * colours with alpha 255*opacity/100, so StartColor, EndColor and BorderColor already carry it
 * when drawn. DrawLegendMarker and DrawLegendMarkerWeb both hand the legend swatch to
 * DrawLegendMarkerInternal, which reuses DrawLine and DrawMarker for line series. Save writes only
 * values that differ from the field defaults, and Load reads them back, converting documents older
 * than version 1,0,0,4. Stacking is not linked here; setting Stacked raises the Stack event
 * instead.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Globalization;
using System.Runtime;
using System.Web.UI;
using System.Configuration;
using CYNEZA.DocModel;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// Per-series chart style; the drawing methods take their coordinates from ChartPoint arguments
	/// and keep no geometry of their own.
	/// </summary>
	public class ChartElement {

		private bool  m_zeroStart;
		private PlotShape  m_plotShape = PlotShape.Circle;
		private float  m_lineWidth = 1;
		private Color  m_startColor = Color.Red;
		private Color  m_endColor = Color.Red;
		private BarGradient  m_barGradient = BarGradient.TopLeftToBottomRight;
		/// <summary>
		/// Starts at the first DashStyle value, Solid, which is the value Save leaves out.
		/// </summary>
		private DashStyle  m_lineStyle;
		/// <summary>
		/// Within this class it is read only by Save and by the old-version barOffset conversion in
		/// Load.
		/// </summary>
		private int  m_barGroup;
		/// <summary>
		/// BarOffset and BarWidth are percentages of ChartPoint.WidthAvailable; see DrawBar.
		/// </summary>
		private int  m_barOffset = 10;
		private int  m_barWidth = 25;
		/// <summary>
		/// Opacities are percentages turned into alpha as 255*opacity/100, so 80 gives 204 and 20
		/// gives 51; values outside 0-100 put alpha outside 0-255, and Color.FromArgb then throws
		/// ArgumentException.
		/// </summary>
		private int  m_startOpacity = 80;
		private int  m_endOpacity = 20;
		private PlotType  m_plotType = PlotType.Bar;
		private int  m_markerSize = 7;
		/// <summary>
		/// A non-null value is what makes Stacked read true.
		/// </summary>
		private ChartElement  m_stackElement;
		private int  m_borderWidth = 1;
		private Color  m_borderColor = Color.Black;
		/// <summary>
		/// Created by the PieAttributes getter or by setting PlotType to Pie; DrawPie and the pie
		/// legend swatch read this field directly, so it must exist before they run.
		/// </summary>
		private PieAttributes  m_pieAttributes;
		/// <summary>
		/// The default, HatchStyle.Horizontal, is the enum's zero value and is treated as no hatch:
		/// fills then use solid StartColor.
		/// </summary>
		private HatchStyle  m_hatchStyle;
		/// <summary>
		/// When true, DrawMarker, DrawLegendMarker and DrawLegendMarkerWeb return without drawing;
		/// bars, lines and pie slices ignore it.
		/// </summary>
		private bool m_suppress;
		private string m_caption = "";
		/// <summary>
		/// Setting Stacked to true only raises this event; the element reads as stacked only once
		/// StackElement has been assigned.
		/// </summary>
		public event EventHandler Stack;

		/// <summary>
		/// Applies the default opacities to the default colours: StartColor becomes red with alpha
		/// 204, EndColor red with alpha 51, and BorderColor black with alpha 204.
		/// </summary>
		public ChartElement() {
			m_startColor = Color.FromArgb(255*m_startOpacity/100, m_startColor);
			m_endColor = Color.FromArgb(255*m_endOpacity/100, m_endColor);
			m_borderColor = Color.FromArgb(255*m_startOpacity/100, m_borderColor);
		}

#region Bar Properties
		[Category("Bar")]
		[Description("Indicates the width of the bar as a percentage of the Column width.")]
		public int BarWidth {
			get {
				return m_barWidth;
			}
			set {
				m_barWidth = value;
			}
		}
		[Category("Bar")]
		[Description("Indicates the width of the border for a bar.")]
		public int BorderWidth {
			get {
				return m_borderWidth;
			}
			set {
				m_borderWidth = value;
			}
		}
		[Browsable(false)]
		public string Caption {
			get {
				return m_caption;
			}
			set {
				m_caption = value;
			}
		}
		[Category("Bar")]
		[Description("Indicates the hatch style for a bar.")]
		public HatchStyle HatchStyle {
			get {
				return m_hatchStyle;
			}
			set {
				m_hatchStyle = value;
			}
		}

		[Category("Bar")]
		[Description("Indicates the color of the border for a bar.")]
		public Color BorderColor {
			get {
				return m_borderColor;
			}
			set {
				// Border alpha follows StartOpacity rather than a value of its own; any alpha in
				// the assigned colour is replaced.
				m_borderColor = Color.FromArgb(255*m_startOpacity/100, value);
			}
		}
#endregion
#region Line Properties
		[Category("Line")]
		[Description("Indicates the size of the marker as a percentage of the Column width.")]
		public int MarkerSize {
			get {
				return m_markerSize;
			}
			set {
				m_markerSize = value;
			}
		}
#endregion
		[Category("Line")]
		[Description("Indicates the line should begin drawing at the base line.")]
		public bool ZeroStart {
			get {
				return m_zeroStart;
			}
			set {
				m_zeroStart = value;
			}
		}

		[Browsable(false)]
		public ChartElement StackElement {
			get {
				return m_stackElement;
			}
			set {
				m_stackElement = value;
			}
		}

		[Browsable(false)]
		public bool Suppress {
			get {
				return m_suppress;
			}
			set {
				m_suppress = value;
			}
		}

		/// <summary>
		/// The getter creates an empty PieAttributes when the field is null, so it always returns
		/// an object.
		/// </summary>
		public PieAttributes PieAttributes {
			get {
				if (m_pieAttributes == null) {
					m_pieAttributes = new PieAttributes();
				}
				return m_pieAttributes;
			}
			set {
				m_pieAttributes = value;
			}
		}

		[Category("General")]
		[Description("Indicates that this element is stacked.")]
		public bool Stacked {
			get {
				if (m_stackElement == null)
					return false;
				else
					return true;
			}
			set {
				// False drops the link. True leaves the field as it is and raises Stack, so
				// without subscribers nothing changes.
				if (value == false)
					m_stackElement = null;
				else
					InvokeStack();
			}
		}
		
		private void InvokeStack() {
			if (Stack != null)
				Stack(this, new EventArgs());
		}

#region Bar Properties
		[Category("Bar")]
		[Description("Indicates the offset of the bar as a percentage of the Column width.")]
		public int BarOffset {
			get {
				return m_barOffset;
			}
			set {
				m_barOffset = value;
			}
		}
#endregion
#region General Properties
		[Category("General")]
		[Description("Indicates the style of plot used by this ")]
		public PlotType PlotType {
			get {
				return m_plotType;
			}
			set {
				m_plotType = value;
				// Switching to Pie makes sure pie attributes exist for DrawPie. Switching away
				// keeps them, and Save still writes them.
				if (m_plotType == PlotType.Pie && m_pieAttributes == null) {
					m_pieAttributes = new PieAttributes();
				}
			}
		}

		[Category("General")]
		[Description("Indicates the color of the bar/line.")]
		public Color StartColor {
			get {
				return m_startColor;
			}
			set {
				// The assigned colour's alpha is replaced by the current StartOpacity, so an
				// opaque colour reads back with alpha 204 at the default opacity.
				m_startColor = Color.FromArgb(255*m_startOpacity/100, value);
			}
		}
#endregion
#region Line Properties
		[Category("Bar")]
		[Description("Indicates the angle of gradient associated with a bar.")]
		public BarGradient BarGradient {
			get {
				return m_barGradient;
			}
			set {
				m_barGradient = value;
			}
		}
		[Category("General")]
		[Description("Indicates the color of the bar/line.")]
		public Color EndColor {
			get {
				return m_endColor;
			}
			set {
				// Same rule as StartColor, but the alpha comes from EndOpacity.
				m_endColor = Color.FromArgb(255*m_endOpacity/100, value);
			}
		}
#endregion
#region Bar Properties
		[Category("Bar")]
		[Description("Indicates the group to which a bar belongs.")]
		public int BarGroup {
			get {
				return m_barGroup;
			}
			set {
				m_barGroup = value;
			}
		}
#endregion
#region Line Properties
		[Category("Line")]
		[Description("Indicates the width of the line.")]
		[Editor(typeof(LineWidthEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public float LineWidth {
			get {
				return m_lineWidth;
			}
			set {
				m_lineWidth = value;
			}
		}
		[Category("Line")]
		[Description("Indicates the shape of the marker which denotes a point.")]
		public PlotShape PlotShape {
			get {
				return m_plotShape;
			}
			set {
				m_plotShape = value;
			}
		}

		[Browsable(false)]
		public DashStyle LineStyle {
			get {
				return m_lineStyle;
			}
			set {
				m_lineStyle = value;
			}
		}
#endregion
#region General
		[Category("General")]
		[Description("Indicates the degree of transparency associated with an  This allows overlapping elements to be visible.")]
		public int StartOpacity {
			get {
				return m_startOpacity;
			}
			set {
				// Re-applies the new alpha to the stored start and border colours, keeping only
				// their RGB; EndColor is left alone.
				m_startOpacity = value;
				m_startColor = Color.FromArgb(255*m_startOpacity/100, m_startColor);
				m_borderColor = Color.FromArgb(255*m_startOpacity/100, m_borderColor);
			}
		}
		[Category("General")]
		[Description("Indicates the degree of transparency associated with an  This allows overlapping elements to be visible.")]
		public int EndOpacity {
			get {
				return m_endOpacity;
			}
			set {
				// Only EndColor depends on EndOpacity.
				m_endOpacity = value;
				m_endColor = Color.FromArgb(255*m_endOpacity/100, m_endColor);
			}
		}
#endregion
#region Drawing
		/// <summary>
		/// Joins the tops (YHigh) of two points in StartColor, using LineWidth and LineStyle; YLow
		/// is ignored here.
		/// </summary>
		public void DrawLine(ScaledGraphics e, ChartPoint point1, ChartPoint point2) {
			Pen pen = new Pen(StartColor, LineWidth);
			pen.DashStyle = m_lineStyle;
			e.DrawLine(pen, point1.XOffset, point1.YHigh, point2.XOffset, point2.YHigh);
			pen.Dispose();
		}
		/// <summary>
		/// Fills the band under one line segment: across the tops from point1 to point2, down to
		/// point2's YLow and back along the bottom. The gradient runs over gradientRect, and
		/// coordinates are truncated to int.
		/// </summary>
		public void FillArea(ScaledGraphics e, RectangleF gradientRect, ChartPoint point1, ChartPoint point2) {
			// BarGradient values outside the four directional ones fall back to ForwardDiagonal
			// here, whereas DrawBar uses solid or hatch fills for them.
			LinearGradientMode grad = LinearGradientMode.ForwardDiagonal;
			switch(this.BarGradient) {
				case BarGradient.TopToBottom: grad = LinearGradientMode.Vertical; break;
				case BarGradient.LeftToRight: grad = LinearGradientMode.Horizontal; break;
				case BarGradient.TopLeftToBottomRight: grad = LinearGradientMode.ForwardDiagonal; break;
				case BarGradient.TopRightToBottomLeft: grad = LinearGradientMode.BackwardDiagonal; break;
			}
			Point[] points = new Point[4];
			points[0] = new Point((int)point1.XOffset, (int)point1.YHigh);
			points[1] = new Point((int)point2.XOffset, (int)point2.YHigh);
			points[2] = new Point((int)point2.XOffset, (int)point2.YLow);
			points[3] = new Point((int)point1.XOffset, (int)point1.YLow);
			e.FillPolygon(gradientRect, grad, StartColor, EndColor, points);
		}

		/// <summary>
		/// Draws one bar centred on XOffset plus an optional group offset, running from YHigh down
		/// to YLow.
		/// </summary>
		public void DrawBar(ScaledGraphics e, ChartPoint point, int numGroups) {
			float offset = 0;
			if (numGroups > 0) {
				// Shift only when groups exist. Example: BarOffset 10 and WidthAvailable 40 give
				// an offset of 4.
				offset = ((float)BarOffset/100)*(point.WidthAvailable);
			}
			float barWidth = (point.WidthAvailable)*((float)BarWidth/100);
			// With XOffset 100, WidthAvailable 40, BarWidth 25 and offset 4, barWidth is 10 and
			// the left edge is 100-5+4=99; the height is YLow-YHigh.
			RectangleF barRect = new RectangleF(point.XOffset-barWidth/2+offset, point.YHigh, barWidth, point.YLow-point.YHigh);
			
			// A bar with zero or negative height (YLow at or above YHigh) or zero width draws
			// nothing, not even a border.
			if (barRect.Height <= 0 || barRect.Width <= 0)
				return;

			switch(this.BarGradient) {
				case BarGradient.TopToBottom:
					e.FillRectangleGradient(barRect, StartColor, EndColor, LinearGradientMode.Vertical);
					break;
				case BarGradient.LeftToRight:
					e.FillRectangleGradient(barRect, StartColor, EndColor, LinearGradientMode.Horizontal);
					break;
				case BarGradient.TopLeftToBottomRight:
					e.FillRectangleGradient(barRect, StartColor, EndColor, LinearGradientMode.ForwardDiagonal);
					break;
				case BarGradient.TopRightToBottomLeft:
					e.FillRectangleGradient(barRect, StartColor, EndColor, LinearGradientMode.BackwardDiagonal);
					break;
				// Non-directional gradient values: hatch style Horizontal gives solid StartColor,
				// and any other hatch draws StartColor over an EndColor background.
				default:
					if (m_hatchStyle == HatchStyle.Horizontal) {
						Brush brush = new SolidBrush(StartColor);
						e.FillRectangle(brush, barRect);
						brush.Dispose();
					} else {
						Brush brush = new HatchBrush(m_hatchStyle, StartColor, EndColor);
						e.FillRectangle(brush, barRect);
						brush.Dispose();
					}
					break;
			}

			// The border is drawn over the fill and around the same rectangle.
			if (BorderWidth > 0) {
				Pen pen = new Pen(BorderColor, BorderWidth);
				e.DrawRectangle(pen, barRect);
			}
		}

		/// <summary>
		/// Same placement as DrawBar, but the face is split to look rounded: the left 70% shades
		/// StartColor to EndColor and the right 30% shades back, so the colours match at the seam.
		/// </summary>
		public void DrawCylinder(ScaledGraphics e, ChartPoint point, int numGroups) {
			float offset = 0;
			if (numGroups > 0) {
				offset = ((float)BarOffset/100)*(point.WidthAvailable);
			}
			float barWidth = (point.WidthAvailable)*((float)BarWidth/100);
			RectangleF barRect = new RectangleF(point.XOffset-barWidth/2+offset, point.YHigh, barWidth*0.7f, point.YLow-point.YHigh);
			
			// Checks only the 70% part, whose width is positive exactly when the full width is.
			if (barRect.Height <= 0 || barRect.Width <= 0)
				return;

			e.FillRectangleGradient(barRect, StartColor, EndColor, LinearGradientMode.Horizontal);
			barRect = new RectangleF(point.XOffset-barWidth/2+offset+barWidth*0.7f, point.YHigh, barWidth*0.3f, point.YLow-point.YHigh);
			e.FillRectangleGradient(barRect, EndColor, StartColor, LinearGradientMode.Horizontal);

			if (BorderWidth > 0) {
				// The rectangle is rebuilt at full width so the border encloses both parts.
				barRect = new RectangleF(point.XOffset-barWidth/2+offset, point.YHigh, barWidth, point.YLow-point.YHigh);
				Pen pen = new Pen(BorderColor, BorderWidth);
				e.DrawRectangle(pen, barRect);
			}
		}

		/// <summary>
		/// Draws one slice whose start is baseVal/totVal of the circle and whose sweep is
		/// PointValue/totVal. elementIndex selects the slice's style in PieAttributes.Elements, and
		/// legend is the label used for radial-line legends.
		/// </summary>
		public void DrawPie(ScaledGraphics e, ChartPoint point, double baseVal, double totVal, RectangleF chartRect, int elementIndex, string legend) {
			// Centre is a percentage of chartRect; the width is PieDiameter percent of the chart
			// height, and the height is further scaled by Aspect percent, which gives an ellipse.
			PointF center = new PointF(chartRect.X+chartRect.Width*m_pieAttributes.Centre.X/100, chartRect.Y+chartRect.Height*m_pieAttributes.Centre.Y/100);
			float x = chartRect.Height*(m_pieAttributes.PieDiameter/100);
			float y = chartRect.Height*(m_pieAttributes.PieDiameter/100)*(m_pieAttributes.Aspect/100);
			RectangleF pieRect = new RectangleF(center.X-x/2, center.Y-y/2, x, y);
			// GDI+ measures angles clockwise from 3 o'clock, so subtracting 90 starts at 12
			// o'clock. Example: baseVal 25, totVal 100 and value 50 give start 0 and sweep 180.
			float startAngle = (float)(360*baseVal/totVal)-90;
			float pieceAngle = (float)(360*point.PointValue/totVal);
			// Measured clockwise from 12 o'clock, with no -90; in the example it is 90+90=180,
			// straight down.
			float medianAngle = (float)(360*baseVal/totVal)+pieceAngle/2;
			// The explode distance is the element's Offset percent of the pie width; a value of
			// zero or less leaves the slice in place.
			float offsetFactor = x*m_pieAttributes.Elements[elementIndex].Offset/100;
            
			if (offsetFactor > 0) {
				float offsetX = 0;
				float offsetY = 0;
				// Each branch turns the clockwise-from-top angle into x and y, with screen y
				// growing downward. For median 180 the third branch has radians 0, so offsetX is 0
				// and offsetY is +offsetFactor, and the slice moves down.
				if (medianAngle < 90) {
					double radians = Math.PI*medianAngle/180.0;
					offsetX = (float)(Math.Sin(radians)*offsetFactor);
					offsetY = (float)-(Math.Cos(radians)*offsetFactor);
				} else if (medianAngle < 180) {
					double radians = Math.PI*(180-medianAngle)/180.0;
					offsetX = (float)(Math.Sin(radians)*offsetFactor);
					offsetY = (float)(Math.Cos(radians)*offsetFactor);
				} else if (medianAngle < 270) {
					double radians = Math.PI*(medianAngle-180)/180.0;
					offsetX = (float)-(Math.Sin(radians)*offsetFactor);
					offsetY = (float)(Math.Cos(radians)*offsetFactor);
				} else {
					double radians = Math.PI*(360-medianAngle)/180.0;
					offsetX = (float)-(Math.Sin(radians)*offsetFactor);
					offsetY = (float)-(Math.Cos(radians)*offsetFactor);
				}
				pieRect.X += offsetX;
				pieRect.Y += offsetY;
			}

			// The slice colour is the element's colour with this series' start and end opacity as
			// alpha.
			Color pieceColour = Color.FromArgb(255*m_startOpacity/100, m_pieAttributes.Elements[elementIndex].Color);
			Color pieceColourEnd = Color.FromArgb(255*m_endOpacity/100, m_pieAttributes.Elements[elementIndex].Color);
			switch(m_pieAttributes.Elements[elementIndex].Gradient) {
				case BarGradient.TopToBottom: {
					LinearGradientMode gradMode = LinearGradientMode.Vertical;
					e.FillPieGradient(pieRect, startAngle, pieceAngle, pieceColour, pieceColourEnd, gradMode);
					break;
				}
				case BarGradient.LeftToRight: {
					LinearGradientMode gradMode = LinearGradientMode.Horizontal;
					e.FillPieGradient(pieRect, startAngle, pieceAngle, pieceColour, pieceColourEnd, gradMode);
					break;
				}
				case BarGradient.TopLeftToBottomRight: {
					LinearGradientMode gradMode = LinearGradientMode.ForwardDiagonal;
					e.FillPieGradient(pieRect, startAngle, pieceAngle, pieceColour, pieceColourEnd, gradMode);
					break;
				}
				case BarGradient.TopRightToBottomLeft: {
					LinearGradientMode gradMode = LinearGradientMode.BackwardDiagonal;	
					e.FillPieGradient(pieRect, startAngle, pieceAngle, pieceColour, pieceColourEnd, gradMode);
					break;
				}
				// The solid fill uses the element colour unchanged, with no opacity applied;
				// hatched slices draw over a transparent background.
				default:
					if (m_pieAttributes.Elements[elementIndex].HatchStyle == HatchStyle.Horizontal) {
						Brush childBrush = new SolidBrush(m_pieAttributes.Elements[elementIndex].Color);
						e.FillPie(childBrush, pieRect, startAngle, pieceAngle);
						childBrush.Dispose();
					} else {
						Brush childBrush = new HatchBrush(m_pieAttributes.Elements[elementIndex].HatchStyle, m_pieAttributes.Elements[elementIndex].Color, Color.Transparent);
						e.FillPie(childBrush, pieRect, startAngle, pieceAngle);
						childBrush.Dispose();
					}
					break;
			}

			// The outline uses the pie-level border settings, not BorderWidth or BorderColor.
			if (m_pieAttributes.BorderWidth > 0) {
				Pen pen = new Pen(m_pieAttributes.BorderColor, m_pieAttributes.BorderWidth);
				e.DrawPie(pen, pieRect, startAngle, pieceAngle);
				pen.Dispose();
			}
			// Radial legend: a line from 90% to 120% of the radius along the slice's middle, a
			// horizontal tick of 5% of the pie width, then the label centred vertically on the
			// tick.
			if (PieAttributes.LegendStyle == PieLegendStyle.RadialLines) { 
				float lineLen1 = 0.9f;
				float lineLen2 = 1.2f;
				float lineLenX = 0.05f;
				// thisAngle is in GDI+ terms, from -90 to 270, and each branch handles one
				// quadrant.
				float thisAngle = startAngle+pieceAngle/2;
				float pX1=0, pX2=0, pY1=0, pY2=0;
				Pen lPen = new Pen(Color.Black, 1);
				Brush lBrush = new SolidBrush(Color.Black);
				SizeF sz = e.Graphics.MeasureString(legend, m_pieAttributes.LegendFont.Font);
				// A negative angle lies upper right, so the sine term is subtracted from centre.Y.
				// Vertical distances are scaled by Aspect so the endpoints follow the ellipse.
				if (thisAngle < 0) {
					double radians = Math.PI*(-thisAngle)/180.0;
					pX1 = (float)(center.X+Math.Cos(radians)*lineLen1*x/2);
					pY1 = (float)(center.Y-Math.Sin(radians)*lineLen1*x/2*m_pieAttributes.Aspect/100);
					pX2 = (float)(center.X+Math.Cos(radians)*lineLen2*x/2);
					pY2 = (float)(center.Y-Math.Sin(radians)*lineLen2*x/2*m_pieAttributes.Aspect/100);
					e.DrawLine(lPen, pX1, pY1, pX2, pY2);
					e.DrawLine(lPen, pX2, pY2, pX2+x*lineLenX, pY2);
					e.DrawString(legend, m_pieAttributes.LegendFont, lBrush, new PointF(pX2+x*lineLenX, pY2-sz.Height/2));
				} else if (thisAngle < 90) {
					double radians = Math.PI*(thisAngle)/180.0;
					pX1 = (float)(center.X+Math.Cos(radians)*lineLen1*x/2);
					pY1 = (float)(center.Y+Math.Sin(radians)*lineLen1*x/2*m_pieAttributes.Aspect/100);
					pX2 = (float)(center.X+Math.Cos(radians)*lineLen2*x/2);
					pY2 = (float)(center.Y+Math.Sin(radians)*lineLen2*x/2*m_pieAttributes.Aspect/100);
					e.DrawLine(lPen, pX1, pY1, pX2, pY2);
					e.DrawLine(lPen, pX2, pY2, pX2+x*lineLenX, pY2);
					e.DrawString(legend, m_pieAttributes.LegendFont, lBrush, new PointF(pX2+x*lineLenX, pY2-sz.Height/2));
				} else if (thisAngle < 180) {
					// For angles from 90 to 270 the slice is on the left, so the tick points left
					// and the label is moved left by its measured width to end at the tick.
					double radians = Math.PI*(180-thisAngle)/180.0;
					pX1 = (float)(center.X-Math.Cos(radians)*lineLen1*x/2);
					pY1 = (float)(center.Y+Math.Sin(radians)*lineLen1*x/2*m_pieAttributes.Aspect/100);
					pX2 = (float)(center.X-Math.Cos(radians)*lineLen2*x/2);
					pY2 = (float)(center.Y+Math.Sin(radians)*lineLen2*x/2*m_pieAttributes.Aspect/100);
					e.DrawLine(lPen, pX1, pY1, pX2, pY2);
					e.DrawLine(lPen, pX2, pY2, pX2-x*lineLenX, pY2);
					e.DrawString(legend, m_pieAttributes.LegendFont, lBrush, new PointF(pX2-x*lineLenX-sz.Width, pY2-sz.Height/2));
				} else {
					double radians = Math.PI*(thisAngle-180)/180.0;
					pX1 = (float)(center.X-Math.Cos(radians)*lineLen1*x/2);
					pY1 = (float)(center.Y-Math.Sin(radians)*lineLen1*x/2*m_pieAttributes.Aspect/100);
					pX2 = (float)(center.X-Math.Cos(radians)*lineLen2*x/2);
					pY2 = (float)(center.Y-Math.Sin(radians)*lineLen2*x/2*m_pieAttributes.Aspect/100);
					e.DrawLine(lPen, pX1, pY1, pX2, pY2);
					e.DrawLine(lPen, pX2, pY2, pX2-x*lineLenX, pY2);
					e.DrawString(legend, m_pieAttributes.LegendFont, lBrush, new PointF(pX2-x*lineLenX-sz.Width, pY2-sz.Height/2));
				}
				lBrush.Dispose();
				lPen.Dispose();
			}
		}

		/// <summary>
		/// markerRadius is used as the full width of the shape, which is centred on (XOffset,
		/// YHigh).
		/// </summary>
		public void DrawMarker(ScaledGraphics e, ChartPoint point) {
			if (m_suppress)
				return;
			// The marker size is MarkerSize percent of WidthAvailable.
			float markerRadius = (point.WidthAvailable)*MarkerSize/100;
			switch(this.PlotShape) {
				case PlotShape.Circle:
					RectangleF ellipseRect = new RectangleF(point.XOffset-markerRadius/2, point.YHigh-markerRadius/2, markerRadius, markerRadius);
					Brush brush = new SolidBrush(StartColor);
					e.FillEllipse(brush, ellipseRect);
					brush.Dispose();
					break;
				case PlotShape.Diamond:
					RectangleF rect = new RectangleF(point.XOffset-markerRadius/2, point.YHigh-markerRadius/2, markerRadius, markerRadius);
					PointF[] polyPoints = new PointF[4];
					polyPoints[0] = new PointF(point.XOffset-markerRadius/2, point.YHigh);
					polyPoints[1] = new PointF(point.XOffset, point.YHigh-markerRadius/2);
					polyPoints[2] = new PointF(point.XOffset+markerRadius/2, point.YHigh);
					polyPoints[3] = new PointF(point.XOffset, point.YHigh+markerRadius/2);
					brush = new SolidBrush(StartColor);
					// Start and end colours are equal, so this gradient fill is solid; rect is the
					// diamond's bounding box.
					e.FillPolygon(rect, LinearGradientMode.Horizontal, StartColor, StartColor, polyPoints);
					brush.Dispose();
					break;
				case PlotShape.Square:
					RectangleF squareRect = new RectangleF(point.XOffset-markerRadius/2, point.YHigh-markerRadius/2, markerRadius, markerRadius);
					brush = new SolidBrush(StartColor);
					e.FillRectangle(brush, squareRect);
					brush.Dispose();
					break;
				case PlotShape.Cross:
					// The cross arms are stroked with LineWidth rather than filled.
					Pen pen = new Pen(StartColor, LineWidth);
					e.DrawLine(pen, point.XOffset-markerRadius/2, point.YHigh-markerRadius/2, point.XOffset+markerRadius/2, point.YHigh+markerRadius/2);
					e.DrawLine(pen, point.XOffset-markerRadius/2, point.YHigh+markerRadius/2, point.XOffset+markerRadius/2, point.YHigh-markerRadius/2);
					pen.Dispose();
					break;
				case PlotShape.Triangle:
					RectangleF eqRect = new RectangleF(point.XOffset-markerRadius/2, point.YHigh-markerRadius/2, markerRadius, markerRadius);
					// height = sqrt(r²-(r/2)²) = r·√3/2, which makes an equilateral triangle with
					// side markerRadius; with r=10 the height is about 8.66. The apex sits at the
					// top of the box and the base lies that height below it.
					float height = (float)Math.Sqrt(markerRadius*markerRadius - (markerRadius/2*(markerRadius/2)));
					PointF[] points = new PointF[3];
					points[0] = new PointF(point.XOffset-markerRadius/2, point.YHigh-markerRadius/2+height);
					points[1] = new PointF(point.XOffset+markerRadius/2, point.YHigh-markerRadius/2+height);
					points[2] = new PointF(point.XOffset, point.YHigh-markerRadius/2);
					brush = new SolidBrush(StartColor);
					e.FillPolygon(eqRect, LinearGradientMode.Horizontal, StartColor, StartColor, points);
					brush.Dispose();
					break;
			}
		}

		/// <summary>
		/// The swatch is a square of side 0.7·height, inset 0.15·height from the top and right.
		/// With r at (0,0), 100 wide and 20 high, it lands at (83,3), size 14.
		/// </summary>
		public void DrawLegendMarker(ScaledGraphics e, RectangleF r) {
			if (!m_suppress) {
				RectangleF rect = new RectangleF((float)(r.X+r.Width-r.Height*0.85), (float)(r.Y+r.Height*0.15), (float)(r.Height*0.7), (float)(r.Height*0.7));
				// A white square is painted first so the translucent colours show against a known
				// background.
				Brush brush = new SolidBrush(Color.White);
				e.FillRectangle(brush, rect);
				brush.Dispose();
				DrawLegendMarkerInternal(e, rect);
			}
		}

		/// <summary>
		/// Picks the swatch drawing by PlotType; both legend entry points share it.
		/// </summary>
		private void DrawLegendMarkerInternal(ScaledGraphics e, RectangleF drawRect) {
			switch(this.PlotType) {
				// Area swatches use the same fill as bars but have no border.
				case PlotType.Area:
					switch(this.BarGradient) {
						case BarGradient.TopToBottom: {
							LinearGradientMode gradMode = LinearGradientMode.Vertical;
							e.FillRectangleGradient(drawRect, StartColor, EndColor, gradMode);
							break;
						}
						case BarGradient.LeftToRight: {
							LinearGradientMode gradMode = LinearGradientMode.Horizontal;
							e.FillRectangleGradient(drawRect, StartColor, EndColor, gradMode);
							break;
						}
						case BarGradient.TopLeftToBottomRight: {
							LinearGradientMode gradMode = LinearGradientMode.ForwardDiagonal;	
							e.FillRectangleGradient(drawRect, StartColor, EndColor, gradMode);
							break;
						}
						case BarGradient.TopRightToBottomLeft: {
							LinearGradientMode gradMode = LinearGradientMode.BackwardDiagonal;	
							e.FillRectangleGradient(drawRect, StartColor, EndColor, gradMode);
							break;
						}
						default:
							if (m_hatchStyle == HatchStyle.Horizontal) {
								Brush fillBrush = new SolidBrush(StartColor);
								e.FillRectangle(fillBrush, drawRect);
								fillBrush.Dispose();
							} else {
								Brush fillBrush = new HatchBrush(m_hatchStyle, StartColor, EndColor);
								e.FillRectangle(fillBrush, drawRect);
								fillBrush.Dispose();
							}
							break;
					}
					break;
				case PlotType.Bar:
					switch(this.BarGradient) {
						case BarGradient.TopToBottom: {
							LinearGradientMode gradMode = LinearGradientMode.Vertical;
							e.FillRectangleGradient(drawRect, StartColor, EndColor, gradMode);
							break;
						}
						case BarGradient.LeftToRight: {
							LinearGradientMode gradMode = LinearGradientMode.Horizontal;
							e.FillRectangleGradient(drawRect, StartColor, EndColor, gradMode);
							break;
						}
						case BarGradient.TopLeftToBottomRight: {
							LinearGradientMode gradMode = LinearGradientMode.ForwardDiagonal;	
							e.FillRectangleGradient(drawRect, StartColor, EndColor, gradMode);
							break;
						}
						case BarGradient.TopRightToBottomLeft: {
							LinearGradientMode gradMode = LinearGradientMode.BackwardDiagonal;	
							e.FillRectangleGradient(drawRect, StartColor, EndColor, gradMode);
							break;
						}
						default:
							if (m_hatchStyle == HatchStyle.Horizontal) {
								Brush fillBrush = new SolidBrush(StartColor);
								e.FillRectangle(fillBrush, drawRect);
								fillBrush.Dispose();
							} else {
								Brush fillBrush = new HatchBrush(m_hatchStyle, StartColor, EndColor);
								e.FillRectangle(fillBrush, drawRect);
								fillBrush.Dispose();
							}
							break;
					}
					if (BorderWidth > 0) {
						Pen borderPen = new Pen(BorderColor, BorderWidth);
						e.DrawRectangle(borderPen, drawRect);
						borderPen.Dispose();
					}
					break;
				// Mirrors DrawCylinder's 70/30 split inside the swatch.
				case PlotType.Cylinder:
					RectangleF cylRect = new RectangleF(drawRect.X, drawRect.Y, drawRect.Width*0.7f, drawRect.Height);
					e.FillRectangleGradient(cylRect, StartColor, EndColor, LinearGradientMode.Horizontal);
					cylRect = new RectangleF(drawRect.X+drawRect.Width*0.7f, drawRect.Y, drawRect.Width*0.3f, drawRect.Height);
					e.FillRectangleGradient(cylRect, EndColor, StartColor, LinearGradientMode.Horizontal);
					if (BorderWidth > 0) {
						Pen borderPen = new Pen(BorderColor, BorderWidth);
						e.DrawRectangle(borderPen, drawRect);
						borderPen.Dispose();
					}
					break;
				// A horizontal line across the middle of the swatch with a marker at its centre,
				// drawn by DrawLine and DrawMarker, so LineStyle and Suppress apply.
				case PlotType.Line: {
					ChartPoint c1 = new ChartPoint(drawRect.X, drawRect.Y+drawRect.Height/2, drawRect.Y+drawRect.Height/2, drawRect.Width, 0);
					ChartPoint c2 = new ChartPoint(drawRect.X+drawRect.Width, drawRect.Y+drawRect.Height/2, drawRect.Y+drawRect.Height/2, drawRect.Width, 0);
					this.DrawLine(e, c1, c2);
					ChartPoint c3 = new ChartPoint(drawRect.X+drawRect.Width/2, drawRect.Y+drawRect.Height/2, drawRect.Y+drawRect.Height/2, drawRect.Width*5, 0);
					this.DrawMarker(e, c3);
					break;
				}
				// Four fixed slices (120+100+80+60 degrees, a full circle) coloured from Elements
				// 0-3. This needs pie attributes with at least four elements, and it ends with
				// black outlines.
				case PlotType.Pie:
					Pen legendPen = new Pen(Color.Black);
					Color legendPieceColour = Color.FromArgb(255*m_startOpacity/100, m_pieAttributes.Elements[0].Color);
					Color legendPieceColourEnd = Color.FromArgb(255*m_endOpacity/100, m_pieAttributes.Elements[0].Color);
					e.FillPieGradient(drawRect, -90, 120, legendPieceColour, legendPieceColourEnd, LinearGradientMode.ForwardDiagonal);
					legendPieceColour = Color.FromArgb(255*m_startOpacity/100, m_pieAttributes.Elements[1].Color);
					legendPieceColourEnd = Color.FromArgb(255*m_endOpacity/100, m_pieAttributes.Elements[1].Color);
					e.FillPieGradient(drawRect, 30, 100, legendPieceColour, legendPieceColourEnd, LinearGradientMode.ForwardDiagonal);
					legendPieceColour = Color.FromArgb(255*m_startOpacity/100, m_pieAttributes.Elements[2].Color);
					legendPieceColourEnd = Color.FromArgb(255*m_endOpacity/100, m_pieAttributes.Elements[2].Color);
					e.FillPieGradient(drawRect, 130, 80, legendPieceColour, legendPieceColourEnd, LinearGradientMode.ForwardDiagonal);
					legendPieceColour = Color.FromArgb(255*m_startOpacity/100, m_pieAttributes.Elements[3].Color);
					legendPieceColourEnd = Color.FromArgb(255*m_endOpacity/100, m_pieAttributes.Elements[3].Color);
					e.FillPieGradient(drawRect, 210, 60, legendPieceColour, legendPieceColourEnd, LinearGradientMode.ForwardDiagonal);
					e.DrawPie(legendPen, drawRect, -90, 120);
					e.DrawPie(legendPen, drawRect, 30, 100);
					e.DrawPie(legendPen, drawRect, 130, 80);
					e.DrawPie(legendPen, drawRect, 210, 60);
					break;
			}
		}

		/// <summary>
		/// Renders the legend swatch to an image for a web page and writes the string returned by
		/// WebUtils.SaveGifToSession.
		/// </summary>
		public void DrawLegendMarkerWeb(System.Web.UI.HtmlTextWriter writer, Document document) {
			if (m_suppress)
				return;
			// Throws before any drawing when the DocumentViewerPage app setting is missing.
			if (ConfigurationManager.AppSettings["DocumentViewerPage"] == null) {
				throw new Exception("Web.config must contain \"DocumentViewerPage\" section. But currently does not !");
			}

			// Drawn straight into a 10x10 bitmap, with no white background or inset, unlike
			// DrawLegendMarker.
			Bitmap bitmap = new Bitmap(10, 10);
			RectangleF drawRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);

			ScaledGraphics e = new ScaledGraphics(Graphics.FromImage(bitmap), 1, 0, 0);

			DrawLegendMarkerInternal(e, drawRect);

			writer.WriteLine(WebUtils.SaveGifToSession(document, 
				ConfigurationManager.AppSettings["DocumentViewerPage"].ToString(), 
				bitmap, "", 0, 0));
		}
		#endregion
		/// <summary>
		/// Copies styling through the property setters; Caption, Suppress, HatchStyle,
		/// PieAttributes and StackElement are not copied.
		/// </summary>
		public void Copy(ChartElement prototype) {
			this.BarGradient = prototype.BarGradient;
			ZeroStart = prototype.ZeroStart;
			BarGroup = prototype.BarGroup;
			BarOffset = prototype.BarOffset;
			BarWidth = prototype.BarWidth;
			// Colours are set before the opacities, so the StartOpacity and EndOpacity setters
			// then reapply the prototype's alpha; BorderColor comes after StartOpacity and
			// therefore takes the new alpha directly.
			StartColor = prototype.StartColor;
			EndColor = prototype.EndColor;
			LineStyle = prototype.LineStyle;
			LineWidth = prototype.LineWidth;
			MarkerSize = prototype.MarkerSize;
			StartOpacity = prototype.StartOpacity;
			EndOpacity = prototype.EndOpacity;
			this.PlotShape = prototype.PlotShape;
			this.PlotType = prototype.PlotType;
			// A stacked prototype raises Stack on this element; an unstacked one clears this
			// element's link.
			Stacked = prototype.Stacked;
			BorderColor = prototype.BorderColor;
			BorderWidth = prototype.BorderWidth;
		}

		#region Save and Load
		/// <summary>
		/// Appends this element's XML under parent and returns it.
		/// </summary>
		public virtual XmlElement Save(XmlElement parent) {
			// en-US is used for lineWidth so the decimal point is '.', matching the culture used
			// by Load.
			CultureInfo ci = new CultureInfo("en-US");
			// The element is named after the runtime type's full name, so derived types write
			// their own name.
			XmlElement myData = parent.OwnerDocument.CreateElement(GetType().ToString());
			parent.InsertAfter(myData, parent.LastChild);
			// Attributes are written only when they differ from the field initialisers; Load
			// leaves missing values at those same defaults.
			if(m_barGroup != 0) myData.SetAttribute("barGroup", BarGroup.ToString());
			if(m_barOffset != 10) myData.SetAttribute("barOffset", BarOffset.ToString());
			if(m_barWidth != 25) myData.SetAttribute("barWidth", BarWidth.ToString());
			// ToArgb includes alpha. The default start colour has alpha 204 while Color.Red has
			// 255, so startcolor is written unless StartOpacity is 100; border colour compares
			// against Black the same way.
			if(m_startColor.ToArgb() != Color.Red.ToArgb()) {
				XmlElement myColorData = myData.OwnerDocument.CreateElement("startcolor");
				myData.InsertAfter(myColorData, myData.LastChild);
				Style.ColorToXML(myColorData, this.StartColor);
			}
			if(m_endColor.ToArgb() != Color.Red.ToArgb()) {
				XmlElement myColorData = myData.OwnerDocument.CreateElement("endcolor");
				myData.InsertAfter(myColorData, myData.LastChild);
				Style.ColorToXML(myColorData, this.EndColor);
			}
			if(m_borderColor.ToArgb() != Color.Black.ToArgb()) {
				XmlElement myColorData = myData.OwnerDocument.CreateElement("bordercolor");
				myData.InsertAfter(myColorData, myData.LastChild);
				Style.ColorToXML(myColorData, this.BorderColor);
			}
			if(m_lineStyle != DashStyle.Solid) myData.SetAttribute("lineStyle", LineStyle.ToString());
			if(m_lineWidth != 1) myData.SetAttribute("lineWidth", LineWidth.ToString(ci));
			if(m_markerSize != 7) myData.SetAttribute("markerSize", MarkerSize.ToString());
			if(m_startOpacity != 80) myData.SetAttribute("startOpacity", StartOpacity.ToString());
			if(m_endOpacity != 20) myData.SetAttribute("endOpacity", EndOpacity.ToString());
			if(m_plotShape != PlotShape.Circle) myData.SetAttribute("plotShape", this.PlotShape.ToString());
			if(m_plotType != PlotType.Bar) myData.SetAttribute("plotType", this.PlotType.ToString());
			// stacked is always written, even when false.
			myData.SetAttribute("stacked", Stacked.ToString());
			if(m_borderWidth != 1) myData.SetAttribute("borderWidth", BorderWidth.ToString());
			if(m_barGradient != BarGradient.TopLeftToBottomRight) myData.SetAttribute("barGradient", m_barGradient.ToString());
			// Pie attributes are written as a child whenever they exist, whatever the plot type.
			if(m_pieAttributes != null)
				m_pieAttributes.Save(myData);
			if (m_hatchStyle != HatchStyle.Horizontal) myData.SetAttribute("hatchStyle", m_hatchStyle.ToString());
			return myData;
		}

		/// <summary>
		/// Reads attributes first, then child elements, into the fields; version controls the
		/// old-format conversions.
		/// </summary>
		public virtual void Load(XmlElement parent, string version) {
			DocumentVersion dv = new DocumentVersion(version);
			DocumentVersion dvOld = new DocumentVersion("1,0,0,4");
			CultureInfo ci = new CultureInfo("en-US");
			// Before 1,0,0,4 the border width starts at 0 instead of 1; an explicit borderWidth
			// attribute still overrides it because attributes are read afterwards.
			if (dv.LessThan(dvOld)) {
				// 001691 - old border width behaviour for bars removed
				m_borderWidth = 0;
			}
			foreach(XmlAttribute oneAttData in parent.Attributes) {
				switch(oneAttData.Name) {
					case "barGroup": m_barGroup = int.Parse(oneAttData.Value); break;
					case "barOffset": 
						if (dv.LessThan(dvOld)) {
							// ElementStyle barOffset used to be percentage of total column/page width rather than of width available in column
							m_barOffset = (m_barGroup-1) * int.Parse(oneAttData.Value); 
						} else {
							m_barOffset = int.Parse(oneAttData.Value); 
						}
						break;
					case "barWidth": m_barWidth = int.Parse(oneAttData.Value); break;
					case "lineStyle": 
						// "DotDash" is accepted as an alias for DashDot; other names go to
						// Enum.Parse, which throws on unknown names.
						if (oneAttData.Value == "DotDash") {
							m_lineStyle = DashStyle.DashDot;
						}
						else {
							m_lineStyle = (DashStyle)Enum.Parse(typeof(DashStyle), oneAttData.Value); break;
						}
						break;
					case "lineWidth": m_lineWidth = float.Parse(oneAttData.Value, ci); break;
					case "markerSize": m_markerSize = int.Parse(oneAttData.Value); break;
					// Opacities are written to the fields, not the properties, so the colours are
					// not re-alphaed; they keep the alpha returned by Style.ColorFromXML.
					case "startOpacity": m_startOpacity = int.Parse(oneAttData.Value); break;
					case "endOpacity": m_endOpacity = int.Parse(oneAttData.Value); break;
					case "plotShape": m_plotShape = (PlotShape)Enum.Parse(typeof(PlotShape), oneAttData.Value); break;
					// Set on the field, so pie attributes are not created here; they come from
					// their own child element.
					case "plotType": m_plotType = (PlotType)Enum.Parse(typeof(PlotType), oneAttData.Value); break;
					// Goes through the property: true raises Stack and false clears any link.
					case "stacked": Stacked = bool.Parse(oneAttData.Value); break;
					case "borderWidth": BorderWidth = int.Parse(oneAttData.Value); break;
					case "barGradient": this.BarGradient = (BarGradient)Enum.Parse(typeof(BarGradient), oneAttData.Value); break;
					case "hatchStyle": m_hatchStyle = (HatchStyle)Enum.Parse(typeof(HatchStyle), oneAttData.Value); break;
				}
			}
			foreach(XmlElement oneElementData in parent.ChildNodes) {
				switch(oneElementData.Name) {
					// The "color" child sets both colours.
					case "color": m_startColor = m_endColor = Style.ColorFromXML(oneElementData); break;
					case "startcolor": m_startColor = Style.ColorFromXML(oneElementData); break;
					case "endcolor": m_endColor = Style.ColorFromXML(oneElementData); break;
					case "bordercolor": m_borderColor = Style.ColorFromXML(oneElementData); break;
					// A child named after the PieAttributes type replaces any existing attributes.
					case "CYNEZA.DocModel.DocTable.PieAttributes":
						m_pieAttributes = new PieAttributes();
						m_pieAttributes.Load(oneElementData, version);
						break;
				}
			}
		}

		#endregion
		/// <summary>
		/// Used as the display text, for example "Sales (Bar)".
		/// </summary>
		public override string ToString() {
			return m_caption + " (" + m_plotType.ToString() + ")";
		}
	}
}
