using System;
using System.Globalization;
using System.Xml;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// Layout of one row or column of a DocTable or LayoutTable: sizing mode and size, the space
	/// before it, and the page breaks set on it (a hard break by the user, a soft one by the
	/// table's own paging).
	/// </summary>
	public class RowColumnAttributes
	{
		private RowColumnSize m_autoSize = RowColumnSize.LargestHeader;
		private float m_size = 10f;
		private float m_spaceBefore;
		private bool m_headers;
		private bool m_label;
		private bool m_hardBreak;
		private bool m_softBreak;
		private string m_pageBreakCaption;
		private string m_formatString;

		public RowColumnAttributes()
		{
		}

		public RowColumnSize AutoSize
		{
			get {return m_autoSize;}
			set {m_autoSize = value;}
		}

		public float Size
		{
			get {return m_size;}
			set {m_size = value;}
		}

		public float SpaceBefore
		{
			get {return m_spaceBefore;}
			set {m_spaceBefore = value;}
		}

		public bool Headers
		{
			get {return m_headers;}
			set {m_headers = value;}
		}

		public bool Label
		{
			get {return m_label;}
			set {m_label = value;}
		}

		/// <summary>
		/// A page break follows this row or column when either kind of break is set.
		/// </summary>
		public bool PageBreak
		{
			get {return m_hardBreak || m_softBreak;}
		}

		public bool HardBreak
		{
			get {return m_hardBreak;}
			set {m_hardBreak = value;}
		}

		public bool SoftBreak
		{
			set {m_softBreak = value;}
		}

		public string PageBreakCaption
		{
			get {return m_pageBreakCaption;}
			set {m_pageBreakCaption = value;}
		}

		public string FormatString
		{
			get {return m_formatString;}
			set {m_formatString = value;}
		}

		public void Copy(RowColumnAttributes source)
		{
			m_autoSize = source.AutoSize;
			m_size = source.Size;
			m_spaceBefore = source.SpaceBefore;
			m_headers = source.Headers;
			m_label = source.Label;
			m_hardBreak = source.HardBreak;
			m_softBreak = source.m_softBreak;
			m_pageBreakCaption = source.PageBreakCaption;
			m_formatString = source.FormatString;
		}

		/// <summary>
		/// Only the settings a user makes are saved: soft breaks and captions come from paging.
		/// </summary>
		public XmlElement Save(XmlElement parent)
		{
			CultureInfo ci = new CultureInfo("en-US");
			XmlElement elemThis = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(elemThis, parent.LastChild);

			elemThis.SetAttribute("autoSize", m_autoSize.ToString());
			elemThis.SetAttribute("size", m_size.ToString(ci));
			elemThis.SetAttribute("spaceBefore", m_spaceBefore.ToString(ci));
			if (m_headers)
				elemThis.SetAttribute("headers", m_headers.ToString());
			if (m_label)
				elemThis.SetAttribute("label", m_label.ToString());
			if (m_hardBreak)
				elemThis.SetAttribute("pageBreak", m_hardBreak.ToString());
			if (m_formatString != null)
				elemThis.SetAttribute("formatString", m_formatString);
			return elemThis;
		}

		public void Load(XmlElement parent, string version)
		{
			CultureInfo ci = new CultureInfo("en-US");
			foreach (XmlAttribute attrib in parent.Attributes)
			{
				switch (attrib.Name)
				{
					case "autoSize":
						m_autoSize = (RowColumnSize)Enum.Parse(typeof(RowColumnSize), attrib.Value);
						break;
					case "size":
						m_size = float.Parse(attrib.Value, ci);
						break;
					case "spaceBefore":
						m_spaceBefore = float.Parse(attrib.Value, ci);
						break;
					case "headers":
						m_headers = bool.Parse(attrib.Value);
						break;
					case "label":
						m_label = bool.Parse(attrib.Value);
						break;
					case "pageBreak":
						m_hardBreak = bool.Parse(attrib.Value);
						break;
					case "formatString":
						m_formatString = attrib.Value;
						break;
				}
			}
		}
	}
}
