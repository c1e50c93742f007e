using System;
using System.Collections;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Keeps page information by key, in insertion order.
	/// </summary>
	public class PageInfoCollection : DictionaryBase
	{
		// Fields
		#region Fields
		ArrayList m_keys = new ArrayList();
		/// <summary>
		/// m_keys and m_values are parallel lists. The value for m_keys[i] is always m_values[i],
		/// so both must always change together.
		/// </summary>
		ArrayList m_values = new ArrayList();
		#endregion

		// Constructor
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="PageInfoCollection"/> class.
		/// </summary>
		public PageInfoCollection()
		{
        }
        #endregion                        

        #region Properties
        /// <summary>
        /// These return the live lists, so changes made through them bypass Add and can break the
        /// pairing.
        /// </summary>
        public ArrayList Keys
        {
            get{return m_keys;}
        }

        public ArrayList Values
        {
            get{return m_values;}
        }

        /// <summary>
        /// The count comes from the parallel lists, not from the dictionary base storage, which Add
        /// never fills.
        /// </summary>
        public int Count
        {
            get{ return m_keys.Count;}
        }
        #endregion

        #region IMembers
        /// <summary>
        /// Duplicate keys are not rejected. Each Add appends a new pair.
        /// </summary>
        public void Add(object key, PageInfo value)
        {
            m_keys.Add(key);
            m_values.Add(value);
        }

        public bool Contains( PageInfo key )
        {
            return m_keys.Contains(key);
        }

        public bool ContainsValue( PageInfo value )
        {
            return m_values.Contains(value);
        }

        #endregion

        #region IList Members.

        public int IndexOf( object key )
        {
            // IndexOf returns -1 when the key is not found. GetByIndex returns
            // null for any negative index.
            return m_keys.IndexOf(key);
        }

        public PageInfo GetByIndex(int index)
        {
            if (index < 0)
                return null;
            
            // An index at or beyond Count throws ArgumentOutOfRangeException.
            return (PageInfo) m_values[index];
        }

        #endregion

        /// <summary>
        /// Clear() on the base class reaches the parallel lists through this override.
        /// </summary>
        protected override void OnClear()
        {
            m_keys.Clear();
            m_values.Clear();
        }
    }
}
