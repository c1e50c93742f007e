/*
 * Holds a report's page settings, its data sources, data sets and parameters, and its body, and
 * converts the whole tree to and from an RDL document. Save writes the Report element and has each
 * part write itself in a fixed order. The reading constructors load an XmlDocument and dispatch
 * each child of the root element by local name to the parts' Read methods. Element, Children,
 * Child and Text are the shared helpers that every model class writes and reads through, and in
 * Size and Expression a null means that nothing is written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace CYNEZA.Reporting.ObjectModel
{
	/// <summary>
	/// A report definition in RDL (the 2005 report definition schema): page layout, data sources,
	/// data sets, parameters and the body. Definition gives the RDL document; the (XmlReader) and
	/// (byte[]) constructors read one back.
	/// </summary>
	public class Report
	{
		/// <summary>
		/// Every element of the model is written in this namespace.
		/// </summary>
		internal const string RdlNamespace = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
		internal const string DesignerNamespace = "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner";

		private string m_language;
		private string m_author;
		private Size m_width;
		private Size m_leftMargin;
		private Size m_topMargin;
		private Size m_rightMargin;
		private Size m_bottomMargin;
		private List<DataSource> m_dataSources = new List<DataSource>();
		private List<DataSet> m_dataSets = new List<DataSet>();
		private List<ReportParameter> m_parameters = new List<ReportParameter>();
		private Body m_body = new Body();

		public Report()
		{
		}

		/// <summary>
		/// Reads a report from its RDL document.
		/// </summary>
		public Report(XmlReader reader)
		{
			XmlDocument document = new XmlDocument();
			document.Load(reader);
			Read(document.DocumentElement);
		}

		/// <summary>
		/// Reads a report from its RDL document as bytes (the form a report server stores).
		/// </summary>
		public Report(byte[] definition)
		{
			// XmlReader.Create detects the encoding from the bytes, so the UTF-8 output of
			// Definition reads back.
			using (XmlReader reader = XmlReader.Create(new MemoryStream(definition)))
			{
				XmlDocument document = new XmlDocument();
				document.Load(reader);
				Read(document.DocumentElement);
			}
		}

		public string Language { get { return m_language; } set { m_language = value; } }
		public string Author { get { return m_author; } set { m_author = value; } }
		public Size Width { get { return m_width; } set { m_width = value; } }
		public Size LeftMargin { get { return m_leftMargin; } set { m_leftMargin = value; } }
		public Size TopMargin { get { return m_topMargin; } set { m_topMargin = value; } }
		public Size RightMargin { get { return m_rightMargin; } set { m_rightMargin = value; } }
		public Size BottomMargin { get { return m_bottomMargin; } set { m_bottomMargin = value; } }
		public List<DataSource> DataSources { get { return m_dataSources; } }
		public List<DataSet> DataSets { get { return m_dataSets; } }
		public List<ReportParameter> Parameters { get { return m_parameters; } }
		public Body Body { get { return m_body; } }

		/// <summary>
		/// The RDL document, UTF-8 encoded.
		/// </summary>
		public byte[] Definition
		{
			get
			{
				MemoryStream stream = new MemoryStream();
				XmlWriterSettings settings = new XmlWriterSettings();
				// UTF8Encoding(false) leaves out the byte-order mark.
				settings.Encoding = new UTF8Encoding(false);
				settings.Indent = true;
				// The writer is disposed before ToArray so that its buffered output reaches the
				// stream.
				using (XmlWriter writer = XmlWriter.Create(stream, settings))
				{
					Save(writer);
				}
				// ToArray copies only the bytes written, not the stream's spare capacity.
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Writes the report as an RDL document.
		/// </summary>
		public void Save(XmlWriter writer)
		{
			writer.WriteStartDocument();
			writer.WriteStartElement("Report", RdlNamespace);
			// Declares the rd prefix on the root, so TypeName elements written by Field use that
			// prefix.
			writer.WriteAttributeString("xmlns", "rd", null, DesignerNamespace);
			if (m_dataSources.Count > 0)
			{
				writer.WriteStartElement("DataSources", RdlNamespace);
				foreach (DataSource dataSource in m_dataSources)
					dataSource.Write(writer);
				writer.WriteEndElement();
			}
			if (m_dataSets.Count > 0)
			{
				writer.WriteStartElement("DataSets", RdlNamespace);
				foreach (DataSet dataSet in m_dataSets)
					dataSet.Write(writer);
				writer.WriteEndElement();
			}
			if (m_parameters.Count > 0)
			{
				writer.WriteStartElement("ReportParameters", RdlNamespace);
				foreach (ReportParameter parameter in m_parameters)
					parameter.Write(writer);
				writer.WriteEndElement();
			}
			m_body.Write(writer);
			Element(writer, "Width", m_width);
			Element(writer, "LeftMargin", m_leftMargin);
			Element(writer, "TopMargin", m_topMargin);
			Element(writer, "RightMargin", m_rightMargin);
			Element(writer, "BottomMargin", m_bottomMargin);
			Element(writer, "Author", m_author);
			Element(writer, "Language", m_language);
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		private void Read(XmlElement report)
		{
			// Only the local name is checked, so a Report root in any namespace is accepted; any
			// other root throws.
			if (report == null || report.LocalName != "Report")
				throw new XmlException("The document is not a report definition.");
			// Unknown children are ignored. A repeated list element appends to the list, while a
			// repeated Body or size element replaces the earlier one.
			foreach (XmlElement e in Children(report))
			{
				switch (e.LocalName)
				{
					case "DataSources":
						foreach (XmlElement x in Children(e))
							m_dataSources.Add(DataSource.Read(x));
						break;
					case "DataSets":
						foreach (XmlElement x in Children(e))
							m_dataSets.Add(DataSet.Read(x));
						break;
					case "ReportParameters":
						foreach (XmlElement x in Children(e))
							m_parameters.Add(ReportParameter.Read(x));
						break;
					case "Body":
						m_body = Body.Read(e);
						break;
					case "Width": m_width = new Size(e.InnerText); break;
					case "LeftMargin": m_leftMargin = new Size(e.InnerText); break;
					case "TopMargin": m_topMargin = new Size(e.InnerText); break;
					case "RightMargin": m_rightMargin = new Size(e.InnerText); break;
					case "BottomMargin": m_bottomMargin = new Size(e.InnerText); break;
					case "Author": m_author = e.InnerText; break;
					case "Language": m_language = e.InnerText; break;
				}
			}
		}

		// Helpers shared by the other classes of the model.

		internal static void Element(XmlWriter writer, string name, object value)
		{
			if (value == null)
				return;
			// Bools become lowercase text and everything else uses ToString, so a Size gives text
			// such as "8.27in" and an enum gives its name.
			string text = value is bool ? ((bool) value ? "true" : "false") : value.ToString();
			writer.WriteElementString(name, RdlNamespace, text);
		}

		internal static IEnumerable<XmlElement> Children(XmlElement parent)
		{
			// Keeps element nodes only, skipping text, whitespace and comments.
			foreach (XmlNode n in parent.ChildNodes)
				if (n is XmlElement)
					yield return (XmlElement) n;
		}

		internal static XmlElement Child(XmlElement parent, string name)
		{
			// Returns the first match by local name, in any namespace.
			foreach (XmlElement e in Children(parent))
				if (e.LocalName == name)
					return e;
			return null;
		}

		internal static string Text(XmlElement parent, string name)
		{
			XmlElement e = Child(parent, name);
			// InnerText joins the text of all descendants of the element.
			return e == null ? null : e.InnerText;
		}
	}

	/// <summary>
	/// An RDL size: a number with its unit ("8.27in"); a number alone is in inches.
	/// </summary>
	public class Size
	{
		private string m_value;

		public Size(double inches)
		{
			// For example, 8.27 gives "8.27in", 2.0 gives "2in" and 0.1234567 gives "0.12346in";
			// the invariant culture keeps the decimal point a dot.
			m_value = inches.ToString("0.#####", CultureInfo.InvariantCulture) + "in";
		}

		public Size(string size)
		{
			m_value = size.Trim();
			// A text ending in a non-letter gets "in" added: " 1.5 " becomes "1.5in", "2cm" stays
			// "2cm", and "" stays empty.
			if (m_value.Length > 0 && !char.IsLetter(m_value[m_value.Length - 1]))
				m_value += "in";
		}

		public override string ToString()
		{
			return m_value;
		}
	}

	/// <summary>
	/// A value or an expression ("=Fields!Name.Value"); an empty one is not written.
	/// </summary>
	public class Expression
	{
		private string m_value;

		public Expression()
		{
		}

		public Expression(string value)
		{
			m_value = value;
		}

		public string Value { get { return m_value; } set { m_value = value; } }

		internal void Write(XmlWriter writer, string name)
		{
			// A null value writes nothing, while an empty string still writes an empty element.
			if (m_value != null)
				writer.WriteElementString(name, Report.RdlNamespace, m_value);
		}
	}

	/// <summary>
	/// Written and parsed by name, so renaming a member changes the text in documents and stops
	/// older ones from reading back.
	/// </summary>
	public enum DataType
	{
		Boolean,
		DateTime,
		Integer,
		Float,
		String
	}

	/// <summary>
	/// Also handled by name, as DataType is, and Auto is the default that ReportParameter writes.
	/// </summary>
	public enum UsedInQuery
	{
		False,
		True,
		Auto
	}
}
