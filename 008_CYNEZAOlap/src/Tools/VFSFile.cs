/*
 * Holds one item's identifier, name, type, creation and modification stamps, plus an optional
 * payload object. The two constructors differ only in whether they set that payload; without it,
 * Data stays null until it is assigned. Only Name and Data can change after construction, while
 * the identifier, type and stamps stay read-only.
 */
using System;

namespace CYNEZA.Olap.Tools
{
    public class VFSFile
    {     
        string m_name;
        string m_type;
        DateTime m_createDate;
        string m_createdBy;
        DateTime m_modifiedDate;
        string m_modifiedBy;
        object m_data;
        Guid m_itemId = Guid.Empty;

        public VFSFile(Guid itemId, string name, string type, DateTime createDate, string createdBy, DateTime modifiedDate, string modifiedBy)
        {
            m_itemId = itemId;
            m_name = name;
            m_type = type;
            m_createDate = createDate;
            m_createdBy = createdBy;
            m_modifiedDate = modifiedDate;
            m_modifiedBy = modifiedBy;
        }

        /// <summary>
        /// Same as the shorter constructor, but also stores the payload that Data returns.
        /// </summary>
        public VFSFile(Guid itemId, string name, string type, DateTime createDate, string createdBy, DateTime modifiedDate, string modifiedBy, object data)
        {
            m_itemId = itemId;
            m_name = name;
            m_type = type;
            m_createDate = createDate;
            m_createdBy = createdBy;
            m_modifiedDate = modifiedDate;
            m_modifiedBy = modifiedBy;
            m_data = data;
        }

        public Guid ID
        {
            get { return m_itemId; }
        }
        /// <summary>
        /// Setting Name leaves ID, Modified and ModifiedBy unchanged, so a rename is not recorded
        /// in the stamps.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string Type
        {
            get { return m_type; }
        }
        public DateTime Created
        {
            get { return m_createDate; }
        }
        public string CreatedBy
        {
            get { return m_createdBy; }
        }
        public DateTime Modified
        {
            get { return m_modifiedDate; }
        }
        public string ModifiedBy
        {
            get { return m_modifiedBy; }
        }
        /// <summary>
        /// Data is typed as object, so callers must cast it back to whatever type they stored.
        /// </summary>
        public object Data
        {
            get { return m_data; }
            set { m_data = value; }
        }
    }
}
