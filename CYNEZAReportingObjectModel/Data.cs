/*
 * Maps the data side of a report to and from RDL: data sources that name shared sources, data sets
 * that pair a Query with a list of Field, and parameters whose valid values can come from a data
 * set. Each class has an internal Write that emits its own element through Report's helpers, and a
 * static Read that builds a new instance from an element, leaving members null or at their
 * defaults when elements are missing. Names are written as a Name attribute and cannot change
 * after construction. Field types are written as full type names in the designer namespace and
 * resolved back with Type.GetType.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CYNEZA.Reporting.ObjectModel
{
	/// <summary>
	/// A data source of the report, referring to a shared data source by name.
	/// </summary>
	public class DataSource
	{
		private string m_name;
		private string m_dataSourceReference;

		public DataSource(string name)
		{
			m_name = name;
		}

		public string Name { get { return m_name; } }
		public string DataSourceReference { get { return m_dataSourceReference; } set { m_dataSourceReference = value; } }

		internal void Write(XmlWriter writer)
		{
			writer.WriteStartElement("DataSource", Report.RdlNamespace);
			writer.WriteAttributeString("Name", m_name);
			// A null reference writes no element, because Report.Element returns early on null.
			Report.Element(writer, "DataSourceReference", m_dataSourceReference);
			writer.WriteEndElement();
		}

		internal static DataSource Read(XmlElement e)
		{
			DataSource dataSource = new DataSource(e.GetAttribute("Name"));
			// A missing element leaves the reference null.
			dataSource.m_dataSourceReference = Report.Text(e, "DataSourceReference");
			return dataSource;
		}
	}

	/// <summary>
	/// A named query of the report and the fields it returns.
	/// </summary>
	public class DataSet
	{
		private string m_name;
		private Query m_query;
		private List<Field> m_fields = new List<Field>();

		public DataSet(string name)
		{
			m_name = name;
		}

		public string Name { get { return m_name; } }
		public Query Query { get { return m_query; } set { m_query = value; } }
		public List<Field> Fields { get { return m_fields; } }

		internal void Write(XmlWriter writer)
		{
			writer.WriteStartElement("DataSet", Report.RdlNamespace);
			writer.WriteAttributeString("Name", m_name);
			// Fields are written before Query, and an empty field list writes no Fields element.
			if (m_fields.Count > 0)
			{
				writer.WriteStartElement("Fields", Report.RdlNamespace);
				foreach (Field field in m_fields)
					field.Write(writer);
				writer.WriteEndElement();
			}
			// A data set without a query writes only its name and its fields.
			if (m_query != null)
				m_query.Write(writer);
			writer.WriteEndElement();
		}

		internal static DataSet Read(XmlElement e)
		{
			DataSet dataSet = new DataSet(e.GetAttribute("Name"));
			XmlElement fields = Report.Child(e, "Fields");
			if (fields != null)
				foreach (XmlElement f in Report.Children(fields))
					dataSet.m_fields.Add(Field.Read(f));
			XmlElement query = Report.Child(e, "Query");
			if (query != null)
				dataSet.m_query = Query.Read(query);
			return dataSet;
		}
	}

	/// <summary>
	/// The command text of a data set and the data source it runs on.
	/// </summary>
	public class Query
	{
		private string m_commandText;
		private string m_dataSourceName;

		public Query(string commandText)
		{
			m_commandText = commandText;
		}

		public string CommandText { get { return m_commandText; } set { m_commandText = value; } }
		public string DataSourceName { get { return m_dataSourceName; } set { m_dataSourceName = value; } }

		internal void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Query", Report.RdlNamespace);
			Report.Element(writer, "DataSourceName", m_dataSourceName);
			Report.Element(writer, "CommandText", m_commandText);
			writer.WriteEndElement();
		}

		internal static Query Read(XmlElement e)
		{
			// A missing CommandText element gives a null command text.
			Query query = new Query(Report.Text(e, "CommandText"));
			query.m_dataSourceName = Report.Text(e, "DataSourceName");
			return query;
		}
	}

	/// <summary>
	/// A field of a data set: its name in the report, the column it reads and the column's type.
	/// </summary>
	public class Field
	{
		private string m_name;
		private string m_dataField;
		private Type m_type;

		public Field(string name, string dataField, Type type)
		{
			m_name = name;
			m_dataField = dataField;
			m_type = type;
		}

		public string Name { get { return m_name; } }
		public Type Type { get { return m_type; } }

		internal void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Field", Report.RdlNamespace);
			writer.WriteAttributeString("Name", m_name);
			Report.Element(writer, "DataField", m_dataField);
			// TypeName goes in the designer namespace, not the RDL one; with no type, the element
			// is left out.
			if (m_type != null)
				writer.WriteElementString("TypeName", Report.DesignerNamespace, m_type.FullName);
			writer.WriteEndElement();
		}

		internal static Field Read(XmlElement e)
		{
			// Report.Text matches by local name only, so the TypeName element's namespace does not
			// matter when reading.
			string typeName = Report.Text(e, "TypeName");
			// Type.GetType returns null for a name it cannot resolve. A full name without an
			// assembly is looked up only in the calling assembly and the core library, so
			// System.Int32 resolves but a type from another assembly comes back null.
			return new Field(e.GetAttribute("Name"), Report.Text(e, "DataField"), typeName == null ? null : Type.GetType(typeName));
		}
	}

	/// <summary>
	/// A parameter the report asks for, with its default value and the data set giving its valid
	/// values.
	/// </summary>
	public class ReportParameter
	{
		private string m_name;
		private string m_defaultValue;
		private DataType m_dataType;
		private bool m_nullable;
		private string m_prompt;
		private bool m_multiValue;
		/// <summary>
		/// Starts as Auto, so the element is written even when never set.
		/// </summary>
		private UsedInQuery m_usedInQuery = UsedInQuery.Auto;
		private ValidValues m_validValues;

		public ReportParameter(string name, string defaultValue, DataType dataType, bool nullable)
		{
			m_name = name;
			m_defaultValue = defaultValue;
			m_dataType = dataType;
			m_nullable = nullable;
		}

		public string Name { get { return m_name; } }
		public string DefaultValue { get { return m_defaultValue; } set { m_defaultValue = value; } }
		public string Prompt { get { return m_prompt; } set { m_prompt = value; } }
		public bool MultiValue { get { return m_multiValue; } set { m_multiValue = value; } }
		public UsedInQuery UsedInQuery { get { return m_usedInQuery; } set { m_usedInQuery = value; } }
		public ValidValues ValidValues { get { return m_validValues; } set { m_validValues = value; } }

		internal void Write(XmlWriter writer)
		{
			writer.WriteStartElement("ReportParameter", Report.RdlNamespace);
			writer.WriteAttributeString("Name", m_name);
			// Enums are written by their names through ToString, and bools as lowercase true or
			// false.
			Report.Element(writer, "DataType", m_dataType);
			Report.Element(writer, "Nullable", m_nullable);
			// Only a single default value is written, nested as DefaultValue, then Values, then
			// Value.
			if (m_defaultValue != null)
			{
				writer.WriteStartElement("DefaultValue", Report.RdlNamespace);
				writer.WriteStartElement("Values", Report.RdlNamespace);
				Report.Element(writer, "Value", m_defaultValue);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			Report.Element(writer, "Prompt", m_prompt);
			Report.Element(writer, "MultiValue", m_multiValue);
			Report.Element(writer, "UsedInQuery", m_usedInQuery);
			// Written only when a data set reference is present; a ValidValues without one writes
			// nothing.
			if (m_validValues != null && m_validValues.DataSetReference != null)
			{
				DataSetReference reference = m_validValues.DataSetReference;
				writer.WriteStartElement("ValidValues", Report.RdlNamespace);
				writer.WriteStartElement("DataSetReference", Report.RdlNamespace);
				Report.Element(writer, "DataSetName", reference.DataSetName);
				Report.Element(writer, "ValueField", reference.ValueField);
				Report.Element(writer, "LabelField", reference.LabelField);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal static ReportParameter Read(XmlElement e)
		{
			string dataType = Report.Text(e, "DataType");
			ReportParameter parameter = new ReportParameter(e.GetAttribute("Name"), null,
				dataType == null ? DataType.String : (DataType) Enum.Parse(typeof(DataType), dataType), Report.Text(e, "Nullable") == "true");
			XmlElement defaultValue = Report.Child(e, "DefaultValue");
			if (defaultValue != null && Report.Child(defaultValue, "Values") != null)
				parameter.m_defaultValue = Report.Text(Report.Child(defaultValue, "Values"), "Value");
			parameter.m_prompt = Report.Text(e, "Prompt");
			parameter.m_multiValue = Report.Text(e, "MultiValue") == "true";
			// UsedInQuery keeps its Auto default when the element is absent.
			if (Report.Text(e, "UsedInQuery") != null)
				parameter.m_usedInQuery = (UsedInQuery) Enum.Parse(typeof(UsedInQuery), Report.Text(e, "UsedInQuery"));
			XmlElement validValues = Report.Child(e, "ValidValues");
			// A ValidValues element without a DataSetReference leaves m_validValues null.
			if (validValues != null && Report.Child(validValues, "DataSetReference") != null)
			{
				XmlElement r = Report.Child(validValues, "DataSetReference");
				parameter.m_validValues = new ValidValues();
				parameter.m_validValues.DataSetReference = new DataSetReference();
				parameter.m_validValues.DataSetReference.DataSetName = Report.Text(r, "DataSetName");
				parameter.m_validValues.DataSetReference.ValueField = Report.Text(r, "ValueField");
				parameter.m_validValues.DataSetReference.LabelField = Report.Text(r, "LabelField");
			}
			return parameter;
		}
	}

	/// <summary>
	/// Where a parameter's valid values come from.
	/// </summary>
	public class ValidValues
	{
		private DataSetReference m_dataSetReference;

		public DataSetReference DataSetReference { get { return m_dataSetReference; } set { m_dataSetReference = value; } }
	}

	/// <summary>
	/// A data set whose rows give a parameter's values and labels.
	/// </summary>
	public class DataSetReference
	{
		private string m_dataSetName;
		private string m_valueField;
		private string m_labelField;

		public string DataSetName { get { return m_dataSetName; } set { m_dataSetName = value; } }
		public string ValueField { get { return m_valueField; } set { m_valueField = value; } }
		public string LabelField { get { return m_labelField; } set { m_labelField = value; } }
	}
}
