/*
 * Sets a table cell's override background colour from a numeric value. Values below Value1 get the
 * Start colour, others get End, and a cell with no numeric value is left alone. The value can be
 * read from a cell DataOrdinal columns to the right of the one being styled. Save writes the
 * thresholds and the offset as attributes and the two colours as child elements.
 */
using System.Drawing;
using System.ComponentModel;
using System.Xml;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// Colours a cell's background by comparing its value against a threshold.
	/// </summary>
	public class TrafficLightTone: CellFormatter
	{
        #region Private Members
        /// <summary>
        /// Offset added to the styled cell's column to find the cell whose value is tested. A value
        /// of 0 or below means the styled cell itself.
        /// </summary>
        private int m_dataOrdinal = 0;

		private Color  m_start  = Color.FromArgb(255,55,55);
		private Color  m_end    = Color.FromArgb(247,225,79);
		/// <summary>
		/// The threshold SetStyle compares against; values below it get Start.
		/// </summary>
		private double m_value1 = 33.333;
		private double m_value2 = 66.666;
        #endregion																
		// Constructor
		#region Constructor
		public TrafficLightTone()
		{
        }
        #endregion										
		// Properties
		#region Properties
        [Category("Appearance"), Description("Color that represents the start of the band of results.")]
        public Color Start { get { return m_start;  } set { m_start = value;  } }
        
        [Category("Appearance"), Description("Color that represents the end of the band of results.")]
        public Color End { get { return m_end;  } set { m_end = value;  } }

        [Category("Behavior"), Description("Value that represents the start of the band.")]
        public double Value1 { get {return m_value1;} set{m_value1 = value;}}

        [Category("Behavior"), Description("Value that represents the end of the band.")]
        public double Value2 { get {return m_value2;} set{m_value2 = value;}}

        [Category("Behavior"), Description("Column Offset from which the data value will be obtained.")]
        public int DataOrdinal { get { return m_dataOrdinal; } set { m_dataOrdinal = value; } }

         #endregion									
		// Members
		#region Members	
		public override void SetStyle(DocTable table, DocField[,] cells, 
			int columnOrdinal, int rowOrdinal)
		{
			// cells is indexed [column, row]. The colour is always written to this cell, even when
			// the value is read from another one.
			DocField field = cells[columnOrdinal,rowOrdinal];
			
			if (DataOrdinal > 0)
				field = cells[columnOrdinal+DataOrdinal, rowOrdinal ];

			// A cell with no usable number yields NaN and keeps its current background. With
			// Value1 at 33.333, a value of 20 gets Start and 50 gets End. A value of exactly
			// 33.333 also gets End.
			double val = field.GetDoubleValue(true);
			if (double.IsNaN(val))
				return;
			if(val < Value1)
				cells[columnOrdinal,rowOrdinal].OverrideBackgroundColor = Start;
			else
				cells[columnOrdinal,rowOrdinal].OverrideBackgroundColor = End;
		}
		#endregion									

        #region XML
        public override System.Xml.XmlElement Save(System.Xml.XmlElement parent)
		{
			System.Xml.XmlElement node = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(node,parent.LastChild);

            node.SetAttribute("dataOrdinal", m_dataOrdinal.ToString());

            // The thresholds and the offset go into attributes, and the two colours are written as
            // "start" and "end" child elements through Style.ColorToXML.
            node.SetAttribute("value1",m_value1.ToString());
			node.SetAttribute("value2",m_value2.ToString());

			System.Xml.XmlElement start = node.OwnerDocument.CreateElement("start");
			node.InsertAfter(start,node.LastChild);

			CYNEZA.DocModel.Style.ColorToXML(start,m_start);

			System.Xml.XmlElement end = node.OwnerDocument.CreateElement("end");
			node.InsertAfter(end,node.LastChild);

			Style.ColorToXML(end,m_end);

			return node;
		}

		public override void Load(System.Xml.XmlElement parent, string version, bool allowMessageBox)
		{
        }

        #endregion
	}
}
