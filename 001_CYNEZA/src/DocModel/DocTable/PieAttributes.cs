/*
 * Holds the settings of a pie chart and one PieElement per slice. Both classes save themselves as
 * XML elements named after their runtime type and write only values that differ from the field
 * defaults. Load changes only what it finds, so omitted values come out as defaults only on a
 * fresh instance. The pie's opacity is applied as the alpha of every slice colour and of the
 * border colour, so the order in which Opacity and BorderColor are set matters.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CYNEZA.DocModel.DocTable
{
	public class PieAttributes
	{
		/// <summary>
		/// Number of slices, each with its own colour, that InitElements creates.
		/// </summary>
		private static int m_initCount = 10;
		private PieElement[] m_elements = null;
		private Point m_center = new Point(50, 50);
		private int m_pieDiameter = 80;
		private int m_aspect = 75;
		private int m_opacity = 80;
		private int m_borderWidth = 1;
		private Color m_borderColor = Color.Black;
		private bool m_showTitle = true;
		private PieLegendStyle m_legendStyle = PieLegendStyle.RadialLines;
		private FontDescriptor m_legendFont = new FontDescriptor("Arial", 8);

		public PieAttributes()
		{
			InitElements();
		}

		public PieElement[] Elements
		{
			get { return m_elements; }
			set { m_elements = value; }
		}

		public Point Centre
		{
			get { return m_center; }
			set { m_center = value; }
		}

		public FontDescriptor LegendFont
		{
			get { return m_legendFont; }
			set { m_legendFont = value; }
		}

		public int PieDiameter
		{
			get { return m_pieDiameter; }
			set { m_pieDiameter = value; }
		}

		public PieLegendStyle LegendStyle
		{
			get { return m_legendStyle; }
			set { m_legendStyle = value; }
		}

		public int Opacity
		{
			get { return m_opacity; }
			set 
			{ 
				m_opacity = value; 
				if (m_elements != null)
				{
					for (int i = 0; i < m_elements.Length; i ++)
					{
						// Only the alpha of each slice colour is rewritten: Opacity 80 gives 255 ×
						// 80 / 100 = 204 in integer arithmetic.
						m_elements[i].Color = Color.FromArgb(255 * m_opacity/100, m_elements[i].Color);
					}
				}
			}
		}

		public bool ShowTitle
		{
			get { return m_showTitle; }
			set { m_showTitle = value; }
		}

		public int Aspect
		{
			get {return m_aspect;}
			set {m_aspect = value;}
		}

		public int BorderWidth
		{
			get {return m_borderWidth;}
			set {m_borderWidth = value;}
		}

		public Color BorderColor
		{
			get {return m_borderColor;}
			// The colour passed in gets the current opacity as its alpha; setting Opacity
			// afterwards does not update the border.
			set {m_borderColor = Color.FromArgb(255 * m_opacity/100, value);}
		}

		public void InitElements()
		{ 
			// Replaces any existing slices with new ones in a fixed colour order at full alpha;
			// the default opacity is not applied to them here.
			m_elements = new PieElement[m_initCount];
			for (int i = 0; i < m_initCount; i ++)
			{
				m_elements[i] = new PieElement();
				switch(i)
				{
					case 0: m_elements[i].Color = Color.Red; break;
					case 1: m_elements[i].Color = Color.Blue; break;
					case 2: m_elements[i].Color = Color.Green; break;
					case 3: m_elements[i].Color = Color.Yellow; break;
					case 4: m_elements[i].Color = Color.Orange; break;
					case 5: m_elements[i].Color = Color.Magenta; break;
					case 6: m_elements[i].Color = Color.Turquoise; break;
					case 7: m_elements[i].Color = Color.Brown; break;
					case 8: m_elements[i].Color = Color.Gray; break;
					case 9: m_elements[i].Color = Color.BlanchedAlmond; break;
				}
			}
		}

		public virtual XmlElement Save(XmlElement parent)
		{
			XmlElement element;
			XmlElement colElement;

			// The new element takes the full type name and is appended after the parent's last
			// child.
			element = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(element, parent.LastChild);

			// Both coordinates are written when either one differs from (50, 50).
			if (m_center.X != 50 || m_center.Y != 50)
			{
				element.SetAttribute("centerX", m_center.X.ToString());
				element.SetAttribute("centerY", m_center.Y.ToString());
			}
			if (m_pieDiameter != 80)
			{
				element.SetAttribute("diameter", m_pieDiameter.ToString());
			}
			// This compares against the field default of 75, so only other values are written.
			if (m_aspect != 75)
			{
				element.SetAttribute("aspect", m_aspect.ToString());
			}
			if (m_opacity != 80)
			{
				element.SetAttribute("opacity", m_opacity.ToString());
			}
			// ARGB components are compared one by one rather than with Color equality, which also
			// tells named colours from equal ARGB values. A loaded black therefore still counts as
			// the default.
			if ((m_borderColor.A != Color.Black.A) || (m_borderColor.R != Color.Black.R) || (m_borderColor.G != Color.Black.G) || (m_borderColor.B != Color.Black.B))
			{
				colElement = element.OwnerDocument.CreateElement("bordercolor");
				element.InsertAfter(colElement, element.LastChild);
				Style.ColorToXML(colElement, this.BorderColor);
			}
			if (m_borderWidth != 1)
			{
				element.SetAttribute("borderWidth", m_borderWidth.ToString());
			}
			if (!m_showTitle)
			{
				element.SetAttribute("showTitle", m_showTitle.ToString());
			}
			if (m_legendStyle != PieLegendStyle.RadialLines)
			{
				element.SetAttribute("legendStyle", m_legendStyle.ToString());
			}
			// The font is compared by its ToString form against a new default Arial 8 descriptor.
			if (m_legendFont.ToString() != new FontDescriptor("Arial", 8).ToString())
			{
				Style.FontToXml(element, m_legendFont);
			}

			// The count attribute lets Load size the array before reading the slices in document
			// order.
			if (m_elements.Length > 0)
			{
				XmlElement elementNode = parent.OwnerDocument.CreateElement("elements");
				element.InsertAfter(elementNode, element.LastChild);

				elementNode.SetAttribute("elementCount", m_elements.Length.ToString());
				for (int i = 0; i < m_elements.Length; i ++)
				{
					m_elements[i].Save(elementNode);
				}
			}
			return element;
		}

		public virtual void Load(XmlElement parent, string version)
		{
			// Unknown attributes are ignored and absent ones leave the current field values. A
			// malformed number, boolean or enum name makes the Parse call throw.
			foreach (XmlAttribute attr in parent.Attributes)
			{
				switch (attr.Name)
				{
					case "centerX":
						m_center.X = int.Parse(attr.Value);
						break;
					case "centerY":
						m_center.Y = int.Parse(attr.Value);
						break;
					case "diameter":
						m_pieDiameter = int.Parse(attr.Value);
						break;
					case "aspect":
						m_aspect = int.Parse(attr.Value);
						break;
					case "opacity":
						// Assigned to the field, not the Opacity property, so slice colours keep
						// the alpha they were saved with.
						m_opacity = int.Parse(attr.Value);
						break;
					case "borderWidth":
						m_borderWidth = int.Parse(attr.Value);
						break;
					case "showTitle":
						m_showTitle = bool.Parse(attr.Value);
						break;
					case "legendStyle":
						m_legendStyle = (PieLegendStyle)Enum.Parse(typeof(PieLegendStyle), attr.Value);
						break;
				}
			}
			int i;
			foreach(XmlElement parentNode in parent.ChildNodes) 
			{
				switch((parentNode.Name)) 
				{
					case "bordercolor":
						// This also bypasses the BorderColor setter, so the saved alpha is kept.
						m_borderColor = Style.ColorFromXML(parentNode);
						break;
					case "CYNEZA.DocModel.FontDescriptor":
						m_legendFont = Style.FontFromXml(parentNode);
						break;
					case "elements":
						i = 0;
						// Slices are filled in child order from index 0 into an array of the saved
						// count.
						m_elements = new PieElement[int.Parse(parentNode.GetAttribute("elementCount"))];
						foreach(XmlElement node in parentNode.ChildNodes) 
						{
							PieElement pieElement = new PieElement();
							pieElement.Load(node, version);
							m_elements[i] = pieElement;
							i++;
						}
						break;
				}
			}
		}
	}

	public class PieElement
	{
		private int m_offset;
		private Color m_color = Color.Red;
		private BarGradient m_gradient = BarGradient.TopLeftToBottomRight;
		private HatchStyle m_hatchStyle;

		public PieElement()
		{
		}

		public Color Color
		{
			get {return m_color;}
			set {m_color = value;}
		}

		public BarGradient Gradient
		{
			get {return m_gradient;}
			set {m_gradient = value;}
		}

		public HatchStyle HatchStyle
		{
			get {return m_hatchStyle;}
			set {m_hatchStyle = value;}
		}

		public int Offset
		{
			get {return m_offset;}
			set {m_offset = value;}
		}

		public virtual XmlElement Save(XmlElement parent)
		{
			XmlElement element;
			XmlElement colElement;

			element = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(element, parent.LastChild);

			// Compared by ARGB components, as in PieAttributes.Save, so only a non-red colour is
			// written.
			if ((m_color.A != Color.Red.A) || (m_color.R != Color.Red.R) || (m_color.G != Color.Red.G) || (m_color.B != Color.Red.B))
			{
				colElement = element.OwnerDocument.CreateElement("color");
				element.InsertAfter(colElement, element.LastChild);
				Style.ColorToXML(colElement, m_color);
			}
			if (m_offset != 0)
			{
				// Load reads the same attribute name, so the value round-trips.
				element.SetAttribute("offest", m_offset.ToString());
			}
			if (m_gradient != BarGradient.TopLeftToBottomRight)
			{
				element.SetAttribute("gradient", m_gradient.ToString());
			}
			// HatchStyle.Horizontal is the enum's zero value, which is also the field's default,
			// so an untouched element writes no hatch attribute.
			if (m_hatchStyle != HatchStyle.Horizontal)
			{
				element.SetAttribute("hatchStyle", m_hatchStyle.ToString());
			}
			return element;
		}

		public virtual void Load(XmlElement parent, string version)
		{
			foreach (XmlAttribute attr in parent.Attributes)
			{
				switch (attr.Name)
				{
					case "offest":
						m_offset = int.Parse(attr.Value);
						break;
					case "gradient":
						m_gradient = (BarGradient)Enum.Parse(typeof(BarGradient), attr.Value);
						break;
					case "hatchStyle":
						m_hatchStyle = (HatchStyle)Enum.Parse(typeof(HatchStyle), attr.Value);
						break;
				}
			}
			// Only a child named color is read; others are ignored.
			foreach(XmlElement parentNode in parent.ChildNodes) 
			{
				switch((parentNode.Name)) 
				{
					case "color":
						m_color = Style.ColorFromXML(parentNode);
						break;
				}
			}
		}
	}
}
