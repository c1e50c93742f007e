using System;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Event data for a change of the cell matrix selection: the highest state the changed cells
	/// got, and the axis the selection runs along (Column or Row for a whole column or row, Both
	/// for a block of cells).
	/// </summary>
	internal class MatrixSelectionEventArgs : EventArgs
	{
		internal CellBase.CellSelectionState MaximumSelectionState;
		internal AxisOrientation SelectOrientation;

		internal MatrixSelectionEventArgs(CellBase.CellSelectionState maxState, AxisOrientation selectOrientation)
		{
			this.MaximumSelectionState = maxState;
			this.SelectOrientation = selectOrientation;
		}
	}
}
