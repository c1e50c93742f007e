/*
 * Immutable carrier for a drag operation that records whether the drop moves or inserts, together
 * with the unique names of a hierarchy and a member, all fixed at construction and exposed
 * read-only.
 */
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Used to transfer drag data.
	/// </summary>
	internal class DragMember
	{
		internal enum DragType { Move=0, Insert=1 };
		private string m_hierarchyUniqueName=null;
		private string m_memberUniqueName=null;
		/// <summary>
		/// The only constructor assigns all three fields, so these initial values never survive
		/// construction.
		/// </summary>
		private DragType m_dragType=DragType.Insert;
		internal DragMember(DragType dragType,string hierarchyUniqueName, string memberUniqueName)
		{
			m_dragType=dragType;
			m_hierarchyUniqueName=hierarchyUniqueName;
			m_memberUniqueName=memberUniqueName;
		}
		internal DragType MemberDragType
		{
			get
			{
				return m_dragType;
			}
		}
		internal string HierarchyUniqueName
		{
			get
			{
				return m_hierarchyUniqueName;
			}
		}
		internal string MemberUniqueName
		{
			get
			{
				return m_memberUniqueName;
			}
		}
	}
}
