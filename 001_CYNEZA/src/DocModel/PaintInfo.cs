/*
 * Holds one element's placement for a paint pass: the element, the top-left position at which it
 * is rendered, a clip region, a scale factor and the range of incremental rows to draw. Paint
 * shifts the render position into the clip region's coordinates and passes it to the element's
 * Paint along with the scale and row range. PaintSelection clips the graphics to the region
 * converted to device coordinates, paints the element's selection, then resets the clip.
 * RenderHtml forwards only the row range to the element.
 */
namespace CYNEZA.DocModel {
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Drawing.Text;
    using System.Web.UI;

    public class PaintInfo {
        DocElement m_element;
        PointF m_renderPosition;					// The top left corner of the element
        RectangleF m_clipRegion;
        float m_scaleToFit;       // how much to rescale this element after making it fit on a page
        int m_lowIncrementRow;    // The incremental row of the element to start rendering at
        int m_highIncrementRow;   // The element will be rendered up to this row

        #region Constructors
        public PaintInfo(DocElement element, PointF position, RectangleF region, float scaleToFit, int lowIncrementRow, int highIncrementRow) {
            m_element = element;
            m_renderPosition = position;
            m_clipRegion = region;
            m_scaleToFit = scaleToFit;
            m_lowIncrementRow = lowIncrementRow;
            m_highIncrementRow = highIncrementRow;
        }
        #endregion

        #region Properties
        public DocElement DocElement {
            get { return m_element; }
        }

        public PointF RenderPosition {
            get { return m_renderPosition; }
        }

        public RectangleF ClipRegion {
            get { return m_clipRegion; }
        }

        public int LowIncrementRow {
            get { return m_lowIncrementRow; }
        }

        public int HighIncrementRow {
            get { return m_highIncrementRow; }
        }

        public float ScaleToFit {
            // This is the only field that can be changed after construction.
            set { m_scaleToFit = value; }
            get { return m_scaleToFit; }
        }
        #endregion

        #region Overrides
        public void Paint(ScaledGraphics e, ref Rectangle displayRectangle) {

            PointF position = RenderPosition;
            // The position is taken relative to the clip region's origin. For example, a render
            // position of (50, 80) with a clip origin of (40, 60) gives (10, 20).
            RectangleF elementLaySize = new RectangleF(position.X-ClipRegion.X, RenderPosition.Y-ClipRegion.Y, this.DocElement.Width, this.DocElement.Height);
            this.DocElement.Paint(e, elementLaySize, new PointF(RenderPosition.X - ClipRegion.X, RenderPosition.Y - ClipRegion.Y), ScaleToFit, m_lowIncrementRow, m_highIncrementRow, false, false, false, false, null, null, null, null, ref displayRectangle);

        }

        public void PaintSelection(ScaledGraphics e) {
            // Document units are converted to graphics units, then multiplied by Scale and offset
            // by XOff and YOff. The origin moves back by 1 and the size grows by 1, so the clip
            // extends one unit past the region's top and left.
            RectangleF clipRegion = new RectangleF(e.XOff + m_element.Section.Document.DToGX(e, RenderPosition.X) * e.Scale - 1, e.YOff + m_element.Section.Document.DToGY(e, RenderPosition.Y) * e.Scale - 1, m_element.Section.Document.DToGY(e, ClipRegion.Width) * e.Scale + 1, m_element.Section.Document.DToGY(e, ClipRegion.Height) * e.Scale + 1);
            e.Graphics.Clip = new Region(clipRegion);

            m_element.PaintSelection(e, m_lowIncrementRow, m_highIncrementRow);

            // A new Region() is infinite, so drawing after this call is no longer clipped.
            e.Graphics.Clip = new Region();
        }
        #endregion

        #region HTML Rendering
        public void RenderHtml(HtmlTextWriter writer) {
            this.DocElement.RenderHtml(writer, m_lowIncrementRow, m_highIncrementRow);
        }
        #endregion
    }
}
