using System;
using CYNEZA.DocModel.Drawing;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// Property-grid drop-down for the width of a chart's axis lines; the same list of widths as
	/// LineWidthEditor.
	/// </summary>
	public class AxisWidthEditor : LineWidthEditor
	{
	}
}
