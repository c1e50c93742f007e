/*
 * An empty WinForms user control whose constructor does nothing.
 */
using System.Windows.Forms;

namespace CYNEZA.Olap.Sap
{
	public class SapMemberSelectionControl : UserControl
	{
		public SapMemberSelectionControl()
		{
		}
	}
}
