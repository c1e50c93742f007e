/*
 * Holds the appearance settings of one named document style: font, colors, ordinary and block
 * borders, margins, alignment, size and units. It links styles into a parent/child tree. Most
 * setters push a new value down to each direct child whose value still equals the parent's old
 * one. GetStandardStyles builds the default tree, and CopyStyles clones a whole collection and
 * then relinks parents by name. Save, Load and the font and color helpers store a style as an XML
 * element, writing mostly values that differ from the field defaults, while the remaining methods
 * turn the settings into HTML or CSS text or a small preview bitmap. Name must be set before
 * ParentStyle, because a child is registered in its parent's Children under its current name.
 */
namespace CYNEZA.DocModel
{
	using System;
	using System.Web;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data.Common;
	using System.ComponentModel;
	using System.Data.SqlClient;
	using System.Xml;
	using System.Drawing.Drawing2D;

	
	/// <summary>
	/// A collection of attributes to customize the layout of a document element.
	/// </summary>
	[Description("Sets appearance attributes for a document element.")]
	public class Style
	{
		/// <summary>
		/// Starts from the field initializers and then gives the block borders width 0 and style
		/// None. Children is still null at this point, so SetBlockBorders changes only this style's
		/// own four block borders.
		/// </summary>
		public Style()
		{
			SetBlockBorders(0, Color.Black, BorderStyle.None);
		}

		/// <summary>
		/// Creates a named child of prototype. Each border and the font get new objects through
		/// their copy constructors, so later edits to them don't reach the prototype. The style
		/// then registers itself in prototype.Children under name, so that collection must already
		/// exist. UnitOfMeasure, ForegroundColorError, Priority, BulletStyle, RevertsTo, StyleUsage
		/// and FontEffect are not copied and keep their field defaults.
		/// </summary>
		public Style(Style prototype, string  name)
		{
			m_name = name;
			m_blockBorders = prototype.BlockBorders;
			// Block borders are cloned only when the prototype uses them; otherwise this style
			// keeps its freshly initialized block borders.
			if (m_blockBorders)
			{
				m_blockBorderTop = new Border(prototype.BlockBorderTop);
				m_blockBorderBottom = new Border(prototype.BlockBorderBottom);
				m_blockBorderLeft = new Border(prototype.BlockBorderLeft);
				m_blockBorderRight = new Border(prototype.BlockBorderRight);
			}

			m_borderTop = new Border(prototype.BorderTop);
			m_borderBottom = new Border(prototype.BorderBottom);
			m_borderLeft = new Border(prototype.BorderLeft);
			m_borderRight = new Border(prototype.BorderRight);

			m_backgroundColor = prototype.BackgroundColor;
			m_foregroundColor = prototype.ForegroundColor;

			m_font = new FontDescriptor(prototype.FontDescriptor);

			m_width = prototype.Width;
			m_height = prototype.Height;
			m_widthUnit = prototype.WidthUnit;
			m_heightUnit = prototype.HeightUnit;

			m_leftMargin = prototype.LeftMargin;
			m_rightMargin = prototype.RightMargin;
			m_topMargin = prototype.TopMargin;
			m_bottomMargin = prototype.BottomMargin;
			m_align = prototype.Align;
			m_vAlign = prototype.VAlign;
			m_rotateText = prototype.RotateText;
			m_hangingIndent = prototype.HangingIndent;

			// Records the link both as an object and as a name, then adds this style to the
			// parent's Children keyed by the name set above.
			m_parentStyle = prototype;
			m_parentName = prototype.Name;
			m_parentStyle.Children.Add(this.Name, this);
		}

		/// <summary>
		/// Clone used by CopyStyles. It copies the same layout values as the named constructor,
		/// plus the unit, error color, priority, bullet, revert target and usage, but not Name,
		/// Children or FontEffect. The clone points at prototype as its parent object and is not
		/// added to any Children collection.
		/// </summary>
		public Style(Style prototype)
		{
			m_blockBorders = prototype.BlockBorders;
			if (m_blockBorders)
			{
				m_blockBorderTop = new Border(prototype.BlockBorderTop);
				m_blockBorderBottom = new Border(prototype.BlockBorderBottom);
				m_blockBorderLeft = new Border(prototype.BlockBorderLeft);
				m_blockBorderRight = new Border(prototype.BlockBorderRight);
			}

			m_borderTop = new Border(prototype.BorderTop);
			m_borderBottom = new Border(prototype.BorderBottom);
			m_borderLeft = new Border(prototype.BorderLeft);
			m_borderRight = new Border(prototype.BorderRight);

			m_backgroundColor = prototype.BackgroundColor;
			m_foregroundColor = prototype.ForegroundColor;

			m_font = new FontDescriptor(prototype.FontDescriptor);

			m_width = prototype.Width;
			m_height = prototype.Height;
			m_widthUnit = prototype.WidthUnit;
			m_heightUnit = prototype.HeightUnit;

			m_leftMargin = prototype.LeftMargin;
			m_rightMargin = prototype.RightMargin;
			m_topMargin = prototype.TopMargin;
			m_bottomMargin = prototype.BottomMargin;
			m_align = prototype.Align;
			m_vAlign = prototype.VAlign;
			m_rotateText = prototype.RotateText;
			m_hangingIndent = prototype.HangingIndent;

			// Assigned to the field rather than through the UnitOfMeasure setter, so width, height
			// and margins are not rescaled here.
			m_uom = prototype.UnitOfMeasure;
			m_foregroundColorError = prototype.ForegroundColorError;
			m_priority = prototype.Priority;
			m_bulletStyle = prototype.BulletStyle;
			m_revertsTo = prototype.RevertsTo;
			m_styleUsage = prototype.StyleUsage;

			m_parentStyle = prototype;
			// Takes the prototype's parent name, not the prototype's own name. Cloning "Table Cell
			// Total(2)", whose parent is "Table Cell Total(1)", gives a ParentName of "Table Cell
			// Total(1)", which CopyStyles then looks up among the copies.
			m_parentName = prototype.ParentName;
		}

		/// <summary>
		/// Full comparison with no attribute overrides: font family, size, bold, underline, italic
		/// and BulletStyle must all match. Colors, borders, margins and strikeout are not compared.
		/// </summary>
		static public bool IsEquivalent(Style baseStyle, Style compare)
		{
			return Style.IsEquivalent(baseStyle, compare, "");
		}

		/// <summary>
		/// Checks compare against baseStyle, where attributes can replace a single check with a
		/// requested value. Each font property is tested in its own block, and the first mismatch
		/// returns false. A null attributes string behaves like an empty one.
		/// </summary>
		static public bool IsEquivalent(Style baseStyle, Style compare, string attributes)
		{
			if (attributes == null)
				attributes = "";

			if (attributes.Contains("font-family"))
			{
				// The requested family is everything after "font-family" and one more character,
				// up to the end of the string. It is compared with compare's family in lower case,
				// and baseStyle's family plays no part. For "font-family:arial" the substring is
				// "arial", which matches "Arial"; any text after the name becomes part of it.
				string family = attributes.Substring(attributes.IndexOf("font-family") + 12);
				if (family != compare.FontDescriptor.Family.ToLower())
					return false;
			}
			else
			{
				if (baseStyle.FontDescriptor.Family != compare.FontDescriptor.Family)
					return false;
			}

			if (attributes.Contains("font-size"))
			{
				// Passes when attributes contain compare's size followed by "pt", formatted with
				// the current culture. With size 12, the text "12pt" must appear somewhere in
				// attributes.
				if (!attributes.Contains(compare.FontDescriptor.SizeInPoints.ToString() + "pt"))
					return false;
			}
			else
			{
				if (baseStyle.FontDescriptor.SizeInPoints != compare.FontDescriptor.SizeInPoints)
					return false;
			}

			if (attributes.Contains("+bold") || attributes.Contains("-bold"))
			{
				// A +bold or -bold request fails only when both styles already agree against it:
				// +bold with neither style bold, or -bold with both bold. If the two styles differ
				// in boldness, the check passes. The underline and italic blocks below follow the
				// same rule.
				if ((!baseStyle.FontDescriptor.Bold && !compare.FontDescriptor.Bold && attributes.Contains("+bold"))
					|| (baseStyle.FontDescriptor.Bold && compare.FontDescriptor.Bold && attributes.Contains("-bold")))
					return false;
			}
			else
			{
				if (baseStyle.FontDescriptor.Bold != compare.FontDescriptor.Bold)
					return false;
			}

			if (attributes.Contains("+underline") || attributes.Contains("-underline"))
			{
				if ((!baseStyle.FontDescriptor.Underline && !compare.FontDescriptor.Underline && attributes.Contains("+underline"))
					|| (baseStyle.FontDescriptor.Underline && compare.FontDescriptor.Underline && attributes.Contains("-underline")))
					return false;
			}
			else
			{
				if (baseStyle.FontDescriptor.Underline != compare.FontDescriptor.Underline)
					return false;
			}

			if (attributes.Contains("+italic") || attributes.Contains("-italic"))
			{
				if ((!baseStyle.FontDescriptor.Italic && !compare.FontDescriptor.Italic && attributes.Contains("+italic"))
					|| (baseStyle.FontDescriptor.Italic && compare.FontDescriptor.Italic && attributes.Contains("-italic")))
					return false;
			}
			else
			{
				if (baseStyle.FontDescriptor.Italic != compare.FontDescriptor.Italic)
					return false;
			}

			// BulletStyle is compared in every case, using string value equality, so two null
			// bullets count as equal.
			if (baseStyle.BulletStyle != compare.BulletStyle)
				return false;

			return true;
		}

		/// <summary>
		/// Key under which the style is stored in collections and in its parent's Children, and the
		/// source of CSSClassName. Changing it later does not re-key entries that already exist.
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		public StyleUsage StyleUsage
		{
			get
			{
				return m_styleUsage;
			}
			set
			{
				m_styleUsage = value;
			}
		}

		/// <summary>
		/// Direct child styles keyed by name, null until a child is attached through ParentStyle.
		/// The propagating setters walk only this level; where they call a child's own setter, that
		/// setter carries the change further down.
		/// </summary>
		public StyleCollection Children
		{
			get
			{
				return m_children;
			}
			set
			{
				m_children = value;
			}
		}

