/*
 * Windows Forms tree nodes. OlapTreeNode carries a SelectionTreeNode and copies that node's
 * UniqueName into Name, so the tree can find it by key. FfTreeNode is a plain text node.
 */
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Summary description for TreeNode.
	/// </summary>
	internal class OlapTreeNode : System.Windows.Forms.TreeNode
	{
		internal OlapTreeNode(SelectionTreeNode data) : base()
		{
			m_data = data;
			// With null data Name keeps its default, and Data returns null.
			if(data != null)
			{	
				this.Name = data.UniqueName;
			}
		}
		
		internal OlapTreeNode(string text, SelectionTreeNode data) : base(text)
		{
			m_data = data;
			if(data != null)
			{	
				this.Name = data.UniqueName;
			}
		}
		
		internal OlapTreeNode(string text, int imageIndex, int selectedImageIndex, SelectionTreeNode data) : base(text, imageIndex, selectedImageIndex)
		{
			m_data = data;
			if(data != null)
			{	
				this.Name = data.UniqueName;
			}
		}
		
		internal OlapTreeNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children, SelectionTreeNode data) : base(text, imageIndex, selectedImageIndex, children)
		{
			m_data = data;
			if(data != null)
			{	
				this.Name = data.UniqueName;
			}
		}

		internal OlapTreeNode(string text, System.Windows.Forms.TreeNode[] children, SelectionTreeNode data) : base(text, children)
		{
			m_data = data;
			if(data != null)
			{	
				this.Name = data.UniqueName;
			}
		}


		private SelectionTreeNode m_data;
		/// <summary>
		/// Data is read-only; the link to the SelectionTreeNode is fixed when the node is
		/// constructed.
		/// </summary>
		internal SelectionTreeNode Data { get { return m_data; }}
		
	}
	internal class FfTreeNode : System.Windows.Forms.TreeNode
	{
		internal FfTreeNode(string text) : base(text)
		{

		}
		
	}
}
