/*
 * Maps a report's body between objects and RDL XML. Body holds a height and a list of ReportItem,
 * each a Textbox or a Table, and tables hold further items through TableSection, TableRow and
 * TableCell. Writing walks this tree top-down, with each class emitting its own element in the RDL
 * namespace through the Report helpers. Reading walks the same tree, either through static Read
 * methods that build a new object or instance Read methods that fill one already created. Parts
 * that are null or empty are left out on write and keep their defaults on read, and item elements
 * other than Textbox and Table are dropped.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CYNEZA.Reporting.ObjectModel
{
	/// <summary>
	/// The body of the report: its height and the items placed in it.
	/// </summary>
	public class Body
	{
		/// <summary>
		/// Stays null until it is set or read; Report.Element then writes no Height element.
		/// </summary>
		private Size m_height;
		private List<ReportItem> m_reportItems = new List<ReportItem>();

		public Size Height { get { return m_height; } set { m_height = value; } }
		public List<ReportItem> ReportItems { get { return m_reportItems; } }

		internal void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Body", Report.RdlNamespace);
			// When the body has no items, WriteItems returns early and only Height is written.
			ReportItem.WriteItems(writer, m_reportItems);
			Report.Element(writer, "Height", m_height);
			writer.WriteEndElement();
		}

		internal static Body Read(XmlElement e)
		{
			Body body = new Body();
			// Height is parsed only when the element exists, because the Size(string) constructor
			// calls Trim on its argument and a null would throw.
			if (Report.Text(e, "Height") != null)
				body.m_height = new Size(Report.Text(e, "Height"));
			ReportItem.ReadItems(e, body.m_reportItems);
			return body;
		}
	}

	/// <summary>
	/// An item of the body or of a table cell: a text box or a table.
	/// </summary>
	public abstract class ReportItem
	{
		/// <summary>
		/// Fixed at construction; every subclass writes it as the Name attribute.
		/// </summary>
		private string m_name;
		private Size m_top;

		protected ReportItem(string name)
		{
			m_name = name;
		}

		public string Name { get { return m_name; } }
		public Size Top { get { return m_top; } set { m_top = value; } }

		internal abstract void Write(XmlWriter writer);

		internal static void WriteItems(XmlWriter writer, List<ReportItem> items)
		{
			// An empty list writes no ReportItems element at all, rather than an empty one.
			if (items.Count == 0)
				return;
			writer.WriteStartElement("ReportItems", Report.RdlNamespace);
			foreach (ReportItem item in items)
				item.Write(writer);
			writer.WriteEndElement();
		}

		internal static void ReadItems(XmlElement parent, List<ReportItem> items)
		{
			// Report.Child returns the first match, so only the first ReportItems child is read.
			XmlElement reportItems = Report.Child(parent, "ReportItems");
			if (reportItems == null)
				return;
			foreach (XmlElement e in Report.Children(reportItems))
			{
				// Any other element name is skipped without error.
				if (e.LocalName == "Textbox")
					items.Add(Textbox.Read(e));
				else if (e.LocalName == "Table")
					items.Add(Table.Read(e));
			}
		}
	}

	/// <summary>
	/// A text box: its value (text or expression), whether it grows with its text, and its style.
	/// </summary>
	public class Textbox : ReportItem
	{
		/// <summary>
		/// Starts as an empty Expression, so Write emits no Value element until a value is given.
		/// </summary>
		private Expression m_value = new Expression();
		private bool m_canGrow;
		private Style m_style = new Style();

		public Textbox(string name) : base(name)
		{
		}

		public Expression Value { get { return m_value; } set { m_value = value; } }
		public bool CanGrow { get { return m_canGrow; } set { m_canGrow = value; } }
		public Style Style { get { return m_style; } }

		internal override void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Textbox", Report.RdlNamespace);
			writer.WriteAttributeString("Name", Name);
			Report.Element(writer, "Top", Top);
			m_value.Write(writer, "Value");
			// Written only when true; on read, a missing element gives false, so both directions
			// agree.
			if (m_canGrow)
				Report.Element(writer, "CanGrow", true);
			m_style.Write(writer);
			writer.WriteEndElement();
		}

		internal static Textbox Read(XmlElement e)
		{
			Textbox textbox = new Textbox(e.GetAttribute("Name"));
			if (Report.Text(e, "Top") != null)
				textbox.Top = new Size(Report.Text(e, "Top"));
			// A missing Value element sets null, which leaves the expression empty.
			textbox.m_value.Value = Report.Text(e, "Value");
			// Only the exact text "true" counts; "True" or "1" read as false.
			textbox.m_canGrow = Report.Text(e, "CanGrow") == "true";
			if (Report.Child(e, "Style") != null)
				textbox.m_style.Read(Report.Child(e, "Style"));
			return textbox;
		}
	}

	/// <summary>
	/// The style of a text box; each entry is a value or an expression.
	/// </summary>
	public class Style
	{
		/// <summary>
		/// Names fixes both the keys of m_values and the order in which these entries are written,
		/// after the three border groups.
		/// </summary>
		private static readonly string[] Names = { "Color", "BackgroundColor", "FontFamily", "FontSize", "FontStyle", "FontWeight", "TextAlign" };
		private Dictionary<string, Expression> m_values = new Dictionary<string, Expression>();
		private BorderExpressions m_borderColor = new BorderExpressions();
		private BorderExpressions m_borderStyle = new BorderExpressions();
		private BorderExpressions m_borderWidth = new BorderExpressions();

		public Style()
		{
			// Every name gets an entry up front, so the property getters never miss in the
			// dictionary.
			foreach (string name in Names)
				m_values[name] = new Expression();
		}

		public Expression Color { get { return m_values["Color"]; } set { m_values["Color"] = value; } }
		public Expression BackgroundColor { get { return m_values["BackgroundColor"]; } set { m_values["BackgroundColor"] = value; } }
		public Expression FontFamily { get { return m_values["FontFamily"]; } set { m_values["FontFamily"] = value; } }
		public Expression FontSize { get { return m_values["FontSize"]; } set { m_values["FontSize"] = value; } }
		public Expression FontStyle { get { return m_values["FontStyle"]; } set { m_values["FontStyle"] = value; } }
		public Expression FontWeight { get { return m_values["FontWeight"]; } set { m_values["FontWeight"] = value; } }
		public Expression TextAlign { get { return m_values["TextAlign"]; } set { m_values["TextAlign"] = value; } }
		public BorderExpressions BorderColor { get { return m_borderColor; } }
		public BorderExpressions BorderStyle { get { return m_borderStyle; } }
		public BorderExpressions BorderWidth { get { return m_borderWidth; } }

		internal void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Style", Report.RdlNamespace);
			m_borderColor.Write(writer, "BorderColor");
			m_borderStyle.Write(writer, "BorderStyle");
			m_borderWidth.Write(writer, "BorderWidth");
			foreach (string name in Names)
				if (m_values[name] != null)
					m_values[name].Write(writer, name);
			writer.WriteEndElement();
		}

		internal void Read(XmlElement e)
		{
			// Every entry is overwritten, so an element missing from the XML clears a value set
			// before this call.
			foreach (string name in Names)
				m_values[name].Value = Report.Text(e, name);
			// A missing border group passes null, which BorderExpressions.Read ignores.
			m_borderColor.Read(Report.Child(e, "BorderColor"));
			m_borderStyle.Read(Report.Child(e, "BorderStyle"));
			m_borderWidth.Read(Report.Child(e, "BorderWidth"));
		}
	}

	/// <summary>
	/// One border property (color, style or width) for each side.
	/// </summary>
	public class BorderExpressions
	{
		private Expression m_top = new Expression();
		private Expression m_bottom = new Expression();
		private Expression m_left = new Expression();
		private Expression m_right = new Expression();

		public Expression Top { get { return m_top; } }
		public Expression Bottom { get { return m_bottom; } }
		public Expression Left { get { return m_left; } }
		public Expression Right { get { return m_right; } }

		internal void Write(XmlWriter writer, string name)
		{
			// When all four sides are empty, no element is written for the group.
			if (m_top.Value == null && m_bottom.Value == null && m_left.Value == null && m_right.Value == null)
				return;
			writer.WriteStartElement(name, Report.RdlNamespace);
			// Sides are written in the order Left, Right, Top, Bottom, whatever the order of the
			// fields.
			m_left.Write(writer, "Left");
			m_right.Write(writer, "Right");
			m_top.Write(writer, "Top");
			m_bottom.Write(writer, "Bottom");
			writer.WriteEndElement();
		}

		internal void Read(XmlElement e)
		{
			// A null element leaves all four sides unchanged.
			if (e == null)
				return;
			m_left.Value = Report.Text(e, "Left");
			m_right.Value = Report.Text(e, "Right");
			m_top.Value = Report.Text(e, "Top");
			m_bottom.Value = Report.Text(e, "Bottom");
		}
	}

	/// <summary>
	/// A table bound to a data set: its columns, header rows and detail rows.
	/// </summary>
	public class Table : ReportItem
	{
		private string m_dataSetName;
		private List<TableColumn> m_tableColumns = new List<TableColumn>();
		private TableSection m_header = new TableSection();
		private TableSection m_details = new TableSection();

		public Table(string name) : base(name)
		{
		}

		public string DataSetName { get { return m_dataSetName; } set { m_dataSetName = value; } }
		public List<TableColumn> TableColumns { get { return m_tableColumns; } }
		public TableSection Header { get { return m_header; } }
		public TableSection Details { get { return m_details; } }

		internal override void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Table", Report.RdlNamespace);
			writer.WriteAttributeString("Name", Name);
			Report.Element(writer, "DataSetName", m_dataSetName);
			Report.Element(writer, "Top", Top);
			// TableColumns is written even when the column list is empty, unlike the other lists
			// in the model.
			writer.WriteStartElement("TableColumns", Report.RdlNamespace);
			foreach (TableColumn column in m_tableColumns)
			{
				writer.WriteStartElement("TableColumn", Report.RdlNamespace);
				// Only the column's width is written for each column.
				Report.Element(writer, "Width", column.Width);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			m_header.Write(writer, "Header");
			m_details.Write(writer, "Details");
			writer.WriteEndElement();
		}

		internal static Table Read(XmlElement e)
		{
			Table table = new Table(e.GetAttribute("Name"));
			table.m_dataSetName = Report.Text(e, "DataSetName");
			if (Report.Text(e, "Top") != null)
				table.Top = new Size(Report.Text(e, "Top"));
			XmlElement columns = Report.Child(e, "TableColumns");
			if (columns != null)
				foreach (XmlElement c in Report.Children(columns))
					table.m_tableColumns.Add(new TableColumn(new Size(Report.Text(c, "Width"))));
			// A missing Header or Details passes null, which TableSection.Read ignores.
			table.m_header.Read(Report.Child(e, "Header"));
			table.m_details.Read(Report.Child(e, "Details"));
			return table;
		}
	}

	/// <summary>
	/// A column of a table and its width (in inches when given as a number).
	/// </summary>
	public class TableColumn
	{
		private Size m_width;

		/// <summary>
		/// The number is taken as inches, so new TableColumn(1.5) gets the width "1.5in".
		/// </summary>
		public TableColumn(double width) : this(new Size(width))
		{
		}

		public TableColumn(Size width)
		{
			m_width = width;
		}

		public Size Width { get { return m_width; } }
	}

	/// <summary>
	/// The header or the details of a table: its rows.
	/// </summary>
	public class TableSection
	{
		private List<TableRow> m_tableRows = new List<TableRow>();

		public List<TableRow> TableRows { get { return m_tableRows; } }

		internal void Write(XmlWriter writer, string name)
		{
			// A section with no rows writes nothing, not even its name element.
			if (m_tableRows.Count == 0)
				return;
			writer.WriteStartElement(name, Report.RdlNamespace);
			writer.WriteStartElement("TableRows", Report.RdlNamespace);
			foreach (TableRow row in m_tableRows)
				row.Write(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		internal void Read(XmlElement e)
		{
			// A missing section, or one without TableRows, leaves the row list empty.
			if (e == null || Report.Child(e, "TableRows") == null)
				return;
			// Rows are appended to the existing list, so this is meant for a freshly created
			// section.
			foreach (XmlElement r in Report.Children(Report.Child(e, "TableRows")))
				m_tableRows.Add(TableRow.Read(r));
		}
	}

	/// <summary>
	/// A row of a table. A new row has one cell per column, each holding a text box named after the
	/// row's prefix and the column index ("t0", "t1", ...).
	/// </summary>
	public class TableRow
	{
		private Size m_height;
		private List<TableCell> m_tableCells = new List<TableCell>();

		/// <summary>
		/// For example, TableRow(3, height, "t") creates three cells holding text boxes named t0,
		/// t1 and t2.
		/// </summary>
		public TableRow(int cellCount, Size height, string textboxPrefix)
		{
			m_height = height;
			for (int i = 0; i < cellCount; i++)
			{
				TableCell cell = new TableCell();
				cell.ReportItems.Add(new Textbox(textboxPrefix + i.ToString()));
				m_tableCells.Add(cell);
			}
		}

		public Size Height { get { return m_height; } }
		public List<TableCell> TableCells { get { return m_tableCells; } }

		internal void Write(XmlWriter writer)
		{
			writer.WriteStartElement("TableRow", Report.RdlNamespace);
			writer.WriteStartElement("TableCells", Report.RdlNamespace);
			foreach (TableCell cell in m_tableCells)
			{
				writer.WriteStartElement("TableCell", Report.RdlNamespace);
				// A cell with no items still writes an empty TableCell element, because WriteItems
				// writes nothing for an empty list.
				ReportItem.WriteItems(writer, cell.ReportItems);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			// Height follows the cells inside the TableRow element.
			Report.Element(writer, "Height", m_height);
			writer.WriteEndElement();
		}

		internal static TableRow Read(XmlElement e)
		{
			// Zero cells and a null prefix create no text boxes. A missing Height reads as "",
			// giving a Size with empty text, since the unit is only added to non-empty text, and
			// that is later written as an empty Height element.
			TableRow row = new TableRow(0, new Size(Report.Text(e, "Height") ?? ""), null);
			XmlElement cells = Report.Child(e, "TableCells");
			if (cells != null)
				foreach (XmlElement c in Report.Children(cells))
				{
					TableCell cell = new TableCell();
					// Each cell's items are read the same way as the body's items.
					ReportItem.ReadItems(c, cell.ReportItems);
					row.m_tableCells.Add(cell);
				}
			return row;
		}
	}

	/// <summary>
	/// A cell of a table row and the items in it.
	/// </summary>
	public class TableCell
	{
		private List<ReportItem> m_reportItems = new List<ReportItem>();

		/// <summary>
		/// The cell has no Write of its own; TableRow.Write writes its items.
		/// </summary>
		public List<ReportItem> ReportItems { get { return m_reportItems; } }
	}
}
