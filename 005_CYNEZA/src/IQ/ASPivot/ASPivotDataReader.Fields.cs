using System;
using Microsoft.AnalysisServices.AdomdClient;

namespace CYNEZA.IQ.ASPivot
{
	/// <summary>
	/// The field layout of the reader: names and types of the axis fields, and the table layout.
	/// </summary>
	internal partial class ASPivotDataReader
	{
		/// <summary>
		/// Names and types the fields of one axis from its first position, in the order
		/// getAxisValues fills them: caption, unique name and level depth of each member, then
		/// its member properties, then the IsTotal flag. Returns the next field index.
		/// </summary>
		private int getAxisFields(int fieldIndex, Axis a)
		{
			if (a.Positions.Count > 0)
			{
				foreach (Member m in a.Positions[0].Members)
				{
					string prefix = m_includeHierarchyNamesInFieldNames ? getHierarchyName(m) + "_" : "";
					addField(ref fieldIndex, prefix + "Caption", typeof(string));
					addField(ref fieldIndex, prefix + "UniqueName", typeof(string));
					addField(ref fieldIndex, prefix + "LevelDepth", typeof(int));
					for (int cnt=0; cnt<m.MemberProperties.Count; cnt++)
					{
						addField(ref fieldIndex, prefix + RemoveIllegalCharacters(m.MemberProperties[cnt].Name), typeof(object));
					}
				}
				if (m_includeIsTotalFlags)
				{
					addField(ref fieldIndex, "IsTotal", typeof(bool));
				}
			}
			return fieldIndex;
		}

		/// <summary>
		/// Field names must be unique in a data set, so a name already taken gets the field's index.
		/// </summary>
		private void addField(ref int fieldIndex, string name, Type type)
		{
			if (Array.IndexOf<string>(m_names, name) >= 0)
			{
				name += fieldIndex.ToString();
			}
			m_names[fieldIndex] = name;
			m_types[fieldIndex] = type;
			fieldIndex++;
		}

		/// <summary>
		/// Table layout: one row per position of axis 1, with its member fields, then one field per
		/// cell property and axis-0 position, in the order readTable fills them. The fields of each
		/// axis-0 position are given as the field properties of its columns.
		/// </summary>
		private void initTable()
		{
			m_fieldsPerPos = m_cst.Cells.Count > 0 ? m_cst.Cells[0].CellProperties.Count - 1 : 0;
			int rowFields = m_axisCount > 1 ? m_axisOutputFieldCount[1] : 0;
			int positions = m_axisCount > 0 ? m_axisPositionCount[0] : 1;
			int headerFields = m_axisCount > 0 ? m_axisOutputFieldCount[0] : 0;

			m_fieldCount = rowFields + positions * m_fieldsPerPos;
			m_names = new string[m_fieldCount];
			m_types = new Type[m_fieldCount];
			m_cols = new object[Math.Max(m_fieldCount, headerFields)];

			int af = 0;
			if (m_axisCount > 1)
			{
				af = getAxisFields(af, m_cst.Axes[1]);
			}
			for (int x=1; x<=m_fieldsPerPos; x++)
			{
				for (int p=0; p<positions; p++)
				{
					string name = m_axisCount > 0 ? positionName(m_cst.Axes[0].Positions[p]) : "Value";
					if (x > 1)
					{
						name += "_" + RemoveIllegalCharacters(m_cst.Cells[0].CellProperties[x].Name);
					}
					addField(ref af, name, typeof(object));
				}
			}

			if (m_axisCount > 0)
			{
				string[] names = m_names;
				Type[] types = m_types;
				m_names = new string[headerFields];
				m_types = new Type[headerFields];
				getAxisFields(0, m_cst.Axes[0]);
				m_tableHeaderNames = m_names;
				m_names = names;
				m_types = types;

				m_tableHeaders = new object[positions * m_fieldsPerPos, headerFields];
				for (int p=0; p<positions; p++)
				{
					m_posCounter[0] = p;
					getAxisValues(0, 0);
					for (int x=0; x<m_fieldsPerPos; x++)
					{
						for (int k=0; k<headerFields; k++)
						{
							m_tableHeaders[x * positions + p, k] = m_cols[k];
						}
					}
				}
				m_posCounter[0] = 0;
			}
		}

		private string positionName(Position p)
		{
			string name = "";
			foreach (Member m in p.Members)
			{
				name += (name.Length > 0 ? "_" : "") + RemoveIllegalCharacters(m.Caption);
			}
			return name;
		}
	}
}
