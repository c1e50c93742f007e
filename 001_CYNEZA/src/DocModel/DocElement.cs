using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Provides the base for all document elements. A document is composed of a series of sections, each of which is
	/// composed of a collection of regions.
	/// </summary>
	public abstract class DocElement : IDocSerialize
	{
		// Records a unique identifier for each document element. Used for linking between views in the Architect
		private Guid m_guid;

		// Records the datum point for this element for GToD() and DToG().
		private PointF m_datum;

		// Stores the location for the measured element which is used to handle mouse and keyboard events.
		private RectangleF m_location;

		// Stores the graphics size and location for the element on the Graphics object to which it is drawn. This is
		// used for handling cursors, mouse events and printing.
		private RectangleF m_graphicsRect;

		// Every element has a parent section on which it resides
		private Section m_section;

		// Elements are stored in a linked-list structure. This pointer provides the predecessor for the current element.
		private DocElement m_predecessor;

		// Elements are stored in a linked-list structure. This pointer provides the successor for the current element.
		private DocElement m_successor;

		// Every element has a corresponding style which defines its appearance. Several elements follow the Word style model
		// and borrow the class directly. This one is simpler because it doesn't provide nested styles via an m_based_on pointer.
		public Style Style;

		/// <summary>
		/// Allows data entry within a range of heights. This is useful for blocking data entry on tables whose heights are bound
		/// to known increments. The other reason is to allow creation of pre-defined pages which match the defined pages on a form.
		/// </summary>
		private ArrayList m_heightIncrements;

		/// <summary>
		/// Allows data entry within a range of widths. This is useful for blocking data entry on tables whose widths are bound
		/// to known increments. The other reason is to allow creation of pre-defined pages which match the defined pages on a form.
		/// </summary>
		private ArrayList m_widthIncrements;

		/// <summary>
		/// Used to stretch or compress table widths to force the table to paginate on windows boundaries.
		/// Alternatively, this could be used to increase the base table width for Emedd forms to match a specified page size
		/// such as 8.5in x 11in
		/// </summary>
		private float m_scaleToFit = 1.0F;

		private DocElementOrientation m_orientation = DocElementOrientation.Horizontal;

		// Normally, overall tables and grids should be able to split over a page. However, some specialized hierarchical
		// contained tables such as the case of a 3-row grid spanning a form with two columns should not be split between
		// pages. Otherwise the columns would be orphaned as separate entities at the beginning of the next page. This
		// property allows individual elements to be controled as to whether they are allowed to split or not.
		private bool m_allowSplitRegion = true;

		protected float m_width;

		protected float m_height;

		private bool m_widthFixed;

		private bool m_heightFixed;

		private bool m_pageBreakAfter;

		/// <summary>
		/// Flags a document element as being selected. Used for all elements.
		/// </summary>
		protected bool m_selected;

		/// <summary>
		/// Forces the element to render _on top_ of all other elements. Useful when expanded rows need to be displayed which overlap
		/// the boarders of lower tables.
		/// </summary>
		private bool m_blendOnSelect;

		/// <summary>
		/// Flags a document element as being mouse over. Used for providing a tooltip for elements where the element is too small
		/// to display an entire string.
		/// </summary>
		protected bool m_mouseOver;

		private bool m_shareBorders;

		private DocElement m_anchor;

		// Specifies a background color which overrides the color specified in the style
		private Color m_overrideBackgroundColor = Color.Transparent;
		private string m_overrideBackgroundColorDesc;

		public static Color DataEntryBorderColorUnmodified = Color.Green;
		public static Color DataEntryBorderColorModified = Color.Red;
		public static Color DataEntryFlagColorUnmodified = Color.Green;
		public static Color DataEntryFlagColorModified = Color.Red;

		/// <summary>
		/// Flags the element as being modified by the user, either via text or checkbox entry. Not dirty because user data entry
		/// does not result in dirty documents which cannot be re-opened.
		/// </summary>
		protected bool m_modified;

		protected AllowDataEntry m_allowDataEntry;
		private bool m_needMeasure = true;
		private bool m_needPostMeasure = true;

		/// <summary>
		/// Flags whether the input for the document element has focus so that keyboard events will be routed to the element.
		/// </summary>
		protected bool m_inputFocus;

		/// <summary>
		/// Provides basic constructor functionality for all document elements.
		/// Couples the element to its parent section and surrounding document environment.
		/// </summary>
		/// <param name="section">The relevant section.</param>
		public DocElement(Section section)
		{
			// A new Guid is minted for every element; Load replaces it when the saved file carries
			// a "guid" attribute.
			m_guid = Guid.NewGuid();
			m_section = section;

			// This reads the Section property, so it must stay after m_section is assigned.
			Style = Section.Document.Styles.NormalStyle;
		}

		/// <summary>
		/// Captions provide the textual equivalent of the element for screen readers. For example, the turn-backs
		/// on a pallet guage will be captioned using the style string associated with the user status indicator.
		/// </summary>
		[Browsable(false)]
		public abstract string Caption
		{
			get;
		}

		/// <summary>
		/// Summarizes the equivalent of the element's contents for indexers. For example, a table could return a text summary
		/// of the tables contents.
		/// </summary>
		[Browsable(false)]
		public abstract string Summary
		{
			get;
		}

		/// <summary>
		/// Measures the element within the given bounds.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="bounds"></param>
		public abstract void Measure(ScaledGraphics e, RectangleF bounds);

		/// <summary>
		/// Writes the element as HTML for the given range of increment rows.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="lowIncrementRow"></param>
		/// <param name="highIncrementRow"></param>
		public abstract void RenderHtml(HtmlTextWriter writer, int lowIncrementRow, int highIncrementRow);

		/// <summary>
		/// Returns the data to which the element is bound. Used to enable or disable user input.
		/// </summary>
		[Browsable(false)]
		public virtual AllowDataEntry AllowDataEntry
		{
			get
			{
				return AllowDataEntry.None;
			}
		}

		private Color DataEntryBorderColor
		{
			get
			{
				if (m_modified)
					return DataEntryBorderColorModified;
				else
					return DataEntryBorderColorUnmodified;
			}
		}

		private Color DataEntryFlagColor
		{
			get
			{
				if (m_modified)
					return DataEntryFlagColorModified;
				else
					return DataEntryFlagColorUnmodified;
			}
		}

		/// <summary>
		/// Returns the relative location (0-1) of the top, left corner of the docElement. Used by Architect to
		/// find the exact center point of the element. Useful for zooming in and out of DocView.
		/// </summary>
		[Browsable(false)]
		public RectangleF Location
		{
			get
			{
				return m_location;
			}
			set
			{
				m_location = value;
			}
		}

		/// <summary>
		/// Allows an element to override the background color specified by its current style.
		/// </summary>
		[Browsable(false)]
		public Color OverrideBackgroundColor
		{
			get
			{
				return m_overrideBackgroundColor;
			}
			set
			{
				m_overrideBackgroundColor = value;
			}
		}

		[Browsable(false)]
		public virtual Color BackgroundColor
		{
			get
			{
				// Transparent is the "no override" marker. Because of this, setting
				// BackgroundColor to Transparent falls back to the style colour and cannot make
				// the element transparent.
				if (m_overrideBackgroundColor != Color.Transparent)
					return m_overrideBackgroundColor;
				else
					return Style.BackgroundColor;
			}
			set
			{
				m_overrideBackgroundColor = value;
			}
		}

		[
		Browsable(true),
		Description("Sets the Background Color for the style associated with the table. Note: This will affect all other elements which inherit the same style"),
		Category("Appearance"),
		]
		public virtual Color StyleBackgroundColor
		{
			get
			{
				return Style.BackgroundColor;
			}
			set
			{
				// This writes into the shared Style object, so every element using the same style
				// changes too.
				Style.BackgroundColor = value;
			}
		}

		/// <summary>
		/// Global Unique Identity (GUID) of the document element. Useful for exposing to configuration management interfaces.
		/// </summary>
		[
		Category("Identity"),
		Description("Unique identifier for the document element used for audit tracking."),
		Browsable(true)
		]
		public Guid Guid
		{
			get
			{
				return m_guid;
			}
			set
			{
				m_guid = value;
			}
		}

		/// <summary>
		/// Records a descriptive string which is displayed at top-left of the element for identifying the location of a selected element
		/// when element cannot be seen due to scrolling edges of the DocView.
		/// </summary>
		[Browsable(false)]
		public string BackgroundColorDesc
		{
			get
			{
				return m_overrideBackgroundColorDesc;
			}
			set
			{
				m_overrideBackgroundColorDesc = value;
			}
		}

		/// <summary>
		/// Flags whether this element has the input focus. If so, then the rest of the elements can ignore
		/// mouse/keyboard events as they will be picked up via the active input element.
		/// </summary>
		[Browsable(false)]
		public bool InputFocus
		{
			get
			{
				return m_inputFocus;
			}
			set
			{
				m_inputFocus = value;
			}
		}

		/// <summary>
		/// Returns the parent section of the document element. Useful for determining the overall document or
		/// obtaining location information on the section itself.
		/// </summary>
		[Browsable(false)]
		public Section Section
		{
			get
			{
				return m_section;
			}
			set
			{
				m_section = value;
			}
		}

		/// <summary>
		/// Controls whether the element should force blending its background color when selected. Useful for expanded rows in grids overlapping
		/// bottom table edges and rendering on-top of lower tables.
		/// </summary>
		[Browsable(false)]
		public bool BlendOnSelect
		{
			get
			{
				return m_blendOnSelect;
			}
			set
			{
				m_blendOnSelect = value;
			}
		}

		/// <summary>
		/// Allows the element to be selected which in turn allows the element to be styled.
		/// </summary>
		[Browsable(false)]
		public virtual bool Selected
		{
			get
			{
				return m_selected;
			}
			set
			{
				// Input focus is dropped only when the selection state actually changes.
				// Re-selecting an already selected element keeps its focus.
				if (value != m_selected)
					m_inputFocus = false;

				m_selected = value;
			}
		}

		/// <summary>
		/// Provides the actual screen dimensions of the element for handling of mouse cursors. Looked up by
		/// LookupElement in DocView to determine which element currently has the cursor.
		/// </summary>
		[Browsable(false)]
		public RectangleF GraphicsRect
		{
			get
			{
				return m_graphicsRect;
			}
		}

		/// <summary>
		/// Sets whether the element will be drawn independently of neighboring elements. Some elements which share
		/// borders, such as Grids and Tables will share the common borders by bleeding over onto the right and bottom edges
		/// of the element. Others, such as images and buttons should be drawn independently.
		/// </summary>
		[
		Category("Appearance"),
		Description("Determines whether the bottom and right borders of the element will overlap with neigboring elements.")
		]
		public bool ShareBorders
		{
			get
			{
				return m_shareBorders;
			}
			set
			{
				m_shareBorders = value;
				// A shared border changes the drawn size by one pixel (see Paint), so the element
				// has to be re-measured.
				NeedMeasure = true;
			}
		}

		/// <summary>
		/// Access the preceeding element in the linked list. Used for accessing connection member and all other
		/// DocElements as needed.
		/// </summary>
		[Browsable(false)]
		public DocElement Predecessor
		{
			get
			{
				return m_predecessor;
			}
			set
			{
				// The back link is set only when it does not already point here. That check is
				// what stops this setter and the Successor setter from calling each other forever.
				m_predecessor = value;
				if (m_predecessor != null)
					if (m_predecessor.Successor != this)
						m_predecessor.Successor = this;
			}
		}

		/// <summary>
		/// Used for rectangular DocElements such as Ellipse, Rectangle, Image and Rating Element
		/// which need to be anchored to another DocElement.
		/// </summary>
		[Browsable(false)]
		public DocElement AnchorElement
		{
			get
			{
				return m_anchor;
			}
			set
			{
				m_anchor = value;
			}
		}

		/// <summary>
		/// Tells whether the current element has been modified by the user after being loaded.
		/// </summary>
		public bool IsModified
		{
			get
			{
				return m_modified;
			}
		}

		/// <summary>
		/// Flags whether the object has modified characteristics, or none which affect its size and therefore requires
		/// a re-MeasureString() operation.
		/// </summary>
		[Browsable(false)]
		public bool NeedMeasure
		{
			get
			{
				return m_needMeasure;
			}
			set
			{
				m_needMeasure = value;
				// Only a true value spreads to the section and re-arms post-measure. Clearing the
				// flag stays local. Either way Section must not be null.
				if (m_needMeasure)
				{
					Section.NeedMeasure = true;
					m_needPostMeasure = true;
				}
			}
		}

		public virtual void SetModified()
		{
			// This also goes through the NeedMeasure setter, so the section is flagged for
			// re-measure along with the document's modified state.
			NeedMeasure = true;
			m_modified = true;
			Section.Document.IsModified = true;
		}

		[Browsable(false)]
		public bool NeedPostMeasure
		{
			get
			{
				return m_needPostMeasure;
			}
			set
			{
				m_needPostMeasure = value;
			}
		}

		/// <summary>
		/// Access the succeeding element in the linked list. Used for accessing connection member and all other
		/// DocElements as needed.
		/// </summary>
		[Browsable(false)]
		public DocElement Successor
		{
			get
			{
				return m_successor;
			}
			set
			{
				// The old successor is detached before the new one is linked, so it never keeps a
				// Predecessor that points back at this element.
				if (m_successor != null)
					m_successor.Predecessor = null;
				m_successor = value;
				// Together with the Predecessor setter this keeps both links consistent: after
				// a.Successor = b, b.Predecessor is a.
				if (m_successor != null)
					if (m_successor.Predecessor != this)
						m_successor.Predecessor = this;
			}
		}

		/// <summary>
		/// Allows setting/retrieving the temporary style which overwrites the original style when the element is selected.
		/// </summary>
		[Browsable(false)]
		public virtual Style SelectedStyle
		{
			get
			{
				return Style;
			}
			set
			{
				Style = value;
			}
		}

		/// <summary>
		/// Provides the datum point about which all elements are measured and drawn. Allows for non-zero datum offsets.
		/// </summary>
		[Browsable(false)]
		public PointF Datum
		{
			get
			{
				return m_datum;
			}
		}

		/// <summary>
		/// Provides a standard way to expand or contract a given table during
		/// page-break processing for purposes of snapping to page-break boundaries.
		/// </summary>
		[Browsable(false)]
		public float ScaleToFit
		{
			get
			{
				return m_scaleToFit;
			}
			set
			{
				m_scaleToFit = value;
			}
		}

		/// <summary>
		/// Sets or overrides the current height increments for the table. Otherwise the original values are acquired from the properties
		/// panel. Only used for tables.
		/// </summary>
		[Browsable(false)]
		protected ArrayList HeightIncrements
		{
			get
			{
				return m_heightIncrements;
			}
			set
			{
				m_heightIncrements = value;
			}
		}

		/// <summary>
		/// Sets or overrides the current width increments for the table. Otherwise the original values are acquired from the properties
		/// panel. Only used for tables.
		/// </summary>
		[Browsable(false)]
		protected ArrayList WidthIncrements
		{
			get
			{
				return m_widthIncrements;
			}
			set
			{
				m_widthIncrements = value;
			}
		}

		[Browsable(false)]
		public virtual string StyleName
		{
			get
			{
				return Style.Name;
			}

			// After hitting the style combo with this new style attribute, the combo repaints itself to enforce the new text in
			// the combo box. Here we just need to look up the style within the documents collection and set our internal style
			// reference to the found style.
			set
			{
				Style = m_section.Document.Styles.GetByIndex(m_section.Document.Styles.IndexOfKey(value));
				NeedMeasure = true;
			}
		}

		/// <summary>
		/// Sets the measured width of the element (either fixed or minimum).
		/// </summary>
		[Browsable(false)]
		public float Width
		{
			get
			{
				return m_width;
			}
			set
			{
				// Assigning an equal value does not trigger a re-measure.
				if (value != m_width)
				{
					m_width = value;
					NeedMeasure = true;
				}
			}
		}

		/// <summary>
		/// Sets the measured height of the element (either fixed or minimum).
		/// </summary>
		[Browsable(false)]
		public float Height
		{
			get
			{
				return m_height;
			}
			set
			{
				if (value != m_height)
				{
					m_height = value;
					NeedMeasure = true;
				}
			}
		}

		[Browsable(false)]
		public bool WidthFixed
		{
			get
			{
				return m_widthFixed;
			}
			set
			{
				m_widthFixed = value;
				NeedMeasure = true;
			}
		}

		[Browsable(false)]
		public bool HeightFixed
		{
			get
			{
				return m_heightFixed;
			}
			set
			{
				m_heightFixed = value;
				NeedMeasure = true;
			}
		}

		[Browsable(false)]
		public DocElementOrientation Orientation
		{
			get
			{
				return m_orientation;
			}
			set
			{
				m_orientation = value;
			}
		}

		/// <summary>
		/// Allows a DocElement to define itself as having a page break following the element.
		/// </summary>
		[
		Category("Behaviour"),
		Description("Indicates that a page break should be thrown after the element.")
		]
		public virtual bool PageBreakAfter
		{
			get
			{
				return m_pageBreakAfter;
			}
			set
			{
				m_pageBreakAfter = value;
				NeedMeasure = true;
			}
		}

		/// <summary>
		/// Normally, overall tables and grids should be able to split over a page. However, some specialized hierarchical
		/// contained tables such as the case of a 3-row grid spanning a form with two columns should not be split between
		/// pages. Otherwise the columns would be orphaned as separate entities at the beginning of the next page. This
		/// property allows individual elements to be controled as to whether they are allowed to split or not.
		/// </summary>
		[
		Category("Behaviour"),
		Description("Indicates whether the object will split over multiple pages or be forced to stay on one page."),
		]
		public virtual bool AllowSplitRegion
		{
			get
			{
				return m_allowSplitRegion;
			}
			set
			{
				m_allowSplitRegion = value;
				NeedMeasure = true;
			}
		}

		/// <summary>
		/// Defines selection behavior. Managed by DocView. The default is for elements to be individually selected. However,
		/// this functionality is over-ridden in tables and grids to ensure that all elements below the cursor are selected consistently.
		/// Otherwise would be impossible to double-click to bring up the edit dialog because its possible that the mouse-up position
		/// would not be over the same element.
		/// </summary>
		/// <param name="selections"></param>
		/// <param name="point"></param>
		/// <param name="shift"></param>
		public virtual void Select(DocView viewer, DocElementCollection selections, PointF point, bool shift, MouseButtons button, PaintInfo paintInfo)
		{
			// An element that is already selected leaves the selection set untouched, even when
			// shift is not held.
			if (m_selected)
				return;

			// Clear any other selections
			if (!shift)
			{
				// Have to clear each item specifically since cells require additional unselect processing
				for (int i = 0; i < selections.Count; i++)
					selections.GetByIndex(i).Selected = false;
				selections.Clear();
			}

			// The element is added with a null key, and the containment check keeps it from being
			// added twice.
			if (!selections.ContainsValue(this))
				selections.Add(null, this);

			Selected = true;
		}

		/// <summary>
		/// When an element has been edited, saves the changes to the globally visible hash tables.
		/// </summary>
		public virtual void SaveData()
		{
		}

		/// <summary>
		/// Adds height snap pointers to the increments for DocGrid.
		/// </summary>
		/// <param name="heightIn"></param>
		public virtual void SnapHeight(ref SnapInfo heightIn)
		{
			// If no increments are defined, Snap and SnapOrdinal are left exactly as the caller
			// passed them.
			if (HeightIncrements == null)
				return;

			if (HeightIncrements.Count == 0)
				return;

			float refOrd = 0;
			// A negative RefOrdinal means the increments are measured from 0. A RefOrdinal of
			// Count or more would index past the list. The entries are unboxed as float, so each
			// one must be stored as a float.
			if (heightIn.RefOrdinal >= 0)
				refOrd = (float)HeightIncrements[heightIn.RefOrdinal];

			// The walk goes from the top down, and the first increment below the current Snap
			// wins, which means the largest one under it. Example: increments 0, 240, 480, 720
			// with RefOrdinal 1 give refOrd 240 and relative values -240, 0, 240, 480. A Snap of
			// 500 becomes 480 with SnapOrdinal 3.
			for (int i = HeightIncrements.Count - 1; i >= 0; i--)
			{
				float increment = ((float)HeightIncrements[i]) - refOrd;

				if (increment < heightIn.Snap)
				{
					heightIn.Snap = increment;
					heightIn.SnapOrdinal = i;

					// Added to support architect mouse event processing
					if (i == HeightIncrements.Count - 1)
					{
						heightIn.Caption = "Line " + i.ToString();
						heightIn.SnappedOut = true;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Adds width snap pointers to the increments for DocGrid.
		/// </summary>
		/// <param name="widthIn"></param>
		public virtual void SnapWidth(ref SnapInfo widthIn)
		{
			if (WidthIncrements == null)
				return;

			if (WidthIncrements.Count == 0)
				return;

			float refOrd = 0;
			if (widthIn.RefOrdinal >= 0)
				refOrd = (float)WidthIncrements[widthIn.RefOrdinal];

			// This follows the same top-down rule as SnapHeight, but it never sets a caption or
			// SnappedOut.
			for (int i = WidthIncrements.Count - 1; i >= 0; i--)
			{
				float increment = ((float)WidthIncrements[i]) - refOrd;
				if (increment < widthIn.Snap)
				{
					widthIn.Snap = increment;
					widthIn.SnapOrdinal = i;
					break;
				}
			}
		}

		/// <summary>
		/// Draw the actual elment with all of its characteristics.
		/// </summary>
		/// <param name="e"></param>
		public void Paint(ScaledGraphics e, RectangleF drawRect, PointF datum, float scaleToFit, int lowIncrementRow, int highIncrementRow,
			bool BlockTop, bool BlockBottom, bool BlockLeft, bool BlockRight, DocElement elementAbove, DocElement elementBelow,
			DocElement elementLeft, DocElement elementRight, ref Rectangle displayRectangle)
		{
			// Don't do anything if drawing off the edge of the page.
			if (GraphicsRect.Right >= displayRectangle.Left &&
				GraphicsRect.Left <= displayRectangle.Right &&
				GraphicsRect.Bottom >= displayRectangle.Top &&
				GraphicsRect.Top <= displayRectangle.Bottom ||
				!(m_graphicsRect.Width > 0 && m_graphicsRect.Height > 0 && lowIncrementRow <= 0))
			{
				// Record the datum offset at which the drawRect is valid
				m_datum = datum;
				m_scaleToFit = scaleToFit;

				// Scale the width and height by the scaleToFit factor.
				drawRect.X = datum.X + (drawRect.X - datum.X) * scaleToFit;
				drawRect.Y = datum.Y + (drawRect.Y - datum.Y) * scaleToFit;
				drawRect.Width = drawRect.Width * scaleToFit;
				drawRect.Height = drawRect.Height * scaleToFit;

				// First convert the elments position from doc (twips) to graphics (zoomed) before drawing the element as
				// well as copying the graphics rect into the location member for use by MouseDown/Up events.
				m_graphicsRect = m_section.Document.DToG(e, drawRect);

				// Modify the graphics location such that right monitor/printer shared borders do not overlap neighboring
				// borders
				if (!ShareBorders)
				{
					// The one-pixel shrink leaves the right and bottom edges to the neighbour when
					// borders are not shared.
					m_graphicsRect.Width--;
					m_graphicsRect.Height--;
				}

				// Update the location to the actual screen location
				m_location = m_graphicsRect;
				// This converts graphics units to screen units for HitTest. Example: X 50, Scale 2
				// and XOff 10 give 110.
				m_location.X = (m_location.X * e.Scale + e.XOff);
				m_location.Y = (m_location.Y * e.Scale + e.YOff);
				m_location.Width *= e.Scale;
				m_location.Height *= e.Scale;

				// Anchored elements still record their geometry for hit-testing, but nothing else
				// is painted here.
				if (AnchorElement != null)
					return;

				// First fill in the background
				if (m_overrideBackgroundColor != Color.Transparent || Style.BackgroundColor != Color.Transparent)
				{
					Brush brushBackground;
					if (m_overrideBackgroundColor == Color.Transparent)
						brushBackground = new SolidBrush(Style.BackgroundColor);
					else
						brushBackground = new SolidBrush(m_overrideBackgroundColor);

					e.FillRectangle(brushBackground, m_graphicsRect);

					// The description is drawn with the background brush itself, so it sits on the
					// fill in the same colour.
					if (m_overrideBackgroundColorDesc != null)
					{
						e.DrawString(m_overrideBackgroundColorDesc, new FontDescriptor("Arial", 10), brushBackground, m_graphicsRect);
					}

					brushBackground.Dispose();
				}

				if (m_blendOnSelect && m_selected && !Section.Document.Printing)
				{
					SolidBrush brushBlend = new SolidBrush(Color.FromArgb(90, 182, 189, 210));
					e.FillRectangle(brushBlend, m_graphicsRect);
					brushBlend.Dispose();
				}

				// Subclass content is painted after the background and blend fill but before every
				// border, so the borders are drawn over it.
				PaintCallback(e, drawRect, lowIncrementRow, highIncrementRow, ref displayRectangle);

				if (m_mouseOver && !m_section.Document.Printing)
					PaintMouseOver(e, drawRect, lowIncrementRow, highIncrementRow);

				// Fill in the top border *under* all of the side-lines.
				// Note that the width and style may not be consistent. Solids are okay but get a little obscured at pixel spacing. Dashed/dotted
				// are run per-pixel in both dimensions. That's a bit of a pain, but supports line widths > 1 and allows styles like spacing of
				// 3, 4 or 5 pixels. The more complex patterns of dash dot dotted:  :-.-:-.-:-.  are unavailable at this time.
				if (Style.BorderTop.Style != BorderStyle.None)
				{
					Pen penBorderTop = new Pen(Style.BorderTop.Color, 1);
					// The border is drawn one pixel line per step. For non-solid styles only even
					// j are drawn, giving alternating pixel rows.
					for (int j = 0; j < Style.BorderTop.Width; j++)
					{
						int iLeftInset = 0, iRightInset = 0;

						// The inset grows by one per row and is capped at the side border's width.
						// This steps the corner diagonally, so the top border stays under the side
						// lines.
						if ((Style.BorderLeft.Width > 0) && (Style.BorderLeft.Style != BorderStyle.None))
							if (j <= Style.BorderLeft.Width)
								iLeftInset = j;
							else
								iLeftInset = Style.BorderLeft.Width;

						if ((Style.BorderRight.Width > 0) && (Style.BorderRight.Style != BorderStyle.None))
							if (j <= Style.BorderRight.Width)
								iRightInset = j;
							else
								iRightInset = Style.BorderRight.Width;

						int iRemainder;
						Math.DivRem(j, 2, out iRemainder);

						if (Style.BorderTop.Style == BorderStyle.Solid ||
								iRemainder == 0)
							e.DrawLine(penBorderTop, m_graphicsRect.X + iLeftInset, m_graphicsRect.Y + j, m_graphicsRect.X + m_graphicsRect.Width - iRightInset, m_graphicsRect.Y + j);
					}
					penBorderTop.Dispose();
				}

				// A block edge uses BlockBorderTop when it is set, otherwise the normal top border
				// drawn as one wide line. With neither style, nothing extra is drawn.
				if (BlockTop)
					if (Style.BlockBorderTop.Style != BorderStyle.None)
					{
						Pen penBlockTop = new Pen(Style.BlockBorderTop.Color, Style.BlockBorderTop.Width);
						e.DrawLine(penBlockTop, m_graphicsRect.X, m_graphicsRect.Y, m_graphicsRect.X + m_graphicsRect.Width, m_graphicsRect.Y);
						penBlockTop.Dispose();
					}
					else if (Style.BorderTop.Style != BorderStyle.None)
					{
						Pen penTopInner = new Pen(Style.BorderTop.Color, Style.BorderTop.Width);
						e.DrawLine(penTopInner, m_graphicsRect.X, m_graphicsRect.Y, m_graphicsRect.X + m_graphicsRect.Width, m_graphicsRect.Y);
						penTopInner.Dispose();
					}

				// Draw the border, if any, skipping the upper right corner, since the left border draw will close it
				if (Style.BorderBottom.Style != BorderStyle.None)
				{
					bool drawBorderBottom = true;
					// Where the element below has a higher style priority, it owns the shared edge
					// and this bottom border is skipped. A block edge always draws its own.
					if (elementBelow != null)
						if (elementBelow.Style.Priority > Style.Priority && !BlockBottom)
							drawBorderBottom = false;

					if (drawBorderBottom)
					{
						// Note that the width and style may not be consistent. Solids are okay but get a little obscured at pixel spacing. Dashed/dotted
						// are run per-pixel in both dimensions. That's a bit of a pain, but supports line widths > 1 and allows styles like spacing of
						// 3, 4 or 5 pixels. The more complex patterns of dash dot dotted:  :-.-:-.-:-.  are unavailable at this time.
						Pen penBorderTop = new Pen(Style.BorderBottom.Color, 1);
						for (int j = 0; j < Style.BorderBottom.Width; j++)
						{
							int iLeftInset = 0, iRightInset = 0;

							if ((Style.BorderLeft.Width > 0) && (Style.BorderLeft.Style != BorderStyle.None))
								if (j <= Style.BorderLeft.Width)
									iLeftInset = j;
								else
									iLeftInset = Style.BorderLeft.Width;

							if ((Style.BorderRight.Width > 0) && (Style.BorderRight.Style != BorderStyle.None))
								if (j <= Style.BorderRight.Width)
									iRightInset = j;
								else
									iRightInset = Style.BorderRight.Width;

							int iRemainder;
							Math.DivRem(j, 2, out iRemainder);

							if (Style.BorderBottom.Style == BorderStyle.Solid ||
								iRemainder == 0)
								e.DrawLine(penBorderTop, m_graphicsRect.X + iLeftInset, m_graphicsRect.Y + m_graphicsRect.Height - j, m_graphicsRect.X + m_graphicsRect.Width - iRightInset, m_graphicsRect.Y + m_graphicsRect.Height - j);
						}
						penBorderTop.Dispose();
					}
				}

				if (BlockBottom)
					if (Style.BlockBorderBottom.Style != BorderStyle.None)
					{
						Pen penBlockBottom = new Pen(Style.BlockBorderBottom.Color, Style.BlockBorderBottom.Width);
						e.DrawLine(penBlockBottom, m_graphicsRect.X, m_graphicsRect.Y + m_graphicsRect.Height, m_graphicsRect.X + m_graphicsRect.Width, m_graphicsRect.Y + m_graphicsRect.Height);
						penBlockBottom.Dispose();
					}
					else if (Style.BorderBottom.Style != BorderStyle.None)
					{
						Pen penBottomInner = new Pen(Style.BorderBottom.Color, Style.BorderBottom.Width);
						e.DrawLine(penBottomInner, m_graphicsRect.X, m_graphicsRect.Y + m_graphicsRect.Height, m_graphicsRect.X + m_graphicsRect.Width, m_graphicsRect.Y + m_graphicsRect.Height);
						penBottomInner.Dispose();
					}

				// Draw the border Left between the top and bottom borders drawn above, if any.
				if (Style.BorderLeft.Style != BorderStyle.None)
				{
					{
						// Note that the width and style may not be consistent. Solids are okay but get a little obscured at pixel spacing. Dashed/dotted
						// are run per-pixel in both dimensions. That's a bit of a pain, but supports line widths > 1 and allows styles like spacing of
						// 3, 4 or 5 pixels. The more complex patterns of dash dot dotted:  :-.-:-.-:-.  are unavailable at this time.
						Pen penBorderLeft = new Pen(Style.BorderLeft.Color, 1);
						for (int j = 0; j < Style.BorderLeft.Width; j++)
						{
							int iTopInset = 0, iBottomInset = 0;


							if ((Style.BorderTop.Width > 0) && (Style.BorderTop.Style != BorderStyle.None))
								if (j <= Style.BorderTop.Width)
									iTopInset = j;
								else
									iTopInset = Style.BorderTop.Width;

							if ((Style.BorderBottom.Width > 0) && (Style.BorderBottom.Style != BorderStyle.None))
								if (j <= Style.BorderBottom.Width)
									iBottomInset = j;
								else
									iBottomInset = Style.BorderBottom.Width;

							int iRemainder;
							Math.DivRem(j, 2, out iRemainder);

							if (Style.BorderLeft.Style == BorderStyle.Solid ||
								iRemainder == 0)
								e.DrawLine(penBorderLeft, m_graphicsRect.X + j, m_graphicsRect.Y + iTopInset, m_graphicsRect.X + j, m_graphicsRect.Y + m_graphicsRect.Height - iBottomInset);
						}
						penBorderLeft.Dispose();
					}
				}

				if (BlockLeft)
					if (Style.BlockBorderLeft.Style != BorderStyle.None)
					{
						Pen penBlockLeft = new Pen(Style.BlockBorderLeft.Color, Style.BlockBorderLeft.Width);
						e.DrawLine(penBlockLeft, m_graphicsRect.X, m_graphicsRect.Y, m_graphicsRect.X, m_graphicsRect.Y + m_graphicsRect.Height);
						penBlockLeft.Dispose();
					}
					else if (Style.BorderLeft.Style != BorderStyle.None)
					{
						Pen penLeftInner = new Pen(Style.BorderLeft.Color, Style.BorderLeft.Width);
						e.DrawLine(penLeftInner, m_graphicsRect.X, m_graphicsRect.Y, m_graphicsRect.X, m_graphicsRect.Y + m_graphicsRect.Height);
						penLeftInner.Dispose();
					}


				// Draw the border Right between the top and bottom borders drawn above, if any, even though its overkill
				// because now the elements draw over/under each other in a Z-buffer style.
				if (Style.BorderRight.Style != BorderStyle.None)
				{
					bool drawBorderRight = true;
					// Same priority rule as the bottom edge: a higher-priority right neighbour
					// owns the shared border unless this is a block edge.
					if (elementRight != null)
						if (elementRight.Style.Priority > Style.Priority && !BlockRight)
							drawBorderRight = false;

					if (drawBorderRight)
					{
						Pen penBorderRight = new Pen(Style.BorderRight.Color, 1);

						for (int j = 0; j < Style.BorderRight.Width; j++)
						{
							int iTopInset = 0, iBottomInset = 0;

							if ((Style.BorderTop.Width > 0) && (Style.BorderTop.Style != BorderStyle.None))
								if (j <= Style.BorderTop.Width)
									iTopInset = j;
								else
									iTopInset = Style.BorderTop.Width;

							if ((Style.BorderBottom.Width > 0) && (Style.BorderBottom.Style != BorderStyle.None))
								if (j <= Style.BorderBottom.Width)
									iBottomInset = j;
								else
									iBottomInset = Style.BorderBottom.Width;

							int iRemainder;
							Math.DivRem(j, 2, out iRemainder);

							if (Style.BorderRight.Style == BorderStyle.Solid ||
								iRemainder == 0)
								e.DrawLine(penBorderRight, m_graphicsRect.X + m_graphicsRect.Width - j, m_graphicsRect.Y + iTopInset, m_graphicsRect.X + m_graphicsRect.Width - j, m_graphicsRect.Y + m_graphicsRect.Height - iBottomInset);
						}
						penBorderRight.Dispose();
					}
				}

				if (BlockRight)
					if (Style.BlockBorderRight.Style != BorderStyle.None)
					{
						Pen penBlockRight = new Pen(Style.BlockBorderRight.Color, Style.BlockBorderRight.Width);
						e.DrawLine(penBlockRight, m_graphicsRect.X + m_graphicsRect.Width, m_graphicsRect.Y, m_graphicsRect.X + m_graphicsRect.Width, m_graphicsRect.Y + m_graphicsRect.Height);
						penBlockRight.Dispose();
					}
					else if (Style.BorderRight.Style != BorderStyle.None)
					{
						Pen penRightInner = new Pen(Style.BorderRight.Color, Style.BorderRight.Width);
						e.DrawLine(penRightInner, m_graphicsRect.X + m_graphicsRect.Width, m_graphicsRect.Y, m_graphicsRect.X + m_graphicsRect.Width, m_graphicsRect.Y + m_graphicsRect.Height);
						penRightInner.Dispose();
					}

				// The hover flag lasts for one paint only. OnMouseMove must set it again for the
				// next one.
				m_mouseOver = false;
			}
		}

		/// <summary>
		/// This function allows painting selection anchors for an element. Meant for overriding.
		/// </summary>
		/// <param name="e"></param>
		public virtual void PaintSelection(ScaledGraphics e, int lowIncrementRow, int highIncrementRow)
		{
			// Draw selection after everything else to make sure the anchors are visible
			RectangleF rectSelect = new RectangleF(m_graphicsRect.X, m_graphicsRect.Y, m_graphicsRect.Width, m_graphicsRect.Height);
			if (Selected)
			{
				Pen penSelect;

				// Dashed green border for data-entry controls
				if (AllowDataEntry == AllowDataEntry.Data)
				{
					float[] iDashValuesData = { 1, 1 };
					// A focused data-entry element gets a thinner dashed pen (2) than a selected
					// one without focus (3).
					if (m_inputFocus)
						penSelect = new Pen(DataEntryBorderColor, 2);
					else
						penSelect = new Pen(DataEntryBorderColor, 3);
					penSelect.DashPattern = iDashValuesData;
				}
				else if (AllowDataEntry == AllowDataEntry.Document)
				{
					// Focus thins the pen here as well: width 2 with focus, 3 without.
					if (m_inputFocus) 
						penSelect = new Pen(Color.FromName("ControlDarkDark"), 2);
					else 
						penSelect = new Pen(Color.FromName("ControlDarkDark"), 3);
				}
				else
				{
					float[] iDashValuesDefault = { 1, 1 };
					penSelect = new Pen(Color.FromName("Control"), 1);
					penSelect.DashPattern = iDashValuesDefault;
				}

				e.DrawRectangle(penSelect, rectSelect);
				penSelect.Dispose();
			}
			else
				if (AllowDataEntry == AllowDataEntry.Data)
			{
				float[] iDashValuesNotSelected = {1, 1};
				Pen penDataEntry = new Pen(DataEntryBorderColor, 1);
				penDataEntry.DashPattern = iDashValuesNotSelected;

				e.DrawRectangle(penDataEntry, rectSelect);
				penDataEntry.Dispose();
			}

			// Draw data-entry flag in Architect if needed
			if (AllowDataEntry == AllowDataEntry.Data && lowIncrementRow <= 0)
			{
				// The regions of the grid drawn on consecutive pages (different datum) can sometimes inherit the normal clipping rectangle if they're
				// being drawn at the same time as a region which uses a datum of 0. Hard to explain but here's the scenario:
				// Draw region on on page 1 as normal, which clips both the left and top of the region to the datum plus four periods. The GDI+ class
				// then loads with a clip region of datum plus four strokes. Then BlockRegion *does no further clipping* and figures that the result is
				// ready to draw since the clip is so large. All subsequent regions then get clipped to 15030 incorrectly. However, for the third region
				// on page two, it does clip for some strange reason because it has a datum of its own and therefore clips to 45090.
				// Filed under http://support.microsoft.com/default.aspx?scid=kb;en-us;830469.
				e.Graphics.Clip = new Region();

				// Faux up a file folder tab graphic to make the box more clear ;). Could use an image here but its much simpler to do via
				// lines and an arrowhead of our own.
				// Draw a little arrow pointing to the left.
				e.FillPolygon
				(
					new RectangleF
					(m_graphicsRect.X - 15, m_graphicsRect.Y, 13, 12),
					LinearGradientMode.ForwardDiagonal,
					DataEntryFlagColor,
					Color.White,
					new Point[]
			        {
                        new Point((int)(m_graphicsRect.X - 15), (int)(m_graphicsRect.Y)),
                        new Point((int)(m_graphicsRect.X - 2), (int)(m_graphicsRect.Y + 6)),
                        new Point((int)(m_graphicsRect.X - 15), (int)(m_graphicsRect.Y + 12)),
                        new Point((int)(m_graphicsRect.X - 15), (int)(m_graphicsRect.Y))
                    }
				);
			}
		}

		/// <summary>
		/// Allows elements bound to data to reload their contents. Meant for overriding.
		/// </summary>
		public virtual void RefreshData()
		{
		}

		/// <summary>
		/// Many DocElements require graphical elements which can only be smoothed if aliased inside the element rather
		/// than at the General.PaintElements() level.
		/// Meant for overriding. Gets called during each elements Paint() call.
		/// Makes sure the object draw method does not wipe out the surrounding rectangle.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void PaintCallback(ScaledGraphics e, RectangleF drawRect, int lowIncrementRow, int highIncrementRow, ref Rectangle displayRectangle)
		{
		}

		/// <summary>
		/// Many DocElement types have truncated text when the element is on screen, especially tables
		/// with large fonts. This function allows those DocElements to draw a tool-tip rectangle with the truncated text
		/// when the mouse is over the element.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void PaintMouseOver(ScaledGraphics e, RectangleF drawRect, int lowIncrementRow, int highIncrementRow)
		{
			Pen ControlPen = new Pen(Color.FromName("Control"), 1);
			e.DrawRectangle(ControlPen, m_graphicsRect);
			ControlPen.Dispose();
		}

		/// <summary>
		/// All DocElements need hit-testing.
		/// </summary>
		/// <param name="point"></param>
		/// <param name="paintInfo"></param>
		/// <returns></returns>
		public virtual DocElement HitTest(PointF point, PaintInfo paintInfo)
		{
			// The test is inclusive on all four edges and uses the screen-space m_location
			// recorded in the last Paint. An element that has never been painted tests against an
			// empty rect at the origin.
			if (point.X >= m_location.X && point.Y >= m_location.Y &&
				point.X <= m_location.X + m_location.Width && point.Y <= m_location.Y + m_location.Height)
			{
				return this;
			}
			else
				return null;
		}

		/// <summary>
		/// Called by DocView when the mouse is over the document element during OnMouseMove. Allows
		/// the document element to change cursors to the OwnerDraw indicator if needed, not to mention
		/// that flags this element to OwnerDraw itself when painted the next time.
		/// </summary>
		/// <param name="viewer"></param>
		/// <param name="e"></param>
		public virtual void OnMouseMove(DocView viewer, MouseEventArgs e)
		{
			viewer.ToolTip.Active = false;

			// Force a repaint of the text underneath the mouse so we can draw an over with the mouse over the full text
			m_mouseOver = true;
		} // OnMouseMove

		/// <summary>
		/// Allows MoPalletPage to remove itself from the Predecessor/Successor structure and become a page-break marker.
		/// </summary>
		/// <param name="ordinal"></param>
		public virtual void SetPageBreak(int ordinal)
		{
		}

		/// <summary>
		/// Called to allow post-measure operations once all of the elements have been laid out. This is useful when
		/// conditional elements expand or contract their size but are reading absolute x/y values during their measure
		/// operation. The PostMeasure() call allows them to recalculate the measurement rect based on their updated
		/// width/height values.
		/// </summary>
		public virtual void PostMeasure()
		{
		}

		/// <summary>
		/// Copies from reference element. Arguably for defaults or other properties.
		/// </summary>
		/// <param name="source"></param>
		public void Copy(DocElement source)
		{
			// Copying goes through the property setters, so each assignment that changes a value
			// flags a re-measure, and StyleName resolves the style by name in this element's
			// document.
			AllowSplitRegion = source.AllowSplitRegion;
			Height = source.Height;
			HeightFixed = source.HeightFixed;
			Orientation = source.Orientation;
			PageBreakAfter = source.PageBreakAfter;
			ShareBorders = source.ShareBorders;
			StyleName = source.StyleName;
			Width = source.Width;
			WidthFixed = source.WidthFixed;
		}

		/// <summary>
		/// Saves this document element to the xml data file.
		/// </summary>
		/// <param name="parent"></param>
		/// <returns></returns>
		public virtual XmlElement Save(XmlElement parent)
		{
			// The element name is the runtime type's full name, so a reader must map it back to
			// the same type.
			XmlElement xe = parent.OwnerDocument.CreateElement(GetType().ToString());
			parent.InsertAfter(xe, parent.LastChild);

			xe.SetAttribute("guid", m_guid.ToString());
			xe.SetAttribute("style", StyleName);

			// Width and height are written only when fixed. Attributes holding default values are
			// omitted, and Load leaves the field defaults in place for them.
			if (m_widthFixed)
			{
				// Numbers use the document's culture, and Load must parse them with that same
				// culture.
				xe.SetAttribute("width", m_width.ToString(Section.Document.CultureInfo));
				xe.SetAttribute("widthFixed", m_widthFixed.ToString());
			}
			if (m_heightFixed)
			{
				xe.SetAttribute("height", m_height.ToString(Section.Document.CultureInfo));
				xe.SetAttribute("heightFixed", m_heightFixed.ToString());
			}

			if (m_orientation != DocElementOrientation.Horizontal)
				xe.SetAttribute("orientation", m_orientation.ToString());

			if (m_pageBreakAfter)
				xe.SetAttribute("pageBreakAfter", m_pageBreakAfter.ToString());
            
            if (!m_allowSplitRegion)
				xe.SetAttribute("allowSplitRegion", m_allowSplitRegion.ToString());

			if (m_shareBorders)
				xe.SetAttribute("shareBorders", m_shareBorders.ToString());

			if (m_allowDataEntry != AllowDataEntry.None)
				xe.SetAttribute("allowDataEntry", m_allowDataEntry.ToString());

			return xe;
		}

		/// <summary>
		/// Loads this document element from the xml data file being passed as a parent xml node.
		/// </summary>
		/// <param name="parent"></param>
		public virtual void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			// Fields are set directly rather than through the setters, so loading never flags a
			// re-measure or touches the section. Unknown attributes are ignored.
			foreach (XmlAttribute xa in parent.Attributes)
			{
				switch (xa.Name)
				{
					case "guid":
						m_guid = new Guid(xa.Value);
						break;

					case "style":
						Style = m_section.Document.Styles.GetByIndex(m_section.Document.Styles.IndexOfKey(xa.Value));
						break;

					case "width":
						m_width = float.Parse(xa.Value, Section.Document.CultureInfo);
						break;

					case "height":
						m_height = float.Parse(xa.Value, Section.Document.CultureInfo);
						break;

					case "widthFixed":
						m_widthFixed = bool.Parse(xa.Value);
						break;

					case "heightFixed":
						m_heightFixed = bool.Parse(xa.Value);
						break;

					case "orientation":
						m_orientation = (DocElementOrientation)Enum.Parse(typeof(DocElementOrientation), xa.Value);
						break;

					case "pageBreakAfter":
						m_pageBreakAfter = bool.Parse(xa.Value);
						break;

					case "allowSplitRegion":
						m_allowSplitRegion = bool.Parse(xa.Value);
						break;

					case "shareBorders":
						m_shareBorders = bool.Parse(xa.Value);
						break;

					case "allowDataEntry":
						// Allow the between-versions inconsistancy for data-entry.
						if (xa.Value.ToLower() == "true")
							m_allowDataEntry = AllowDataEntry.Data;
						else
							m_allowDataEntry = (AllowDataEntry)Enum.Parse(typeof(AllowDataEntry), xa.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Allows for double-click opening of editor windows.
		/// </summary>
		/// <param name="viewer"></param>
		/// <param name="e"></param>
		public virtual void OnDoubleClick(DocView viewer, EventArgs e)
		{
		}

		public virtual void OnKeyDown(KeyEventArgs e, DocView viewer)
		{
		}

		public virtual void OnKeyUp(KeyEventArgs e, DocView viewer)
		{
		}

		/// <summary>
		/// Allows DocView or another element to forward unprocessed keystrokes to the grid
		/// for handling arrow-keys and page-up/page-down navigation when no cell has input-focus.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <param name="viewer"></param>
		/// <returns></returns>
		public virtual bool ProcessCmdKey(ref Message msg, Keys keyData, DocView viewer)
		{
			// The base returns true for every key and does nothing else.
			return true;
		}

		public virtual void OnKeyPress(KeyPressEventArgs e)
		{
		}

		/// <summary>
		/// Save the point where the cursor went down looking for a subsequent cursor move to determine whether a resize
		/// operation should take place on the table column, width, locked-heading or cell.
		/// </summary>
		/// <param name="e"></param>
		public virtual void OnMouseDown(MouseEventArgs e)
		{
			// Up is reset to Down, so until OnMouseUp runs the pair shows no movement.
			m_mouseUpLocation.X = m_mouseDownLocation.X = e.X;
			m_mouseUpLocation.Y = m_mouseDownLocation.Y = e.Y;

			m_dragging = true;
		}

		public virtual void OnMouseUp(MouseEventArgs e)
		{
			m_mouseUpLocation.X = e.X;
			m_mouseUpLocation.Y = e.Y;

			m_dragging = false;
		}

		// Holds a boolean flag which can be checked for within the control
		// and which is cleared when the drag is initiated. Otherwise, if drag is canceled, we don't
		// want to know about MouseMove events.
		protected bool m_dragging = false;

		// Point where the left button button went down to prevent element resizing when dragging.
		protected Point m_mouseDownLocation = new Point(0, 0);

		// Point where the button was released so that the number of rows or columns multiplier
		// can be determined.
		protected Point m_mouseUpLocation = new Point(0, 0);

		/// <summary>
		/// Allows elements which support undo to return information about whether they can undo based on their own cached information.
		/// </summary>
		[Browsable(false)]
		public virtual bool CanUndo
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Allows elements which support undo to return information about whether they can redo based on their own cached information.
		/// </summary>
		[Browsable(false)]
		public virtual bool CanRedo
		{
			get
			{
				return false;
			}
		}

		public virtual void Undo()
		{
		}

		public virtual void Redo()
		{
		}
	} // DocElement
} // CYNEZA.DocModel
