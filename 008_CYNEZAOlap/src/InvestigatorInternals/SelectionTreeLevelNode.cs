using System;

namespace CYNEZA.Olap.InvestigatorInternals
{
	/// <summary>
	/// Summary description for SelectionTreeLevelNode.
	/// </summary>
	internal class SelectionTreeLevelNode 
	{
		private SelectionTree m_selectionTree;
		private String m_uniqueName;
		private String m_caption;
		/// <summary>
		/// Stored as a double; callers cast it to int when picking an image, which drops any
		/// fraction.
		/// </summary>
		private double m_levelNumber;
		private bool m_selected;
		private bool m_isVisible = true;
		private SelectionInclusion m_selectionInclusion;

		/// <summary>
		/// Initializes a new instance of the <b>SelectionTreeLevelNode</b> class
		/// </summary>
		/// <param name="selectionTree">The associated SelectionTree</param>
		/// <param name="uniqueName">The unique name</param>
		/// <param name="caption">The Caption</param>
		/// <param name="levelNumber">The level number</param>
		/// <param name="isVisible">The visible state</param>
		/// <param name="selectionInclusion">The selection inclusion</param>
		internal SelectionTreeLevelNode(SelectionTree selectionTree, string uniqueName, string caption, double levelNumber, bool isVisible, SelectionInclusion selectionInclusion)
		{
			m_selectionTree = selectionTree;
			m_uniqueName = uniqueName;
			m_caption = caption;
			m_levelNumber = levelNumber;
			m_isVisible = isVisible;
			m_selectionInclusion = selectionInclusion;
		}

		/// <summary>
		/// Gets the underling UniqueName
		/// </summary>
		/// <value>An <b>String</b> object.</value>
		internal String UniqueName
		{
			get {return(m_uniqueName);}
		}
		/// <summary>
		/// Gets the underling caption
		/// </summary>
		/// <value>An <b>String</b> object.</value>
		internal String Caption
		{
			get {return(m_caption);}
		}
		/// <summary>
		/// Gets or sets the underling Selection state of the node
		/// </summary>
		/// <value>A <b>bool</b> value.</value>
		internal bool Selected
		{
			get{ return(m_selected);}
			set{ m_selected = value;}
		}

		internal SelectionInclusion SelectionInclusion
		{
			get{return m_selectionInclusion;}
			set{m_selectionInclusion = value;}
		}

		/// <summary>
		/// Gets the underling selectuion tree
		/// </summary>
		/// <value>An <b>SelectionTree</b> object.</value>
		internal SelectionTree SelectionTree
		{	
			get {return(m_selectionTree);}
		}

		/// <summary>
		/// Gets the visible state
        /// </summary>
		/// <value>A <b>bool</b> value.</value>
		internal bool Visible
		{
			get {return(m_isVisible);}
		}

		/// <summary>
		/// Gets the level
        /// </summary>
		/// <value>A <b>double</b> value.</value>
		internal double Level
		{
			get {return(m_levelNumber);}
		}

		/// <summary>
        /// Gets the Mdx.  
        /// </summary>
		/// <value>A <b>string</b> value.</value>
		internal string Mdx
		{
			get 
			{
				// An unselected level contributes no MDX, so callers get null and must skip it.
				if (m_selected)
				{
					// Produces the member set of the level, e.g. "[Time].[Year]" gives
					// "[Time].[Year].Members".
					return(m_uniqueName + ".Members");
				}
				else
				{
					return(null);
				}
			}
		}
	}
}
