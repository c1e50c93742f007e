using System;
using System.Xml;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// The format kept for a row, column, member or single cell of a DocTable under a key: a cell
	/// formatter (traffic light), a comment and a format string.
	/// </summary>
	public class CellFormatInfo
	{
		private string m_key;
		private CellFormatter m_cellFormatter;
		private string m_comment;
		private string m_formatString;

		public CellFormatInfo(string key)
		{
			m_key = key;
		}

		public string Key
		{
			get {return m_key;}
			set {m_key = value;}
		}

		public CellFormatter CellFormatter
		{
			get {return m_cellFormatter;}
			set {m_cellFormatter = value;}
		}

		public string Comment
		{
			get {return m_comment;}
			set {m_comment = value;}
		}

		public string FormatString
		{
			get {return m_formatString;}
			set {m_formatString = value;}
		}

		/// <summary>
		/// The traffic light style that the formatter's type stands for.
		/// </summary>
		public TrafficLightStyle TrafficLightStyle
		{
			get
			{
				if (m_cellFormatter == null)
					return TrafficLightStyle.None;
				if (m_cellFormatter.GetType() == typeof(TrafficLightDocumentStyle))
					return TrafficLightStyle.DocumentStyle;
				if (m_cellFormatter.GetType() == typeof(TrafficLightRAG))
					return TrafficLightStyle.RAG;
				if (m_cellFormatter.GetType() == typeof(TrafficLightGAR))
					return TrafficLightStyle.GAR;
				if (m_cellFormatter.GetType() == typeof(TrafficLightTone))
					return TrafficLightStyle.Tone;
				return TrafficLightStyle.None;
			}
		}

		public void SetStyle(DocTable table, DocField[,] cells, int columnOrdinal, int rowOrdinal)
		{
			if (m_cellFormatter != null)
				m_cellFormatter.SetStyle(table, cells, columnOrdinal, rowOrdinal);
		}

		public XmlElement Save(XmlElement parent)
		{
			XmlElement elemThis = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(elemThis, parent.LastChild);

			if (m_key != null)
				elemThis.SetAttribute("key", m_key);
			if (m_comment != null)
				elemThis.SetAttribute("comment", m_comment);
			if (m_formatString != null)
				elemThis.SetAttribute("formatString", m_formatString);
			if (m_cellFormatter != null)
				m_cellFormatter.Save(elemThis);
			return elemThis;
		}

		/// <summary>
		/// The formatter is rebuilt from its element name, which is its full type name.
		/// </summary>
		public void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			foreach (XmlAttribute attrib in parent.Attributes)
			{
				switch (attrib.Name)
				{
					case "key":
						m_key = attrib.Value;
						break;
					case "comment":
						m_comment = attrib.Value;
						break;
					case "formatString":
						m_formatString = attrib.Value;
						break;
				}
			}

			foreach (XmlElement element in parent.ChildNodes)
			{
				Type type = this.GetType().Assembly.GetType(element.Name);
				if (type != null && type.IsSubclassOf(typeof(CellFormatter)))
				{
					m_cellFormatter = (CellFormatter)Activator.CreateInstance(type);
					m_cellFormatter.Load(element, version, allowMessageBox);
				}
			}
		}
	}
}
