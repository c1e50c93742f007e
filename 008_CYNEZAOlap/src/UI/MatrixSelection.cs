using System;
using System.Collections;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// One rectangular block of selected cells in the cell matrix. The bounds are column and row
	/// ordinals, inclusive; the cells are kept once each, in the order added.
	/// </summary>
	internal class MatrixSelection
	{
		private ArrayList m_selections = new ArrayList();
		private int m_lowestColumn;
		private int m_lowestRow;
		private int m_highestColumn;
		private int m_highestRow;

		internal MatrixSelection(int lowestColumn, int lowestRow, int highestColumn, int highestRow)
		{
			m_lowestColumn = lowestColumn;
			m_lowestRow = lowestRow;
			m_highestColumn = highestColumn;
			m_highestRow = highestRow;
		}

		internal int LowestColumn
		{
			get { return m_lowestColumn; }
			set { m_lowestColumn = value; }
		}

		internal int LowestRow
		{
			get { return m_lowestRow; }
			set { m_lowestRow = value; }
		}

		internal int HighestColumn
		{
			get { return m_highestColumn; }
			set { m_highestColumn = value; }
		}

		internal int HighestRow
		{
			get { return m_highestRow; }
			set { m_highestRow = value; }
		}

		/// <summary>
		/// The MatrixCell objects of the selection.
		/// </summary>
		internal ArrayList Selections
		{
			get { return m_selections; }
		}

		/// <summary>
		/// Marks the cell with the state and adds it unless it is already in the selection, so a
		/// selection dragged larger only gains the new cells.
		/// </summary>
		internal void Add(MatrixCell cell, CellBase.CellSelectionState state)
		{
			cell.SelectionState = state;
			if (!m_selections.Contains(cell))
				m_selections.Add(cell);
		}

		/// <summary>
		/// Gives every cell of the selection the state, e.g. NotSelected when it is cleared.
		/// </summary>
		internal void SelectCells(CellBase.CellSelectionState state)
		{
			for (int i = 0; i < m_selections.Count; i++)
			{
				((MatrixCell)m_selections[i]).SelectionState = state;
			}
		}
	}
}
