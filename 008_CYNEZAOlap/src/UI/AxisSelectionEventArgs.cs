/*
 * Event data pairing a maximum cell selection state with an axis orientation; the constructor
 * stores both unchanged in fields that stay writable afterwards.
 */
using System;
using Microsoft.AnalysisServices.AdomdClient;
using System.Data.OleDb;
using ADODB;

namespace CYNEZA.Olap.UI
{
	internal class AxisSelectionEventArgs : EventArgs
	{
		internal CellBase.CellSelectionState MaximumSelectionState;
		internal AxisOrientation SelectOrientation;

		internal AxisSelectionEventArgs(CellBase.CellSelectionState maxState,AxisOrientation selectOrientation)
		{
			this.MaximumSelectionState = maxState;
			this.SelectOrientation = selectOrientation;
		}
	}
}
