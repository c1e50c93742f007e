/*
 * Holds a border's style, width and colour, and turns them into CSS declarations, a GDI+ pen or an
 * XML element. Save writes only values that differ from the field defaults (no style, width 1,
 * black). Load overwrites only the fields whose attribute or child element is present. So a newly
 * built Border that loads a sparse element keeps those same defaults.
 */
using System;
using System.Drawing;
using System.Xml;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Describes the style, width and colour of a border.
	/// </summary>
	public class Border
	{
		#region Members
		public BorderStyle	Style = BorderStyle.None;
		public int			Width = 1;
		public Color		Color = Color.Black;
		#endregion									

		#region Constructor
		public Border()
		{
        }

		/// <summary>
		/// Copies all three values. Color is a struct, so the copy shares no state with the
		/// prototype.
		/// </summary>
		public Border(Border prototype)
		{
			Style = prototype.Style;
			Width = prototype.Width;
			Color = prototype.Color;
		}
		#endregion									

		// Members
		#region Members
		public string ToHtml(string borderPart)
		{
			// Each declaration is prefixed with "; " so the result can be appended to an existing
			// style string, and for None the result is empty. With Solid, width 2 and part
			// "border-top" the result is "; border-top-style: solid; border-top-width: 2px;
			// border-top-color: " followed by the colour.
			string rslt = "";

			// Only Solid and Double write a style declaration; width and colour follow for every
			// style except None.
			switch (Style)
			{
				case BorderStyle.Solid: 
					rslt += "; " + borderPart + "-style: ";
					rslt += "solid";
					break;

				case BorderStyle.Double: 
					rslt += "; " + borderPart + "-style: ";
					rslt += "double";
					break;
			}

			if (Style != BorderStyle.None )
			{
				// The width is written in pixels.
				rslt += "; " + borderPart + "-width: " + this.Width + "px";
				// The colour is written through ColorTranslator.ToHtml().
				rslt += "; " + borderPart + "-color: "  + ColorTranslator.ToHtml(this.Color);
			}
			return rslt ;
		}
        #endregion

        #region GetPen
        /// <summary>
        /// Returns a new Pen on each call. The caller owns it and must dispose it.
        /// </summary>
        public Pen GetPen()
		{
			return new Pen(this.Color,this.Width);
        }
        #endregion									

        #region XML
        public void Save(System.Xml.XmlElement parent, string name)
		{
			System.Xml.XmlElement node;

			// Compares the four channels instead of the colours themselves, because Color equality
			// also weighs the colour's name, so an ARGB-built black would not equal Color.Black.
			if(this.Color.A != Color.Black.A ||
				this.Color.R != Color.Black.R ||
				this.Color.G != Color.Black.G ||
				this.Color.B != Color.Black.B ||
				Style != BorderStyle.None ||
				Width != 1 )
			{
				node = parent.OwnerDocument.CreateElement(this.GetType().ToString());
				parent.InsertAfter(node,parent.LastChild);

                node.SetAttribute("name", name);
                if (Style != BorderStyle.None)
					node.SetAttribute("borderStyle",Style.ToString());
				if (Width != 1 )
					node.SetAttribute("width",Width.ToString());

				if(this.Color.A != Color.Black.A ||
					this.Color.R != Color.Black.R ||
					this.Color.G != Color.Black.G ||
					this.Color.B != Color.Black.B )
				{
					System.Xml.XmlElement color = node.OwnerDocument.CreateElement("color");
					node.InsertAfter(color,node.LastChild);
					CYNEZA.DocModel.Style.ColorToXML(color,this.Color);
				}
			}
		}

		/// <summary>
		/// Reads the attributes and children of the element passed in. A missing attribute leaves
		/// the field unchanged, and an unparsable value makes Enum.Parse or Int32.Parse throw.
		/// </summary>
		public void Load(System.Xml.XmlElement parent, string version)
		{
			foreach(System.Xml.XmlAttribute attrib in parent.Attributes)
			{
				switch(attrib.Name)
				{
					case "borderStyle":
						this.Style = (BorderStyle) Enum.Parse(typeof(BorderStyle),attrib.Value);
						break;
					case "width":
						Width = Int32.Parse(attrib.Value);
						break;
				}
			}

			foreach(System.Xml.XmlElement node in parent.ChildNodes)
			{
				switch(node.Name)
				{
					case "color":
						Color = CYNEZA.DocModel.Style.ColorFromXML(node);
						break;
				}
			}
        }
        #endregion
    }
}
