/*
 * Ordered list of keys and elements held in two parallel ArrayLists rather than in the base
 * dictionary. Entry i of Keys pairs with entry i of Values, so each add, insert and remove touches
 * both lists at the same index. Lookups are linear, and duplicate keys are accepted.
 */
using System;
using System.Collections;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// A strongly typed collection of DocModel.DocElement elements.
	/// </summary>

	public class DocElementCollection : DictionaryBase
	{
		ArrayList m_keys = new ArrayList();
		ArrayList m_values = new ArrayList();
		public DocElementCollection()
		{
		}


		public ArrayList Keys
		{
			get { return m_keys; }
		}
		public ArrayList Values
		{
			get { return m_values; }
		}
		public int Count
		{
			get { return m_keys.Count; }
		}

		public void Add(object key, DocElement value)
		{
			m_keys.Add(key);
			m_values.Add(value);
		}
		public bool Contains(DocElement key)
		{
			return m_keys.Contains(key);
		}
		public bool ContainsValue(DocElement value)
		{
			return m_values.Contains(value);
		}

		public int IndexOf(object key)
		{
			// Linear search, so keys may be in any order; a miss gives a negative number.
			return m_keys.IndexOf(key);
		}
		public DocElement GetByIndex(int index)
		{
			// An empty collection gives null for any index; otherwise an index out of range throws
			// ArgumentOutOfRangeException from the ArrayList.
			if (Count == 0)
			{
				return null;
			}

			return (DocElement)m_values[index];
		}
		public void Insert(int index, object key, DocElement value)
		{
			m_keys.Insert(index, key);
			m_values.Insert(index, value);
		}
		/// <summary>
		/// The base Clear calls this hook, so both parallel lists are emptied as well.
		/// </summary>
		protected override void OnClear()
		{
			m_keys.Clear();
			m_values.Clear();
		}
		public void RemoveAt(int index)
		{
			m_keys.RemoveAt(index);
			m_values.RemoveAt(index);
		}
	}
}
