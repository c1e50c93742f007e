namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Indexes into the member tree's image list (OlapTreeControl.m_treeImages).
	/// </summary>
	internal enum TreeImageType
	{
		/// <summary>
		/// ConeGreyGreyGrey16, the image OlapTreeControl gives calculated members when it fills
		/// the tree.
		/// </summary>
		CalculatedMember = 3
	}
}
