/*
 * Holds a fixed grid of DataField cells indexed [column,row]: a dead top-left corner, column-label
 * rows across the top, row-label columns down the left, and data cells. The grid size comes from
 * four counts, where ColumnCount is the row-label columns plus the data columns and RowCount is
 * the column-label rows plus the data rows. The sizing constructor builds the grid, Load rebuilds
 * it from XML written by Save, and Copy rebuilds it from another IDataSet. The parameterless
 * constructor leaves the grid null, so GetData returns a placeholder and NoData is true until Load
 * or Copy runs. The query, action, parameter and data-source members return fixed values, show a
 * message box or throw.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace CYNEZA.DocModel.DocTable 
{
	public class UserDataSet : IDataSet
	{
		// These fields count the user areas, EXCLUDING the data labels
		private int m_columnDataCount;			// Count of column cells containing data
		private int m_rowDataCount;				// Count of row cells containing data
		/// <summary>
		/// The code compares this count against row ordinals, so it is the number of label rows at
		/// the top of the grid, and it adds to RowCount.
		/// </summary>
		private int m_columnLabelCount;			// Count of columns for row label groups
		/// <summary>
		/// The code compares this count against column ordinals, so it is the number of label
		/// columns at the left, and it adds to ColumnCount.
		/// </summary>
		private int m_rowLabelCount;			// Count of rows for column label groups
		private string m_caption = "User DataSet";
		private bool m_valid = true;

		/// <summary>
		/// The array's dimensions are ColumnCount by RowCount and must be rebuilt whenever any of
		/// the four counts changes.
		/// </summary>
		private DataField[,] m_cells; 

		public UserDataSet(){}

		public event EventHandler Change;
		public event EventHandler Executed;

		/// <summary>
		/// The row label count comes before the column label count here. For example, (3,2,1,1)
		/// gives 4 columns and 3 rows: [0,0] is dead, [1..3,0] are column labels, [0,1..2] are row
		/// labels, and the remaining 6 cells are data.
		/// </summary>
		public UserDataSet(int columnDataCount, int rowDataCount, int rowLabelCount, int columnLabelCount)
		{
			m_columnDataCount = columnDataCount;
			m_rowDataCount = rowDataCount;
			m_columnLabelCount = columnLabelCount;
			m_rowLabelCount = rowLabelCount;
			m_cells = new DataField[this.ColumnCount,this.RowCount];

			for (int colOrd = 0; colOrd < this.ColumnCount; colOrd++ )
			{
				for(int rowOrd = 0; rowOrd < this.RowCount; rowOrd++)
				{
					m_cells[colOrd,rowOrd] = new DataField();
					// This is the upper left area, formed by the intersection of the row and column labels
					if ( colOrd < m_rowLabelCount && rowOrd < m_columnLabelCount)
					{
						// This test runs first so that corner cells are not classed as labels by
						// the later branches.
						m_cells[colOrd,rowOrd].FieldType = DataField.DataFieldType.DeadCell;
					}
					else if (rowOrd < m_columnLabelCount)
					{
						// This branch is reached only for columns past the row labels, so these
						// are the label cells in the top rows.
						m_cells[colOrd,rowOrd].FieldType = DataField.DataFieldType.ColumnLabel;
					}
					else if (colOrd < m_rowLabelCount)
					{
						m_cells[colOrd,rowOrd].FieldType = DataField.DataFieldType.RowLabel;
					}
					else 
					{
						// Data cells start at zero as a float, while label and dead cells keep the
						// DataField defaults.
						m_cells[colOrd,rowOrd].Data = 0.0f;
						m_cells[colOrd,rowOrd].FieldType = DataField.DataFieldType.DataCell;
					}

				}
			}

		}

		private ArrayList m_errorCollection = new ArrayList();
		#region IDataSet Members
		/// <summary>
		/// The getter always returns null, and the setter throws, so callers must not assign a
		/// source.
		/// </summary>
		public IDataSource DataSource
		{
			get{ return null;}
			set{throw new Exception("The UserDataSet class does not support the IDataSet.IDataSource property."); }
		}

		public bool HasLinks
		{
			get{return false;}
			
		}
	
		/// <summary>
		/// The DebugQueryInfo property returns a string containing information
		/// about the IQueryInfo, used to debug add-in queries.  
		/// </summary>
		public string DebugQueryInfo
		{
			get{ return "UserDataSet - does not support debug query info";}
		}

		/// <summary>
		/// Returns a short one line string used to describe the dataset.
		/// </summary>
		public string Summary 
		{
			get{return "UserDataSet";}
		}

		/// <summary>
		/// Indicates whether the dataset can store edits.
		/// </summary>
		public bool SupportsEdits
		{
			get
			{
				return true;
			}
		}

		public ArrayList ErrorCollection
		{
			get{return m_errorCollection;}
		}

		
		public int ColumnLabelCount
		{
			get{ return m_columnLabelCount; }
		}

		public RowColumnAttributes LabelColumnAttributes
		{
			get
			{
				RowColumnAttributes attr = new RowColumnAttributes();
				attr.AutoSize = RowColumnSize.LargestAny;
				attr.Label = true;
				return attr;
			}
		}

		public RowColumnAttributes DataColumnAttributes
		{
			get
			{
				RowColumnAttributes attr = new RowColumnAttributes();
				attr.AutoSize = RowColumnSize.MinWidthString;
				return attr;
			}
		}

		public int RowLabelCount
		{
			get{ return m_rowLabelCount; }
		}

		public int RowCount
		{
			// The column labels occupy rows at the top, so their count is added to the data rows.
			get{ return m_columnLabelCount + m_rowDataCount; }
		}

		public int ColumnCount
		{
			// The row labels occupy columns at the left, so their count is added to the data
			// columns.
			get{return m_rowLabelCount + m_columnDataCount;}
		}

		/// <summary>
		/// Indexes outside the grid throw from the array access. Before any grid exists, a new
		/// placeholder at level 0 with the text "No Data" is returned.
		/// </summary>
		public DataField GetData(int column, int row)
		{
			if ( m_cells != null )
				return m_cells[column,row];
			else
			{
				DataField result = new DataField();
				result.Level = 0;
				result.Data = "No Data";
				return result;
			}
		}

		/// <summary>
		/// Only Data is written here; FieldType is left alone and Change is not raised.
		/// </summary>
		public void UpdateCell(int column, int row, object value)
		{
			m_cells[column,row].Data = value;
		}

		public ProtectionLevel GetProtectionLevel(int column, int Row)
		{
			// Every cell reports Protected, whatever its position.
			return ProtectionLevel.Protected;
		}

		private ProgressManager m_progressManager;
		public ProgressManager ProgressManager 
		{
			get{ return m_progressManager;} 
			set{ m_progressManager = value;}
		}

		#endregion

		public string Caption
		{
			get{return m_caption;}
			set{m_caption = value;}
		}

		public DialogResult ShowQueryDialog(QueryMode mode, DocTable table)
		{
			return MessageBox.Show("It is not possible to edit the contents of a user dataset.", "User DataSet", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public DialogResult ShowQueryDialog(QueryMode mode)
		{
			return MessageBox.Show("It is not possible to edit the contents of a user dataset.", "User DataSet", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public bool Valid 
		{
			get 
			{
				return m_valid;
			}
		}

		public bool NoData 
		{
			get 
			{
				// Length is the product of both dimensions, so NoData is true only when the grid
				// is unbuilt or a dimension is zero. A grid with labels but no data rows or
				// columns is not reported as empty.
				if(m_cells == null || m_cells.Length == 0) 
					return true;
				else 
					return false;
			}
		}

		public void Execute()
		{
		}

		/// <summary>
		/// The element written here is named after the runtime type, carries the four counts and
		/// the caption as attributes, and holds a "cells" child with one saved element per cell.
		/// The method returns null, not the new element.
		/// </summary>
		public XmlElement Save(XmlElement parent)
		{
			XmlElement element = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(element,parent.LastChild);
			
			element.SetAttribute("rowDataCount",m_rowDataCount.ToString());
			element.SetAttribute("columnDataCount",m_columnDataCount.ToString());
			element.SetAttribute("rowLabelCount",m_rowLabelCount.ToString());
			element.SetAttribute("columnLabelCount",m_columnLabelCount.ToString());
			element.SetAttribute("caption",m_caption);

			XmlElement cells = parent.OwnerDocument.CreateElement("cells");
			element.InsertAfter(cells,element.LastChild);

			for ( int colInd = 0; colInd < this.ColumnCount; colInd++ )
			{
				for (int rowInd = 0; rowInd < this.RowCount; rowInd++)
				{
					element = m_cells[colInd,rowInd].Save(cells);
					// The ordinals let Load place each cell back in its slot, whatever order the
					// elements appear in.
					element.SetAttribute("columnOrdinal",colInd.ToString());
					element.SetAttribute("rowOrdinal",rowInd.ToString());
				}
			}
			
			return null;
		}


		/// <summary>
		/// Attributes may come in any order; unknown ones are ignored, and missing ones keep their
		/// current values. A non-numeric count makes Int32.Parse throw.
		/// </summary>
		public void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			foreach ( XmlAttribute at in parent.Attributes )
			{
				switch ( at.Name )
				{
					case "columnDataCount":
					{
						m_columnDataCount = Int32.Parse(at.Value);
						break;
					}
					case "rowDataCount":
					{
						m_rowDataCount = Int32.Parse(at.Value);
						break;
					}
					case "columnLabelCount":
					{
						m_columnLabelCount = Int32.Parse(at.Value);
						break;
					}
					case "rowLabelCount":
					{
						m_rowLabelCount = Int32.Parse(at.Value);
						break;
					}
					case "caption":
					{
						m_caption = at.Value;
						break;
					}
				}
			}
			
			// The grid is sized only after all four counts are read, since both dimensions depend
			// on them.
			m_cells = new DataField[this.ColumnCount,this.RowCount];

			for ( int colInd = 0; colInd < this.ColumnCount; colInd++ )
			{
				for ( int rowInd = 0; rowInd < this.RowCount; rowInd++ )
				{
					// Cells with no matching element in the XML stay as default DataFields.
					m_cells[colInd,rowInd] = new DataField();
				}
			}
			
			foreach ( XmlElement child in parent.ChildNodes )
			{
				switch ( child.Name )
				{
					case "cells":
					{
						foreach ( XmlElement cell in child.ChildNodes )
						{
							// Both ordinals must fall inside the grid sized from the attributes,
							// or the indexing throws.
							int colOrd = Int32.Parse(cell.GetAttribute("columnOrdinal"));
							int rowOrd = Int32.Parse(cell.GetAttribute("rowOrdinal"));
							m_cells[colOrd,rowOrd].Load(cell,version);
						}
						break;
					}
				}
			}
		}

		public void Fill() { }

		protected virtual void InvokeChange(EventArgs e) 
		{
			if ( Change != null )
			{
				Change(this,e);
			}
		}

		internal void InvokeExecuted()
		{
			if ( Executed != null )
				Executed(this,EventArgs.Empty);
		}

		public void Copy(IDataSet fromDataset)
		{
			// The data counts are derived by subtracting the label counts from the source totals.
			// For example, a source with 5 columns and 2 row-label columns gives 3 data columns.
			m_columnDataCount = fromDataset.ColumnCount - fromDataset.RowLabelCount;
			m_rowDataCount = fromDataset.RowCount - fromDataset.ColumnLabelCount;
			m_columnLabelCount = fromDataset.ColumnLabelCount;
			m_rowLabelCount = fromDataset.RowLabelCount;
			m_caption = fromDataset.Caption;
			// The grid is rebuilt to the source's total size, so the indexes used below match the
			// source's GetData coordinates.
			m_cells = new DataField[this.ColumnCount, this.RowCount];

			for ( int colInd = 0; colInd < this.ColumnCount; colInd++ )
			{
				for ( int rowInd = 0; rowInd < this.RowCount; rowInd++ )
				{
					m_cells[colInd,rowInd] = new DataField();
					// Caption, Data, Level, FieldType and the property entries are copied one
					// field at a time.
					DataField dataField = fromDataset.GetData(colInd,rowInd);
					m_cells[colInd,rowInd].FieldType = dataField.FieldType;
					m_cells[colInd,rowInd].Caption = dataField.Caption;
					m_cells[colInd,rowInd].Data = dataField.Data;
					m_cells[colInd,rowInd].Level = dataField.Level;
					if ( dataField.Properties != null )
					{
						for ( int propInd = 0; propInd < dataField.Properties.Count; propInd++ )
						{
							// Entries are copied by position, reading the key and the value at
							// each index of the source's list.
							m_cells[colInd,rowInd].Properties.Add(dataField.Properties.GetKey(propInd),dataField.Properties.GetByIndex(propInd));
						}
					}
				}
			}
		}

		public void DoAction(DataSetAction action, int ColumnOrdinal, int RowOrdinal, object data)
		{
			// This always throws; SupportsAction and ActionEnabled report false for every cell and
			// action.
			throw new Exception("CYNEZA.DocModel.DocTable.UserDataSet.DoAction has been called.");
		}


		public void GetParameters(SortedList parameters)
		{
			MessageBox.Show("UserDataSet::GetParameters is not yet implemented!");
		}

		public void SetParameters(SortedList parameters)
		{
			MessageBox.Show("UserDataSet::GetParameters is not yet implemented!");
		}

		public bool SupportsAction(DataSetAction action, int ColumnOrdinal, int RowOrdinal)
		{
			return false;
		}

		public bool ActionEnabled(DataSetAction action, int ColumnOrdinal, int RowOrdinal)
		{
			return false;
		}

		public object[] GetInfo(string request, object[] parms)
		{
			// The same one-element string array is returned for every request, and parms is not
			// read.
			string[] result = new string[1];
			result[0] = "Requested information is not available.";
			return result;
		}
	}
}