		/// <summary>
		/// Applies a Font to style and carries it into each direct child. Every child font property
		/// that still equals style's current value takes the font's value, so values a child has
		/// changed itself stay as they are. Strikeout is not passed on here. Children are changed
		/// inside their descriptors, not through their FontDescriptor setters, so grandchildren are
		/// not reached. Example: parent Arial, children Arial and Verdana; applying Tahoma moves
		/// the first child to Tahoma and leaves Verdana.
		/// </summary>
		static public void SetFont(Style style, Font font)
		{
			if (style.Children != null)
			{
				for (int i = 0; i < style.Children.Count; i++)
				{
					Style s = style.Children.GetByIndex(i);
					if (s.FontDescriptor.Family == style.FontDescriptor.Family)
						s.FontDescriptor.Family = font.FontFamily.Name;
					if (s.FontDescriptor.Bold == style.FontDescriptor.Bold)
						s.FontDescriptor.Bold = font.Bold;
					if (s.FontDescriptor.Italic == style.FontDescriptor.Italic)
						s.FontDescriptor.Italic = font.Italic;
					if (s.FontDescriptor.Underline == style.FontDescriptor.Underline)
						s.FontDescriptor.Underline = font.Underline;
					if (s.FontDescriptor.SizeInPoints == style.FontDescriptor.SizeInPoints)
						s.FontDescriptor.SizeInPoints = font.SizeInPoints;
				}
			}	
			// Set last, so the loop above compares against the old values.
			style.FontDescriptor.Font = font;
		}

		/// <summary>
		/// Setting the flag, to true or to false, also resets all four block border widths to 1.
		/// GetStandardStyles calls SetBlockBorders with width 1 before setting the flag, so the
		/// reset leaves those widths unchanged. The copy constructors and Load set the field
		/// directly and skip the reset; Save writes the flag only when it is true.
		/// </summary>
		public bool BlockBorders
		{
			get
			{
				return m_blockBorders;
			}
			set
			{
				m_blockBorders = value;
				this.m_blockBorderBottom.Width = 1;
				this.m_blockBorderTop.Width = 1;
				this.m_blockBorderLeft.Width = 1;
				this.m_blockBorderRight.Width = 1;
			}
		}

		/// <summary>
		/// Changing the unit rescales stored lengths. The factor that Document.ConvertUnitOfMeasure
		/// returns for the old and new units multiplies height, width and the four margins.
		/// HangingIndent, border widths and children are not touched.
		/// </summary>
		public UnitOfMeasure UnitOfMeasure
		{
			get
			{
				return m_uom;
			}
			set
			{
				// Computed from the old m_uom, which is why m_uom is replaced only after every
				// value has been scaled.
				float scale = Document.ConvertUnitOfMeasure(m_uom, value);
				m_height *= scale;
				m_width *= scale;
				m_leftMargin *= scale;
				m_rightMargin *= scale;
				m_topMargin *= scale;
				m_bottomMargin *= scale;
				m_uom = value;
			}
		}

		/// <summary>
		/// Defaults to "Normal"; Save writes it only when it differs from that text.
		/// </summary>
		public string RevertsTo
		{
			get
			{
				return m_revertsTo;
			}
			set
			{
				m_revertsTo = value;
			}
		}

		/// <summary>
		/// Free text compared by IsEquivalent. GetStandardStyles sets "●" for Bulleted and "(@)"
		/// for Numbered; null is the default, and Save writes the value only when it is not null.
		/// </summary>
		public string BulletStyle
		{
			get
			{
				return m_bulletStyle;
			}
			set
			{
				m_bulletStyle = value;
			}
		}

		public FontEffect FontEffect
		{
			get
			{
				return m_fontEffect;
			}
			set
			{
				m_fontEffect = value;
			}
		}

		/// <summary>
		/// Links this style under value and registers it in value.Children under the current Name,
		/// creating that collection if needed. An existing entry with the same key is removed
		/// first, so linking again does not add it twice. value must not be null, since its Name is
		/// read. Linking copies no attributes: later propagating changes on the parent reach this
		/// style only for values the two still share.
		/// </summary>
		public Style ParentStyle
		{
			get
			{
				return m_parentStyle;
			}
			set
			{
				m_parentStyle = value;
				m_parentName = value.Name;
				if (m_parentStyle.Children == null)
					m_parentStyle.Children = new StyleCollection();
				if (m_parentStyle.Children.ContainsKey(this.Name))
					m_parentStyle.Children.Remove(this.Name);
				m_parentStyle.Children.Add(this.Name, this);
			}
		}

		/// <summary>
		/// GetStandardStyles gives the cell total styles 1 and leaves all others at 0; Save writes
		/// the value only when it is non-zero.
		/// </summary>
		public int Priority
		{
			get
			{
				return m_priority;
			}
			set
			{
				m_priority = value;
			}
		}

		/// <summary>
		/// Read-only. It is set by the constructors, the ParentStyle setter and Load, and
		/// CopyStyles uses it to find a parent by key.
		/// </summary>
		public string ParentName
		{
			get
			{
				return m_parentName;
			}
		}

