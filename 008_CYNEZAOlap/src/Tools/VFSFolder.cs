/*
 * Holds a read-only snapshot of a folder in a virtual file system. The constructor takes the id,
 * name, creation and modification times with their users, and the child count, and the properties
 * return these values unchanged.
 */
using System;

namespace CYNEZA.Olap.Tools
{
	public class VFSFolder 
	{
		private Guid m_folderId;
		private string m_name;
		private DateTime m_created;
		private string m_createdBy;
		private DateTime m_modified;
		private string m_modifiedBy;
		private int m_childCount;

		public VFSFolder(Guid folderId, string name, DateTime created, string createdBy, DateTime modified, string modifiedBy, int childCount)
		{
			m_folderId = folderId;
			m_name = name;
			m_created = created; 
			m_createdBy = createdBy;
			m_modified = modified;
			m_modifiedBy = modifiedBy;
			m_childCount = childCount;
		}

		public Guid ID
		{
			get
			{
				return m_folderId;
			}
		}

		public string Name
		{
			get
			{
				return m_name;
			}
		}

		public DateTime Created
		{
			get
			{
				return m_created;
			}
		}

		public string CreatedBy
		{
			get
			{
				return m_createdBy;
			}
		}

		public DateTime Modified
		{
			get
			{
				return m_modified;
			}
		}

		public string ModifiedBy
		{
			get
			{
				return m_modifiedBy;
			}
		}

		/// <summary>
		/// Returns only the name, so lists that display the object show the folder name.
		/// </summary>
		public override string ToString()
		{
			return this.m_name;
		}

		/// <summary>
		/// This is the count given at construction and is not recomputed when children change.
		/// </summary>
		public int ChildCount
		{
			get
			{
				return m_childCount;
			}
		}

	}
}
