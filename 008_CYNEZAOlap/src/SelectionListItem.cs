/*
 * Holds one selection entry: the hierarchy and unique name it refers to, whether it is a member,
 * level or named set, and how it is selected, included and optionally refined by an advanced
 * selection. The shorter constructors all chain to the full one. They default to an included
 * Member, at level 0 when no level is given. The == operator compares content, so lists of items
 * can be compared entry by entry.
 */
using CYNEZA.Olap.AdvancedSelection;

namespace CYNEZA.Olap
{
	/// <summary>
	/// One entry of a SelectionList: a member, level or named set of one hierarchy, with the state
	/// that says how it expands in the set (SelectionList.BuildMdx).
	/// </summary>
	public class SelectionListItem
	{
		/// <summary>
		/// Saved by name (SelectionList.Save/Load), so the names must keep their spelling.
		/// </summary>
		public enum SelectionListItemType
		{
			Member,
			Level,
			NamedSet
		}

		private string m_hierarchyUniqueName;
		private string m_uniqueName;
		private string m_caption;
		/// <summary>
		/// The level number, 0 when the constructor gets none; only a constructor can set it.
		/// </summary>
		private int m_level;
		private SelectionState m_selectionState;
		private AdvancedSelectionDefinition m_advancedSelection;
		private SelectionListItemType m_itemType = SelectionListItemType.Member;
		private SelectionInclusion m_selectionInclusion = SelectionInclusion.Include;
		/// <summary>
		/// No constructor takes this, so it is false until Default is set.
		/// </summary>
		private bool m_default = false;

		public SelectionListItem(string hierarchyUniqueName, string uniqueName, string caption, SelectionState selectionState)
			: this(hierarchyUniqueName, uniqueName, caption, 0, selectionState, null, SelectionListItemType.Member, SelectionInclusion.Include)
		{
		}

		public SelectionListItem(string hierarchyUniqueName, string uniqueName, string caption, SelectionState selectionState, AdvancedSelectionDefinition advancedSelection)
			: this(hierarchyUniqueName, uniqueName, caption, 0, selectionState, advancedSelection, SelectionListItemType.Member, SelectionInclusion.Include)
		{
		}

		public SelectionListItem(string hierarchyUniqueName, string uniqueName, string caption, int level, SelectionState selectionState)
			: this(hierarchyUniqueName, uniqueName, caption, level, selectionState, null, SelectionListItemType.Member, SelectionInclusion.Include)
		{
		}

		public SelectionListItem(string hierarchyUniqueName, string uniqueName, string caption, int level, SelectionState selectionState,
			AdvancedSelectionDefinition advancedSelection, SelectionListItemType itemType, SelectionInclusion selectionInclusion)
		{
			m_hierarchyUniqueName = hierarchyUniqueName;
			m_uniqueName = uniqueName;
			m_caption = caption;
			m_level = level;
			m_selectionState = selectionState;
			m_advancedSelection = advancedSelection;
			m_itemType = itemType;
			m_selectionInclusion = selectionInclusion;
		}

		public string HierarchyUniqueName
		{
			get { return m_hierarchyUniqueName; }
		}

		public string UniqueName
		{
			get { return m_uniqueName; }
			set { m_uniqueName = value; }
		}

		public string Caption
		{
			get { return m_caption; }
			set { m_caption = value; }
		}

		public int Level
		{
			get { return m_level; }
		}

		public SelectionState SelectionState
		{
			get { return m_selectionState; }
			set { m_selectionState = value; }
		}

		public SelectionInclusion SelectionInclusion
		{
			get { return m_selectionInclusion; }
			set { m_selectionInclusion = value; }
		}

		public AdvancedSelectionDefinition AdvancedSelection
		{
			get { return m_advancedSelection; }
			set { m_advancedSelection = value; }
		}

		public SelectionListItemType ItemType
		{
			get { return m_itemType; }
		}

		public bool IsLevel
		{
			get { return m_itemType == SelectionListItemType.Level; }
		}

		/// <summary>
		/// Marks the item that stands for the hierarchy's default value of a parameter.
		/// </summary>
		public bool Default
		{
			get { return m_default; }
			set { m_default = value; }
		}

		/// <summary>
		/// Items compare by content, so two lists built separately compare equal (SelectionList ==).
		/// Two nulls are equal here.
		/// </summary>
		public static bool operator==(SelectionListItem item1, SelectionListItem item2)
		{
			// Casts to object so the null checks use reference equality and don't recurse into
			// this operator.
			if((object)item1 == null || (object)item2 == null) return (object)item1 == (object)item2;
			// Caption and Level are left out, so items that differ only in those compare equal;
			// AdvancedSelection is compared with the == of its own type.
			return item1.m_hierarchyUniqueName == item2.m_hierarchyUniqueName
				&& item1.m_uniqueName == item2.m_uniqueName
				&& item1.m_selectionState == item2.m_selectionState
				&& item1.m_selectionInclusion == item2.m_selectionInclusion
				&& item1.m_itemType == item2.m_itemType
				&& item1.m_advancedSelection == item2.m_advancedSelection
				&& item1.m_default == item2.m_default;
		}

		public static bool operator!=(SelectionListItem item1, SelectionListItem item2)
		{
			return !(item1 == item2);
		}

		/// <summary>
		/// Equals and GetHashCode stay reference-based, so == and Equals can disagree. Two separate
		/// items with equal content are == but not Equals, and a hash collection treats them as
		/// distinct.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
