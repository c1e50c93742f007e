/*
 * Lays out one section of a document: six header and footer slots (first, odd and even page for
 * each) plus a body held as a chain of elements linked through Successor. Measure has to run
 * before Paint, HitTest or RenderHtml can give useful results. It shrinks the printable bounds,
 * measures every header and footer, and then slices the body into numbered PageInfo entries, each
 * holding the PaintInfo pieces for that page. PageNo picks which page painting, hit testing and
 * HTML output use, and ActiveHeader and ActiveFooter choose a slot from that number's parity.
 * Edits and setters raise the NeedMeasure flag, which layout and painting clear, and Save and Load
 * round-trip the whole section through XML.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml;
using System.Web.UI;
using System.Windows.Forms;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Represents a subsection of a document.
	/// </summary>
	public class Section
	{
		#region private data
		/// <summary>
		/// Set by the constructor from a localized string and the section's position; the Name
		/// setter replaces it and flags a re-measure.
		/// </summary>
		private string m_name;									// the name of this section
		private Document m_document;							// reference back to the document this section belongs to
		private Paper m_paper = new Paper();								// the paper size this section conforms to
		/// <summary>
		/// Round-tripped through Save and Load as the "firstPageDifferent" attribute; ActiveHeader
		/// and ActiveFooter choose slots by which ones are non-null.
		/// </summary>
		private bool m_firstPageDifferent = false;				// indicates whether the first page of this section is different
		private bool m_oddAndEvenDifferent = false;				// indicates that odd and even pages have a different header and footer.
		/// <summary>
		/// Current page within this section, counted from 1; the PageNo setter clamps it into
		/// 1..Pages.Count and sets 0 when there are no pages, and Measure clamps it again after
		/// rebuilding the pages.
		/// </summary>
		private int m_pageNo = 1;								// the page number we are currently processing 
		/// <summary>
		/// Raised by the Name and Paper setters, Load, InsertElement, DeleteElement and
		/// RefreshData; cleared when Measure, Paint or RenderHtml finish. While it is set,
		/// PageCount reports the page count as a negative number.
		/// </summary>
		private bool m_needMeasure = true;						// indicates whether the section elements need measured
		private DocElement m_firstPageHeader;					// header for the first page
		private DocElement m_oddPageHeader;						// header for odd numbered pages
		private DocElement m_evenPageHeader;					// header for even numbered pages
		/// <summary>
		/// Head of the body chain; later elements are reached through Successor, so null means the
		/// body is empty.
		/// </summary>
		private DocElement m_body;								// the main body of the document
		/// <summary>
		/// Keyed by page number starting at 1; Measure clears and rebuilds it on each pass, and
		/// Paint, HitTest and RenderHtml find the current page through IndexOf(m_pageNo).
		/// </summary>
		private PageInfoCollection m_pages = new PageInfoCollection();			// the pages of this section
		private DocElement m_firstPageFooter;					// footer for the first page ony
		private DocElement m_oddPageFooter;						// footer for odd numbered pages
		private DocElement m_evenPageFooter;					// footer for even numbered pages
		/// <summary>
		/// Printable area inside the margins, shifted for the printer's hard margins; headers and
		/// footers are measured against it, and each new body page starts from a fresh copy of it.
		/// </summary>
		private RectangleF m_bounds = new RectangleF(0, 0, 0, 0); // the bounds of the main page body

		
		/// <summary>
		/// Raised near the end of Measure, after the pages are rebuilt and the page number is
		/// clamped but before any paper resize.
		/// </summary>
		public event EventHandler Measured;						// triggered when the section is measured, allowing the rule engine
																//to look further ahead in the document.
		#endregion

		/// <summary>
		/// Creates an instance of a document section. A section falls within a 
		/// document and logically contains either a document body, or header or
		/// footer objects of various description. Each section can have an individual
		/// paper size plus leftMargin, rightMargin etc.
		/// </summary>
		/// <param name="document"></param>
		public Section(Document document)
		{
			// The name is a localized string followed by the section's 1-based position; with two
			// sections already in the document the suffix is " 3".
			m_name = NLS.GetString(87) + " " + (document.SectionCount + 1);
			m_document = document;
		}

		/// <summary>
		/// Gives each of the six header and footer slots its own 1×1 HFLayoutTable, so editing one
		/// slot's cell leaves the others untouched. Headers hold "Title" styled "Heading 1".
		/// </summary>
		public void _Initialize()
		{
            CYNEZA.DocModel.DocTable.LayoutTable table, tbl;
			DocText text;

			table = new CYNEZA.DocModel.DocTable.HFLayoutTable(this, 1, 1);
			table.StyleName = "HeaderTable";
			text = (DocText)table.GetCell(0, 0);
			text.Text = "Title";
			text.StyleName = "Heading 1";
			m_firstPageHeader = table;

			table = new CYNEZA.DocModel.DocTable.HFLayoutTable(this, 1, 1);
			table.StyleName = "HeaderTable";
			text = (DocText) table.GetCell(0, 0);
			text.Text = "Title";
			text.StyleName = "Heading 1";
			m_oddPageHeader = table;

			table = new CYNEZA.DocModel.DocTable.HFLayoutTable(this, 1, 1);
			table.StyleName = "HeaderTable";
			text = (DocText)table.GetCell(0, 0);
			text.Text = "Title";
			text.StyleName = "Heading 1";
			m_evenPageHeader = table;

			// Footers use the same 1×1 layout with the "FooterTable" style, and their cell text
			// gets no style of its own.
			tbl = new CYNEZA.DocModel.DocTable.HFLayoutTable(this, 1, 1);
			tbl.StyleName = "FooterTable";
			text = (DocText)tbl.GetCell(0, 0);
			// The footer cell's Text holds the fn{PageNumber()} expression literally; it is stored
			// as written, not evaluated here.
			text.Text = "Page: fn{PageNumber()}";
			m_firstPageFooter = tbl;

			tbl = new CYNEZA.DocModel.DocTable.HFLayoutTable(this, 1, 1);
			tbl.StyleName = "FooterTable";
			text = (DocText)tbl.GetCell(0, 0);
			text.Text = "Page: fn{PageNumber()}";
			m_oddPageFooter = tbl;

			tbl = new CYNEZA.DocModel.DocTable.HFLayoutTable(this, 1, 1);
			tbl.StyleName = "FooterTable";
			text = (DocText)tbl.GetCell(0, 0);
			text.Text = "Page: fn{PageNumber()}";
			m_evenPageFooter = tbl;
		}

		#region properties

		public Document Document
		{
			get{return m_document;}
		}
		
		/// <summary>
		/// The name of this section. A name is unique within the document collection
		/// of sections.
		/// </summary>
		public string Name
		{
			get{return m_name;}
			set
			{
				// Renaming flags both a re-measure and a document modification.
				m_name = value;
                m_needMeasure = true;
				m_document.IsModified = true;
			}
		}
		
		/// <summary>
		/// Each section can have an individual paper size and margin settings.
		/// </summary>
		public Paper Paper
		{
			get{return m_paper;}
			// Replacing the Paper object flags a re-measure and a modification; changing its
			// values through UnitOfMeasure or directly on the object does not.
			set{m_paper = value; m_needMeasure = true; m_document.IsModified = true; }
		}

		public RectangleF Bounds
		{
			get{return m_bounds;}
		}

		public PageInfoCollection Pages	
		{
			get{return m_pages;}
		}

		public int PageNo
		{
			get{return m_pageNo;}
			set
			{
				// With no pages any value becomes 0. Otherwise, with 3 pages, 5 becomes 3, -2 or 0
				// becomes 1, and 2 stays 2.
				if (m_pages.Count == 0)
				{
					m_pageNo = 0;
					return;
				}
				if (value > m_pages.Count)
					m_pageNo = m_pages.Count;
				else if (value <= 0 && m_pages.Count > 0)
					m_pageNo = 1;
				else if (value <= m_pages.Count)
					m_pageNo = value;
			}
		}

		public int BodyElementCount
		{
			get
			{
				// Counts by walking Successor from the head, so an empty body gives 0.
				int count = 0;
				DocElement cElement = m_body;
				while (cElement != null)
				{
					count = count + 1;
					cElement = cElement.Successor;
				}
				return count;
			}
		}

		public DocElement Body
		{
			get { return m_body; }
		}

		public int PageCount
		{
			get
			{
				// -1 means there is no body. A stale layout returns the negated count (4 pages
				// stale gives -4), so callers can tell stale from fresh by the sign, except when
				// there are no pages, where both read 0.
				if (m_body == null)
					return -1;
				if (m_needMeasure)
					return -m_pages.Count;
				else
					return m_pages.Count;
			}
		}

		public int GetPageNo(PageInfo info)
		{
			int i;
			// Gives the page's number across the whole document. It starts from the pages in
			// earlier sections and adds one per page up to and including the match: with 4 prior
			// pages and a match at index 1 the result is 6. With no match it returns the prior
			// count plus Pages.Count.
			int pageNo = m_document.PriorPageCount(this);
			
			for (i = 0; i < m_pages.Count; i++)
			{
				pageNo = pageNo + 1;
				if (m_pages.GetByIndex(i).Equals(info))
					break;
			}
			return pageNo;
		}

		public bool FirstPage
		{
			get
			{
				// Reads the clamped PageNo, so it is false when the section has no pages and
				// PageNo is 0.
				if (PageNo == 1)
					return true;
				else return false;
			}
		}

		public bool LastPage
		{
			get
			{
				// While the layout is stale, PageCount is negative and never equals a page number,
				// so the result is then true only when PageCount is 0.
				if (PageNo == PageCount || PageCount == 0)
					return true;
				else return false;
			}
		}

		public DocElement FirstPageHeader
		{
			// The header and footer setters only swap the reference; they neither flag a
			// re-measure nor mark the document modified.
			get{return m_firstPageHeader;}
			set{m_firstPageHeader = value;}
		}

		public DocElement FirstPageFooter
		{
			get{return m_firstPageFooter;}
			set{m_firstPageFooter = value;}
		}

		public DocElement EvenPageHeader
		{
			get{return m_evenPageHeader;}
			set{m_evenPageHeader = value;}
		}

		public DocElement EvenPageFooter
		{
			get{return m_evenPageFooter;}
			set{m_evenPageFooter = value;}
		}

		public DocElement OddPageHeader
		{
			get{return m_oddPageHeader;}
			set{m_oddPageHeader = value;}
		}

		public DocElement OddPageFooter
		{
			get{return m_oddPageFooter;}
			set{m_oddPageFooter = value;}
		}

		public UnitOfMeasure UnitOfMeasure
		{
			// Forwards to the current Paper without flagging a re-measure.
			get{return m_paper.UnitOfMeasure;}
			set{m_paper.UnitOfMeasure = value;}
		}

		public bool NeedMeasure
		{
			get{return m_needMeasure;}
			// Lets callers force a fresh layout on the next Measure or RenderHtml, or suppress
			// one.
			set{m_needMeasure = value;}
		}

		#endregion

		public void Measure(ScaledGraphics e)
		{
			// Measures without swapping the hard-margin axes for landscape paper.
			Measure(e, false);
		}

		/// <summary>
		/// Arranges the body, header, and footer elements across the pages of this
		/// section.
		/// </summary>
		/// <param name="e"></param>
		public void Measure(ScaledGraphics e, bool rotateBounds)
		{
			// Captured so the modified flag can be put back at the end and margin corrections made
			// during layout don't leave the document marked as edited.
			bool dirtyFlag = this.Document.IsModified;

			// With PaperResize the page is made 8000×8000 so the body is laid out without being
			// cut into pages; afterwards the paper is shrunk to fit the first body element.
			if (m_document.PaperResize)
				this.Paper.Size = new SizeF(8000.0F, 8000.0F);
	
			// Example: paper 210 wide with 20 left and 20 right margins gives X 20 and width 170.
			m_bounds.X = Paper.LeftMargin;
			m_bounds.Y = Paper.TopMargin;
			m_bounds.Width = Paper.Width - Paper.LeftMargin - Paper.RightMargin;
			m_bounds.Height = Paper.Height - Paper.TopMargin - Paper.BottomMargin;

			// When the margins use up the whole height, top and bottom are each reset to 10% of
			// the height: 297 high gives 29.7 each and a body height of 237.6. The width check
			// uses < 0, so a width of exactly zero is left unchanged.
			if (m_bounds.Height <= 0)
			{
				this.Paper.BottomMargin = this.Paper.TopMargin = this.Paper.Height * 0.1f;
				m_bounds.Height = Paper.Height - Paper.TopMargin - Paper.BottomMargin;
			}

			if (m_bounds.Width < 0)
			{
				this.Paper.LeftMargin = this.Paper.RightMargin = this.Paper.Width * 0.1f;
				m_bounds.Width = Paper.Width - Paper.LeftMargin - Paper.RightMargin;
			}

			// When the graphics carries printer hard margins, they are scaled by 0.254 and
			// subtracted from the margin offsets, so positions are measured from the printer's
			// printable origin.
			if (e.TrueBounds != null)
			{
				float top;
				float left;

				top = 0;
				left = 0;

				// In landscape with rotateBounds, the axes are swapped: the hard left margin
				// reduces Y (without clamping) and the hard top margin reduces X.
				if (this.Paper.Landscape && rotateBounds == true)
				{
					left = e.TrueBounds.HardMarginLeft * 0.254f;
					top = e.TrueBounds.HardMarginTop * 0.254f;

					// reduce the top margin to compensate for the left margin being clipped
					m_bounds.Y -= left;

					// reduce the left margin to compensate for the top margin being clipped.
					if (m_bounds.X < top)
					{
						// X is zeroed before the subtraction, so the width shrinks by the full
						// scaled top value: with X 5 and top 8, X becomes 0 and the width drops by
						// 8.
						m_bounds.X = 0;
						m_bounds.Width -= (top - m_bounds.X);
					}
					else
						m_bounds.X -= top;
				}
				else
				{
					// Portrait uses both axes directly, and each is clamped at zero. Y 20 with a
					// scaled top of 6.35 gives 13.65. Y 4 gives Y 0 and, because Y is zeroed
					// first, the height drops by the whole 6.35.
					top = e.TrueBounds.HardMarginTop * 0.254f;
					left = e.TrueBounds.HardMarginLeft * 0.254f;

					// reduce the top margin to compensate for the top margin being clipped
					if (m_bounds.Y < top)
					{
						m_bounds.Y = 0;
						m_bounds.Height -= (top - m_bounds.Y);
					}
					else
						m_bounds.Y -= top;

					// reduce the left margin to compensate for the left margin being clipped.
					if (m_bounds.X < left)
					{
						m_bounds.X = 0;
						m_bounds.Width -= (left - m_bounds.X);
					}
					else
						m_bounds.X -= left;
				}
			}

			// first measure the header and footer elements
			// they are always printed, whereas the main elements
			// are sliced into a page.

			// slice up the top of the page first.
			if (m_firstPageHeader != null)
				m_firstPageHeader.Measure(e, m_bounds);
			// Every slot is measured against the same m_bounds, including slots no page will use.
			// m_bounds itself is not reduced here; each page's body area is reduced by the active
			// header and footer heights inside the loop below.
			if (m_oddPageHeader != null)
				m_oddPageHeader.Measure(e, m_bounds);
			if (m_evenPageHeader != null)
				m_evenPageHeader.Measure(e, m_bounds);
			
			// slice up the bottom of the page
			if (m_firstPageFooter != null)
				m_firstPageFooter.Measure(e, m_bounds);
			if (m_oddPageFooter != null)
				m_oddPageFooter.Measure(e, m_bounds);
			if (m_evenPageFooter != null)
				m_evenPageFooter.Measure(e, m_bounds);

			// now that the headers and footers have been removed from our bounds
			// we can arrange the main elements to fall within the page.
			m_pages.Clear();

			// With an empty body there are no pages and the page number becomes 1. This early
			// return skips clearing NeedMeasure, raising Measured, the PaperResize step and
			// restoring IsModified.
			if (m_body == null)
			{
				 m_pageNo = 1;
				return;
			}

			// previousPageNo starts different from currentPageNo, so the first pass applies page
			// 1's header and footer heights.
			int previousPageNo = 0;
			int currentPageNo = 1;
			DocElement cElement = m_body;
			PageInfo info;
			// cElement is the non-null body head here, so the first page takes its caption from
			// the first element.
			if (cElement != null)
				info = new PageInfo(this, cElement.Caption);
			else
				info = new PageInfo(this, "Start...");

			// bounds is the room left on the current page. pickupBounds.Y is how much of the
			// current element (scaled) was already placed on earlier pages, and its Width and
			// Height describe the piece going on this page.
			RectangleF bounds = m_bounds;
			RectangleF pickupBounds = new RectangleF(0, 0, 0, 0);
			// snaps carries state across SnapHeight calls: RefOrdinal and SnapOrdinal mark where
			// the current piece starts and ends inside the element, and SnappedOut reports that
			// the element is finished. Here -1 and 0 mean start from the element's beginning.
			SnapInfo snaps = new SnapInfo();
			snaps.RefOrdinal = -1;
			snaps.SnapOrdinal = 0;
			snaps.SnappedOut = false;
			int counter = 0;
			float scaleFactor;
			
			// The loop ends when the chain is exhausted or after 200 passes. Each pass places a
			// piece, moves on, or closes a page.
			while (cElement != null && counter < 200)
			{
				counter = counter + 1;

				// X is reset on every pass because the alignment step below shifts it for a single
				// element.
				bounds.X = m_bounds.X;

				// auto layout
				if (cElement.GetType() == typeof(DocText))
				{
					cElement.Width = Paper.Width - Paper.LeftMargin - Paper.RightMargin;
					cElement.WidthFixed = true;
				}

				// Controls shrinkage of elements that can't be split.
				// Convert to a ratio measurement.
				scaleFactor = 1F;

				// Apply the header and footer of the current page so that the correct
				// heights are used.
				if (currentPageNo != previousPageNo)
				{
					DocElement h, f;
					h = this.ActiveHeader(currentPageNo);
					f = this.ActiveFooter(currentPageNo);

					if (h != null)
					{
						bounds.Y = bounds.Y + h.Height;
						bounds.Height = bounds.Height - h.Height;						
					}

					if (f != null)
						bounds.Height = bounds.Height - f.Height;

					previousPageNo = currentPageNo;
				}

				// When printing, every element is remeasured. On screen, only elements flagged
				// NeedMeasure are.
				if (this.Document.Printing)
				{
					if (this.Document.Printing)
						cElement.NeedMeasure = true;

					cElement.Measure(e, bounds);
					cElement.PostMeasure();
				}
				else if (cElement.NeedMeasure)
				{
					cElement.Measure(e, bounds);
					cElement.PostMeasure();
				}

				// Check whether the element is a centred or right aligned element,
				// which changes the start of the element within the bounds.
				if (cElement.Width > bounds.Width)
				{
					if (!cElement.WidthFixed)
						scaleFactor = bounds.Width / cElement.Width;

					if (scaleFactor < 0.25f) scaleFactor = 0.25f;
				}				
				else if (!m_document.PaperResize)
				{
					if (cElement.Style.Align == HorizontalAlign.Center)
						bounds.X = bounds.X + (bounds.Width - cElement.Width) / 2;
					else if (cElement.Style.Align == HorizontalAlign.Right)
						bounds.X = bounds.X + (bounds.Width - cElement.Width);
				}

				// A too-tall element that cannot split is scaled further down to fit the remaining
				// height when that ratio is smaller: 222 of room for a 444 element gives 0.5.
				if (cElement.Height > bounds.Height && !cElement.AllowSplitRegion)
				{
					if ((bounds.Height / cElement.Height) < scaleFactor)
						scaleFactor = bounds.Height / cElement.Height;
				}
				
				
				// Tests whether the rest of the element (scaled height minus the part already
				// placed) fits on this page. A 300-high element with 200 already placed and 222 of
				// room leaves 100, so it fits.
				if ((cElement.Height * scaleFactor) - pickupBounds.Y <= bounds.Height)
				{
					pickupBounds.Width = bounds.Width;

					pickupBounds.Height = (cElement.Height * scaleFactor) - pickupBounds.Y;
					
					/*
					 This short circuit functionality has been added to improve performance
					 on extremely large documents. If the bounds of the pickup rectangle
					 don't extends past the page depth then this short circuit routine kicks in.
					 It allows us to ignore the slightly longer path where the first routine
					 that checks whether an element falls within the top regions.
					*/

					snaps.Snap = bounds.Height / scaleFactor;
					cElement.SnapHeight(ref snaps);

					// If the element is not finished even though the rest fits, it asked for a
					// break: the piece up to the snap closes this page and the remainder continues
					// on the next.
					if (!snaps.SnappedOut)
					{
						pickupBounds.Height = snaps.Snap * scaleFactor;

						// Pieces of a DocTable get 2 extra units of height.
						if (cElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
							pickupBounds.Height += 2;


						// Since && binds tighter than ||, a forced page break closes the page even
						// when the piece is empty. pickupBounds.Y advances by the snapped height
						// so the next page continues from there, and RefOrdinal moves up to
						// SnapOrdinal.
						if (pickupBounds.Width > 0 && pickupBounds.Height > 0 || snaps.PageBreak)
						{
							PaintInfo pinfo = new PaintInfo(cElement, new PointF(bounds.X, bounds.Y), pickupBounds, scaleFactor, snaps.RefOrdinal, snaps.SnapOrdinal);
							info.PaintInfos.Add(1, pinfo);
							this.m_pages.Add(currentPageNo, info);
							currentPageNo = currentPageNo + 1;
							info = new PageInfo(this, snaps.Caption);
							
							bounds = m_bounds;
							pickupBounds.Y = pickupBounds.Y + (snaps.Snap * scaleFactor);
							snaps.RefOrdinal = snaps.SnapOrdinal;
							
							pickupBounds.Width = 0;
							pickupBounds.Height = 0;
						}
						else
						{
							// With an empty piece, the page is closed without it and the pickup is
							// fully reset, so the element starts again from its top on the next
							// page.
							this.m_pages.Add(currentPageNo, info);
							currentPageNo = currentPageNo + 1;
							info = new PageInfo(this, snaps.Caption);
							bounds = m_bounds;

							pickupBounds.X = 0;
							pickupBounds.Y = 0;
							pickupBounds.Width = 0;
							pickupBounds.Height = 0;
						}
					}
					else
					{
						// The element finished on this page. The pickup set just above describes
						// the remaining part that is being placed here.
						PaintInfo pinfo = new PaintInfo(cElement, new PointF(bounds.X, bounds.Y), pickupBounds, scaleFactor, snaps.RefOrdinal, snaps.SnapOrdinal);
						info.PaintInfos.Add(1, pinfo);

						// After a PageBreakAfter, a new page opens only if another element
						// follows. For a last element this leaves Pages.Count equal to
						// currentPageNo, so the trailing add after the loop is skipped.
						if (cElement.PageBreakAfter)
						{
							this.m_pages.Add(currentPageNo, info);

							if (cElement.Successor != null)
							{
								currentPageNo = currentPageNo + 1;
								info = new PageInfo(this, snaps.Caption);
								bounds = m_bounds;
							}
						}
						else
						{
							// Without a page break, the next element starts directly below this
							// piece on the same page.
							bounds.Y = bounds.Y + pickupBounds.Height;
							bounds.Height = bounds.Height - pickupBounds.Height;						
						}

						pickupBounds.X = 0;
						pickupBounds.Y = 0;
						pickupBounds.Width = 0;
						pickupBounds.Height = 0;

						cElement = cElement.Successor;

						// The ordinals are reset so the next element is snapped from its
						// beginning.
						snaps.RefOrdinal = -1;
						snaps.SnapOrdinal = 0;
					}
				}
				else if (cElement.AllowSplitRegion)
				{
					// A splittable element taller than the room left is cut into a page-sized
					// piece at the height SnapHeight settles on.
					pickupBounds.Width = bounds.Width;				
					snaps.Snap = bounds.Height / scaleFactor;
					cElement.SnapHeight(ref snaps);
					pickupBounds.Height = snaps.Snap * scaleFactor;

					if (cElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
						pickupBounds.Height += 2;


					if (pickupBounds.Width > 0 && pickupBounds.Height > 0 || snaps.PageBreak)
					{
						// The piece is recorded only when SnapOrdinal is above 0; otherwise the
						// page closes without it.
						if (snaps.SnapOrdinal > 0)
						{
							PaintInfo pinfo = new PaintInfo(cElement, new PointF(bounds.X, bounds.Y), pickupBounds, scaleFactor, snaps.RefOrdinal, snaps.SnapOrdinal);
							info.PaintInfos.Add(1, pinfo);
							snaps.RefOrdinal = snaps.SnapOrdinal;
						}

						this.m_pages.Add(currentPageNo, info);
						currentPageNo = currentPageNo + 1;
						info = new PageInfo(this, snaps.Caption);
						bounds = m_bounds;
						// pickupBounds.Y advances by the snapped height so the next pass continues
						// the same element. The loop moves to the next element only once
						// SnappedOut is set.
						pickupBounds.Y = pickupBounds.Y + (snaps.Snap * scaleFactor);
						pickupBounds.Width = 0;
						pickupBounds.Height = 0;
					}
					else
					{
						this.m_pages.Add(currentPageNo, info);
						currentPageNo = currentPageNo + 1;
						info = new PageInfo(this, snaps.Caption);
						bounds = m_bounds;

						pickupBounds.X = 0;
						pickupBounds.Y = 0;
						pickupBounds.Width = 0;
						pickupBounds.Height = 0;
					}

					if (snaps.SnappedOut)
						cElement = cElement.Successor;
				}
				else
				{
					// snap to the next page

					if (info.PaintInfos.Count == 0)
						throw new Exception("Element will not fit in page!");

					// cElement is not advanced, so the next pass tries the same element on the
					// fresh page.
					this.m_pages.Add(currentPageNo, info);
					currentPageNo = currentPageNo + 1;
					info = new PageInfo(this, snaps.Caption);
					bounds = m_bounds;
				}
			}

			// arrange the bottom of the page
			if (this.m_pages.Count != currentPageNo)
				this.m_pages.Add(currentPageNo, info);


			// Pagination is done here. The open trailing page was added just above unless a
			// PageBreakAfter on the last element had already stored it under currentPageNo.
			m_needMeasure = false;

			// The page number is clamped into the new range, so a section that was on page 7 and
			// now has 5 pages shows page 5. PageCount is positive here because the flag was just
			// cleared.
			if (this.m_pageNo == 0)
				this.m_pageNo = 1;

			if (this.m_pageNo > this.PageCount)
				this.m_pageNo = this.PageCount;
			
			if (this.Measured != null)
				this.Measured(this, new EventArgs());

			// resize the paper dimensions to match the output
			if (m_document.PaperResize)
			{
				// Under PaperResize the paper becomes the first body element's size plus the
				// margins (500×300 with 10 on every side gives 520×320), and the bounds are
				// recomputed for it.
				this.Paper.Size = new SizeF(m_body.Width + this.Paper.LeftMargin + this.Paper.RightMargin, 
					m_body.Height + this.Paper.TopMargin + this.Paper.BottomMargin);
				
				// Now reset the display bounds based on the new margins, rather than
				// the measurements taken with an 8000 size paper.
				m_bounds.X = Paper.LeftMargin;
				m_bounds.Y = Paper.TopMargin;
				m_bounds.Width = Paper.Width - Paper.LeftMargin - Paper.RightMargin;
				m_bounds.Height = Paper.Height - Paper.TopMargin - Paper.BottomMargin;
			}

			// Restores the modified flag captured on entry.
			this.Document.IsModified = dirtyFlag;
		}

		/// <summary>
		/// Returns the header to be used for the current page
		/// </summary>
		/// <returns></returns>
		public DocElement ActiveHeader()
		{
			// Uses the stored current page number.
			return this.ActiveHeader(m_pageNo);
		}

		/// <summary>
		/// Measure also calls this with the page being laid out. Page 1 uses the first-page header
		/// when there is one. Even pages fall back to the odd header, but odd pages have no
		/// fallback to the even one.
		/// </summary>
		private DocElement ActiveHeader(int pageNumber)
		{
			if (pageNumber == 1 && m_firstPageHeader != null)
				return m_firstPageHeader;
			else
			{
				// Integer division makes Floor a no-op, so this is the remainder by 2: page 5
				// gives 5 - 2*2 = 1 (odd), and page 6 gives 0 (even). Page 1 without a first-page
				// header lands here as odd.
				int mod = pageNumber - (int)System.Math.Floor((double)(pageNumber / 2)) * 2;
				if (mod == 0)
				{
					if (m_evenPageHeader != null)
						return m_evenPageHeader;
					else if (m_oddPageHeader != null)
						return m_oddPageHeader;
					else
						return null;
				}
				else
				{
					if (m_oddPageHeader != null)
						return m_oddPageHeader;
					else
						return null;
				}
			}
		}

		/// <summary>
		/// Returns the footer to be used for the current page.
		/// </summary>
		/// <returns></returns>
		public DocElement ActiveFooter()
		{
			// Uses the stored current page number.
			return this.ActiveFooter(m_pageNo);
		}
		
		/// <summary>
		/// Follows the same rules as ActiveHeader: the first-page footer on page 1 when set, even
		/// pages falling back to odd, and odd pages with no fallback.
		/// </summary>
		private DocElement ActiveFooter(int pageNumber)
		{
			if (pageNumber == 1 && m_firstPageFooter != null)
				return this.m_firstPageFooter;
			else
			{
				int mod = pageNumber - (int)System.Math.Floor((double)(pageNumber / 2)) * 2;
				if (mod == 0)
				{
					if (m_evenPageFooter != null)
						return m_evenPageFooter;
					else if (m_oddPageFooter != null)
						return m_oddPageFooter;
					else
						return null;
				}
				else
				{
					if (m_oddPageFooter != null)
						return m_oddPageFooter;
					else
						return null;
				}
			}
		}

		public void DeleteElement(DocElement element)
		{
			// The element is compared only with the header and footer active on the current page.
			// When it is one of them, the matching slot is cleared; anything else is treated as a
			// body element.
			if (element == this.ActiveHeader())
			{
				if (element == m_firstPageHeader)
					m_firstPageHeader = null;
				else if (element == m_evenPageHeader)
					m_evenPageHeader = null;
				else if (element == m_oddPageHeader)
					m_oddPageHeader = null;
			}
			else if (element == this.ActiveFooter())
			{
				if (element == m_firstPageFooter)
					m_firstPageFooter = null;
				else if (element == m_evenPageFooter)
					m_evenPageFooter = null;
				else if (element == m_oddPageFooter)
					m_oddPageFooter = null;
			}
			else
			{
				// Removing the head promotes its successor and clears that successor's
				// Predecessor.
				if (element == m_body)
				{
					if (element.Successor == null)
						m_body = null;
					else
					{
						m_body = element.Successor;
						m_body.Predecessor = null;
					}
				}
				else
				{
					// For a later element, the neighbours' links are rewired through the element's
					// own Predecessor and Successor.
					if (element.Successor == null)
					{
						if (element.Predecessor != null)
							element.Predecessor.Successor = null;
					}
					else
						element.Successor.Predecessor = element.Predecessor;
				}
			}

			// Adjust the query count when a query table is removed.
			if (element is CYNEZA.DocModel.DocTable.DocTable)
			{
				// Undoes the count added by InsertElement for a DocTable. This also happens when
				// the element was a header or footer slot.
				m_document.QueryCount = m_document.QueryCount - 1;
			}

			this.NeedMeasure = true;
			m_document.IsModified = true;
		}

		/// <summary>
		/// Renders the on-screen or printed elements of this section to the supplied graphics.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="displayRectangle"></param>
		public void Paint(ScaledGraphics e, ref Rectangle displayRectangle)
		{
			// When a progress manager exists, its message is updated, and a cancel returns before
			// anything is painted, leaving NeedMeasure as it was.
			if (this.Document.ProgressManager != null)
			{
				this.Document.ProgressManager.Message = "Formatting Section '" + this.Name + "'...";
				if (this.Document.ProgressManager.Cancel)
					return;
			}


			// Paint the actual pages onto the datasheet.

			if (m_pageNo == 0)
				return;

			// Page 0 means there are no pages, so it returns above. The header is drawn at the
			// top-left of the bounds at its own measured size.
			DocElement hElement = this.ActiveHeader(m_pageNo);
			if (hElement != null)
				hElement.Paint(e, new RectangleF(m_bounds.X, m_bounds.Y, hElement.Width, hElement.Height), new PointF(m_bounds.X, m_bounds.Y), 1, -1, -1,
											false, false, false, false, null, null, null, null, ref displayRectangle);

			// The footer is drawn against the bottom of the bounds: Y 25 and height 247 with a
			// 10-high footer start it at 262.
			hElement = this.ActiveFooter(m_pageNo);
			if (hElement != null)
				hElement.Paint(e, new RectangleF(m_bounds.X, (m_bounds.Y + m_bounds.Height - hElement.Height), m_bounds.Width, hElement.Height),
					new PointF(m_bounds.X, m_bounds.Y + m_bounds.Height - hElement.Height), 1, -1, -1,
													false, false, false, false, null, null, null, null, ref displayRectangle);

			PageInfo info = null;
			if (m_pages.Count > 0)
			{
				// IndexOf turns the page number into a position in the collection.
				info = m_pages.GetByIndex(this.m_pages.IndexOf(m_pageNo));
				if (info != null)
					info.Paint(e, ref displayRectangle);
			}

			// Selection highlights are drawn only on screen, after all the content, so they sit on
			// top of it.
			if (!this.Document.Printing) 
			{
				hElement = this.ActiveHeader();
				if (hElement != null) 
				{
					if (hElement.Selected)
						hElement.PaintSelection(e, -1, -1);
				}

				if (info != null)
					info.PaintSelections(e);

				hElement = this.ActiveFooter();
				if (hElement != null) 
				{
					if (hElement.Selected)
						hElement.PaintSelection(e, -1, -1);
				}
			}

			// A paint counts as a completed layout for the NeedMeasure flag.
			m_needMeasure = false;
		}

		/// <summary>
		/// Examines the supplied point in display co-ordinates relative to the active page
		/// and returns a HitInfo object defining the element that was selected.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public HitInfo HitTest(PointF point)
		{
			// Checks the header, then the footer, then the page's pieces in PaintInfos order, and
			// the first hit wins. Page 0 returns null.
			if (m_pageNo != 0)
			{
				HitInfo hitInfo = new HitInfo();

				DocElement hitElement = this.ActiveHeader(m_pageNo);
				if (hitElement != null)
				{
					hitInfo.Element = hitElement.HitTest(point, null);
					if (hitInfo.Element != null)
						return hitInfo;
				}

				hitElement = this.ActiveFooter(m_pageNo);
				if (hitElement != null)
				{
					hitInfo.Element = hitElement.HitTest(point, null);
					if (hitInfo.Element != null)
						return hitInfo;
				}

				if (m_pages.Count > 0)
				{
					// An out-of-range page number returns null instead of looking up a missing
					// page.
					if (this.m_pageNo > this.m_pages.Count || this.m_pageNo < 0)
						return null;

					PageInfo info = m_pages.GetByIndex(this.m_pages.IndexOf(m_pageNo));

					if (info == null)
						return null;

					for (int loop = 0; loop < info.PaintInfos.Count; loop++)
					{
						PaintInfo pinfo = info.PaintInfos.GetByIndex(loop);
						// Each element is tested with its own PaintInfo, so an element split
						// across pages only answers for the slice on this page.
						DocElement element = pinfo.DocElement.HitTest(point, pinfo);
						if (element != null)
						{
							hitInfo.Element = element;
							hitInfo.PaintInfo = pinfo;
							return hitInfo;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Selects the element that was clicked, and updates the Caret and Selected
		/// elements collections to reflect the selection. Elements must respond to
		/// mouse up events independently, so that the designer can select child
		/// elements and work on them as well.
		/// </summary>
		/// <param name="point"></param>
		public void Select(DocView viewer, DocElementCollection selections, PointF point, bool shift, MouseButtons button)
		{
			// A hit lets the element handle its own selection; a miss clears every selection.
			HitInfo hitInfo = this.HitTest(point);
			if (hitInfo != null)
			{
				DocElement element = hitInfo.Element;
				element.Select(viewer, selections, point, shift, button, hitInfo.PaintInfo);
			}
			else
			{
				// clear the existing selections.

				for (int loop = 0; loop < selections.Count; loop++)
					selections.GetByIndex(loop).Selected = false;

				// Each Selected flag is cleared before the collection is emptied so no element
				// keeps showing as selected.
				selections.Clear();
			}
		}

		public void SaveData()
		{
			// Flushes the six header and footer slots first, then every body element in chain
			// order.
			if (m_firstPageHeader != null)
				m_firstPageHeader.SaveData();
			if (m_firstPageFooter != null)
				m_firstPageFooter.SaveData();
			if (m_oddPageHeader != null)
				m_oddPageHeader.SaveData();
			if (m_oddPageFooter != null)
				m_oddPageFooter.SaveData();
			if (m_evenPageHeader != null)
				m_evenPageHeader.SaveData();
			if (m_evenPageFooter != null)
				m_evenPageFooter.SaveData();

			if (m_body != null)
			{
				DocElement next = m_body;
				while (next != null)
				{
					next.SaveData();
					next = next.Successor;
				}
			}
		}

		public void Save(XmlElement parent)
		{
			// The element is named after the runtime type's full name and appended after the
			// parent's existing children.
			XmlElement e = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(e, parent.LastChild);

			e.SetAttribute("Name", m_name);
			e.SetAttribute("firstPageDifferent", m_firstPageDifferent.ToString());
			e.SetAttribute("oddAndEvenDifferent", m_oddAndEvenDifferent.ToString());

			// Children are written in this order: paper, first/odd/even headers, body (written
			// even when empty), then first/odd/even footers. Load matches them by name.
			m_paper.Save(e);

			if (m_firstPageHeader != null)
			{
				XmlElement e2;
				e2 = parent.OwnerDocument.CreateElement("firstPageHeader");
				e.InsertAfter(e2, e.LastChild);
				m_firstPageHeader.Save(e2);
			}

			if (m_oddPageHeader != null)
			{
				XmlElement e2;
				e2 = parent.OwnerDocument.CreateElement("oddPageHeader");
				e.InsertAfter(e2, e.LastChild);
				m_oddPageHeader.Save(e2);
			}

			if (m_evenPageHeader != null)
			{
				XmlElement e2;
				e2 = parent.OwnerDocument.CreateElement("evenPageHeader");
				e.InsertAfter(e2, e.LastChild);
				m_evenPageHeader.Save(e2);
			}

			{
				// the document body.

				XmlElement e2;
				// Each body element saves itself under "body" in chain order, and Load rebuilds
				// the chain in the same order.
				e2 = parent.OwnerDocument.CreateElement("body");
				e.InsertAfter(e2, e.LastChild);
				DocElement se = m_body;
				while (se != null)
				{
					se.Save(e2);
					se = se.Successor;
				}
			}

			if (m_firstPageFooter != null)
			{
				XmlElement e2;
				e2 = parent.OwnerDocument.CreateElement("firstPageFooter");
				e.InsertAfter(e2, e.LastChild);
				m_firstPageFooter.Save(e2);
			}

			if (m_oddPageFooter != null)
			{
				XmlElement e2;
				e2 = parent.OwnerDocument.CreateElement("oddPageFooter");
				e.InsertAfter(e2, e.LastChild);
				m_oddPageFooter.Save(e2);
			}

			if (m_evenPageFooter != null)
			{
				XmlElement e2;
				e2 = parent.OwnerDocument.CreateElement("evenPageFooter");
				e.InsertAfter(e2, e.LastChild);
				m_evenPageFooter.Save(e2);
			}
		}

		public void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			try
			{
				// Boolean.Parse accepts only "True" or "False" (ignoring case) and throws a
				// FormatException otherwise.
				foreach (XmlAttribute at in parent.Attributes)
				{
					switch (at.Name)
					{
						case "Name":
							m_name = at.Value;
							break;
						case "firstPageDifferent":
							m_firstPageDifferent = Boolean.Parse(at.Value);
							break;
						case "oddAndEvenDifferent":
							m_oddAndEvenDifferent = Boolean.Parse(at.Value);
							break;
					}
				}

				foreach (XmlElement el in parent.ChildNodes)
				{
					switch (el.Name)
					{
						case "CYNEZA.DocModel.Paper":
							m_paper.Load(el, version);
							break;

						case "firstPageHeader":
							{
								XmlElement ee;
								string type;

								// A slot's content is the first child element, whose name is a
								// full type name. The type is resolved with Type.GetType and
								// created through a constructor taking this Section.
								ee = (XmlElement)el.ChildNodes[0];
								type = ee.Name;

								System.Reflection.Assembly assy = System.Reflection.Assembly.GetAssembly(System.Type.GetType(type));
								m_firstPageHeader = (DocElement)assy.CreateInstance(
									type, true, System.Reflection.BindingFlags.CreateInstance, null,
									new object[]{this}, null, null);						
								m_firstPageHeader.Load(ee, version, allowMessageBox);
								// The style is forced after loading, so any stored style name for
								// the slot is replaced.
								m_firstPageHeader.StyleName = "HeaderTable";
							}
							break;

						case "oddPageHeader":
							{
								XmlElement ee;
								string type;

								ee = (XmlElement)el.ChildNodes[0];
								type = ee.Name;

								System.Reflection.Assembly assy = System.Reflection.Assembly.GetAssembly(System.Type.GetType(type));
								m_oddPageHeader = (DocElement)assy.CreateInstance(
									type, true, System.Reflection.BindingFlags.CreateInstance, null,
									new object[]{this}, null, null);						
								m_oddPageHeader.Load(ee, version, allowMessageBox);
								m_oddPageHeader.StyleName = "HeaderTable";
							}
							break;

						case "evenPageHeader":
							{
								XmlElement ee;
								string type;

								ee = (XmlElement)el.ChildNodes[0];
								type = ee.Name;

								System.Reflection.Assembly assy = System.Reflection.Assembly.GetAssembly(System.Type.GetType(type));
								m_evenPageHeader = (DocElement)assy.CreateInstance(
									type, true, System.Reflection.BindingFlags.CreateInstance, null,
									new object[]{this}, null, null);						
								m_evenPageHeader.Load(ee, version, allowMessageBox);
								m_evenPageHeader.StyleName = "HeaderTable";
							}
							break;

						case "body":
							{
								// Each child's name is handed to the document's factory, and the
								// new element is linked after the previous one through Successor,
								// keeping the saved order.
								DocElement prev = null;
								foreach (XmlElement child in el.ChildNodes)
								{
									string file;

									file = child.Name;
									DocElement de = m_document.CreateInstance(this, file);
									de.Load(child, version, allowMessageBox);

									if (prev == null)
										this.m_body = de;
									else
										prev.Successor = de;

									prev = de;
								}
							}
							break;

						case "firstPageFooter":
						{
							XmlElement ee;
							string type;

							ee = (XmlElement)el.ChildNodes[0];
							type = ee.Name;

							System.Reflection.Assembly assy = System.Reflection.Assembly.GetAssembly(System.Type.GetType(type));
							m_firstPageFooter = (DocElement)assy.CreateInstance(
								type, true, System.Reflection.BindingFlags.CreateInstance, null,
								new object[]{this}, null, null);						
							m_firstPageFooter.Load(ee, version, allowMessageBox);
							// Footer slots are forced to the "FooterTable" style the same way.
							m_firstPageFooter.StyleName = "FooterTable";
						}
						break;

						case "oddPageFooter":
						{
							XmlElement ee;
							string type;

							ee = (XmlElement)el.ChildNodes[0];
							type = ee.Name;

							System.Reflection.Assembly assy = System.Reflection.Assembly.GetAssembly(System.Type.GetType(type));
							m_oddPageFooter = (DocElement)assy.CreateInstance(
								type, true, System.Reflection.BindingFlags.CreateInstance, null,
								new object[]{this}, null, null);						
							m_oddPageFooter.Load(ee, version, allowMessageBox);
							m_oddPageFooter.StyleName = "FooterTable";
						}
						break;

						case "evenPageFooter":
							{
								XmlElement ee;
								string type;

								ee = (XmlElement)el.ChildNodes[0];
								type = ee.Name;

								System.Reflection.Assembly assy = System.Reflection.Assembly.GetAssembly(System.Type.GetType(type));
								m_evenPageFooter = (DocElement)assy.CreateInstance(
									type, true, System.Reflection.BindingFlags.CreateInstance, null,
									new object[]{this}, null, null);						
								m_evenPageFooter.Load(ee, version, allowMessageBox);
								m_evenPageFooter.StyleName = "FooterTable";
							}
							break;
					}
				}

				// A loaded section is always flagged for a fresh layout.
				m_needMeasure = true;
            }
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Inserts the supplied element as a child of the target
		/// </summary>
		/// <param name="newElement"></param>
		/// <param name="target"></param>
		public void InsertElement(DocElement newElement, DocElement target, bool before)
		{
			if (newElement is CYNEZA.DocModel.DocTable.DocTable)
			{
				// Paired with the decrement in DeleteElement when a DocTable is removed.
				m_document.QueryCount = m_document.QueryCount + 1;
			}

			// A null target inserts at the start or end of the body. Otherwise the new element
			// goes beside the target, and headers and footers of the current page are refused with
			// an InsertException.
			if (target != null)
			{
				// do not insert elements into header/footer flows.

				if (target.Equals(this.ActiveHeader()) || target.Equals(this.ActiveFooter()))
					throw new InsertException("It is not possible to insert a new element into a header or footer region.\nIf you wish to insert the element into the document body please deselect the header or footer region first.");

				else if (before == true)
				{
					// Inserting before the head makes the new element the head.
					if (target.Equals(this.m_body))
					{
						newElement.Successor = target;
						m_body = newElement;
					}
					else
					{
						// Otherwise the code steps back to the target's predecessor and splices
						// after it, so the new element sits between that predecessor and the
						// target.
						target = target.Predecessor;
						newElement.Successor = target.Successor;
						target.Successor = newElement;
					}
				}
				else
				{

					// Inserting after the target splices the new element between the target and
					// its old successor.
					newElement.Successor = target.Successor;
					target.Successor = newElement;
				}
			}
			else
			{
				// Without a target, "before" prepends, "after" walks to the tail and appends, and
				// an empty body takes the new element as its only member.
				if(m_body != null)
				{
					if (before == true)
					{
						// insert the new element before the m_body.
						newElement.Successor = this.m_body;
						m_body = newElement;
					}
					else
					{
						// insert at the end of the body.
						DocElement build = m_body;
						while (build.Successor != null)
						{
							build = build.Successor;
						}
						build.Successor = newElement;
					}
				}
				else
					this.m_body = newElement;
			}

			// Only the re-measure flag is raised; the document's modified flag is left as it was.
			this.NeedMeasure = true;
		}

		/// <summary>
		/// Converts a section's geometry into a static snapshot of itself
		/// determines prior to measuring. Headers and footers are converted
		/// into their default sizes.
		/// </summary>
		public void ConvertToSnapshot()
		{
			// --- update the header row heights
			if (this.m_firstPageHeader != null)
			{
				// Uses exact type checks: LayoutTable and HFLayoutTable slots snapshot themselves,
				// DocText slots are frozen, and other types are left alone.
				if (this.m_firstPageHeader.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable) || this.m_firstPageHeader.GetType() == typeof(CYNEZA.DocModel.DocTable.HFLayoutTable))
				{
					CYNEZA.DocModel.DocTable.LayoutTable t = (CYNEZA.DocModel.DocTable.LayoutTable)this.m_firstPageHeader;
					t.ConvertToSnapshot();
				}
				else if (this.m_firstPageHeader.GetType() == typeof(DocText))
				{
					DocText text = (DocText)this.m_firstPageHeader;
					// Freezing replaces Text with FormattedText, so the text that is shown becomes
					// the stored text.
					text.Text = text.FormattedText;
				}
			}

			if (this.m_oddPageHeader != null)
			{
				if (this.m_oddPageHeader.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable) || this.m_oddPageHeader.GetType() == typeof(CYNEZA.DocModel.DocTable.HFLayoutTable))
				{
					CYNEZA.DocModel.DocTable.LayoutTable t = (CYNEZA.DocModel.DocTable.LayoutTable)this.m_oddPageHeader;
					t.ConvertToSnapshot();
				}
				else if (this.m_oddPageHeader.GetType() == typeof(DocText))
				{
					DocText text = (DocText)this.m_oddPageHeader;
					text.Text = text.FormattedText;
				}
			}

			if (this.m_evenPageHeader != null)
			{
				if (this.m_evenPageHeader.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable) || this.m_evenPageHeader.GetType() == typeof(CYNEZA.DocModel.DocTable.HFLayoutTable))
				{
					CYNEZA.DocModel.DocTable.LayoutTable t = (CYNEZA.DocModel.DocTable.LayoutTable)this.m_evenPageHeader;
					t.ConvertToSnapshot();
				}
				else if (this.m_evenPageHeader.GetType() == typeof(DocText))
				{
					DocText text = (DocText)this.m_evenPageHeader;
					text.Text = text.FormattedText;
				}
			}

			// ---  update the footer row heights
			if (this.m_firstPageFooter != null)
			{
				if (this.m_firstPageFooter.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable) || this.m_firstPageFooter.GetType() == typeof(CYNEZA.DocModel.DocTable.HFLayoutTable))
				{
					CYNEZA.DocModel.DocTable.LayoutTable t = (CYNEZA.DocModel.DocTable.LayoutTable)this.m_firstPageFooter;
					t.ConvertToSnapshot();
				}
				else if (this.m_firstPageFooter.GetType() == typeof(DocText))
				{
					DocText text = (DocText)this.m_firstPageFooter;
					text.Text = text.FormattedText;
				}
			}

			if (this.m_oddPageFooter != null)
			{
				if (this.m_oddPageFooter.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable) || this.m_oddPageFooter.GetType() == typeof(CYNEZA.DocModel.DocTable.HFLayoutTable))
				{
					CYNEZA.DocModel.DocTable.LayoutTable t = (CYNEZA.DocModel.DocTable.LayoutTable) this.m_oddPageFooter;
					t.ConvertToSnapshot();
				}
				else if (this.m_oddPageFooter.GetType() == typeof(DocText))
				{
					DocText text = (DocText)this.m_oddPageFooter;
					text.Text = text.FormattedText;
				}
			}

			if (this.m_evenPageFooter != null)
			{
				if (this.m_evenPageFooter.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable) || this.m_evenPageFooter.GetType() == typeof(CYNEZA.DocModel.DocTable.HFLayoutTable))
				{
					CYNEZA.DocModel.DocTable.LayoutTable t = (CYNEZA.DocModel.DocTable.LayoutTable)this.m_evenPageFooter;
					t.ConvertToSnapshot();
				}
				else if (this.m_evenPageFooter.GetType() == typeof(DocText))
				{
					DocText text = (DocText)this.m_evenPageFooter;
					text.Text = text.FormattedText;
				}
			}

			// create static snapshots of all the DocElements

			DocElement next = this.m_body;
			// The first pass freezes the body's plain DocText elements.
			while (next != null)
			{
				if (next.GetType() == typeof(DocText))
				{
					DocText text = (DocText)next;
					text.Text = text.FormattedText;
				}
				next = next.Successor;
			}

			//  then create static snapshots of everything else

			next = this.m_body;
			while (next != null)
			{
				// A DocTable whose data set is not already a UserDataSet gets a new UserDataSet,
				// filled through Copy, in its place.
				if (next.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
				{
					CYNEZA.DocModel.DocTable.DocTable tbl = (CYNEZA.DocModel.DocTable.DocTable)next;
					if (tbl.DataSet.GetType() != typeof(CYNEZA.DocModel.DocTable.UserDataSet))
					{
						CYNEZA.DocModel.DocTable.UserDataSet ds = new CYNEZA.DocModel.DocTable.UserDataSet();
						ds.Copy(tbl.DataSet);
						tbl.DataSet = ds;
					}
				}
				else if (next.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable) || next.GetType() == typeof(CYNEZA.DocModel.DocTable.HFLayoutTable))
				{
					CYNEZA.DocModel.DocTable.LayoutTable t = (CYNEZA.DocModel.DocTable.LayoutTable)next;
					t.ConvertToSnapshot();
				}
				else if (next.GetType() == typeof(DocText))
				{
					DocText text = (DocText)next;
					text.Text = text.FormattedText;
				}

				next = next.Successor;
			}
		}
	
		public void ConvertToTemplate()
		{
			// Drops the whole body chain and keeps the name, paper, headers and footers. No
			// re-measure or modified flag is raised.
			m_body = null;
		}

		public void RenderHtml(HtmlTextWriter writer)
		{
			writer.WriteLine("<!-- Section start -->");
			
			// Measures against a 1×1 bitmap's graphics when the layout is stale, so the page data
			// exists before any HTML is written. Only the current page is emitted.
			Bitmap bmp = new Bitmap(1, 1);
			ScaledGraphics g = new ScaledGraphics(Graphics.FromImage(bmp), 1, 0, 0);

			if(m_needMeasure)
				Measure(g);
			bmp.Dispose();

			// The scrolling viewer wrapper is written only when not printing; the matching closing
			// tags are written after the page table.
			if (!this.Document.Printing)
			{
				writer.WriteLine("<div id='oDiv' style='width: 100%; height: 100%; overflow: auto'>");
				writer.WriteLine("<table width='100%' class='cynezaDocumentViewer'>");
				writer.WriteLine("  <tr height='10'><td></td></tr>");
				writer.WriteLine("  <tr><td>");
				writer.WriteLine("  <table border='1' bgcolor='Window' align='center' color='Black' style='border-collapse: collapse'>");
				writer.WriteLine("      <tr><td>");
			}

			// Under PaperResize the page table spans the full width with no pixel sizes. A
			// page-break-after style is added unless this is the document's last page.
			if (this.Document.PaperResize)
			{
				if (m_document.LastPage)
				{
					writer.WriteLine("<table width='100%' cellspacing='0' bgcolor='White' border='0' cellpadding='0'>");
				}
				else
				{
					writer.WriteLine("<table width='100%' cellspacing='0' bgcolor='White' border='0' cellpadding='0' style='page-break-after: always'>");
				}
				writer.WriteLine("<tr>");
				writer.WriteLine("<td colspan=3>&nbsp;</td>");
				writer.WriteLine("</tr>");
				writer.WriteLine("<tr>");
				writer.WriteLine("<td>&nbsp;</td>");
				writer.WriteLine("<td valign='top'>");
			}
			else
			{
				if (m_document.LastPage)
				{
					// Paper and margin sizes are converted to pixels through the document's
					// DocumentToPixel.
					writer.WriteLine("<table width='" + this.Document.DocumentToPixel(this.Paper.Width) + "px' height='" + this.Document.DocumentToPixel(this.Paper.Height) + "px' cellspacing='0' bgcolor='White' border='0' cellpadding='0'>");
				}
				else
				{
					writer.WriteLine("<table width='" + this.Document.DocumentToPixel(this.Paper.Width) + "px' height='" + this.Document.DocumentToPixel(this.Paper.Height) + "px' cellspacing='0' bgcolor='White' border='0' cellpadding='0' style='page-break-after: always'>");
				}
				writer.WriteLine("<tr height='" + this.Document.DocumentToPixel(this.Paper.TopMargin) + "px'>");
				writer.WriteLine("<td colspan=3>&nbsp;</td>");
				writer.WriteLine("</tr>");
				writer.WriteLine("<tr>");
				writer.WriteLine("<td width='" + this.Document.DocumentToPixel(this.Paper.LeftMargin) + "px'>&nbsp;</td>");
				writer.WriteLine("<td width='" + this.Document.DocumentToPixel(this.Paper.Width - this.Paper.LeftMargin - this.Paper.RightMargin) + "px' valign='top'>");
			}

			DocElement hElement = this.ActiveHeader(m_pageNo);
			DocElement fElement = this.ActiveFooter(m_pageNo);

			float hHeight, fHeight, mHeight;

			hHeight = hElement != null ? hElement.Height : 0;
			fHeight = fElement != null ? fElement.Height : 0;
			// The body cell height is the paper height minus header, footer and both vertical
			// margins: 297 - 20 - 10 - 25 - 25 = 217.
			mHeight = this.Paper.Height - hHeight - fHeight - this.Paper.TopMargin - this.Paper.BottomMargin;

			// The inner table matches the printable width, paper width minus the left and right
			// margins.
			writer.WriteLine("<table border='0' width='" + this.Document.DocumentToPixel(m_paper.Width - m_paper.LeftMargin - m_paper.RightMargin) + "px'><tr>");

			if (hElement != null)
			{
				writer.WriteLine("<!-- Header start -->");
				writer.WriteLine("<tr><td valign='top' height='" + this.Document.DocumentToPixel(hHeight) + "px'>");
				hElement.RenderHtml(writer, 0, 0);
				writer.WriteLine("</td></tr>");
				writer.WriteLine("<!-- Header end -->");
			}

			writer.WriteLine("<!-- Body start -->");
			writer.WriteLine("<tr><td valign='top' height='" + this.Document.DocumentToPixel(mHeight) + "px'>");
			PageInfo info = null;
			// The body cell holds the current page's pieces, found the same way Paint finds them.
			if (m_pages.Count > 0)
			{
				info = m_pages.GetByIndex(this.m_pages.IndexOf(m_pageNo));
				if (info != null)
					info.RenderHtml(writer);
			}
			writer.WriteLine("</td></tr>");
			writer.WriteLine("<!-- Body end -->");

			if (fElement != null)
			{
				writer.WriteLine("<!-- Footer start -->");
				writer.WriteLine("<tr><td valign='bottom' height='" + this.Document.DocumentToPixel(fHeight) + "px'>");
				fElement.RenderHtml(writer, 0, 0);
				writer.WriteLine("</td></tr>");
				writer.WriteLine("<!-- Footer end -->");
			}

			string footer = "";
			if (footer != "")
			{
				writer.WriteLine("<tr><td><span style=\"font-family:Arial; font-size:6pt\">");
				writer.WriteLine(footer + " - Date:" + System.DateTime.Now.ToString("dd MMMM yyyy HH:mm"));
				writer.WriteLine("</style></td></tr>");
			}

			// Closes the inner table, then the content cell, writes the right-margin cell and the
			// bottom-margin row, and closes the page table.
			writer.WriteLine("</table>");
			writer.WriteLine("</td>");
			writer.WriteLine("<td width='" + this.Document.DocumentToPixel(m_paper.RightMargin) + "px'>&nbsp;</td>");
			writer.WriteLine("</tr>");
			writer.WriteLine("<tr height='" + this.Document.DocumentToPixel(m_paper.BottomMargin) + "px'>");
			writer.WriteLine("<td colspan=3>&nbsp;</td>");
			writer.WriteLine("</tr>");
			writer.WriteLine("</table>");

			if (!this.Document.Printing)
			{
				writer.WriteLine("      </td></tr>");
				writer.WriteLine("  </table>");
				writer.WriteLine("  </td></tr>");
				writer.WriteLine("  <tr height='10'><td></td></tr>");
				writer.WriteLine("</table>");
				writer.WriteLine("</div>");
			}

			writer.WriteLine("<!-- Section end -->");
			// Writing the HTML counts as a completed layout for the NeedMeasure flag.
			m_needMeasure = false;
		}
			
		/// <summary>
		/// Traverses all the elements of this section and executes
		/// a refresh data request on each element. Used for streaming
		/// documents to the client.
		/// </summary>
		/// <returns></returns>
		public void RefreshData()
		{
			DocElement next = m_body;
				

			// Refreshes all six header and footer slots, then every body element in chain order,
			// and flags a re-measure because refreshed data can change sizes.
			if (m_evenPageFooter != null)
				m_evenPageFooter.RefreshData();

			if (m_evenPageHeader != null)
				m_evenPageHeader.RefreshData();

			if (m_firstPageFooter != null)
				m_firstPageFooter.RefreshData();

			if (m_firstPageHeader != null)
				m_firstPageHeader.RefreshData();

			if (m_oddPageFooter != null)
				m_oddPageFooter.RefreshData();

			if (m_oddPageHeader != null)
				m_oddPageHeader.RefreshData();

			while (next != null)
			{
				next.RefreshData();
				next = next.Successor;
			}

			this.NeedMeasure = true;
		}
		
		public CYNEZA.DocModel.DocTable.IDataSet GetDataSet(string caption)
		{
			// Compares captions case-insensitively through ToLower and returns the first match in
			// body order. Inside a LayoutTable the search runs column by column, then row by row.
			// The type checks are exact, so HFLayoutTable cells are not searched. Returns null
			// when nothing matches.
			DocElement next = m_body;
			while (next != null)
			{
				if (next.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
				{
					CYNEZA.DocModel.DocTable.DocTable table = (CYNEZA.DocModel.DocTable.DocTable)next;
					if (table.DataSet.Caption.ToLower() == caption.ToLower())
						return table.DataSet;
				}
				else if (next.GetType() == typeof(GARDERIXChart))
				{
					GARDERIXChart chart = (GARDERIXChart)next;
					if (chart.DataSet.Caption.ToLower() == caption.ToLower())
						return chart.DataSet;
				}
				else if (next.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable))
				{
					CYNEZA.DocModel.DocTable.LayoutTable lt = (CYNEZA.DocModel.DocTable.LayoutTable)next;
					for (int col = 0; col < lt.ColumnCount; col++)
						for (int row = 0; row < lt.RowCount; row++)
						{
							DocElement cell = lt.GetCell(col, row);
							if (cell.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
							{
								CYNEZA.DocModel.DocTable.DocTable table = (CYNEZA.DocModel.DocTable.DocTable)cell;
								if (table.DataSet.Caption.ToLower() == caption.ToLower())
									return table.DataSet;
							}
							else if (cell.GetType() == typeof(GARDERIXChart))
							{
								GARDERIXChart chart = (GARDERIXChart)cell;
								if (chart.DataSet.Caption.ToLower() == caption.ToLower())
									return chart.DataSet;
							}
						}
				}
				next = next.Successor;
			}
			return null;
		}

		public int DataSetCount
		{
			get
			{
				// Counts DocTables in the body and inside cells of plain LayoutTables; charts are
				// not counted.
				DocElement next = m_body;
				int count = 0;
				while (next != null)
				{
					if (next.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
					{
						count++;
					}
					else if (next.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable))
					{
						CYNEZA.DocModel.DocTable.LayoutTable lt = (CYNEZA.DocModel.DocTable.LayoutTable)next;
						for (int col = 0; col < lt.ColumnCount; col++)
							for (int row = 0; row < lt.RowCount; row++)
							{
								DocElement cell = lt.GetCell(col, row);
								if (cell.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
								{
									count++;
								}
							}
					}
					next = next.Successor;
				}
				return count;
			}
		}

		public bool DataSourceInUse(IDataSource datasource)
		{
			// Compares data sources by Name. It checks DocTables, GARDERIXChart elements, DocText
			// and DocFormattedText, both at the top level and, except for charts, inside plain
			// LayoutTable cells.
			DocElement next = m_body;
			while (next != null)
			{
				if (next.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
				{
					CYNEZA.DocModel.DocTable.DocTable table = (CYNEZA.DocModel.DocTable.DocTable)next;
					if (table.DataSet.DataSource.Name == datasource.Name)
						return true;
				}
				else if (next.GetType() == typeof(GARDERIXChart))
				{
					GARDERIXChart chart = (GARDERIXChart)next;
					if (chart.DataSet.DataSource.Name == datasource.Name)
						return true;
				}
				else if (next.GetType() == typeof(CYNEZA.DocModel.DocTable.LayoutTable))
				{
					CYNEZA.DocModel.DocTable.LayoutTable lt = (CYNEZA.DocModel.DocTable.LayoutTable)next;
					for (int col = 0; col < lt.ColumnCount; col++)
						for (int row = 0; row < lt.RowCount; row++)
						{
							DocElement cell = lt.GetCell(col, row);
							if (cell.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
							{
								CYNEZA.DocModel.DocTable.DocTable table = (CYNEZA.DocModel.DocTable.DocTable)cell;
								if (table.DataSet.DataSource.Name == datasource.Name)
									return true;
							}
							else if (cell.GetType() == typeof(DocText))
							{
								DocText text = (DocText)cell;
								if (text.Datasource == datasource.Name)
									return true;
							}
							else if (cell.GetType() == typeof(CYNEZA.DocModel.Text.DocFormattedText))
							{
								CYNEZA.DocModel.Text.DocFormattedText text = (CYNEZA.DocModel.Text.DocFormattedText)cell;
								if (text.Datasource == datasource.Name)
									return true;
							}
						}
				}
				else if (next.GetType() == typeof(DocText))
				{
					DocText text = (DocText)next;
					if (text.Datasource == datasource.Name)
						return true;
				}
				else if (next.GetType() == typeof(CYNEZA.DocModel.Text.DocFormattedText))
				{
					CYNEZA.DocModel.Text.DocFormattedText text = (CYNEZA.DocModel.Text.DocFormattedText)next;
					if (text.Datasource == datasource.Name)
						return true;
				}
				
				next = next.Successor;
			}
			// No element in the body refers to the data source by name.
			return false;
		}
	}

}
