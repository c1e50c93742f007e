using System;
using System.Collections;

namespace CYNEZA.Olap
{
	/// <summary>
	/// Represents an indexed collection of SelectionTreeNodes
	/// </summary>
	public class SelectionTreeNodeCollection : System.Collections.DictionaryBase
	{
		/// <summary>
		/// Keys and values are kept in two parallel lists, so index i in one always pairs with
		/// index i in the other; the base class storage is never used.
		/// </summary>
		private ArrayList m_keys = new ArrayList();
		private ArrayList m_values = new ArrayList();

		/// <summary>
		/// Initializes a new instance of the SelectionTreeNodeCollection class 
		/// </summary>
		public SelectionTreeNodeCollection()
		{
		}

		/// <summary>
		/// Gets a collection containing the keys in the SelectionTreeNodeCollection
		/// </summary>
		public ArrayList Keys
		{
			// Returns the live list, so changes made through it bypass the calculated-member
			// notifications done by Add and Remove.
			get {return(m_keys);}
		}

		/// <summary>
		/// Gets a collection containing the values in the SelectionTreeNodeCollection.
		/// </summary>
		public ArrayList Values
		{
			get {return(m_values);}
		}

		/// <summary>
		/// Gets the number of elements contained in the SelectionTreeNodeCollection
		/// </summary>
		/// <value>An <b>Int</b> value indicating the count.</value>
		public int Count
		{
			get {return(m_keys.Count);}
		}

		/// <summary>
		/// Removes all elements from the SelectionTreeNodeCollection
		/// </summary>
		public void Clear()
		{
			m_keys.Clear();
			m_values.Clear();
		}

        /// <summary>
        /// Gets the MDX required for string for all the values in this collection
        /// </summary>
        /// <value>An <b>String</b> value indicating the MDX.</value>
        public string Mdx
        {
            get
            {
                // An empty collection has no valid MDX, so this throws rather than returning an
                // empty string.
                if (Count == 0)
                {
                    throw new MdxException("IDS_NOITEMS");
                }
                else
                {
                    string mdx = "";

                    // A single node is emitted bare, while two or more are wrapped as a set, e.g.
                    // "{A, B}" for two nodes and just "A" for one.
                    if (Count > 1)
                    {
                        mdx = "{";
                    }

                    for (int i = 0; i < Count; i++)
                    {
                        if (i > 0)
                        {
                            mdx = mdx + ", ";
                        }
                        mdx = mdx + GetByIndex(i).UniqueName;
                    }

                    if (Count > 1)
                    {
                        mdx = mdx + "}";
                    }

                    return (mdx);
                }
            }
        }

		/// <summary>
		/// Adds an element with the specified key and value into the SelectionTreeNodeCollection.
		/// </summary>
		/// <param name="key">The key to use for the reference</param>
		/// <param name="value">The SelectionTreeNode object to use as the value of the element.</param>
		public void Add(object key, SelectionTreeNode value)
		{
			// Duplicate keys are not rejected, so the same key may appear twice and lookups by key
			// find the first one.
			m_keys.Add(key);
			m_values.Add(value);

			// Calculated members are registered with the selection tree first and only then
			// announced to listeners through the investigator.
			if (value is ICalculatedMemberUI)
			{
                value.SelectionTree.InvokeAddCalculatedMember((CYNEZA.Olap.InvestigatorInternals.CalculatedMember)(object)value);
				value.SelectionTree.Investigator.InvokeCalculatedMemberAdded(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs((ICalculatedMemberUI)(object)value));
			}
		}

		/// <summary>
		/// Removes the element with the specified key from the SelectionTreeNodeCollection
		/// </summary>
		/// <param name="key">The key of the element to remove</param>
		public void Remove(object key)
		{
			// The index is looked up before removal; if the key is absent IndexOf gives -1 and
			// GetByIndex throws.
			SelectionTreeNode cmui = GetByIndex(m_keys.IndexOf(key));

			m_values.RemoveAt(m_keys.IndexOf(key));
			// Removes only the first matching key, keeping the two lists aligned with the value
			// removed above.
			m_keys.Remove(key);

			if (cmui is ICalculatedMemberUI)
			{
                cmui.SelectionTree.InvokeRemoveCalculatedMember((CYNEZA.Olap.InvestigatorInternals.CalculatedMember)(object)cmui);
				cmui.SelectionTree.Investigator.InvokeCalculatedMemberRemoved(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs((ICalculatedMemberUI)(object)cmui));
			}
		}


		/// <summary>
		/// Removes the element with the specified key from the SelectionTreeNodeCollection
		/// </summary>
		/// <param name="index">The key of the element to remove</param>
		public void RemoveAt(int index)
		{
			SelectionTreeNode cmui = GetByIndex(index);

			m_values.RemoveAt(index);
			m_keys.RemoveAt(index);

			// Unlike Remove, this does not unregister from the selection tree, and it raises the
			// removed event only when the node is not already marked deleted.
			if (cmui is ICalculatedMemberUI && cmui.ModificationState != ModificationState.Deleted)
			{
				cmui.SelectionTree.Investigator.InvokeCalculatedMemberRemoved(new CYNEZA.Olap.Investigator.CalculatedMemberEventArgs((ICalculatedMemberUI)(object)cmui));
			}
		}

		/// <summary>
		/// Determines whether the SelectionTreeNodeCollection contains a specific SelectionTreeNode
		/// </summary>
		/// <param name="key">The SelectionTreeNode to locate</param>
		/// <returns>true if the SelectionTreeNodeCollection contains the specified value; otherwise, false</returns>
		public bool Contains(SelectionTreeNode key)
		{
			// Despite the parameter type, this searches the key list, not the value list.
			return(m_keys.Contains(key));
		}

		/// <summary>
		/// Determines whether the SelectionTreeNodeCollection contains a specific SelectionTreeNode value.
		/// </summary>
		/// <param name="value">The SelectionTreeNode value to locate</param>
		/// <returns>true if the SelectionTreeNodeCollection contains the specified value; otherwise, false</returns>
		public bool ContainsValue(SelectionTreeNode value)
		{
			return(m_values.Contains(value));
		}

		/// <summary>
		/// Gets or sets the element at the specified index
		/// </summary>
		/// <param name="index">The index of the element to get or set</param>
		/// <value>An <b>SelectionTreeNode</b> object.</value>
		public SelectionTreeNode GetByIndex(int index)
		{
			return((SelectionTreeNode)m_values[index]);
		}
	}
}