		/// <summary>
		/// Propagation pattern shared by most setters below. For each direct child, every part
		/// (style, color, width) that still equals this style's current part takes value's part,
		/// and only then does the field change. Example: parent top width 1, child A width 1, child
		/// B width 3; setting width 2 gives A 2 and leaves B at 3. The child's Border is edited in
		/// place, so only direct children are reached, and value itself is stored by reference.
		/// </summary>
		public Border BorderTop
		{
			get
			{
				return m_borderTop;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BorderTop.Style == this.BorderTop.Style)
							s.BorderTop.Style = value.Style;
						if (s.BorderTop.Color == this.BorderTop.Color)
							s.BorderTop.Color = value.Color;
						if (s.BorderTop.Width == this.BorderTop.Width)
							s.BorderTop.Width = value.Width;
					}
				}
				m_borderTop = value;
			}
		}

		/// <summary>
		/// Same per-part propagation as BorderTop, for the bottom border.
		/// </summary>
		public Border BorderBottom
		{
			get
			{
				return m_borderBottom;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BorderBottom.Style == this.BorderBottom.Style)
							s.BorderBottom.Style = value.Style;
						if (s.BorderBottom.Color == this.BorderBottom.Color)
							s.BorderBottom.Color = value.Color;
						if (s.BorderBottom.Width == this.BorderBottom.Width)
							s.BorderBottom.Width = value.Width;
					}
				}
				m_borderBottom = value;
			}
		}

		/// <summary>
		/// Same per-part propagation as BorderTop, for the left border.
		/// </summary>
		public Border BorderLeft
		{
			get
			{
				return m_borderLeft;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BorderLeft.Style == this.BorderLeft.Style)
							s.BorderLeft.Style = value.Style;
						if (s.BorderLeft.Color == this.BorderLeft.Color)
							s.BorderLeft.Color = value.Color;
						if (s.BorderLeft.Width == this.BorderLeft.Width)
							s.BorderLeft.Width = value.Width;
					}
				}
				m_borderLeft = value;
			}
		}

		/// <summary>
		/// Propagates to each child whose indent equals this style's old value. Because
		/// s.HangingIndent goes through the child's setter, the change also cascades to
		/// grandchildren that share the value. UnitOfMeasure does not rescale it.
		/// </summary>
		public float HangingIndent
		{
			get
			{
				return m_hangingIndent;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.HangingIndent == this.HangingIndent)
							s.HangingIndent = value;
					}
				}
				m_hangingIndent = value;
			}
		}

		/// <summary>
		/// Same per-part propagation as BorderTop, for the right border.
		/// </summary>
		public Border BorderRight
		{
			get
			{
				return m_borderRight;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BorderRight.Style == this.BorderRight.Style)
							s.BorderRight.Style = value.Style;
						if (s.BorderRight.Color == this.BorderRight.Color)
							s.BorderRight.Color = value.Color;
						if (s.BorderRight.Width == this.BorderRight.Width)
							s.BorderRight.Width = value.Width;
					}
				}
				m_borderRight = value;
			}
		}

		/// <summary>
		/// Not propagated. When it is set, GetSpan2, GetClassDefinition and GetDiv add a vertical
		/// writing mode and a flip filter.
		/// </summary>
		public bool RotateText
		{
			get
			{
				return m_rotateText;
			}
			set
			{
				m_rotateText = value;
			}
		}

		/// <summary>
		/// Block border version of BorderTop, with the same per-part propagation to direct children
		/// only.
		/// </summary>
		public Border BlockBorderTop
		{
			get
			{
				return m_blockBorderTop;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BlockBorderTop.Style == this.BlockBorderTop.Style)
							s.BlockBorderTop.Style = value.Style;
						if (s.BlockBorderTop.Color == this.BlockBorderTop.Color)
							s.BlockBorderTop.Color = value.Color;
						if (s.BlockBorderTop.Width == this.BlockBorderTop.Width)
							s.BlockBorderTop.Width = value.Width;
					}
				}
				m_blockBorderTop = value;
			}
		}

		/// <summary>
		/// Block border version of BorderBottom, with the same propagation.
		/// </summary>
		public Border BlockBorderBottom
		{
			get
			{
				return m_blockBorderBottom;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BlockBorderBottom.Style == this.BlockBorderBottom.Style)
							s.BlockBorderBottom.Style = value.Style;
						if (s.BlockBorderBottom.Color == this.BlockBorderBottom.Color)
							s.BlockBorderBottom.Color = value.Color;
						if (s.BlockBorderBottom.Width == this.BlockBorderBottom.Width)
							s.BlockBorderBottom.Width = value.Width;
					}
				}
				m_blockBorderBottom = value;
			}
		}

		/// <summary>
		/// Block border version of BorderLeft, with the same propagation.
		/// </summary>
		public Border BlockBorderLeft
		{
			get
			{
				return m_blockBorderLeft;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BlockBorderLeft.Style == this.BlockBorderLeft.Style)
							s.BlockBorderLeft.Style = value.Style;
						if (s.BlockBorderLeft.Color == this.BlockBorderLeft.Color)
							s.BlockBorderLeft.Color = value.Color;
						if (s.BlockBorderLeft.Width == this.BlockBorderLeft.Width)
							s.BlockBorderLeft.Width = value.Width;
					}
				}
				m_blockBorderLeft = value;
			}
		}

		/// <summary>
		/// Block border version of BorderRight, with the same propagation.
		/// </summary>
		public Border BlockBorderRight
		{
			get
			{
				return m_blockBorderRight;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BlockBorderRight.Style == this.BlockBorderRight.Style)
							s.BlockBorderRight.Style = value.Style;
						if (s.BlockBorderRight.Color == this.BlockBorderRight.Color)
							s.BlockBorderRight.Color = value.Color;
						if (s.BlockBorderRight.Width == this.BlockBorderRight.Width)
							s.BlockBorderRight.Width = value.Width;
					}
				}
				m_blockBorderRight = value;
			}
		}

		/// <summary>
		/// Pushes each of the six font properties, including strikeout, to a direct child only
		/// where the child's value equals this style's old one. The values are written into the
		/// child's own descriptor, and value is then stored by reference.
		/// </summary>
		public FontDescriptor FontDescriptor
		{
			get
			{
				return m_font;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.FontDescriptor.Bold == this.FontDescriptor.Bold)
							s.FontDescriptor.Bold = value.Bold;
						if (s.FontDescriptor.Family == this.FontDescriptor.Family)
							s.FontDescriptor.Family = value.Family;
						if (s.FontDescriptor.Italic == this.FontDescriptor.Italic)
							s.FontDescriptor.Italic = value.Italic;
						if (s.FontDescriptor.SizeInPoints == this.FontDescriptor.SizeInPoints)
							s.FontDescriptor.SizeInPoints = value.SizeInPoints;
						if (s.FontDescriptor.Strikeout == this.FontDescriptor.Strikeout)
							s.FontDescriptor.Strikeout = value.Strikeout;
						if (s.FontDescriptor.Underline == this.FontDescriptor.Underline)
							s.FontDescriptor.Underline = value.Underline;
					}
				}
				m_font = value;
			}
		}

		/// <summary>
		/// Children whose alignment equals the old m_align take the new value through their own
		/// setter, so the change cascades down the tree.
		/// </summary>
		public HorizontalAlign Align
		{
			get
			{
				return m_align;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.Align == m_align)
							s.Align = value;
					}
				}
				m_align = value;
			}
		}

		/// <summary>
		/// Not propagated. GetWebStyle and GetTdStyle leave vertical-align out when this is Middle.
		/// </summary>
		public VerticalAlign VAlign
		{
			get
			{
				return m_vAlign;
			}
			set
			{
				m_vAlign = value;
			}
		}

		/// <summary>
		/// Cascades through the children's setters to every descendant that still has the old
		/// color. Color's == also compares named-color state, so Color.White and a FromArgb white
		/// do not count as equal here.
		/// </summary>
		public Color BackgroundColor
		{
			get
			{
				return m_backgroundColor;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BackgroundColor == this.BackgroundColor)
							s.BackgroundColor = value;
					}
				}
				m_backgroundColor = value;
			}
		}

		/// <summary>
		/// Same cascading rule as BackgroundColor; GetWebStyle always writes this color.
		/// </summary>
		public Color ForegroundColor
		{
			get
			{
				return m_foregroundColor;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.ForegroundColor == this.ForegroundColor)
							s.ForegroundColor = value;
					}
				}
				m_foregroundColor = value;
			}
		}

		/// <summary>
		/// Same cascading rule as BackgroundColor, for the error color.
		/// </summary>
		public Color ForegroundColorError
		{
			get
			{
				return m_foregroundColorError;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.ForegroundColorError == this.ForegroundColorError)
							s.ForegroundColorError = value;
					}
				}
				m_foregroundColorError = value;
			}
		}

		/// <summary>
		/// Not propagated. ToHtml writes it when it is positive, and a UnitOfMeasure change
		/// rescales it.
		/// </summary>
		public float Width
		{
			get
			{
				return m_width;
			}
			set
			{
				m_width = value;
			}
		}

		/// <summary>
		/// Defaults to Percent; Save writes it only when it differs from that.
		/// </summary>
		public UnitOfMeasure WidthUnit
		{
			get
			{
				return this.m_widthUnit;
			}
			set
			{
				this.m_widthUnit = value;
			}	
		}

		public float Height
		{
			get
			{
				return m_height;
			}
			set
			{
				m_height = value;
			}
		}

		public UnitOfMeasure HeightUnit
		{
			get
			{
				return this.m_heightUnit;
			}
			set
			{
				this.m_heightUnit = value;
			}	
		}

		/// <summary>
		/// Cascades through the children's setters, like HangingIndent. The HTML builders print
		/// margins either divided by 10 as cm or truncated to whole px, so the same value appears
		/// differently depending on the method.
		/// </summary>
		public float LeftMargin
		{
			get
			{
				return m_leftMargin;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.LeftMargin == this.LeftMargin)
							s.LeftMargin = value;
					}
				}
				m_leftMargin = value;
			}
		}

		/// <summary>
		/// Same cascading rule as LeftMargin.
		/// </summary>
		public float RightMargin
		{
			get
			{
				return m_rightMargin;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.RightMargin == this.RightMargin)
							s.RightMargin = value;
					}
				}
				m_rightMargin = value;
			}
		}

		/// <summary>
		/// Same cascading rule as LeftMargin.
		/// </summary>
		public float TopMargin
		{
			get
			{
				return m_topMargin;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.TopMargin == this.TopMargin)
							s.TopMargin = value;
					}
				}
				m_topMargin = value;
			}
		}

		/// <summary>
		/// Same cascading rule as LeftMargin.
		/// </summary>
		public float BottomMargin
		{
			get
			{
				return m_bottomMargin;
			}
			set
			{
				if (this.Children != null)
				{
					for (int i = 0; i < Children.Count; i++)
					{
						Style s = Children.GetByIndex(i);
						if (s.BottomMargin == this.BottomMargin)
							s.BottomMargin = value;
					}
				}
				m_bottomMargin = value;
			}
		}

		/// <summary>
		/// CSS class names are the style name with spaces and brackets removed and "+" replaced by
		/// "_", after the "cyneza" prefix. For example "Table Label Total(1)" becomes
		/// "cynezaTableLabelTotal1". Two names that differ only in those characters give the same
		/// class name.
		/// </summary>
		public string CSSClassName
		{
			get
			{
				return "cyneza" + m_name.Replace(" ", "").Replace("+", "_").Replace("(", "").Replace(")", "");
			}
		}

		/// <summary>
		/// Sets width, color and style on all four ordinary borders at once. For each direct child,
		/// each of the twelve parts that still equals this style's part is replaced first. This
		/// style's own Border objects are then changed in place, so any other holder of those
		/// objects sees the change. When Children is null, only this style changes.
		/// </summary>
		public void SetBorders(int width, Color color, BorderStyle style)
		{
			if (Children != null)
			{
				for (int i = 0; i < Children.Count; i++)
				{
					Style s = Children.GetByIndex(i);
					if (s.BorderLeft.Width == this.BorderLeft.Width)
						s.BorderLeft.Width = width;
					if (s.BorderRight.Width == this.BorderRight.Width)
						s.BorderRight.Width = width;
					if (s.BorderTop.Width == this.BorderTop.Width)
						s.BorderTop.Width = width;
					if (s.BorderBottom.Width == this.BorderBottom.Width)
						s.BorderBottom.Width = width;
					if (s.BorderLeft.Color == this.BorderLeft.Color)
						s.BorderLeft.Color = color;
					if (s.BorderRight.Color == this.BorderRight.Color)
						s.BorderRight.Color = color;
					if (s.BorderTop.Color == this.BorderTop.Color)
						s.BorderTop.Color = color;
					if (s.BorderBottom.Color == this.BorderBottom.Color)
						s.BorderBottom.Color = color;
					if (s.BorderLeft.Style == this.BorderLeft.Style)
						s.BorderLeft.Style = style;
					if (s.BorderRight.Style == this.BorderRight.Style)
						s.BorderRight.Style = style;
					if (s.BorderTop.Style == this.BorderTop.Style)
						s.BorderTop.Style = style;
					if (s.BorderBottom.Style == this.BorderBottom.Style)
						s.BorderBottom.Style = style;
				}
			}
			// Own borders are updated after the loop, so the child comparisons above use the old
			// values.
			m_borderTop.Color = color;
			m_borderTop.Width = width;
			m_borderTop.Style = style;
			m_borderBottom.Color = color;
			m_borderBottom.Width = width;
			m_borderBottom.Style = style;
			m_borderLeft.Color = color;
			m_borderLeft.Width = width;
			m_borderLeft.Style = style;
			m_borderRight.Color = color;
			m_borderRight.Width = width;
			m_borderRight.Style = style;
		}

		/// <summary>
		/// Block border version of SetBorders, with the same compare-then-update order. The default
		/// constructor calls it to give each new style zero-width block borders with style None.
		/// </summary>
		public void SetBlockBorders(int width, Color color, BorderStyle style)
		{
			if (Children != null)
			{
				for (int i = 0; i < Children.Count; i++)
				{
					Style s = Children.GetByIndex(i);
					if (s.BlockBorderLeft.Width == this.BlockBorderLeft.Width)
						s.BlockBorderLeft.Width = width;
					if (s.BlockBorderRight.Width == this.BlockBorderRight.Width)
						s.BlockBorderRight.Width = width;
					if (s.BlockBorderTop.Width == this.BlockBorderTop.Width)
						s.BlockBorderTop.Width = width;
					if (s.BlockBorderBottom.Width == this.BlockBorderBottom.Width)
						s.BlockBorderBottom.Width = width;
					if (s.BlockBorderLeft.Color == this.BlockBorderLeft.Color)
						s.BlockBorderLeft.Color = color;
					if (s.BlockBorderRight.Color == this.BlockBorderRight.Color)
						s.BlockBorderRight.Color = color;
					if (s.BlockBorderTop.Color == this.BlockBorderTop.Color)
						s.BlockBorderTop.Color = color;
					if (s.BlockBorderBottom.Color == this.BlockBorderBottom.Color)
						s.BlockBorderBottom.Color = color;
					if (s.BlockBorderLeft.Style == this.BlockBorderLeft.Style)
						s.BlockBorderLeft.Style = style;
					if (s.BlockBorderRight.Style == this.BlockBorderRight.Style)
						s.BlockBorderRight.Style = style;
					if (s.BlockBorderTop.Style == this.BlockBorderTop.Style)
						s.BlockBorderTop.Style = style;
					if (s.BlockBorderBottom.Style == this.BlockBorderBottom.Style)
						s.BlockBorderBottom.Style = style;
				}
			}
			m_blockBorderTop.Color = color;
			m_blockBorderTop.Width = width;
			m_blockBorderTop.Style = style;
			m_blockBorderBottom.Color = color;
			m_blockBorderBottom.Width = width;
			m_blockBorderBottom.Style = style;
			m_blockBorderLeft.Color = color;
			m_blockBorderLeft.Width = width;
			m_blockBorderLeft.Style = style;
			m_blockBorderRight.Color = color;
			m_blockBorderRight.Width = width;
			m_blockBorderRight.Style = style;
		}

		/// <summary>
		/// Builds attribute text for an HTML element: an optional width attribute, then a style
		/// attribute in single quotes. The width always gets two decimals and a percent sign,
		/// whatever WidthUnit holds; 50 gives "width='50.00%' ". The font size uses invariant
		/// culture, and each color is left out when it equals Color.Transparent.
		/// </summary>
		public string ToHtml()
		{
			string str = "";
			if (m_width > 0)
				str += "width='" + m_width.ToString("f2") +"%' ";
			str += "style='";
			str += "font-family: " + m_font.Family;
			str += "; font-size: " + m_font.SizeInPoints.ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt";
			if (m_font.Bold)
				str += "; font-weight: bold";
			if (m_font.Italic)
				str += "; font-style: italic";
			if (m_backgroundColor != Color.Transparent)
				str += "; background-color: " + Document.HexFromColor(m_backgroundColor);
			if (m_foregroundColor != Color.Transparent)
				str += "; color: " + Document.HexFromColor(m_foregroundColor);
			str += m_borderTop.ToHtml("border-top");
			str += m_borderBottom.ToHtml("border-bottom");
			str += m_borderLeft.ToHtml("border-left");
			str += m_borderRight.ToHtml("border-right");
			str += "'";
			return str;
		}

		/// <summary>
		/// Builds the default style set. "Normal" is the root, and most styles are its direct
		/// children. The table label variants and "Table Dead Cell" hang under "Table Label", and
		/// "Table Cell Total" and "Table Cell Total(1)" hang under "Table Cell Data". The ten user
		/// styles have no parent. Each style starts from new Style() and is configured before any
		/// child of its own is linked, so none of these setter calls propagates anything.
		/// </summary>
		public static StyleCollection GetStandardStyles()
		{
			StyleCollection coll = new StyleCollection();
			Style base0 = new Style();
			base0.Name = "Normal";
			base0.StyleUsage = StyleUsage.Text;
			coll.Add(base0.Name, base0);

			Style bulleted = new Style();
			bulleted.Name = "Bulleted";
			bulleted.ParentStyle = base0;
			bulleted.LeftMargin = 5;
			bulleted.HangingIndent = 10;
			// Bulleted and Numbered differ only in this marker text.
			bulleted.BulletStyle = "●";
			bulleted.StyleUsage = StyleUsage.Special;
			coll.Add(bulleted.Name, bulleted);

			Style numbered = new Style();
			numbered.Name = "Numbered";
			numbered.ParentStyle = base0;
			numbered.LeftMargin = 5;
			numbered.HangingIndent = 10;
			numbered.BulletStyle = "(@)";
			numbered.StyleUsage = StyleUsage.Special;
			coll.Add(numbered.Name, numbered);

			Style heading1 = new Style();
			heading1.Name = "Heading 1";
			heading1.ParentStyle = base0;
			heading1.FontDescriptor.Bold = true;
			heading1.FontDescriptor.Size = 16;
			heading1.BottomMargin = 2.5f;
			heading1.StyleUsage = StyleUsage.Text;
			coll.Add(heading1.Name, heading1);

			Style heading2 = new Style();
			heading2.Name = "Heading 2";
			heading2.ParentStyle = base0;
			heading2.FontDescriptor.Bold = true;
			heading2.FontDescriptor.Italic = true;
			heading2.FontDescriptor.Size = 14;
			heading2.BottomMargin = 2.5f;
			heading2.StyleUsage = StyleUsage.Text;
			coll.Add(heading2.Name, heading2);

			Style heading3 = new Style();
			heading3.Name = "Heading 3";
			heading3.ParentStyle = base0;
			heading3.FontDescriptor.Bold = true;
			heading3.FontDescriptor.Size = 12;
			heading3.BottomMargin = 2.5f;
			heading3.StyleUsage = StyleUsage.Text;
			coll.Add(heading3.Name, heading3);

			Style headerTable = new Style();
			headerTable.Name = "HeaderTable";
			headerTable.ParentStyle = base0;
			headerTable.LeftMargin = .5f;
			headerTable.RightMargin = .5f;
			headerTable.TopMargin = .5f;
			headerTable.BottomMargin = .5f;
			coll.Add(headerTable.Name, headerTable);

			Style footerTable = new Style();
			footerTable.Name = "FooterTable";
			footerTable.ParentStyle = base0;
			footerTable.LeftMargin = .5f;
			footerTable.RightMargin = .5f;
			footerTable.TopMargin = .5f;
			footerTable.BottomMargin = .5f;
			coll.Add(footerTable.Name, footerTable);

			Style layoutTable = new Style();
			layoutTable.Name = "Layout Table";
			layoutTable.ParentStyle = base0;
			layoutTable.LeftMargin = .5f;
			layoutTable.RightMargin = .5f;
			layoutTable.TopMargin = .5f;
			layoutTable.BottomMargin = .5f;
			coll.Add(layoutTable.Name, layoutTable);

			Style table = new Style();
			table.Name = "Table";
			table.ParentStyle = base0;
			table.LeftMargin = .25f;
			table.RightMargin = .25f;
			table.TopMargin = .25f;
			table.BottomMargin = .25f;
			table.StyleUsage = StyleUsage.Table;
			coll.Add(table.Name, table);

			Style tableLabel = new Style();
			tableLabel.Name = "Table Label";
			tableLabel.ParentStyle = base0;
			tableLabel.FontDescriptor.Bold = true;
			tableLabel.BackgroundColor = Color.White;
			// Style None gives width-1 black parts that GetWebStyle, GetTdStyle and
			// GetClassDefinition leave out, because they skip parts whose style is None. Setting
			// BlockBorders afterwards resets the block widths to 1 again.
			tableLabel.SetBorders(1, Color.Black, BorderStyle.None);
			tableLabel.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableLabel.BlockBorders = true;
			tableLabel.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabel.Name, tableLabel);
			
			Style tableLabelColumn = new Style();
			tableLabelColumn.Name = "Table Label (Column)";
			tableLabelColumn.ParentStyle = tableLabel;
			tableLabelColumn.FontDescriptor.Bold = true;
			tableLabelColumn.Align = HorizontalAlign.Center;
			tableLabelColumn.BackgroundColor = Color.White;
			tableLabelColumn.SetBorders(1, Color.Black, BorderStyle.None);
			tableLabelColumn.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableLabelColumn.BlockBorders = true;
			tableLabelColumn.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabelColumn.Name, tableLabelColumn);

			Style tableLabelTotal = new Style();
			tableLabelTotal.Name = "Table Label Total";
			tableLabelTotal.ParentStyle = tableLabel;
			tableLabelTotal.FontDescriptor.Bold = true;
			tableLabelTotal.BackgroundColor = Color.White;
			tableLabelTotal.SetBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal.BlockBorders = true;
			tableLabelTotal.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabelTotal.Name, tableLabelTotal);

			Style tableLabelTotal1 = new Style();
			tableLabelTotal1.Name = "Table Label Total(1)";
			tableLabelTotal1.ParentStyle =  tableLabel;
			tableLabelTotal1.FontDescriptor.Bold = true;
			tableLabelTotal1.BackgroundColor = Color.White;
			tableLabelTotal1.SetBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal1.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal1.BlockBorders = true;
			tableLabelTotal1.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabelTotal1.Name, tableLabelTotal1);

			Style tableLabelTotal2 = new Style();
			tableLabelTotal2.Name = "Table Label Total(2)";
			tableLabelTotal2.ParentStyle = tableLabel;
			tableLabelTotal2.FontDescriptor.Bold = true;
			tableLabelTotal2.BackgroundColor = Color.White;
			tableLabelTotal2.SetBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal2.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal2.BlockBorders = true;
			tableLabelTotal2.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabelTotal2.Name, tableLabelTotal2);

			Style tableLabelTotal3 = new Style();
			tableLabelTotal3.Name = "Table Label Total(3)";
			tableLabelTotal3.ParentStyle = tableLabel;
			tableLabelTotal3.FontDescriptor.Bold = true;
			tableLabelTotal3.BackgroundColor = Color.White;
			tableLabelTotal3.SetBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal3.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal3.BlockBorders = true;
			tableLabelTotal3.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabelTotal3.Name, tableLabelTotal3);

			Style tableLabelTotal4 = new Style();
			tableLabelTotal4.Name = "Table Label Total(4)";
			tableLabelTotal4.ParentStyle = tableLabel;
			tableLabelTotal4.FontDescriptor.Bold = true;
			tableLabelTotal4.BackgroundColor = Color.White;
			tableLabelTotal4.SetBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal4.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal4.BlockBorders = true;
			tableLabelTotal4.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabelTotal4.Name, tableLabelTotal4);

			Style tableLabelTotal5 = new Style();
			tableLabelTotal5.Name = "Table Label Total(5)";
			tableLabelTotal5.ParentStyle = tableLabel;
			tableLabelTotal5.FontDescriptor.Bold = true;
			tableLabelTotal5.BackgroundColor = Color.White;
			tableLabelTotal5.SetBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal5.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableLabelTotal5.BlockBorders = true;
			tableLabelTotal5.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabelTotal5.Name, tableLabelTotal5);

			Style tableLabelH1 = new Style();
			tableLabelH1.Name = "Table Label H1";
			tableLabelH1.ParentStyle = base0;
			tableLabelH1.FontDescriptor.Size = 14;
			tableLabelH1.FontDescriptor.Bold = true;
			tableLabelH1.SetBorders(0, Color.White, BorderStyle.None);
			tableLabelH1.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabelH1.Name, tableLabelH1);

			Style tableLabelH2 = new Style();
			tableLabelH2.Name = "Table Label H2";
			tableLabelH2.ParentStyle = base0;
			tableLabelH2.FontDescriptor.Size = 14;
			tableLabelH2.FontDescriptor.Italic = true;
			tableLabelH2.FontDescriptor.Bold = true;
			tableLabelH2.SetBorders(0, Color.White, BorderStyle.None);
			tableLabelH2.StyleUsage = StyleUsage.Table;
			coll.Add(tableLabelH2.Name, tableLabelH2);

			Style tableCellData = new Style();
			tableCellData.Name = "Table Cell Data";
			tableCellData.ParentStyle = base0;
			tableCellData.Align = HorizontalAlign.Left;
			tableCellData.SetBorders(1, Color.White, BorderStyle.None);
			tableCellData.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableCellData.BlockBorders = true;
			tableCellData.StyleUsage = StyleUsage.Table;
			coll.Add(tableCellData.Name, tableCellData);

			Style tableDeadCell = new Style();
			tableDeadCell.Name = "Table Dead Cell";
			tableDeadCell.ParentStyle = tableLabel;
			tableDeadCell.FontDescriptor.Bold = true;
			tableDeadCell.BackgroundColor = Color.White;
			tableDeadCell.SetBorders(1, Color.Black, BorderStyle.None);
			tableDeadCell.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableDeadCell.BlockBorders = true;
			tableDeadCell.StyleUsage = StyleUsage.Table;
			coll.Add(tableDeadCell.Name, tableDeadCell);

			Style tableChart = new Style();
			tableChart.Name = "Table Chart";
			tableChart.ParentStyle = base0;
			tableChart.SetBorders(1, Color.Black, BorderStyle.None);
			tableChart.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableChart.BlockBorders = true;
			tableChart.TopMargin = 0;
			tableChart.BottomMargin = 0;
			tableChart.LeftMargin = 0;
			tableChart.RightMargin = 0;
			tableChart.StyleUsage = StyleUsage.Table;
			coll.Add(tableChart.Name, tableChart);

			Style tableCellTotal = new Style();
			tableCellTotal.Name = "Table Cell Total";
			tableCellTotal.ParentStyle = tableCellData;
			tableCellTotal.FontDescriptor.Bold = true;
			tableCellTotal.SetBorders(1, Color.Silver, BorderStyle.None);
			tableCellTotal.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableCellTotal.Align = HorizontalAlign.Right;
			tableCellTotal.BlockBorders = true;
			// Top and bottom are then changed directly on the Border objects to black and width 2,
			// so their style stays None from SetBorders.
			tableCellTotal.BorderTop.Color = Color.Black;
			tableCellTotal.BorderTop.Width = 2;
			tableCellTotal.BorderBottom.Color = Color.Black;
			tableCellTotal.BorderBottom.Width = 2;
			tableCellTotal.Priority = 1;
			tableCellTotal.StyleUsage = StyleUsage.Table;
			coll.Add(tableCellTotal.Name, tableCellTotal);

			Style tableCellTotal1 = new Style();
			tableCellTotal1.Name = "Table Cell Total(1)";
			tableCellTotal1.ParentStyle = tableCellData;
			tableCellTotal1.FontDescriptor.Bold = true;
			tableCellTotal1.SetBorders(1, Color.Silver, BorderStyle.None);
			tableCellTotal1.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableCellTotal1.Align = HorizontalAlign.Right;
			tableCellTotal1.BlockBorders = true;
			tableCellTotal1.BorderTop.Color = Color.Black;
			tableCellTotal1.BorderTop.Width = 2;
			tableCellTotal1.BorderBottom.Color = Color.Black;
			tableCellTotal1.BorderBottom.Width = 2;
			tableCellTotal1.Priority = 1;
			tableCellTotal1.StyleUsage = StyleUsage.Table;
			coll.Add(tableCellTotal1.Name, tableCellTotal1);

			Style tableCellTotal2 = new Style();
			tableCellTotal2.Name = "Table Cell Total(2)";
			// From here, each numbered cell total takes the previous level as its parent.
			// Cascading setters such as LeftMargin or Align on Total(1) can therefore reach
			// Total(2) through Total(5).
			tableCellTotal2.ParentStyle = tableCellTotal1;
			tableCellTotal2.FontDescriptor.Bold = true;
			tableCellTotal2.SetBorders(1, Color.Silver, BorderStyle.None);
			tableCellTotal2.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableCellTotal2.Align = HorizontalAlign.Right;
			tableCellTotal2.BlockBorders = true;
			tableCellTotal2.BorderTop.Color = Color.Black;
			tableCellTotal2.BorderTop.Width = 2;
			tableCellTotal2.BorderBottom.Color = Color.Black;
			tableCellTotal2.BorderBottom.Width = 2;
			tableCellTotal2.Priority = 1;
			tableCellTotal2.StyleUsage = StyleUsage.Table;
			coll.Add(tableCellTotal2.Name, tableCellTotal2);

			Style tableCellTotal3 = new Style();
			tableCellTotal3.Name = "Table Cell Total(3)";
			tableCellTotal3.ParentStyle = tableCellTotal2;
			tableCellTotal3.FontDescriptor.Bold = true;
			tableCellTotal3.SetBorders(1, Color.Silver, BorderStyle.None);
			tableCellTotal3.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableCellTotal3.Align = HorizontalAlign.Right;
			tableCellTotal3.BlockBorders = true;
			tableCellTotal3.BorderTop.Color = Color.Black;
			tableCellTotal3.BorderTop.Width = 2;
			tableCellTotal3.BorderBottom.Color = Color.Black;
			tableCellTotal3.BorderBottom.Width = 2;
			tableCellTotal3.Priority = 1;
			tableCellTotal3.StyleUsage = StyleUsage.Table;
			coll.Add(tableCellTotal3.Name, tableCellTotal3);

			Style tableCellTotal4 = new Style();
			tableCellTotal4.Name = "Table Cell Total(4)";
			tableCellTotal4.ParentStyle = tableCellTotal3;
			tableCellTotal4.FontDescriptor.Bold = true;
			tableCellTotal4.SetBorders(1, Color.Silver, BorderStyle.None);
			tableCellTotal4.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableCellTotal4.Align = HorizontalAlign.Right;
			tableCellTotal4.BlockBorders = true;
			tableCellTotal4.BorderTop.Color = Color.Black;
			tableCellTotal4.BorderTop.Width = 2;
			tableCellTotal4.BorderBottom.Color = Color.Black;
			tableCellTotal4.BorderBottom.Width = 2;
			tableCellTotal4.Priority = 1;
			tableCellTotal4.StyleUsage = StyleUsage.Table;
			coll.Add(tableCellTotal4.Name, tableCellTotal4);

			Style tableCellTotal5 = new Style();
			tableCellTotal5.Name = "Table Cell Total(5)";
			tableCellTotal5.ParentStyle = tableCellTotal4;
			tableCellTotal5.FontDescriptor.Bold = true;
			tableCellTotal5.SetBorders(1, Color.Silver, BorderStyle.None);
			tableCellTotal5.SetBlockBorders(1, Color.Black, BorderStyle.None);
			tableCellTotal5.Align = HorizontalAlign.Right;
			tableCellTotal5.BlockBorders = true;
			tableCellTotal5.BorderTop.Color = Color.Black;
			tableCellTotal5.BorderTop.Width = 2;
			tableCellTotal5.BorderBottom.Color = Color.Black;
			tableCellTotal5.BorderBottom.Width = 2;
			tableCellTotal5.Priority = 1;
			tableCellTotal5.StyleUsage = StyleUsage.Table;
			coll.Add(tableCellTotal5.Name, tableCellTotal5);

			Style tableNull = new Style();
			tableNull.Name = "Table Null";
			tableNull.ParentStyle = base0;
			tableNull.SetBorders(0, Color.White, BorderStyle.None);
			tableNull.StyleUsage = StyleUsage.Table;
			coll.Add(tableNull.Name, tableNull);

			Style image = new Style();
			image.Name = "Image";
			// Margins are set before the parent link; the order does not matter, because linking
			// copies nothing.
			image.TopMargin = 0;
			image.BottomMargin = 0;
			image.LeftMargin = 0;
			image.RightMargin = 0;
			image.ParentStyle = base0;
			image.SetBorders(0, Color.White, BorderStyle.None);
			image.StyleUsage = StyleUsage.Special;
			coll.Add(image.Name, image);

			Style comment = new Style();
			comment.Name = "Comment Cell";
			comment.ParentStyle = base0;
			comment.Align = HorizontalAlign.Left;
			comment.VAlign = VerticalAlign.Top;
			// Comment Cell is the only standard style with Solid borders, so its borders are the
			// only ones the HTML builders emit.
			comment.SetBorders(1, Color.Black, BorderStyle.Solid);
			comment.SetBlockBorders(1, Color.Black, BorderStyle.Solid);
			comment.BlockBorders = true;
			comment.StyleUsage = StyleUsage.Table;
			coll.Add(comment.Name, comment);

			Style user1 = new Style();
			// User styles get no parent and no usage, so StyleUsage keeps the enum's default. With
			// spaces removed, their CSS class names run from "cynezaUser1" to "cynezaUser10".
			user1.Name = "User  1";
			coll.Add(user1.Name, user1);

			Style user2 = new Style();
			user2.Name = "User  2";
			coll.Add(user2.Name, user2);

			Style user3 = new Style();
			user3.Name = "User  3";
			coll.Add(user3.Name, user3);

			Style user4 = new Style();
			user4.Name = "User  4";
			coll.Add(user4.Name, user4);

			Style user5 = new Style();
			user5.Name = "User  5";
			coll.Add(user5.Name, user5);

			Style user6 = new Style();
			user6.Name = "User  6";
			coll.Add(user6.Name, user6);

			Style user7 = new Style();
			user7.Name = "User  7";
			coll.Add(user7.Name, user7);

			Style user8 = new Style();
			user8.Name = "User  8";
			coll.Add(user8.Name, user8);

			Style user9 = new Style();
			user9.Name = "User  9";
			coll.Add(user9.Name, user9);

			Style user0 = new Style();
			user0.Name = "User 10";
			coll.Add(user0.Name, user0);

			return coll;
		}

		/// <summary>
		/// Deep-copies a collection in two passes. The first pass clones every style with the copy
		/// constructor and adds it under the source name. The second pass resolves each clone's
		/// ParentName inside the new collection and links it there, which also rebuilds the copies'
		/// Children. The second pass is needed because a parent can come after its child in index
		/// order; without it, the clones would still point at the source styles.
		/// </summary>
		public static StyleCollection CopyStyles(StyleCollection source)
		{
			StyleCollection newMap = new StyleCollection();
			for (int i = 0; i < source.Count; i++)
			{
				Style style = new Style(source.GetByIndex(i));
				// The copy constructor leaves Name unset, so it is taken from the source here.
				style.Name = source.GetByIndex(i).Name;
				newMap.Add(source.GetByIndex(i).Name, style);
			}

			for (int i = 0; i < newMap.Count; i++)
			{
				Style style = newMap.GetByIndex(i);
				// A null ParentName marks a root. The field is cleared directly, because the
				// setter would read the parent's Name.
				if (style.ParentName != null)
				style.ParentStyle = newMap.GetByIndex(newMap.IndexOfKey(style.ParentName));
				else
					style.m_parentStyle = null;
			}
			return newMap;
		}

		/// <summary>
		/// Appends an element named after the runtime type as the last child of parent. Most values
		/// are written only when they differ from the field initializers (Millimeter, Percent,
		/// None, 0.5, Arial 10), so a style loaded into a new Style() gets the omitted values back
		/// from those defaults. Numbers use the en-US culture, as Load does, so the decimal
		/// separator is a dot.
		/// </summary>
		public void Save(XmlElement parent)
		{
			System.Globalization.CultureInfo nullCulture = new System.Globalization.CultureInfo("en-US");

			XmlElement me = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(me, parent.LastChild);
			
			me.SetAttribute("Name", this.Name);
			if (m_uom != UnitOfMeasure.Millimeter)
				me.SetAttribute("UOM", this.m_uom.ToString());
			// Only the parent's name is stored; Load restores it as ParentName, and the object
			// link has to be rebuilt from that name.
			if (this.m_parentStyle != null)
				me.SetAttribute("parent", this.m_parentStyle.Name);


			// Load matches Border child elements by a "name" attribute against these same strings
			// to pick the target field.
			this.m_borderTop.Save(me, "borderTop");
			this.m_borderBottom.Save(me, "borderBottom");
			this.m_borderLeft.Save(me, "borderLeft");
			this.m_borderRight.Save(me, "borderRight");

			this.m_blockBorderTop.Save(me, "blockBorderTop");
			this.m_blockBorderBottom.Save(me, "blockBorderBottom");
			this.m_blockBorderLeft.Save(me, "blockBorderLeft");
			this.m_blockBorderRight.Save(me, "blockBorderRight");

			// Channels are compared one by one rather than with ==, so a FromArgb color with
			// black's values also counts as the default and is skipped.
			if (m_foregroundColor.A != Color.Black.A
				|| m_foregroundColor.R != Color.Black.R
				|| m_foregroundColor.G != Color.Black.G
				|| m_foregroundColor.B != Color.Black.B)
			{
				XmlElement eFColor = me.OwnerDocument.CreateElement("foregroundColor");
				me.InsertAfter(eFColor, me.LastChild);
				ColorToXML(eFColor, m_foregroundColor);
			}
			// Background is skipped when its channels equal those of Color.Transparent (alpha 0,
			// white), again compared by value.
			if (m_backgroundColor.A != Color.Transparent.A
				|| m_backgroundColor.R != Color.Transparent.R
				|| m_backgroundColor.G != Color.Transparent.G
				|| m_backgroundColor.B != Color.Transparent.B)
			{
				XmlElement eBColor = me.OwnerDocument.CreateElement("backgroundColor");
				me.InsertAfter(eBColor, me.LastChild);
				ColorToXML(eBColor, m_backgroundColor);
			}
			FontToXml(me, this.m_font);

			if (this.m_width != 0) me.SetAttribute("width", this.m_width.ToString(nullCulture));
			if (this.m_height != 0) me.SetAttribute("height", this.m_height.ToString(nullCulture));
			if (this.m_widthUnit != UnitOfMeasure.Percent) me.SetAttribute("widthUnit", this.m_widthUnit.ToString());
			if (this.m_heightUnit != UnitOfMeasure.None) me.SetAttribute("heightUnit", this.m_heightUnit.ToString());

			// .5f converts to 0.5 exactly, so comparing the float with the double default is
			// exact.
			if (this.m_leftMargin != 0.5) me.SetAttribute("leftMargin", this.m_leftMargin.ToString(nullCulture));
			if (this.m_hangingIndent != 0.5) me.SetAttribute("hangingIndent", this.m_hangingIndent.ToString(nullCulture));
			if (this.m_rightMargin != 0.5) me.SetAttribute("rightMargin", this.m_rightMargin.ToString(nullCulture));
			if (this.m_topMargin != 0.5) me.SetAttribute("topMargin", this.m_topMargin.ToString(nullCulture));
			if (this.m_bottomMargin != 0.5) me.SetAttribute("bottomMargin", this.m_bottomMargin.ToString(nullCulture));
			if (this.m_align != HorizontalAlign.NotSet)me.SetAttribute("align", this.m_align.ToString());
			if (this.m_vAlign != VerticalAlign.NotSet)me.SetAttribute("vAlign", this.m_vAlign.ToString());
			if (this.m_blockBorders)me.SetAttribute("blockBorders", this.m_blockBorders.ToString());
			if (this.m_priority != 0) me.SetAttribute("priority", this.m_priority.ToString());
			if (this.m_rotateText) me.SetAttribute("rotateText", this.m_rotateText.ToString());
			
			if (m_bulletStyle != null)me.SetAttribute("bulletStyle", this.m_bulletStyle);
			// Written whenever the value differs from "Normal".
			if (m_revertsTo != "Normal")me.SetAttribute("revertsTo", this.m_revertsTo);
			if (m_styleUsage != StyleUsage.Text)me.SetAttribute("usage", this.m_styleUsage.ToString());
		}

		/// <summary>
		/// Reads an element written by Save into this object: attributes first, then child
		/// elements. An absent value leaves the current one in place, so loading into a new Style()
		/// restores Save's omitted defaults, while loading into an existing style keeps its earlier
		/// values. Unknown names are ignored; a malformed number, boolean or enum name makes the
		/// Parse call throw.
		/// </summary>
		public void Load(XmlElement parent, string version)
		{
			bool usageLoaded = false;
			System.Globalization.CultureInfo nullCulture = new System.Globalization.CultureInfo("en-US");
			
			foreach (XmlAttribute a in parent.Attributes)
			{
				switch (a.Name)
				{
					case "Name": this.Name = a.Value;
						break;
					// Only the name is kept; the ParentStyle link is not made here.
					case "parent": this.m_parentName = a.Value;
						break;

					// Stored directly, without the rescaling that the UnitOfMeasure setter
					// performs.
					case "UOM": m_uom = (UnitOfMeasure)Enum.Parse(typeof(UnitOfMeasure), a.Value);
						break;

					// Colors are read by name when given as attributes; Save writes colors as
					// child elements, which the second loop reads.
					case "backgroundColor": this.m_backgroundColor = Color.FromName(a.Value);
						break;
					case "foregroundColor": this.m_foregroundColor = Color.FromName(a.Value);
						break;

					case "width": this.m_width = float.Parse(a.Value, nullCulture);
						break;
					case "height": this.m_height = float.Parse(a.Value, nullCulture);
						break;
					case "widthUnit": this.m_widthUnit = (UnitOfMeasure)Enum.Parse(typeof(UnitOfMeasure), a.Value);
						break;
					case "heightUnit": this.m_heightUnit = (UnitOfMeasure)Enum.Parse(typeof(UnitOfMeasure), a.Value);
						break;

					case "leftMargin": this.m_leftMargin = float.Parse(a.Value, nullCulture);
						break;
					case "hangingIndent": this.m_hangingIndent = float.Parse(a.Value, nullCulture);
						break;
					case "rightMargin": this.m_rightMargin = float.Parse(a.Value, nullCulture);
						break;
					case "topMargin": this.m_topMargin = float.Parse(a.Value, nullCulture);
						break;
					case "bottomMargin": this.m_bottomMargin = float.Parse(a.Value, nullCulture);
						break;
					case "align": this.m_align = (HorizontalAlign)Enum.Parse(typeof(HorizontalAlign), a.Value);
						break;
					case "vAlign":
						// When the version string equals "1,0,0,1", the stored vAlign is replaced
						// with Top instead of being parsed.
						if (version == "1,0,0,1") this.m_vAlign = VerticalAlign.Top;
						else this.m_vAlign = (VerticalAlign)Enum.Parse(typeof(VerticalAlign), a.Value);
						break;
					case "blockBorders": this.m_blockBorders = bool.Parse(a.Value);
						break;
					case "priority": this.m_priority = int.Parse(a.Value);
						break;
					case "rotateText": this.m_rotateText = bool.Parse(a.Value);
						break;
					case "bulletStyle": this.m_bulletStyle = a.Value;
						break;
					case "revertsTo": this.m_revertsTo = a.Value;
						break;
					case "usage": 
						m_styleUsage = (StyleUsage)Enum.Parse(typeof(StyleUsage), a.Value);
						usageLoaded = true;
						break;
				}
			}

			// Iterating ChildNodes as XmlElement casts each node, so a comment or text node among
			// the children throws an InvalidCastException.
			foreach (XmlElement element in parent.ChildNodes)
			{
				switch (element.Name)
				{
					case "CYNEZA.DocModel.Border":
						if (element.GetAttribute("name") == "borderTop")
							this.m_borderTop.Load(element, version);
						else if (element.GetAttribute("name") == "borderBottom")
							this.m_borderBottom.Load(element, version);
						else if (element.GetAttribute("name") == "borderLeft")
							this.m_borderLeft.Load(element, version);
						else if (element.GetAttribute("name") == "borderRight")
							this.m_borderRight.Load(element, version);

						if (element.GetAttribute("name") == "blockBorderTop")
						{
							// The width is set to 1 before Border.Load, so a width that the
							// element does not supply ends up as 1.
							this.m_blockBorderTop.Width = 1;
							this.m_blockBorderTop.Load(element, version);
						}
						else if (element.GetAttribute("name") == "blockBorderBottom")
						{
							this.m_blockBorderBottom.Width = 1;
							this.m_blockBorderBottom.Load(element, version);
						}
						else if (element.GetAttribute("name") == "blockBorderLeft")
						{
							this.m_blockBorderLeft.Width = 1;
							this.m_blockBorderLeft.Load(element, version);
						}
						else if (element.GetAttribute("name") == "blockBorderRight")
						{
							this.m_blockBorderRight.Width = 1;
							this.m_blockBorderRight.Load(element, version);
						}
						break;
					// Fonts stored under either element name are read the same way.
					case "System.Drawing.Font":
						this.m_font = Style.FontFromXml(element);
						break;
					case "CYNEZA.DocModel.FontDescriptor":
						this.m_font = Style.FontFromXml(element);
						break;
					case "foregroundColor":
						this.m_foregroundColor = Style.ColorFromXML(element);
						break;
					case "backgroundColor":
						this.m_backgroundColor = Style.ColorFromXML(element);
						break;
				}
			}
			// Without a usage attribute, a name that contains "table" in any letter case, such as
			// "Layout Table", is marked Table; other styles keep their current usage.
			if (!usageLoaded)
				if (Name.ToUpper().IndexOf("TABLE") >= 0)
					StyleUsage = StyleUsage.Table;
		}

		/// <summary>
		/// Appends one element named after the descriptor's runtime type. It writes the family only
		/// when it is not "Arial", the size only when it is not 10, and each flag only when it is
		/// true. FontFromXml starts from the same defaults, so omitted values round-trip.
		/// </summary>
		public static void FontToXml(XmlElement parent, FontDescriptor font)
		{
			System.Globalization.CultureInfo nullCulture = new System.Globalization.CultureInfo("en-US");

			XmlElement me = parent.OwnerDocument.CreateElement(font.GetType().ToString());
			parent.InsertAfter(me, parent.LastChild);
			if (font.Family != "Arial") me.SetAttribute("fontFamily", font.Family);
			if (font.SizeInPoints != 10) me.SetAttribute("sizeInPoints", font.SizeInPoints.ToString(nullCulture));
			if (font.Bold) me.SetAttribute("bold", font.Bold.ToString());
			if (font.Italic) me.SetAttribute("italic", font.Italic.ToString());
			if (font.Underline) me.SetAttribute("underline", font.Underline.ToString());
			if (font.Strikeout) me.SetAttribute("strikeout", font.Strikeout.ToString());
		}

		/// <summary>
		/// Builds a new FontDescriptor from the element's attributes over defaults of Arial, 10
		/// points and no flags; the element's name is not checked. bool.Parse accepts the "True"
		/// that bool.ToString writes.
		/// </summary>
		public static FontDescriptor FontFromXml(XmlElement xmlElement)
		{
			System.Globalization.CultureInfo nullCulture = new System.Globalization.CultureInfo("en-US");
			string fontFamily = "Arial";
			float fontSize = 10f;
			bool fontBold = false;
			bool fontItalic = false;
			bool fontUnderline = false;
			bool fontStrikeout = false;

			foreach (XmlAttribute a in xmlElement.Attributes)
			{
				switch (a.Name)
				{
					case "fontFamily": fontFamily = a.Value;
						break;
					case "sizeInPoints": fontSize = float.Parse(a.Value, nullCulture);
						break;
					case "bold": fontBold = bool.Parse(a.Value);
						break;
					case "italic": fontItalic = bool.Parse(a.Value);
						break;
					case "underline":fontUnderline = bool.Parse(a.Value);
						break;
					case "strikeout": fontStrikeout = bool.Parse(a.Value);
						break;
				}
			}
			return new FontDescriptor(fontFamily, fontSize, fontBold, fontItalic, fontUnderline, fontStrikeout);
		}

		/// <summary>
		/// Writes the four channels as decimal attributes. A fully transparent color is stored with
		/// RGB 0, so Color.Transparent (alpha 0, white) reads back as alpha 0 black; it stays
		/// invisible, but its channels are lost.
		/// </summary>
		public static void ColorToXML(XmlElement e, Color c)
		{
			e.SetAttribute("A", c.A.ToString());
			if (c.A == 0)
			{
				e.SetAttribute("R", "0");
				e.SetAttribute("G", "0");
				e.SetAttribute("B", "0");
			}
			else
			{
				e.SetAttribute("R", c.R.ToString());
				e.SetAttribute("G", c.G.ToString());
				e.SetAttribute("B", c.B.ToString());
			}
		}

		/// <summary>
		/// Rebuilds the color with Color.FromArgb, so the result is never a named color and is
		/// unequal under == to a named color with the same value. A missing attribute gives "",
		/// which int.Parse rejects, and values outside 0 to 255 make FromArgb throw.
		/// </summary>
		public static Color ColorFromXML(XmlElement e)
		{
			return Color.FromArgb(int.Parse(e.GetAttribute("A")), int.Parse(e.GetAttribute("R")), int.Parse(e.GetAttribute("G")), int.Parse(e.GetAttribute("B")));
		}

		/// <summary>
		/// Returns Name as it is, possibly null.
		/// </summary>
		public override string ToString()
		{
			return this.m_name;
		}

		/// <summary>
		/// The GetSpan and GetSpan2 overloads all end in GetSpan2 with saveMode true, filling in
		/// scale 1 and an empty tooltip where these are omitted.
		/// </summary>
		public string GetSpan()
		{
			return GetSpan(1, "");
		}

		public string GetSpan(float scaleToFit)
		{
			return GetSpan(scaleToFit, "");
		}

		public string GetSpan2()
		{
			return this.GetSpan2(1, "", true);
		}

		public string GetSpan2(float scaleToFit)
		{
			return this.GetSpan2(scaleToFit, "", true);
		}

		public string GetSpan(float scaleToFit, string toolTip)
		{
			return this.GetSpan2(scaleToFit, toolTip, true);
		}

		/// <summary>
		/// Returns only the opening span tag with an inline style; the caller writes the content
		/// and the closing tag. The font size is multiplied by scaleToFit and printed in invariant
		/// culture, so 10pt at scale 1.5 gives "15pt". saveMode adds width 100% at the start and
		/// cursor default at the end, and an empty tooltip leaves out the title attribute.
		/// </summary>
		public string GetSpan2(float scaleToFit, string toolTip, bool saveMode)
		{
			string html = "<span ";
			if (toolTip != "") html += "title=\"" + toolTip + "\" ";
			
			html += "style=\"";
			if (saveMode) html += "width: 100%; ";
			// Prints the enum member name, for example Center.
			if (Align != HorizontalAlign.NotSet) html += "text-align:" + Align.ToString() + "; ";
			html += "font-family:" + m_font.Family;
			html += "; font-size:" + (m_font.SizeInPoints * scaleToFit).ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt";
			if (m_font.Bold) html += "; font-weight: bold";
			if (m_font.Italic) html += "; font-style: italic";
			if (m_foregroundColor != Color.Transparent)
				html += "; color: " + Document.HexFromColor(m_foregroundColor);

			if (m_rotateText)
			{
				html += "; writing-mode: tb-rl; filter: flipv fliph";
			}
			if (saveMode)
				html += "; cursor: default\">";
			else
				html += "\">";
			return html;
		}

		/// <summary>
		/// Builds CSS rules. Table styles first get a "&lt;class&gt;_Cell" rule with alignment,
		/// background, margins and every border whose style is not None. Then every style gets a
		/// rule named CSSClassName with the font, text color and rotation, in which all four border
		/// styles are set to none. msoDefs adds an mso-style-name declaration built from Name to
		/// each rule.
		/// </summary>
		public string GetClassDefinition(bool msoDefs)
		{
			string css = "";
			if (StyleUsage == StyleUsage.Table)
			{
				css += "." + CSSClassName + "_Cell {";
				if (msoDefs) css += "mso-style-name:\"GARDERIX " + Name + " (Cell Attributes)\";";
				if (Align != HorizontalAlign.NotSet) css += " text-align:" + Align.ToString() + ";";

				if (m_backgroundColor != Color.Transparent)
					css += " background-color: " + Document.HexFromColor(m_backgroundColor) + ";";

				if (LeftMargin > 0)
					css += " margin-left:" + ((Decimal)Math.Round((double)(LeftMargin / 10), 4)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "cm;";
				if (RightMargin > 0)
					css += " margin-right:" + ((Decimal)Math.Round((double)(RightMargin / 10), 4)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "cm;";
				if (TopMargin > 0)
					css += " margin-top:" + ((Decimal)Math.Round((double)(TopMargin / 10), 4)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "cm;";
				if (BottomMargin > 0)
					css += " margin-bottom:" + ((Decimal)Math.Round((double)(BottomMargin / 10), 4)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "cm;";

				if (BorderLeft.Style != BorderStyle.None)
				{
					css += " border-left-color:" + Document.HexFromColor(BorderLeft.Color) + ";";
					css += " border-left-style:" + BorderLeft.Style.ToString() + ";";
					// The border width is written as a bare number with no unit.
					css += " border-left-width:" + BorderLeft.Width.ToString() + ";";
				}
				if (BorderRight.Style != BorderStyle.None)
				{
					css += " border-right-color:" + Document.HexFromColor(BorderRight.Color) + ";";
					css += " border-right-style:" + BorderRight.Style.ToString() + ";";
					css += " border-right-width:" + BorderRight.Width.ToString() + ";";
				}
				if (BorderTop.Style != BorderStyle.None)
				{
					css += " border-top-color:" + Document.HexFromColor(BorderTop.Color) + ";";
					css += " border-top-style:" + BorderTop.Style.ToString() + ";";
					css += " border-top-width:" + BorderTop.Width.ToString() + ";";
				}
				if (BorderBottom.Style != BorderStyle.None)
				{
					css += " border-bottom-color:" + Document.HexFromColor(BorderBottom.Color) + ";";
					css += " border-bottom-style:" + BorderBottom.Style.ToString() + ";";
					css += " border-bottom-width:" + BorderBottom.Width.ToString() + ";";
				}

				css += "}\n";
			}
			css += "." + CSSClassName + " {";
			if (msoDefs) css += "mso-style-name:\"GARDERIX " + Name + "\"; ";
			css += " font-family:" + m_font.Family + ";";
			css += " font-size:" + m_font.SizeInPoints.ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt;";
			if (m_font.Bold) css += " font-weight: bold;";
			if (m_font.Italic) css += " font-style: italic;";
			if (m_foregroundColor != Color.Transparent)
				css += " color: " + Document.HexFromColor(m_foregroundColor) + ";";
			if (m_rotateText)
			{
				css += " writing-mode: tb-rl; filter: flipv fliph;";
			}

			css += " border-left-style: none;";
			css += " border-right-style: none;";
			css += " border-top-style: none;";
			css += " border-bottom-style: none;";

			css += "}";
			return css;
		}

		/// <summary>
		/// Builds a style attribute for a cell with text color, background, borders, vertical
		/// alignment and padding. A cellBack with alpha 0 means no override: the style's own
		/// background is used if it is not fully transparent. Any other cellBack wins.
		/// </summary>
		public string GetWebStyle(float scaleToFit, Color cellBack)
		{
			string html = " style=\"";
			html += "color: " + Document.HexFromColor(ForegroundColor);

			if (cellBack.A == 0)
			{
				if (BackgroundColor.A != 0)
					html += "; background-color: " + Document.HexFromColor(BackgroundColor);
			}
			else
				html += "; background-color: " + Document.HexFromColor(cellBack);

			// When all four border styles match, one border shorthand is built from the top
			// border's width and color. Otherwise each side whose style is not None gets its own
			// declaration.
			if (BorderTop.Style == BorderBottom.Style
				&& BorderLeft.Style == BorderBottom.Style
				&& BorderBottom.Style == BorderRight.Style)
			{
				if (BorderTop.Style != BorderStyle.None)
					html += "; border: " + BorderTop.Width.ToString() + "px " + BorderTop.Style.ToString() + " " + Document.HexFromColor(BorderTop.Color);
			}
			else
			{
				if (BorderTop.Style != BorderStyle.None)
					html += "; border-top: " + BorderTop.Width.ToString() + "px " + BorderTop.Style.ToString() + " " + Document.HexFromColor(BorderTop.Color);
				if (BorderBottom.Style != BorderStyle.None)
					html += "; border-bottom: " + BorderBottom.Width.ToString() + "px " + Document.HexFromColor(BorderBottom.Color) + " " + BorderBottom.Style.ToString();
				if (BorderLeft.Style != BorderStyle.None)
					html += "; border-left: " + BorderLeft.Width.ToString() + "px " + Document.HexFromColor(BorderLeft.Color) + " " + BorderLeft.Style.ToString();
				if (BorderRight.Style != BorderStyle.None)
					html += "; border-right: " + BorderRight.Width.ToString() + "px " + Document.HexFromColor(BorderRight.Color) + " " + BorderRight.Style.ToString();
			}
			if (m_vAlign != VerticalAlign.Middle) html += "; vertical-align: " + m_vAlign.ToString();
			// Padding is the margin times scaleToFit divided by 10, rounded to three decimals and
			// written in cm. With all four margins 0.5 and scale 1 this gives a single "padding:
			// 0.05cm".
			if (LeftMargin == RightMargin && RightMargin == TopMargin && TopMargin == BottomMargin)
				html += "; padding: " + Math.Round((LeftMargin * scaleToFit) / 10, 3).ToString(System.Globalization.CultureInfo.InvariantCulture) + "cm";
			else
			{
				html += "; padding-left: " + Math.Round((LeftMargin * scaleToFit) / 10, 3).ToString(System.Globalization.CultureInfo.InvariantCulture) + "cm";
				html += "; padding-right: " + Math.Round((RightMargin * scaleToFit) / 10, 3).ToString(System.Globalization.CultureInfo.InvariantCulture) + "cm";
				html += "; padding-top: " + Math.Round((TopMargin * scaleToFit) / 10, 3).ToString(System.Globalization.CultureInfo.InvariantCulture) + "cm";
				html += "; padding-bottom: " + Math.Round((BottomMargin * scaleToFit) / 10, 3).ToString(System.Globalization.CultureInfo.InvariantCulture) + "cm";
			}
			html += "\"";
			return html;
		}

		/// <summary>
		/// Builds a td style attribute that opens with an apostrophe and ends with "; " without
		/// closing it, so the caller appends any further declarations and the closing quote. Each
		/// bb flag chooses that side's block border when its style is not None; otherwise the
		/// ordinary border is used if its style is not None.
		/// </summary>
		public string GetTdStyle(float scaleToFit, Color cellBack, Type type, bool bbTop, bool bbBottom, bool bbLeft, bool bbRight)
		{
			string html = " style='";

			if (cellBack.A == 0)
			{
				if (BackgroundColor.A != 0)
					html += "background-color: " + Document.HexFromColor(BackgroundColor) + "; ";
			}
			else
				html += "background-color: " + Document.HexFromColor(cellBack) + "; ";

			if (bbTop && this.BlockBorderTop.Style != BorderStyle.None)
				html += "border-top: " + BlockBorderTop.Width.ToString() + "px " + BlockBorderTop.Style.ToString() + " " + Document.HexFromColor(BlockBorderTop.Color) + "; ";
			else if (BorderTop.Style != BorderStyle.None)
				html += "border-top: " + BorderTop.Width.ToString() + "px " + BorderTop.Style.ToString() + " " + Document.HexFromColor(BorderTop.Color) + "; ";
			if (bbBottom && this.BlockBorderBottom.Style != BorderStyle.None)
				html += "border-bottom: " + BlockBorderBottom.Width.ToString() + "px " + BlockBorderBottom.Style.ToString() + " " + Document.HexFromColor(BlockBorderBottom.Color) + "; ";
			else if (BorderBottom.Style != BorderStyle.None)
				html += "border-bottom: " + BorderBottom.Width.ToString() + "px " + BorderBottom.Style.ToString() + " " + Document.HexFromColor(BorderBottom.Color) + "; ";
			if (bbLeft && this.BlockBorderLeft.Style != BorderStyle.None)
				html += "border-left: " + BlockBorderLeft.Width.ToString() + "px " + BlockBorderLeft.Style.ToString() + " " + Document.HexFromColor(BlockBorderLeft.Color) + "; ";
			else if (BorderLeft.Style != BorderStyle.None)
				html += "border-left: " + BorderLeft.Width.ToString() + "px " + BorderLeft.Style.ToString() + " " + Document.HexFromColor(BorderLeft.Color) + "; ";
			if (bbRight && this.BlockBorderRight.Style != BorderStyle.None)
				html += "border-right: " + BlockBorderRight.Width.ToString() + "px " + BlockBorderRight.Style.ToString() + " " + Document.HexFromColor(BlockBorderRight.Color) + "; ";
			else if (BorderRight.Style != BorderStyle.None)
				html += "border-right: " + BorderRight.Width.ToString() + "px " + BorderRight.Style.ToString() + " " + Document.HexFromColor(BorderRight.Color) + "; ";

			// Any type other than string is right-aligned regardless of Align; strings use Align's
			// enum name.
			if (type != typeof(string))
				html += "text-align: right; ";
			else
				html += "text-align: " + Align.ToString() + "; ";
			if (m_vAlign != VerticalAlign.Middle) html += "vertical-align: " + m_vAlign.ToString() + "; ";
			// Margins become whole pixels by truncation: 0.5 at scale 1 gives 0px, and 2.5 at
			// scale 2 gives 5px.
			html += "margin-left: " + ((int)(LeftMargin * scaleToFit)).ToString() + "px; ";
			html += "margin-right: " + ((int)(RightMargin * scaleToFit)).ToString() + "px; ";
			html += "margin-top: " + ((int)(TopMargin * scaleToFit)).ToString() + "px; ";
			html += "margin-bottom: " + ((int)(BottomMargin * scaleToFit)).ToString() + "px; ";
			return html;
		}

		/// <summary>
		/// Returns only the opening div tag. The text color comes from cellFore, not
		/// ForegroundColor, and the scaled font size is rounded to two decimals, so 10pt at 0.333
		/// gives 3.33pt.
		/// </summary>
		public string GetDiv(float scaleToFit, Color cellFore)
		{
			string html = "<div style=\"";
			html += "font-size: " + Math.Round((decimal)(m_font.SizeInPoints * scaleToFit), 2).ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt; ";
			html += "color: " + Document.HexFromColor(cellFore) + "; ";
			html += "font-family:" + m_font.Family + "; ";
			if (m_font.Bold) html += "font-weight: bold; ";
			if (m_font.Italic) html += "font-style: italic; ";
			if (m_rotateText)
			{
				html += "writing-mode: tb-rl; filter: flipv fliph; ";
			}
			html += "\">";
			return html;
		}

		/// <summary>
		/// Padding in whole pixels, truncated the same way as GetTdStyle's margins; unlike
		/// GetWebStyle, it neither divides by 10 nor uses cm.
		/// </summary>
		public string GetMargins(float scaleToFit)
		{
			string html = " style=\"";
			html += "padding-left: " + ((int)(LeftMargin * scaleToFit)).ToString() + "px";
			html += "; padding-right: " + ((int)(RightMargin * scaleToFit)).ToString() + "px";
			html += "; padding-top: " + ((int)(TopMargin * scaleToFit)).ToString() + "px";
			html += "; padding-bottom: " + ((int)(BottomMargin * scaleToFit)).ToString() + "px";
			html += "\"";
			return html;
		}

		/// <summary>
		/// Draws a 64x48 preview. It has a white ground, the style's background in the top 26 rows
		/// from x 3, the left and bottom borders, a sample line in the style's font, and the style
		/// name below in 8-point Verdana. Top and right borders are not drawn, and the caller owns
		/// the returned bitmap.
		/// </summary>
		public static System.Drawing.Image GetGalleryImage(Style s)
		{
			System.Drawing.Image img = new Bitmap(64, 48);
			Graphics g = Graphics.FromImage(img);
			Brush b = new SolidBrush(Color.White);
			g.FillRectangle(b, new Rectangle(0, 0, 64, 48));
			b.Dispose();
			b = new SolidBrush(s.BackgroundColor);
			g.FillRectangle(b, new Rectangle(3, 0, 64, 26));
			b.Dispose();

			if (s.BorderLeft.Style != BorderStyle.None)
			{
				Pen p = new Pen(s.BorderLeft.Color, 1);
				// Draws one line per width unit; for styles other than Solid only even offsets are
				// drawn, so a dashed width of 3 gives lines at x 3 and x 5.
				for (int w = 0; w < s.BorderLeft.Width; w++)
				{
					int remainder;
					Math.DivRem(w, 2, out remainder);
					if (s.BorderLeft.Style == BorderStyle.Solid || remainder == 0)
						g.DrawLine(p, 3 + w, 0, 3 + w, 26);
				}
				p.Dispose();
			}

			if (s.BorderBottom.Style != BorderStyle.None)
			{
				Pen p = new Pen(s.BorderBottom.Color, 1);
				// Bottom lines end at row 26: width 2 draws rows 25 and 26.
				for (int w = 0; w < s.BorderBottom.Width; w++)
				{
					int remainder;
					Math.DivRem(w, 2, out remainder);
					if (s.BorderBottom.Style == BorderStyle.Solid || remainder == 0)
						g.DrawLine(p, 3, 27 - s.BorderBottom.Width + w, 64, 27 - s.BorderBottom.Width + w);
				}
				p.Dispose();
			}

			// Places the sample text so that its line height ends at row 24. A 16-pixel font
			// starts at row 8, and fonts taller than 24 pixels start above the image and are
			// clipped.
			int position = 24 - s.FontDescriptor.Font.Height;

			b = new SolidBrush(s.ForegroundColor);
			g.DrawString("AaBbCcDdEeFfGgHhIiJjKkLlMmNn", s.FontDescriptor.Font, b, 5, position);
			Font f = new Font("Verdana", 8.0f);
			b.Dispose();
			b = new SolidBrush(Color.DarkBlue);
			g.DrawString(s.Name, f, b, 5, 28);
			b.Dispose();

			return img;
		}

		string m_name;
		/// <summary>
		/// Holds the same link as m_parentName, as an object; Load fills only the name, and
		/// CopyStyles uses the name to rebuild this object link.
		/// </summary>
		Style m_parentStyle;
		string m_parentName;
		/// <summary>
		/// Unit of the stored lengths below; Save leaves it out when it is Millimeter.
		/// </summary>
		UnitOfMeasure m_uom = UnitOfMeasure.Millimeter;
		Border m_borderTop = new Border();
		Border m_borderBottom = new Border();
		Border m_borderLeft = new Border();
		Border m_borderRight = new Border();
		/// <summary>
		/// Block borders, which GetTdStyle uses on a side when the caller asks for them; the
		/// default constructor sets their widths to 0.
		/// </summary>
		Border m_blockBorderTop = new Border();
		Border m_blockBorderBottom = new Border();
		Border m_blockBorderLeft = new Border();
		Border m_blockBorderRight = new Border();

		Color m_backgroundColor = Color.Transparent;
		/// <summary>
		/// Black and Transparent are the values that Save treats as defaults and skips.
		/// </summary>
		Color m_foregroundColor = Color.Black;
		Color m_foregroundColorError = Color.Red;

		/// <summary>
		/// Arial 10 matches the defaults that FontToXml omits and FontFromXml assumes.
		/// </summary>
		FontDescriptor m_font = new FontDescriptor("Arial", 10);
		float m_width;
		UnitOfMeasure m_widthUnit = UnitOfMeasure.Percent;
		float m_height;
		UnitOfMeasure m_heightUnit = UnitOfMeasure.None;

		/// <summary>
		/// Margins and indent of 0.5 match the values Save leaves out.
		/// </summary>
		float m_leftMargin = .5f;
		float m_rightMargin = .5f;
		float m_topMargin = .5f;
		float m_bottomMargin = .5f;
		float m_hangingIndent = .5f;
		/// <summary>
		/// Alignment fields start at their enum defaults; Save writes align and vAlign only when
		/// they are not NotSet.
		/// </summary>
		HorizontalAlign m_align;
		VerticalAlign m_vAlign;
		bool m_blockBorders;
		int m_priority;
		bool m_rotateText;
		FontEffect m_fontEffect;
		/// <summary>
		/// Null until a child links itself through ParentStyle; the propagating setters skip their
		/// loops while it is null.
		/// </summary>
		StyleCollection m_children;
		string m_bulletStyle;
		string m_revertsTo = "Normal";
		/// <summary>
		/// Holds the enum default until set; Load may infer Table from the name.
		/// </summary>
		StyleUsage m_styleUsage;
	}
}
