/*
 * Exposes an ADOMD cell set as rows and columns for Reporting Services. The constructor sizes each
 * axis's columns from its first position. It then lays out either a matrix, where every
 * combination of axis positions is one row holding each axis's member columns plus the cell's
 * properties, or a table. In a table, each axis-1 position is a row and each axis-0 position
 * becomes a value column. Read fills m_cols for the current row and moves the shared m_posCounter
 * and m_cellCounter forward, setting m_finished after the last row. GetValue, GetName and
 * GetFieldType index arrays sized at construction.
 */
using System;
using Microsoft.AnalysisServices.AdomdClient;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using CYNEZA.Common.Utils;

using Microsoft.ReportingServices.DataProcessing;


namespace CYNEZA.IQ.ASPivot
{
	/// <summary>
	/// IDataReader interface which provides access to a forward-only and
	/// read-only data records. Based on a CellSet. Implements IDataReader and DataReaderFieldProperties.
	/// </summary>
	internal partial class ASPivotDataReader  : IDataReader, IDataReaderFieldProperties
	{
		/// <summary>
		/// readTable reads cell properties 1 through this value for each cell.
		/// </summary>
		private int m_fieldsPerPos                  = 1;                          // Columns per cell position, usually returns caption, unique name and depth
		/// <summary>
		/// Each level of depth adds this many non-breaking spaces before an axis-1 caption.
		/// </summary>
		private int m_spacesToIndent                = 1;                          // Number of characters to pad, for indenting purposes
		private CellSet m_cst;                                                    // The Cellset reference
		private int m_cellCounter                   = 0;                          // Current cell counter
		private int[] m_posCounter;                                               // Counter for each axis
		private int m_axisCount;                                                  // Axis count
		private int[] m_axisPositionCount;                                        // Position count, per axis
		private int[] m_axisMemberCount;                                          // Member count, per axis
		private int[] m_axisOutputFieldCount;                                     // Ouput columns per axis
		private bool m_finished                     = false;                      // Indicates if reading is complete
		private bool m_pivotResults                 = true;                       // Indicates if data is returned in matrix or table style format.
        private object[,] m_tableHeaders;                                         // Names for custom headers
		private string[] m_tableHeaderNames;                                      // Names for custom headers
				
		internal string[] m_names;                                        // Internal field names array
		internal Type[] m_types;                                          // Internal field types array
		internal object[] m_cols;                                         // Internal field data cache
		internal int m_fieldCount;                                        // Total field count

		private bool m_includeHierarchyNamesInFieldNames;
		public bool IncludeHierarchyNamesInFieldNames
		{
			get { return m_includeHierarchyNamesInFieldNames; }
			set { m_includeHierarchyNamesInFieldNames = value; }
		}

		private bool m_includeIsTotalFlags;
		public bool IncludeIsTotalFlags
		{
			get { return m_includeIsTotalFlags; }
			set { m_includeIsTotalFlags = value; }
		}

		private bool m_indentCaptions;
		public bool IndentCaptions
		{
			get { return m_indentCaptions; }
			set { m_indentCaptions = value; }
		}

        private bool m_licensed;

		/// <summary>
		/// Initializes a new instance of the CYNEZA.IQASPivot.ASPivotDataReader class for
		/// use with an existing CellSet, containing an MDX query result.
		/// </summary>
		/// <param name="cst">CellSet containing an MDX query result</param>
		/// <param name="licensed">Boolean to determine if the dataset is licensed</param>
		/// <param name="includeHierarchyNamesInFieldNames">Boolean to determine if dataset column names should include the full hierarchy</param>
		/// <param name="includeIsTotalFlags">Boolean to determine if additional column should be returned to indicate rows containing children</param>
		/// <param name="indentCaptions">Boolean to indicate whether dataset captions should be indented to convey depth</param>
		/// <param name="pivotResults">Boolean to indicate if data is returned in matrix or table style format</param>
        internal ASPivotDataReader(CellSet cst, bool licensed, bool includeHierarchyNamesInFieldNames,
			bool includeIsTotalFlags, bool indentCaptions, bool pivotResults)
		{
			m_includeHierarchyNamesInFieldNames = includeHierarchyNamesInFieldNames;
			m_includeIsTotalFlags = includeIsTotalFlags;
			m_indentCaptions = indentCaptions;
			m_pivotResults = pivotResults;

			m_cst = cst;
            m_licensed = licensed;

			m_axisCount = m_cst.Axes.Count;
			m_axisMemberCount = new int[m_axisCount];
			m_axisPositionCount = new int[m_axisCount];
			m_axisOutputFieldCount = new int[m_axisCount];
			m_posCounter = new int[m_axisCount];
			m_fieldCount = 0;

			// Calculate field counts
			for (int x=0; x<m_axisCount; x++)
			{
				Axis a = m_cst.Axes[x]; 
				m_axisPositionCount[x] = a.Positions.Count;
				// An axis gets three columns per member, for caption, unique name and depth, plus
				// that member's properties, plus one when total flags are on; only the first
				// position is examined. Example: two members with one property each and flags on
				// give 2*3+1+1+1 = 9. An axis with no positions gets 0.
				if (m_axisPositionCount[x] > 0)
				{
					m_axisMemberCount[x] = a.Positions[0].Members.Count;
					m_axisOutputFieldCount[x] = a.Positions[0].Members.Count * 3;
					foreach (Member m in a.Positions[0].Members)
					{
						if (m.MemberProperties.Count > 0)
						{
							m_axisOutputFieldCount[x] += m.MemberProperties.Count;
						}
					}
					if (m_includeIsTotalFlags)
					{
						m_axisOutputFieldCount[x] +=1;
					}
				}
			}

			if (m_pivotResults)
			{
				initMatrix();
			}
			else
			{
				initTable();
			}
		}

