/*
 * Holds one keyed set of sizing and formatting settings, with optional cell formatting attached.
 * The settings come from the constructor, from a RowColumnAttributes instance, or from an XML
 * element read by Load. Save writes them back as an element named after the type. Save leaves out
 * settings still at their defaults, and writes no element at all when everything is default. Load
 * therefore leaves any field its element does not mention at its current value. Numbers are
 * written and read with the en-US culture, so a file reads the same on any locale.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Web.UI;
using CYNEZA.Common;
using CYNEZA.Common.Utils;

namespace CYNEZA.DocModel.DocTable
{
	public class RowColumnFormatInfo
	{
		private string m_key;
		private float m_spaceBefore;
		private float m_size = 10f;
		private RowColumnSize m_autoSize = RowColumnSize.LargestHeader;
		private bool m_headers;
		private bool m_pageBreak;
		private string m_formatString;
		private CellFormatInfo m_cellformatInfo;


		public RowColumnFormatInfo(string key)
		{
			m_key = key;
		}

		/// <summary>
		/// Copies every setting from the attributes except cell formatting, which stays null until
		/// it is set or loaded; the key comes from the argument.
		/// </summary>
		public RowColumnFormatInfo(string key, RowColumnAttributes a)
		{
			m_key = key;
			AutoSize = a.AutoSize;
			FormatString = a.FormatString;
			Headers = a.Headers;
			PageBreak = a.PageBreak;
			Size = a.Size;
			SpaceBefore = a.SpaceBefore;

		}

		public string Key
		{
			get {return m_key;}
			set {m_key = value;}	
		}

		public float SpaceBefore
		{
			get {return m_spaceBefore;}
			set {m_spaceBefore = value;}
		}
		public float Size
		{
			get {return m_size;}
			set {m_size = value;}
		}

		public RowColumnSize AutoSize
		{
			get {return m_autoSize;}
			set {m_autoSize = value;}
		}
   
		public bool Headers
		{
			get {return m_headers;}
			set {m_headers = value;}
		}
   
		public bool PageBreak
		{
			get {return m_pageBreak;}
			set {m_pageBreak = value;}
		}
   
		public string FormatString
		{
			get {return m_formatString;}
			set {m_formatString = value;}
		}

		public CellFormatInfo CellFormatInfo
		{
			get {return m_cellformatInfo;}
			set {m_cellformatInfo = value;}
		}

		public System.Xml.XmlElement Save(System.Xml.XmlElement parent)
		{
			// The fixed en-US culture makes a value of 2.5 save as "2.5" whatever the machine's
			// locale, matching the parse in Load.
			CultureInfo ci = new CultureInfo("en-US");

			// if the object is just defaults then don't bother saving it.
 			if (m_autoSize == RowColumnSize.LargestHeader && 
				!Headers && 
				!PageBreak &&
				m_spaceBefore==0 &&
				m_formatString == null)
			{
				// All plain settings are at their defaults, so the element is skipped unless cell
				// formatting exists with a traffic-light style other than None; null is returned
				// when nothing was added.
				if (m_cellformatInfo == null)
					return null;
				if (m_cellformatInfo.TrafficLightStyle == TrafficLightStyle.None)
					return null;
			}

			// The element is named with the full type name,
			// CYNEZA.DocModel.DocTable.RowColumnFormatInfo, and appended as the parent's last
			// child.
			System.Xml.XmlElement elemThis = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(elemThis, parent.LastChild);

			elemThis.SetAttribute("key", m_key);
			if (m_autoSize != RowColumnSize.LargestHeader)
				elemThis.SetAttribute("autoSize", m_autoSize.ToString());
			if (m_formatString != null)
				elemThis.SetAttribute("formatString", m_formatString);
			if (Headers)
				elemThis.SetAttribute("headers", Headers.ToString());
			if (PageBreak)
				elemThis.SetAttribute("pageBreak", PageBreak.ToString());
			// Size is written only for Percent and Fixed; for example, Fixed with size 25 writes
			// autoSize="Fixed" and size="25". Neither mode passes the defaults check above, so
			// that check needs no size test.
			if (m_autoSize == RowColumnSize.Percent || m_autoSize == RowColumnSize.Fixed)
				elemThis.SetAttribute("size", m_size.ToString(ci));
			if (m_spaceBefore != 0)
				elemThis.SetAttribute("spaceBefore", m_spaceBefore.ToString(ci));
			// Cell formatting saves itself as a child of this element, and Load finds it there by
			// its element name.
			if (m_cellformatInfo != null)
				m_cellformatInfo.Save(elemThis);

			return elemThis;
		}

		public void Load(System.Xml.XmlElement parent, string version, bool allowMessageBox)
		{
			CultureInfo ci = new CultureInfo("en-US");

			// Attributes absent from the element leave their fields untouched, so a newly built
			// object keeps LargestHeader, size 10 and false flags; unknown attribute names are
			// ignored.
			foreach (System.Xml.XmlAttribute attrib in parent.Attributes)
			{
				switch (attrib.Name)
				{
					case "key":
						m_key = attrib.Value;
						break;
					case "autoSize":
						// Enum.Parse and bool.Parse read the text that ToString wrote in Save,
						// such as "Percent" or "True"; any other text makes them throw.
						m_autoSize = (RowColumnSize)Enum.Parse(typeof(RowColumnSize), attrib.Value);
						break;
					case "formatString":
						m_formatString = attrib.Value;
						break;
					case "headers":
						m_headers = bool.Parse(attrib.Value);
						break;
					case "pageBreak":
						m_pageBreak = bool.Parse(attrib.Value);
						break;
					case "size":
						m_size = float.Parse(attrib.Value, ci);
						break;
					case "spaceBefore":
						m_spaceBefore = float.Parse(attrib.Value, ci);
						break;
				}
			}

			foreach (System.Xml.XmlElement element in parent.ChildNodes)
			{
				switch (element.Name)
				{
					case "CYNEZA.DocModel.DocTable.CellFormatInfo":
						// Any existing cell formatting is replaced by a new instance, created with
						// the key "null" and then loaded from the child element.
						m_cellformatInfo = new CellFormatInfo("null");
						m_cellformatInfo.Load(element, version, allowMessageBox);
						break;
				}			
			}
		}
	}
}
