/*
 * Extends the standard WinForms tree node so that each node carries a SelectionTreeNode alongside
 * its text, images and children. Every constructor passes its display arguments to the base node
 * and stores the given object, which callers read back through Data.
 */
using System.Windows.Forms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;

using CYNEZA.Olap.Plugin.Api;
using Microsoft.AnalysisServices;

namespace CYNEZA.Olap
{
	/// <summary>
	/// A tree node which contains a complex data object
	/// </summary>
	internal class DimensionTreeNode : System.Windows.Forms.TreeNode
	{
		/// <summary>
		/// Set by whichever constructor is used and never changed afterwards, since Data has no
		/// setter; it holds null if the caller passed null.
		/// </summary>
		private SelectionTreeNode m_data;
		internal DimensionTreeNode(SelectionTreeNode data)
			: base()
		{
			m_data = data;
		}

		internal DimensionTreeNode(string text, SelectionTreeNode data)
			: base(text)
		{
			m_data = data;
		}

		internal DimensionTreeNode(string text, int imageIndex, int selectedImageIndex, SelectionTreeNode data)
			: base(text, imageIndex, selectedImageIndex)
		{
			m_data = data;
		}

		internal DimensionTreeNode(string text, int imageIndex, int selectedImageIndex, System.Windows.Forms.TreeNode[] children, SelectionTreeNode data)
			: base(text, imageIndex, selectedImageIndex, children)
		{
			m_data = data;
		}

		internal DimensionTreeNode(string text, System.Windows.Forms.TreeNode[] children, SelectionTreeNode data)
			: base(text, children)
		{
			m_data = data;
		}

		internal SelectionTreeNode Data
		{
			get { return m_data; }
		}
	}
}