		private void initMatrix()
		{
			// af is the next free field index; it goes to getAxisFields for each axis and comes
			// back advanced.
			int af = 0;

			foreach (int fieldCountForAxis in m_axisOutputFieldCount)
			{
				m_fieldCount += fieldCountForAxis;
			}
			// Cell property 0 gets no column; properties 1 onward become value columns placed
			// after all axis columns.
			if (m_cst.Cells.Count > 0)
			{
				m_fieldCount += m_cst.Cells[0].CellProperties.Count-1;
			}

            m_names = new string[m_fieldCount];
            m_types = new Type[m_fieldCount];
            m_cols = new object[m_fieldCount];

			// Create field for each cell offsetted by the number
			// of axis dimensions
			foreach (Axis a in m_cst.Axes)
			{
				af = getAxisFields(af, a);
			}
			if (m_cst.Cells.Count > 0)
			{
				for (int x=1; x<m_cst.Cells[0].CellProperties.Count; x++)
				{
					m_types[af] = typeof(Object);
					m_names[af] = m_cst.Cells[0].CellProperties[x].Name;
					af++;
				}
			}
		}

		bool IDataReader.Read()
		{
			// Indicates if there is more data to read
			if (m_finished)
			{
				return false;
			}

			if (m_pivotResults)
			{
				readMatrix();
			}
			else
			{
				readTable();
			}
			return true;
		}
		
		private void readTable()
		{
			int colCount = 0;

			// One row per axis-1 position: its member columns come first, then one value per
			// axis-0 position. With several fields per position, the cell counter is rewound by
			// the axis-0 count so the same cells give their next property. Example: 3 axis-0
			// positions and 2 fields read property 1 of cells 0 to 2, then property 2 of the same
			// cells.
			if (m_cst.Axes.Count > 0)
			{
				if (m_cst.Axes.Count > 1)
				{
					colCount = getAxisValues(1, colCount);
				}
				
				// Capture all field values for each cell
				for (int x=1; x<=m_fieldsPerPos; x++)
				{
					if (m_cst.Cells.Count > 0)
					{
						foreach (Position p in m_cst.Axes[0].Positions)
						{
							Cell cl = m_cst.Cells[m_cellCounter];
							if (m_licensed)
							{
								m_cols[colCount] = cl.CellProperties[x].Value;
							}
							else
							{
								m_cols[colCount] = "#LICENSE!";
							}
							m_cellCounter++;
							colCount++;
						}
						if (x < m_fieldsPerPos)
						{
							m_cellCounter = m_cellCounter-m_axisPositionCount[0];
						}
						// Check for cell read eof
						if (m_cellCounter >= m_cst.Cells.Count)
						{
							m_finished = true;
						}
					}
				}

				// Check for axis read eof
				if (m_cst.Axes.Count > 1)
				{
					// Axis
					m_posCounter[1]++;
					if (m_posCounter[1] >= m_axisPositionCount[1])
					{
						m_finished = true;
						return;
					}
				}
				else
				{
					// No axis, so end here
					m_finished = true;
					return;
				}
			}
			else
			{
				// No axes, make columns from cells
				for (int x=1; x<=m_fieldsPerPos; x++)
				{
					if (m_licensed)
					{
						m_cols[colCount] = m_cst.Cells[0].CellProperties[x].Value;
					}
					else
					{
						m_cols[colCount] = "#LICENSE!";
					}
					colCount++;
				}
				m_finished = true;
			}

		}

