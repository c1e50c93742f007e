using System.Windows.Forms;

namespace CYNEZA.Olap.UI.AdvancedSelection
{
	/// <summary>
	/// Diagram of a small member tree (one root, three children, nine grandchildren, and a row
	/// below) on which each advanced-selection function marks the members it selects; see
	/// Set.ConfigureTreeControl. The nodes, the accessors and ClearAll are in the designer half.
	/// </summary>
	public partial class AdvancedSelectionTreeControl : UserControl
	{
	}
}
