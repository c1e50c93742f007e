/*
 * Classes derived from CellFormatter each style one cell of a DocTable grid and save or load their
 * settings as an XML element. TrafficLightDocumentStyle only assigns a document style name, chosen
 * by whether the cell is a data cell or a label. TrafficLightRAG and TrafficLightGAR also assign
 * the style, then compare a number read from the cell (or from a cell further right in the same
 * row) against two thresholds and set a band colour and description on the data cell. RAG runs low
 * to high as red, amber, green, and GAR runs green, amber, red. TrafficLightDocumentStyleEditor
 * gives the style-name properties a property-grid drop-down of standard style names.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;

using CYNEZA.DocModel;

namespace CYNEZA.DocModel.DocTable
{
	#region CellFormatter base class
	/// <summary>
	/// Contract shared by the cell formatters: SetStyle changes one cell in place, Save appends
	/// this formatter's element to a parent, and Load reads settings back from such an element.
	/// </summary>
	public abstract class CellFormatter
	{
		/// <summary>
		/// The cell to change is cells[columnOrdinal, rowOrdinal], so the array is indexed column
		/// first.
		/// </summary>
		public abstract void SetStyle(DocTable table, DocField[,] cells, int columnOrdinal, int rowOrdinal);
		public abstract XmlElement Save(XmlElement parent);
		public abstract void Load(XmlElement parent, string version, bool allowMessageBox);
	}
	#endregion

	#region TrafficLightDocumentStyle
	public class TrafficLightDocumentStyle : CellFormatter
	{
		/// <summary>
		/// Both names may stay null, and a null name means SetStyle leaves that kind of cell's
		/// style alone.
		/// </summary>
		private string	m_cellStyleName;
		private string	m_labelStyleName;

		public TrafficLightDocumentStyle()
		{}

		[
		Description("Document Style to be used to set data cell attributes."),
		Category("Appearance"),
		Editor(typeof(TrafficLightDocumentStyleEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public string CellStyleName
		{
			get {return m_cellStyleName;}
			set {m_cellStyleName=value;}
		}

		[
		Description("Document Style to be used to set label cell attributes."),
		Category("Appearance"),
		Editor(typeof(TrafficLightDocumentStyleEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public string LabelStyleName
		{
			get {return m_labelStyleName;}
			set {m_labelStyleName=value;}
		}

		/// <summary>
		/// A cell of any FieldType other than DataCell is treated as a label. A name that is null
		/// or missing from the owning document's Styles leaves the cell's current StyleName
		/// unchanged.
		/// </summary>
		public override void SetStyle(DocTable table, DocField[,] cells, int columnOrdinal, int rowOrdinal)
		{
			DocField cell	= cells[columnOrdinal, rowOrdinal];
			if (cell.FieldType == DocFieldType.DataCell)
			{
				if (m_cellStyleName != null && table.Section.Document.Styles.ContainsKey(m_cellStyleName))
					cell.StyleName	= m_cellStyleName;
			} 
			else 
			{
				if (m_labelStyleName != null && table.Section.Document.Styles.ContainsKey(m_labelStyleName))
					cell.StyleName	= m_labelStyleName;
			}
		}

		public override XmlElement Save(XmlElement parent)
		{
			// GetType().ToString() gives the namespace-qualified class name, so the element name
			// records which formatter class wrote it.
			XmlElement trafficLightNode	= parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(trafficLightNode, parent.LastChild);

			// Null names are left out rather than written empty, so Load on a fresh instance keeps
			// them null.
			if (m_cellStyleName != null)
				trafficLightNode.SetAttribute("cellStyleName", m_cellStyleName);
			if (m_labelStyleName != null)
				trafficLightNode.SetAttribute("labelStyleName", m_labelStyleName);

			return trafficLightNode;
		}

		/// <summary>
		/// The attributes are read from the element passed in, which is the element Save created
		/// and not its parent. Attributes with other names are ignored.
		/// </summary>
		public override void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			foreach (XmlAttribute a in parent.Attributes)
			{
				switch(a.Name)
				{
					case "cellStyleName":		m_cellStyleName		= a.Value;		break;
					case "labelStyleName":		m_labelStyleName	= a.Value;		break;
				}
			}
		   
		}

	}
	#endregion
	
	#region TrafficLightDocumentStyleEditor
	/// <summary>
	/// Drop-down editor used by the CellStyleName and LabelStyleName properties through their
	/// Editor attribute.
	/// </summary>
	public class TrafficLightDocumentStyleEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Kept in a field so that ValueChanged, which runs while the drop-down is open, can close
		/// it.
		/// </summary>
		private IWindowsFormsEditorService m_edSvc		= null;

		public TrafficLightDocumentStyleEditor() 
		{}

		/// <summary>
		/// Without a context instance, a provider or the editor service, the value comes back
		/// unchanged.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider,object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				m_edSvc							= (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (m_edSvc != null)
				{
					ListBox	currencyListBox					= new ListBox();
					currencyListBox.BorderStyle				= System.Windows.Forms.BorderStyle.None;
					currencyListBox.SelectedIndexChanged	+=new EventHandler(ValueChanged);

					// The list comes from Style.GetStandardStyles, not from the styles of the
					// document that holds the table.
					StyleCollection	sc	= Style.GetStandardStyles();
					for (int i=0; i<sc.Count; i++)
					{
						Style	s	= sc.GetByIndex(i);
						currencyListBox.Items.Add(s.Name);
					}

					// DropDownControl blocks until the drop-down closes, either through
					// ValueChanged on a selection or when the user dismisses it. If nothing was
					// picked, the original value is returned.
					m_edSvc.DropDownControl(currencyListBox);
					if (currencyListBox.SelectedItem != null)
					{
						value			= currencyListBox.SelectedItem;
					}
				}
			}

			return value;
		}


		/// <summary>
		/// DropDown style is what makes the property grid show an arrow button and call EditValue.
		/// </summary>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null) 
			{
				return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
			}

			return base.GetEditStyle(context);
		}

		/// <summary>
		/// Closing on the first selection change makes a single click both choose a value and end
		/// the edit.
		/// </summary>
		private void ValueChanged(object sender, EventArgs e)
		{
			if (m_edSvc != null)
			{
				m_edSvc.CloseDropDown();
			}
		}
	}
	#endregion
	
	#region TrafficLightRAG
	/// <summary>
	/// Low values map to red and high values to green. Value1 and Value2 are the two boundaries,
	/// and DataOrdinal chooses which column supplies the number.
	/// </summary>
	public class TrafficLightRAG : CellFormatter
	{
		/// <summary>
		/// Zero (the default) or any negative value reads the number from the styled cell itself. A
		/// positive value reads it from that many columns to the right.
		/// </summary>
		private int		m_dataOrdinal;
		private string	m_cellStyleName;
		private string	m_labelStyleName;

		private Color	m_red			= Color.Tomato;
		private Color	m_amber			= Color.Gold;
		private Color	m_green			= Color.GreenYellow;
		private string	m_redName		= "(R)";
		private string	m_amberName		= "(A)";
		private string	m_greenName		= "(G)";
		/// <summary>
		/// With these defaults, a value of 20 is red, 50 is amber, and 66.666 or above is green.
		/// </summary>
		private double	m_value1		= 33.333;
		private double	m_value2		= 66.666;

		public TrafficLightRAG()
		{}

		[
		Description("Document Style to be used to set data cell attributes."),
		Category("Style"),
		Editor(typeof(TrafficLightDocumentStyleEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public string CellStyleName
		{
			get {return m_cellStyleName;}
			set {m_cellStyleName=value;}
		}

		[
		Description("Document Style to be used to set label cell attributes."),
		Category("Style"),
		Editor(typeof(TrafficLightDocumentStyleEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public string LabelStyleName
		{
			get {return m_labelStyleName;}
			set {m_labelStyleName=value;}
		}

		[
		Description("Color that represents the Red (Unacceptable) band of results."),
		Category("Appearance")
		]
		public Color Red
		{
			get {return m_red;}
			set {m_red=value;}
		}
		
		[
		Description("Color that represents the Amber (Warning) band of results."),
		Category("Appearance")
		]
		public Color Amber
		{
			get {return m_amber;}
			set {m_amber=value;}
		}

		[
		Description("Color that represents the Green (Acceptable) band of results."),
		Category("Appearance")
		]
		public Color Green
		{
			get {return m_green;}
			set {m_green=value;}
		}

		[
		Description("String that will be printed in the background when rendering a Red result from the web."),
		Category("Behavior")
		]
		public string RedName
		{
			get {return m_redName;}
			set {m_redName=value;}
		}
		
		[
		Description("String that will be printed in the background when rendering an Amber result from the web."),
		Category("Behavior")
		]
		public string AmberName
		{
			get {return m_amberName;}
			set {m_amberName=value;}
		}

		[
		Description("String that will be printed in the background when rendering a Green result from the web."),
		Category("Behavior")
		]
		public string GreenName
		{
			get {return m_greenName;}
			set {m_greenName=value;}
		}

		[
		Description("Value that represents the transition between Red and Amber."),
		Category("Data")
		]
		public double Value1
		{
			get {return m_value1;}
			set {m_value1=value;}
		}

		[
		Description("Value that represents the transition between Amber and Green."),
		Category("Data")
		]
		public double Value2
		{
			get {return m_value2;}
			set {m_value2=value;}
		}
        
		[
		Description("Column Offset from which the data value will be obtained."),
		Category("Data")
		]
		public int DataOrdinal
		{
			get {return m_dataOrdinal;}
			set {m_dataOrdinal=value;}
		}

		/// <summary>
		/// Label cells only get the label style and then return without colouring. Data cells get
		/// the cell style and then a band colour.
		/// </summary>
		public override void SetStyle(DocTable table, DocField[,] cells, int columnOrdinal, int rowOrdinal)
		{
			DocField cell	= cells[columnOrdinal, rowOrdinal];
			DocField cell2	= cell;

            // The style is applied before the value is looked up, so a data cell keeps its new
            // style even when the value lookup returns early.
            switch (cell.FieldType)
            {
                case DocFieldType.DataCell:
                    if (m_cellStyleName != null && table.Section.Document.Styles.ContainsKey(m_cellStyleName))
                        cell.StyleName = m_cellStyleName;
                    break;

                default:
                    if (m_labelStyleName != null && table.Section.Document.Styles.ContainsKey(m_labelStyleName))
                        cell.StyleName = m_labelStyleName;
                    return;

            }
			
			// For example, with columnOrdinal 2 and DataOrdinal 3, cells[5, row] is read when
			// ColumnCount is 6. When ColumnCount is 5 the method returns and the cell's colour is
			// left as it was.
			if (DataOrdinal > 0)
			{
				 if ((columnOrdinal + DataOrdinal) < table.ColumnCount)
                    cell2 = cells[columnOrdinal+DataOrdinal, rowOrdinal];
                else
                    return;
			}

			// A NaN result returns early and leaves any colour or description set by an earlier
			// call in place.
			double	value	= cell2.GetDoubleValue(true);
			if (double.IsNaN(value))
				return;
			// Both comparisons are strict, so a value equal to Value1 is amber and a value equal
			// to Value2 is green. If Value2 is not above Value1, every value below Value2 is also
			// below Value1, and amber is never chosen.
			if (value < Value1)
			{
				cell.OverrideBackgroundColor	= Red;
				cell.BackgroundColorDesc		= m_redName;
			} 
			else if (value < Value2) 
			{
				cell.OverrideBackgroundColor	= Amber;
				cell.BackgroundColorDesc		= m_amberName;
			} 
			else 
			{
				cell.OverrideBackgroundColor	= Green;
				cell.BackgroundColorDesc		= m_greenName;
			}
			return;
		}

		public override XmlElement Save(XmlElement parent)
		{
			// A fixed en-US culture keeps the decimal separator a dot whatever the thread's
			// culture. Load parses with the same culture, so files read back the same on any
			// machine.
			System.Globalization.CultureInfo c	= new System.Globalization.CultureInfo("en-US");
			XmlElement trafficLightNode	= parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(trafficLightNode, parent.LastChild);

			if (m_cellStyleName != null)
				trafficLightNode.SetAttribute("cellStyleName", m_cellStyleName);
			if (m_labelStyleName != null)
				trafficLightNode.SetAttribute("labelStyleName", m_labelStyleName);
			// dataOrdinal, value1 and value2 are always written, even at their defaults.
			trafficLightNode.SetAttribute("dataOrdinal", m_dataOrdinal.ToString());
			trafficLightNode.SetAttribute("value1", m_value1.ToString(c));
			trafficLightNode.SetAttribute("value2", m_value2.ToString(c));

			// Each colour goes into its own child element, named red, amber or green, in that
			// order. Style.ColorToXML fills it, and Load reads it back with Style.ColorFromXML.
			XmlElement trafficLightRedNode	= trafficLightNode.OwnerDocument.CreateElement("red");
			trafficLightNode.InsertAfter(trafficLightRedNode, trafficLightNode.LastChild);
			Style.ColorToXML(trafficLightRedNode, m_red);

			XmlElement trafficLightAmberNode	= trafficLightNode.OwnerDocument.CreateElement("amber");
			trafficLightNode.InsertAfter(trafficLightAmberNode, trafficLightNode.LastChild);
			Style.ColorToXML(trafficLightAmberNode, m_amber);

			XmlElement trafficLightGreenNode	= trafficLightNode.OwnerDocument.CreateElement("green");
			trafficLightNode.InsertAfter(trafficLightGreenNode, trafficLightNode.LastChild);
			Style.ColorToXML(trafficLightGreenNode, m_green);

			// Band names are written only when they differ from the field defaults. A missing
			// attribute therefore means the default, which a fresh instance already holds.
			if (m_redName!="(R)")
				trafficLightNode.SetAttribute("redName", m_redName);
			if (m_amberName!="(A)")
				trafficLightNode.SetAttribute("amberName", m_amberName);
			if (m_greenName!="(G)")
				trafficLightNode.SetAttribute("greenName", m_greenName);

			return trafficLightNode;
		}

		/// <summary>
		/// A malformed dataOrdinal, value1 or value2 makes int.Parse or double.Parse throw.
		/// Settings without a matching attribute or child keep their current values.
		/// </summary>
		public override void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			System.Globalization.CultureInfo c	= new System.Globalization.CultureInfo("en-US");
			foreach (XmlAttribute a in parent.Attributes)
			{
				switch(a.Name)
				{
					case "cellStyleName":		m_cellStyleName		= a.Value;		break;
					case "labelStyleName":		m_labelStyleName	= a.Value;		break;
					case "dataOrdinal":			m_dataOrdinal		= int.Parse(a.Value); break;
					case "value1":				m_value1			= double.Parse(a.Value, c); break;
					case "value2":				m_value2			= double.Parse(a.Value, c); break;
					case "redName":				m_redName			= a.Value;		break;
					case "amberName":			m_amberName			= a.Value;		break;
					case "greenName":			m_greenName			= a.Value;		break;
				}
			}

			// Each child node is cast to XmlElement by the foreach, so the element is expected to
			// hold only element children. Children with other names are skipped.
			foreach (XmlElement n in parent.ChildNodes)
			{
				switch (n.Name)
				{
					case "red":					m_red				= Style.ColorFromXML(n); break;
					case "amber":				m_amber				= Style.ColorFromXML(n); break;
					case "green":				m_green				= Style.ColorFromXML(n); break;
				}
			}
		   
		}

	}
	#endregion
	
	#region TrafficLightGAR
	/// <summary>
	/// Same settings, XML layout and column lookup as TrafficLightRAG, but the bands run the other
	/// way: low values are green and high values are red. Only the element name, taken from the
	/// type name, tells the two apart in a saved file.
	/// </summary>
	public class TrafficLightGAR : CellFormatter
	{
		private int		m_dataOrdinal;
		private string	m_cellStyleName;
		private string	m_labelStyleName;

		private Color	m_red			= Color.Tomato;
		private Color	m_amber			= Color.Gold;
		private Color	m_green			= Color.GreenYellow;
		private string	m_redName		= "(R)";
		private string	m_amberName		= "(A)";
		private string	m_greenName		= "(G)";
		/// <summary>
		/// With these defaults, a value of 20 is green, 50 is amber, and 80 is red.
		/// </summary>
		private double	m_value1		= 33.333;
		private double	m_value2		= 66.666;

		public TrafficLightGAR()
		{}

		[
		Description("Document Style to be used to set data cell attributes."),
		Category("Style"),
		Editor(typeof(TrafficLightDocumentStyleEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public string CellStyleName
		{
			get {return m_cellStyleName;}
			set {m_cellStyleName=value;}
		}

		[
		Description("Document Style to be used to set label cell attributes."),
		Category("Style"),
		Editor(typeof(TrafficLightDocumentStyleEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public string LabelStyleName
		{
			get {return m_labelStyleName;}
			set {m_labelStyleName=value;}
		}

		[
		Description("Color that represents the Red (Unacceptable) band of results."),
		Category("Appearance")
		]
		public Color Red
		{
			get {return m_red;}
			set {m_red=value;}
		}
		
		[
		Description("Color that represents the Amber (Warning) band of results."),
		Category("Appearance")
		]
		public Color Amber
		{
			get {return m_amber;}
			set {m_amber=value;}
		}

		[
		Description("Color that represents the Green (Acceptable) band of results."),
		Category("Appearance")
		]
		public Color Green
		{
			get {return m_green;}
			set {m_green=value;}
		}

		[
		Description("String that will be printed in the background when rendering a Red result from the web."),
		Category("Behavior")
		]
		public string RedName
		{
			get {return m_redName;}
			set {m_redName=value;}
		}
		
		[
		Description("String that will be printed in the background when rendering an Amber result from the web."),
		Category("Behavior")
		]
		public string AmberName
		{
			get {return m_amberName;}
			set {m_amberName=value;}
		}

		[
		Description("String that will be printed in the background when rendering a Green result from the web."),
		Category("Behavior")
		]
		public string GreenName
		{
			get {return m_greenName;}
			set {m_greenName=value;}
		}

		[
		Description("Value that represents the transition between Green and Amber."),
		Category("Data")
		]
		public double Value1
		{
			get {return m_value1;}
			set {m_value1=value;}
		}

		[
		Description("Value that represents the transition between Amber and Red."),
		Category("Data")
		]
		public double Value2
		{
			get {return m_value2;}
			set {m_value2=value;}
		}
        
		[
		Description("Column Offset from which the data value will be obtained."),
		Category("Data")
		]
		public int DataOrdinal
		{
			get {return m_dataOrdinal;}
			set {m_dataOrdinal=value;}
		}

		/// <summary>
		/// Label cells get only the label style. Data cells get the cell style, then a colour from
		/// the value found DataOrdinal columns to the right, or in the cell itself when DataOrdinal
		/// is not positive.
		/// </summary>
		public override void SetStyle(DocTable table, DocField[,] cells, int columnOrdinal, int rowOrdinal)
		{
			DocField cell	= cells[columnOrdinal, rowOrdinal];
			DocField cell2	= cell;
            switch (cell.FieldType)
            {
                case DocFieldType.DataCell:
                    if (m_cellStyleName != null && table.Section.Document.Styles.ContainsKey(m_cellStyleName))
                        cell.StyleName = m_cellStyleName;
                    break;
                default:
                    if (m_labelStyleName != null && table.Section.Document.Styles.ContainsKey(m_labelStyleName))
                        cell.StyleName = m_labelStyleName;
                    return;
            }
            
            // An offset that reaches ColumnCount or beyond ends the call with the style applied
            // and no colour set.
            if (DataOrdinal > 0)
            {
                if ((columnOrdinal + DataOrdinal) < table.ColumnCount)
                    cell2 = cells[columnOrdinal + DataOrdinal, rowOrdinal];
                else
                    return;
            }

			double value = cell2.GetDoubleValue(true);
			if (double.IsNaN(value))
				return;
			// These are strict comparisons, as in TrafficLightRAG: a value equal to Value1 is
			// amber and one equal to Value2 is red.
			if (value < Value1)
			{
				cell.OverrideBackgroundColor	= Green;
				cell.BackgroundColorDesc		= m_greenName;
			} 
			else if (value < Value2) 
			{
				cell.OverrideBackgroundColor	= Amber;
				cell.BackgroundColorDesc		= m_amberName;
			} 
			else 
			{
				cell.OverrideBackgroundColor	= Red;
				cell.BackgroundColorDesc		= m_redName;
			}
			return;
		}

		public override XmlElement Save(XmlElement parent)
		{
			// The en-US culture here matches the one Load uses to parse value1 and value2.
			System.Globalization.CultureInfo c	= new System.Globalization.CultureInfo("en-US");
			XmlElement trafficLightNode	= parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(trafficLightNode, parent.LastChild);

			if (m_cellStyleName != null)
				trafficLightNode.SetAttribute("cellStyleName", m_cellStyleName);
			if (m_labelStyleName != null)
				trafficLightNode.SetAttribute("labelStyleName", m_labelStyleName);
			trafficLightNode.SetAttribute("dataOrdinal", m_dataOrdinal.ToString());
			trafficLightNode.SetAttribute("value1", m_value1.ToString(c));
			trafficLightNode.SetAttribute("value2", m_value2.ToString(c));

			XmlElement trafficLightRedNode	= trafficLightNode.OwnerDocument.CreateElement("red");
			trafficLightNode.InsertAfter(trafficLightRedNode, trafficLightNode.LastChild);
			Style.ColorToXML(trafficLightRedNode, m_red);

			XmlElement trafficLightAmberNode	= trafficLightNode.OwnerDocument.CreateElement("amber");
			trafficLightNode.InsertAfter(trafficLightAmberNode, trafficLightNode.LastChild);
			Style.ColorToXML(trafficLightAmberNode, m_amber);

			XmlElement trafficLightGreenNode	= trafficLightNode.OwnerDocument.CreateElement("green");
			trafficLightNode.InsertAfter(trafficLightGreenNode, trafficLightNode.LastChild);
			Style.ColorToXML(trafficLightGreenNode, m_green);

			// As in TrafficLightRAG, band names are omitted at their defaults and restored from
			// the field initialisers on load.
			if (m_redName!="(R)")
				trafficLightNode.SetAttribute("redName", m_redName);
			if (m_amberName!="(A)")
				trafficLightNode.SetAttribute("amberName", m_amberName);
			if (m_greenName!="(G)")
				trafficLightNode.SetAttribute("greenName", m_greenName);

			return trafficLightNode;
		}

		public override void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			System.Globalization.CultureInfo c	= new System.Globalization.CultureInfo("en-US");
			foreach (XmlAttribute a in parent.Attributes)
			{
				switch(a.Name)
				{
					case "cellStyleName":		m_cellStyleName		= a.Value;		break;
					case "labelStyleName":		m_labelStyleName	= a.Value;		break;
					case "dataOrdinal":			m_dataOrdinal		= int.Parse(a.Value); break;
					case "value1":				m_value1			= double.Parse(a.Value, c); break;
					case "value2":				m_value2			= double.Parse(a.Value, c); break;
					case "redName":				m_redName			= a.Value;		break;
					case "amberName":			m_amberName			= a.Value;		break;
					case "greenName":			m_greenName			= a.Value;		break;
				}
			}

			// Colours are restored by child element name, and the order of the children does not
			// matter.
			foreach (XmlElement n in parent.ChildNodes)
			{
				switch (n.Name)
				{
					case "red":					m_red				= Style.ColorFromXML(n); break;
					case "amber":				m_amber				= Style.ColorFromXML(n); break;
					case "green":				m_green				= Style.ColorFromXML(n); break;
				}
			}
		   
		}

	}
	#endregion
}