		private void readMatrix()
		{
			int colCount = 0;

			// Read Axes (if any)
			// -------------------------
			if (m_cst.Axes.Count > 0)
			{
				for (int x=0; x<m_axisCount; x++)
				{
					colCount = getAxisValues(x, colCount);
				}
				// Positions advance like an odometer with axis 0 fastest: when an axis wraps to 0
				// the next one steps, and a wrap of the last axis ends reading. Example: 2
				// positions on axis 0 and 3 on axis 1 give rows
				// (0,0),(1,0),(0,1),(1,1),(0,2),(1,2).
				for (int cnt=0; cnt<m_axisCount; cnt++)
				{
					m_posCounter[cnt]++;
					if (m_posCounter[cnt] < m_axisPositionCount[cnt])
					{
						break;
					}
					m_posCounter[cnt] = 0;

					// Check for axis read eof
					if (cnt == m_axisCount-1)
					{
						m_finished = true;
					}
				}
			}

			// Read Cells
			// -------------------------
			if (m_cst.Cells.Count > 0)
			{
				// Fields
				Cell c = m_cst.Cells[m_cellCounter];
				// Cells are taken one per row in ordinal order, where axis 0 varies fastest, so
				// each row meets its own cell. Property 0 is skipped to match initMatrix. An
				// unlicensed reader puts the "#LICENSE!" placeholder in every value column.
				for (int x=1; x<c.CellProperties.Count; x++)
				{
					if (m_licensed)
					{
						m_cols[colCount] = c.CellProperties[x].Value;
					}
					else
					{
						m_cols[colCount] = "#LICENSE!";
					}
					colCount++;
				}
				
				m_cellCounter++;

				// Check for cell read eof
				if (m_cellCounter == m_cst.Cells.Count)
				{
					m_finished = true;
				}
			}
		}

		/// <summary>
		/// Writes the current position's member columns starting at fieldCounter and returns the
		/// index after the last one written, so calls for several axes chain.
		/// </summary>
		private int getAxisValues(int axisNumber, int fieldCounter)
		{
			Axis a = m_cst.Axes[axisNumber];
			if (a.Positions.Count > 0)
			{
				Position p = a.Positions[m_posCounter[axisNumber]];
				foreach (Member m in p.Members)
				{
					if (m_indentCaptions && axisNumber == 1)
					{
						// Only axis-1 captions are indented, padded on the left with non-breaking
						// spaces; at depth 2 with one space per level, 'Q1' gets two spaces in
						// front.
						m_cols[fieldCounter] = m.Caption.PadLeft((m.LevelDepth * m_spacesToIndent) + m.Caption.Length, '\u00A0');
					}
					else
					{
						m_cols[fieldCounter] = m.Caption;
					}
					fieldCounter++;
					m_cols[fieldCounter] = m.UniqueName;
					fieldCounter++;
					m_cols[fieldCounter] = m.LevelDepth;
					fieldCounter++;

					if (m.MemberProperties.Count > 0)
					{
						for (int cnt=0; cnt<m.MemberProperties.Count; cnt++)
						{
							m_cols[fieldCounter] = m.MemberProperties[cnt].Value;
							fieldCounter++;
						}
					}
				}
				// The flag is true when the position's last member has children and a neighbouring
				// position's last member names it as parent. The first position checks the next
				// one, the last checks the previous one, and middle positions check both. With a
				// single position nothing is written, but the index still advances so later
				// columns keep their places.
				if (m_includeIsTotalFlags)
				{
					if (a.Positions.Count > 1)
					{
						int lastMemberInPositionIndex = p.Members.Count-1;
						Member lastMemberInPosition = p.Members[lastMemberInPositionIndex];

						if (m_posCounter[axisNumber] == 0)
						{
							// First
							if (lastMemberInPosition.ChildCount > 0
								&& a.Positions[m_posCounter[axisNumber]+1].Members[lastMemberInPositionIndex].Parent != null
								&& a.Positions[m_posCounter[axisNumber]+1].Members[lastMemberInPositionIndex].Parent.UniqueName == lastMemberInPosition.UniqueName)
							{
								m_cols[fieldCounter] = true;
							}
							else
							{
								m_cols[fieldCounter] = false;		
							}
						}
						else if (m_posCounter[axisNumber] < m_axisPositionCount[axisNumber]-1)
						{
							// Middle
							if (lastMemberInPosition.ChildCount > 0
								&& a.Positions[m_posCounter[axisNumber]+1].Members[lastMemberInPositionIndex].Parent != null
								&& a.Positions[m_posCounter[axisNumber]+1].Members[lastMemberInPositionIndex].Parent.UniqueName == lastMemberInPosition.UniqueName)
							{
								m_cols[fieldCounter] = true;
							}
							else if (
								lastMemberInPosition.ChildCount > 0
								&& a.Positions[m_posCounter[axisNumber]-1].Members[lastMemberInPositionIndex].Parent != null
								&& a.Positions[m_posCounter[axisNumber]-1].Members[lastMemberInPositionIndex].Parent.UniqueName == lastMemberInPosition.UniqueName)
							{
								m_cols[fieldCounter] = true;
							}
							else
							{
								m_cols[fieldCounter] = false;		
							}
						}
						else
						{
							// Last
							if (
								lastMemberInPosition.ChildCount > 0
								&& a.Positions[m_posCounter[axisNumber]-1].Members[lastMemberInPositionIndex].Parent != null
								&& a.Positions[m_posCounter[axisNumber]-1].Members[lastMemberInPositionIndex].Parent.UniqueName == lastMemberInPosition.UniqueName)
							{
								m_cols[fieldCounter] = true;
							}
							else
							{
								m_cols[fieldCounter] = false;		
							}
						}
					}
					fieldCounter++;
				}
			}
			return fieldCounter;
		}

