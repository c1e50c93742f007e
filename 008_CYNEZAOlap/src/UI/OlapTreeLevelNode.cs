using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Summary description for OlapTreeLevelNode.
	/// </summary>
	class OlapTreeLevelNode : TreeNode
	{
		/// <summary>
		/// Ties the display node to the level data it shows; some constructors leave it free to be
		/// null.
		/// </summary>
		private CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode m_data;

		/// <summary>
		/// Initializes a new instance of the OlapTreeLevelNode class 
		/// </summary>
		/// <param name="data">The associated SelectionTreeLevelNode</param>
		internal OlapTreeLevelNode(CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode data)
		{
			m_data = data;
		}

		/// <summary>
		/// Initializes a new instance of the OlapTreeLevelNode class 
		/// </summary>
		/// <param name="text">The display text for the node</param>
		/// <param name="data">The associated SelectionTreeLevelNode</param>
		internal OlapTreeLevelNode(string text, CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode data) : base (text)
		{
			m_data = data;
			// Image index follows level depth starting at 12, e.g. level 3 gives 15, and any level
			// of 5 or more is clamped to 17.
			this.ImageIndex = this.SelectedImageIndex = (int) data.Level + 12;
			if (this.ImageIndex > 17)
			{
				this.ImageIndex = this.SelectedImageIndex = 17;
			}
		}

		/// <summary>
		/// Initializes a new instance of the OlapTreeLevelNode class 
		/// </summary>
		/// <param name="text">The display text for the node</param>
		/// <param name="imageIndex">The index of the images list for normal state</param>
		/// <param name="selectedImageIndex">The index of the images list for selected state</param>
		/// <param name="data">The associated SelectionTreeLevelNode</param>
		internal OlapTreeLevelNode(string text, int imageIndex, int selectedImageIndex, CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode data) : base(text,imageIndex, selectedImageIndex)
		{
			m_data = data;
		}

		/// <summary>
		/// Initializes a new instance of the OlapTreeLevelNode class 
		/// </summary>
		/// <param name="text">The display text for the node</param>
		/// <param name="imageIndex">The index of the images list for normal state</param>
		/// <param name="selectedImageIndex">The index of the images list for selected state</param>
		/// <param name="children">An array of child nodes</param>
		/// <param name="data">The associated SelectionTreeLevelNode</param>
		internal OlapTreeLevelNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children, CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode data) : base(text,imageIndex, selectedImageIndex, children)
		{
			m_data = data;
		}

		/// <summary>
		/// Initializes a new instance of the OlapTreeLevelNode class 
		/// </summary>
		/// <param name="text">The display text for the node</param>
		/// <param name="children">An array of child nodes</param>
		/// <param name="data">The associated SelectionTreeLevelNode</param>
		internal OlapTreeLevelNode(string text, TreeNode[] children, CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode data) : base(text, children)
		{
			m_data = data;
		}

		/// <summary>
		/// Gets the Associated SelectionTreeLevelNode
		/// </summary>
		/// <value>An <b>SelectionTreeLevelNode</b> object.</value>
		internal CYNEZA.Olap.InvestigatorInternals.SelectionTreeLevelNode Data
		{
			get {return(m_data);}
		}
	}
}
