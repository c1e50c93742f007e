/*
 * Holds the settings a table chart is drawn with: axis colour, width, font and number format,
 * reference lines, height, and an array of per-element ChartElement styles. The constructor sizes
 * the array from m_elementCount, fills it with default elements through Reset and then chains them
 * with Stack. Changing ElementCount replaces the array and calls Reset again. ChartStyle
 * subscribes to each element's Stack event so an element can ask to be stacked on its predecessor.
 * Save and Load write the axis settings as attributes and children, and the elements as children
 * of a "chartElements" element in array order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Web;
using System.Xml;

namespace CYNEZA.DocModel.DocTable
{
	public class ChartStyle
	{
		/// <summary>
		/// The constructor and the ElementCount setter keep this array's length equal to
		/// m_elementCount, and the loops here index up to m_elementCount.
		/// </summary>
		private ChartElement[] m_elements;
		private ChartAppearance m_chartAppearance;
		private bool m_referenceLines = false;
		private float m_axisOffset = 0F;
		private bool m_plotTotals = false;

		// Fields
		#region Fields
		private	int			 m_elementCount = 100;
		private Color		 m_axisColor = Color.Black;
		private float		 m_axisWidth = 1;
		private FontDescriptor m_axisFont = new FontDescriptor("Verdana",8.25F);
		private bool			 m_zeroBaseLine = true;
		private float		 m_height = 80;
		private string		 m_formatString = "#,##0";
		private	Color		 m_referenceLineColor = System.Drawing.SystemColors.Control;
		#endregion

		// Constructor
		#region Constructor
		public ChartStyle()
		{
			// The array must hold m_elementCount slots before Reset fills every one of them. Stack
			// then runs on the filled array, so a new ChartStyle has all elements in bar group 1,
			// each stacked on the one before it.
			m_elements = new ChartElement[m_elementCount];
			Reset();
			Stack();
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public ChartAppearance ChartAppearance
		{
			get{return m_chartAppearance;}
			set{m_chartAppearance = value;}
		}

		[Browsable(false)]
		public ChartElement[] ChartElements
		{
			get{return m_elements;}
		}

		[Browsable(false)]
		public bool PlotTotals
		{
			get{return m_plotTotals;}
			set{m_plotTotals = value;}
		}

		[Description("Indicates if the axis line should be drawn ofset from its normal position to accomodate line with the ZeroStart property set.")]
		[Category("Appearance")]
		public float AxisOffset
		{
			get{return m_axisOffset;}
			set{m_axisOffset = value;}
		}

		[Description("Indicates the color of the axis lines and text.")]
		[Category("Appearance")]
		public Color AxisColor
		{
			get{return m_axisColor;}
			set{m_axisColor = value;}
		}

		[Description("Indicates the color of the reference lines.")]
		[Category("Appearance")]
		public Color ReferenceLineColor
		{
			get{return m_referenceLineColor;}
			set{m_referenceLineColor = value;}
		}

		[Description("Indicates tthat reference lines should be drawn across the plot.")]
		[Category("Appearance")]
		public bool ReferenceLines	
		{
			get{return m_referenceLines;}
			set{m_referenceLines = value;}
		}

		[Description("Indicates the format to be used for axis values.")]
		[Category("Appearance")]
		public string AxisFormatString
		{
			get{return m_formatString;}
			set{m_formatString = value;}
		}

		[Description("Indicates the height the chart should occupy within the table.")]
		[Category("Appearance")]
		public float Height
		{
			get{return m_height;}
			set{m_height = value;}
		}

		[Browsable(false)]
		public float ChartHeight
		{
			get{return 0.9F;}
		}

		[Description("Indicates the width of the axis lines.")]
		[Category("Appearance")]
		[Editor(typeof(AxisWidthEditor),typeof(UITypeEditor))]
		public float AxisWidth
		{
			get{return m_axisWidth;}
			set{m_axisWidth = value;}
		}

		[Description("The font which will be used for axis text.")]
		[Category("Appearance")]
		public FontDescriptor AxisFont
		{
			get{return m_axisFont;}
			set{m_axisFont = value;}
		}

		[Browsable(false)]
		public int ElementCount
		{
			get{	return m_elementCount;}
			set
			{
				// The first min(old, new) entries are copied into the new array. Reset then runs on
				// the new array and count, so every slot, a new one included, holds a default
				// element.
				if (value != m_elementCount)
				{
					ChartElement[] elements = new ChartElement[value];
					for (int i=0; i<value; i++)
					{
						if (i < m_elementCount)
							elements[i] = m_elements[i];
					}
					m_elements = elements;
					m_elementCount = value;
					Reset();
				}
			}
		}

		[Browsable(false)]
		public bool ZeroStart
		{
			get
			{
				// Returns true as soon as any element up to ElementCount has ZeroStart set, and
				// false when there are zero elements.
				for (int i=0; i<m_elementCount;i++)
				{
					if (m_elements[i].ZeroStart)
						return true;
				}
				return false;
			}
		}

		[Description("Indicates whether the chart should always include the value zero in the Y axis.")]
		[Category("Appearance")]
		public bool ZeroBaseLine
		{
			get{return m_zeroBaseLine;}
			set{m_zeroBaseLine = value;}
        }
        #endregion

        #region IMembers
        public void Reset()
		{
			// Three separate counters pick each element's colour, marker shape and line style.
			// From a fresh start, elements 0 to 9 take the ten colours from Red to BlanchedAlmond
			// in order. Element 0 gets a Circle and element 4 a Triangle. Elements 0–9 are Solid,
			// 10–19 Dash, 20–29 Dot and 30–39 DashDot.
			int colorCount = 0;
			int markerCount = 0;
			int lineCount = 0;

			for (int i=0;i<m_elementCount;i++)
			{
                // Every slot gets a new element, so anything already in the array is replaced, and
                // the Stack handler is attached to the new object.
                m_elements[i] = new ChartElement();
                m_elements[i].Caption = "Element " + i.ToString();
                m_elements[i].Stack += new EventHandler(OnStackElement);
                // Bar groups start out distinct here, with element i in group i+1. Only Stack
                // merges them, and the ElementCount setter calls Reset without Stack.
                m_elements[i].BarGroup = i+1;

                switch (colorCount)
                {
                    case 0:m_elements[i].EndColor=m_elements[i].StartColor = Color.Red; break;
                    case 1:m_elements[i].EndColor=m_elements[i].StartColor = Color.Blue; break;
                    case 2:m_elements[i].EndColor=m_elements[i].StartColor = Color.Green; break;
                    case 3:m_elements[i].EndColor=m_elements[i].StartColor = Color.Yellow; break;
                    case 4:m_elements[i].EndColor=m_elements[i].StartColor = Color.Orange; break;
                    case 5:m_elements[i].EndColor=m_elements[i].StartColor = Color.Magenta; break;
                    case 6:m_elements[i].EndColor=m_elements[i].StartColor = Color.Turquoise; break;
                    case 7:m_elements[i].EndColor=m_elements[i].StartColor = Color.Brown; break;
                    case 8:m_elements[i].EndColor=m_elements[i].StartColor = Color.Gray; break;
                    case 9:m_elements[i].EndColor=m_elements[i].StartColor = Color.BlanchedAlmond; colorCount = 0; break;
                };

                switch (markerCount)
                {
                    case 0:m_elements[i].PlotShape=PlotShape.Circle; break;
                    case 1:m_elements[i].PlotShape=PlotShape.Diamond; break;
                    case 2:m_elements[i].PlotShape=PlotShape.Square; break;
                    case 3:m_elements[i].PlotShape=PlotShape.Cross; break;
                    case 4:m_elements[i].PlotShape=PlotShape.Triangle; markerCount = 0; break;
                };

                if (lineCount < 10)
                    m_elements[i].LineStyle=DashStyle.Solid;
                else if (lineCount >= 10 && lineCount < 20)
                    m_elements[i].LineStyle=DashStyle.Dash;
                else if (lineCount >= 20 && lineCount < 30)
                    m_elements[i].LineStyle=DashStyle.Dot;
                else if (lineCount >= 30 && lineCount < 40)
                    m_elements[i].LineStyle=DashStyle.DashDot;
                if (lineCount == 40)
                    lineCount = 0;
                colorCount++;
                markerCount++;
                lineCount++;
			}
        }

        public void Stack()
		{
			// Starts at 1 because element 0 has nothing below it; element 0 keeps group 1 from
			// Reset, so afterwards every element is in group 1. With three elements, element 2
			// stacks on 1 and element 1 stacks on 0.
			for (int i=1;i<m_elementCount; i++)
			{
				m_elements[i].StackElement = m_elements[i-1];
				m_elements[i].BarGroup = 1;
			}
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs when a ChartElement asks to be stacked. The sender is found by its position in the
        /// array and pointed at the element before it. Element 0, and a sender that is not in the
        /// array, are left unchanged.
        /// </summary>
        private void OnStackElement(object sender, System.EventArgs e)
		{
			for (int i=0;i<m_elements.Length;i++)
			{
				if(sender.Equals(m_elements[i]) && i > 0)
				{
					((ChartElement)sender).StackElement = m_elements[i-1];
				}
			}
		}
        #endregion

        #region Copy
        public ChartStyle Clone()
		{
			// A new instance starts with 100 elements. Setting ElementCount before the element
			// loop resizes the array to this instance's count, so the Copy loop has a matching
			// slot for each element.
			ChartStyle cs = new ChartStyle();

			cs.AxisColor = this.AxisColor;
			cs.AxisFont = this.AxisFont;
			cs.AxisWidth = this.AxisWidth;
			cs.ElementCount = this.ElementCount;
			cs.Height = this.Height;
			cs.ZeroBaseLine = this.ZeroBaseLine;
			cs.AxisFormatString = this.AxisFormatString;
			cs.ReferenceLines = this.ReferenceLines;
			cs.ReferenceLineColor = this.ReferenceLineColor;
			cs.AxisOffset = this.AxisOffset;

			for (int i = 0; i < this.ElementCount; i++)
				cs.ChartElements[i].Copy(this.ChartElements[i]);

			return cs;
		}

		public void Copy(ChartStyle prototype)
		{
			// Unlike Clone, leaves ElementCount as it is and copies into the existing elements by
			// position.
			this.AxisColor = prototype.AxisColor;
			this.AxisFont = prototype.AxisFont;
			this.AxisWidth = prototype.AxisWidth;
			this.Height = prototype.Height;
			this.ZeroBaseLine = prototype.ZeroBaseLine;
			this.AxisFormatString = prototype.AxisFormatString;
			this.ReferenceLines = prototype.ReferenceLines;
			this.ReferenceLineColor = prototype.ReferenceLineColor;
			this.AxisOffset = prototype.AxisOffset;

			for (int i = 0; i < this.ElementCount; i++)
				m_elements[i].Copy(prototype.ChartElements[i]);
        }
        #endregion
								
		// IDocXML Members
		#region IDocXML Members
		public virtual System.Xml.XmlElement Save(System.Xml.XmlElement parent)
		{
			// Floats are written with the en-US culture, so the decimal separator is always a
			// point. Load parses them with the same culture, so the file reads back the same on
			// any machine.
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
			
			System.Xml.XmlElement me = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(me,parent.LastChild);

			// Save Chart attributes
			System.Xml.XmlElement child = me.OwnerDocument.CreateElement("axisColor");
			me.InsertAfter(child,me.LastChild);
			Style.ColorToXML(child,this.AxisColor);

			child = me.OwnerDocument.CreateElement("referenceLineColor");
			me.InsertAfter(child,me.LastChild);
			Style.ColorToXML(child,this.ReferenceLineColor);

			// The font is written as its own element, which Load finds under the name
			// "CYNEZA.DocModel.FontDescriptor" (older files: "System.Drawing.Font").
			Style.FontToXml(me,this.AxisFont);

			me.SetAttribute("axisWidth",this.AxisWidth.ToString(ci));
			me.SetAttribute("axisFormatString",this.m_formatString);
			me.SetAttribute("elementCount",this.ElementCount.ToString());
			// Booleans are written as "True" or "False", which bool.Parse in Load accepts.
			me.SetAttribute("zeroBaseLine",this.ZeroBaseLine.ToString());
			me.SetAttribute("height",m_height.ToString(ci));
			me.SetAttribute("referenceLines",m_referenceLines.ToString());
			// The offset is written only when it is non-zero. If it is absent, Load leaves
			// m_axisOffset at its current value, which is 0 for a new instance.
			if (m_axisOffset != 0) 
				me.SetAttribute("axisOffset",m_axisOffset.ToString(ci));

			// Save chart elements
			System.Xml.XmlElement elements = me.OwnerDocument.CreateElement("chartElements");
			me.InsertAfter(elements,me.LastChild);
			int j;
			// Each element appends its own child under "chartElements" in array order, and Load
			// relies on that order to match children to slots.
			for(j=0;j<this.m_elementCount;j++)
			{
				this.m_elements[j].Save(elements);
			}
			return me;
		}	
		public virtual void Load(System.Xml.XmlElement parent, string version)
		{
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

			// Attributes are handled before child elements, so "elementCount" has already resized
			// and reset the array by the time the element children are loaded into it.
			foreach (System.Xml.XmlAttribute attrib in parent.Attributes)
			{
				switch (attrib.Name)
				{
					case "axisWidth":
						m_axisWidth = float.Parse(attrib.Value, ci);
						break;
					case "axisFormatString":
						m_formatString = attrib.Value;
						break;
					case "elementCount":
						// Goes through the property, not the field, so the array is rebuilt to the
						// new size. An unchanged count leaves the array as it is.
						this.ElementCount = Int32.Parse(attrib.Value);
						break;
					case "height":
						m_height = float.Parse(attrib.Value, ci);
						break;
					case "zeroBaseLine":
						m_zeroBaseLine = bool.Parse(attrib.Value);
						break;
					case "referenceLines":
						m_referenceLines = bool.Parse(attrib.Value);
						break;
					case "axisOffset":
						m_axisOffset = float.Parse(attrib.Value, ci);
						break;
				}
			}

			foreach(System.Xml.XmlElement node in parent.ChildNodes)
			{
				int i;
				switch(node.Name)
				{
					case "axisColor":
						this.m_axisColor = Style.ColorFromXML(node);
						break;
					case "referenceLineColor":
						this.m_referenceLineColor = Style.ColorFromXML(node);
						break;
					// Either element name is accepted for the axis font.
					case "System.Drawing.Font":
					case "CYNEZA.DocModel.FontDescriptor":
						this.m_axisFont = Style.FontFromXml(node);
						break;
					case "chartElements":
                        i = 0;
						// The i-th child is loaded into the i-th existing element, so the children
						// must be in the order Save wrote them.
						foreach(System.Xml.XmlElement element in node.ChildNodes)
						{
							m_elements[i].Load(element, version);
							m_elements[i].Stack += new EventHandler(OnStackElement);
							i++;
						}
						break;
				}
			}
			
			return;
		}	
		#endregion
	}
}