		string IDataReader.GetName(int fieldIndex)
		{
			return m_names[fieldIndex];
		}

		Type IDataReader.GetFieldType(int fieldIndex)
		{
			return m_types[fieldIndex];
		}

		object IDataReader.GetValue(int fieldIndex)
		{
			return m_cols[fieldIndex];
		}

		int IDataReader.GetOrdinal(string fieldName)
		{
			// Gives -1 for a name that matches no field.
			return Array.IndexOf<string>(m_names, fieldName);
		}

		int IDataReader.FieldCount
		{
			get { return m_fieldCount; }
		}

		int IDataReaderFieldProperties.GetPropertyCount(int fieldIndex)
		{
			int propCount = 0;

			// Only the table layout with one or two axes has properties: value columns, those past
			// axis 1's columns, each report one property per axis-0 column. The matrix layout
			// reports 0.
			if (!m_pivotResults && m_axisCount > 0)
			{
				if (m_axisCount == 1 || (m_axisCount == 2 && fieldIndex >= m_axisOutputFieldCount[1]))
				{
					propCount = m_axisOutputFieldCount[0];
				}
			}

			return propCount;
        }

		string IDataReaderFieldProperties.GetPropertyName(int fieldIndex, int propertyIndex)
		{
			return m_tableHeaderNames[propertyIndex];
        }
	
		object IDataReaderFieldProperties.GetPropertyValue(int fieldIndex, int propertyIndex)
		{
			// Field indexes are shifted past axis 1's columns, so the first value column reads row
			// 0 of m_tableHeaders.
			return m_tableHeaders[fieldIndex - (m_axisCount > 1 ? m_axisOutputFieldCount[1] : 0), propertyIndex];
        }

		void IDisposable.Dispose()
		{
		}

        /// <summary>
        /// Dots and slashes become underscores, and spaces, square brackets and parentheses are
        /// removed, so '[Date].[Calendar Year]' becomes 'Date_CalendarYear'.
        /// </summary>
        private string RemoveIllegalCharacters(string strIn)
        {
            strIn = Regex.Replace(strIn, @"[\.\/]", "_");
            strIn = Regex.Replace(strIn, @"[\ \[\(\)\]]", "");
            return strIn;
        }

        /// <summary>
        /// Takes the member's level name and drops its last '].[' segment before cleaning, so
        /// '[Date].[Calendar].[Year]' becomes 'Date_Calendar'; a name without that separator is
        /// only cleaned.
        /// </summary>
        private string getHierarchyName(Member m)
        {
            string strName = m.LevelName;

            if (strName.LastIndexOf("].[") > 0)
            {
                strName = RemoveIllegalCharacters(strName.Substring(0, strName.LastIndexOf("].[")));
            }
            else
            {
                strName = RemoveIllegalCharacters(strName);
            }
            return strName;
        }


    }
}
