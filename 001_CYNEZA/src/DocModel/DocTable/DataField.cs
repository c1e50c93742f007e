/*
 * Holds one grid cell as plain settable values plus a key-to-value bag, and round-trips it through
 * XML. Save appends an element under the parent, writing the scalar fields as attributes and each
 * property as a child "property" element. Load reads the same attributes and children back and
 * uses ToValue to rebuild typed values from their recorded type names. Load fills an existing
 * instance and adds to Properties without clearing it first.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// One cell of the grid an IDataSet returns: its value, formatted text, caption, outline
	/// level and expansion, what kind of cell it is, and the cell properties of the source.
	/// </summary>
	public class DataField
	{
		public enum DataFieldType { ColumnLabel, RowLabel, DataCell, DeadCell }

		private object m_data;
		private string m_formattedValue;
		private string m_caption;
		private int m_level;
		private bool m_isExpanded;
		/// <summary>
		/// Cells not marked otherwise are data cells; Load keeps this default when no fieldType
		/// attribute is present.
		/// </summary>
		private DataFieldType m_fieldType = DataFieldType.DataCell;
		/// <summary>
		/// SortedList keeps keys in order, so Save writes properties sorted by key; keys must be
		/// comparable to one another.
		/// </summary>
		private SortedList m_properties = new SortedList();

		public DataField()
		{
		}

		public object Data
		{
			get {return m_data;}
			set {m_data = value;}
		}

		public string FormattedValue
		{
			get {return m_formattedValue;}
			set {m_formattedValue = value;}
		}

		public string Caption
		{
			get {return m_caption;}
			set {m_caption = value;}
		}

		public int Level
		{
			get {return m_level;}
			set {m_level = value;}
		}

		public bool IsExpanded
		{
			get {return m_isExpanded;}
			set {m_isExpanded = value;}
		}

		public DataFieldType FieldType
		{
			get {return m_fieldType;}
			set {m_fieldType = value;}
		}

		public SortedList Properties
		{
			get {return m_properties;}
		}

		/// <summary>
		/// Values are written with their type name and a fixed culture, so they load back as the
		/// same type.
		/// </summary>
		public XmlElement Save(XmlElement parent)
		{
			// The element is named after the runtime type, for example
			// CYNEZA.DocModel.DocTable.DataField.
			XmlElement elemThis = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(elemThis, parent.LastChild);

			elemThis.SetAttribute("fieldType", m_fieldType.ToString());
			elemThis.SetAttribute("level", m_level.ToString());
			// A false flag, a null caption or formatted value, and null data are left out, so Load
			// keeps the field's current value for them.
			if (m_isExpanded)
				elemThis.SetAttribute("isExpanded", m_isExpanded.ToString());
			if (m_caption != null)
				elemThis.SetAttribute("caption", m_caption);
			if (m_formattedValue != null)
				elemThis.SetAttribute("formattedValue", m_formattedValue);
			if (m_data != null)
			{
				elemThis.SetAttribute("dataType", m_data.GetType().ToString());
				// For example a double 1.5 is written as dataType "System.Double" and data "1.5".
				elemThis.SetAttribute("data", Convert.ToString(m_data, CultureInfo.InvariantCulture));
			}

			for (int i = 0; i < m_properties.Count; i++)
			{
				XmlElement property = parent.OwnerDocument.CreateElement("property");
				elemThis.InsertAfter(property, elemThis.LastChild);
				property.SetAttribute("key", m_properties.GetKey(i).ToString());
				object value = m_properties.GetByIndex(i);
				// A null value writes only the key; Load finds no type attribute and stores null
				// back under that key.
				if (value != null)
				{
					property.SetAttribute("type", value.GetType().ToString());
					property.SetAttribute("value", Convert.ToString(value, CultureInfo.InvariantCulture));
				}
			}
			return elemThis;
		}

		public void Load(XmlElement parent, string version)
		{
			string dataType = null;
			string data = null;
			foreach (XmlAttribute attrib in parent.Attributes)
			{
				switch (attrib.Name)
				{
					case "fieldType":
						m_fieldType = (DataFieldType)Enum.Parse(typeof(DataFieldType), attrib.Value);
						break;
					case "level":
						m_level = int.Parse(attrib.Value);
						break;
					case "isExpanded":
						m_isExpanded = bool.Parse(attrib.Value);
						break;
					case "caption":
						m_caption = attrib.Value;
						break;
					case "formattedValue":
						m_formattedValue = attrib.Value;
						break;
					case "dataType":
						dataType = attrib.Value;
						break;
					case "data":
						data = attrib.Value;
						break;
				}
			}
			// Conversion waits until every attribute is read, because data may come before
			// dataType in the attribute order.
			if (data != null)
				m_data = ToValue(dataType, data);

			// Each child node is cast to XmlElement by the loop, so the element is expected to
			// hold element children only; those not named "property" are skipped.
			foreach (XmlElement property in parent.ChildNodes)
			{
				if (property.Name == "property")
				{
					object value = null;
					if (property.HasAttribute("type"))
						value = ToValue(property.GetAttribute("type"), property.GetAttribute("value"));
					// The indexer replaces a key already present, so a key that appears twice
					// keeps its last value.
					m_properties[property.GetAttribute("key")] = value;
				}
			}
		}

		private static object ToValue(string typeName, string text)
		{
			// Type.GetType with a bare full name looks in mscorlib and the calling assembly; an
			// unknown name gives null, and the text is then returned as a string.
			Type type = typeName == null ? null : Type.GetType(typeName);
			if (type == null || type == typeof(string))
				return text;
			// For example type "System.Int32" and text "42" give the int 42; text that does not
			// parse as the type throws.
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
