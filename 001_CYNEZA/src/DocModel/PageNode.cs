namespace CYNEZA.DocModel
{
	/// <summary>
	/// A tree node that carries one page of a section. A null PageInfo marks a placeholder node.
	/// </summary>
	public class PageNode : System.Windows.Forms.TreeNode
	{
		private PageInfo m_pageInfo;

		public PageNode(string text, int imageIndex, int selectedImageIndex,
			PageInfo data) : base(text, imageIndex, selectedImageIndex)
		{
			m_pageInfo = data;
		}

		public PageInfo PageInfo
		{
			get { return m_pageInfo; }
		}
	}
}
