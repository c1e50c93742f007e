/*
 * Keeps the list of selected axis label cells and pushes a selection state onto them.
 */
using System;
using System.Collections;

namespace CYNEZA.Olap.UI
{
	internal class AxisSelection
	{
		private ArrayList m_selections = new ArrayList();

		internal AxisSelection()
		{
		}

		internal ArrayList Selections
		{
			get{return m_selections;}
		}

		internal bool Contains(AxisLabelCell cell)
		{
			return m_selections.Contains(cell);
		}

		/// <summary>
		/// The state is applied even when the cell is already listed, but the cell is stored only
		/// once.
		/// </summary>
		internal void Add(AxisLabelCell cell, CellBase.CellSelectionState state)
		{
			cell.SelectionState = state;
			if (!m_selections.Contains(cell))
				m_selections.Add(cell);
		}

		/// <summary>
		/// Only empties the list; the cells keep whatever SelectionState they last had.
		/// </summary>
		internal void Clear()
		{
			m_selections.Clear();
		}

		internal void SelectCells(CellBase.CellSelectionState state)
		{
			for (int i = 0; i < m_selections.Count; i++)
			{
				((AxisLabelCell)m_selections[i]).SelectionState = state;
			}
		}
	}
}
