using System;
using System.Collections;

namespace CYNEZA.DocModel
{
	

	/// <summary>
	/// Keys and values are held in two parallel lists that share the same index, not in the
	/// DictionaryBase store.
	/// </summary>
	public class PaintInfoCollection : DictionaryBase
	{
		private ArrayList m_keys = new ArrayList();
		private ArrayList m_values = new ArrayList();

		public PaintInfoCollection()
		{}

		public ArrayList Keys
		{
			get {return m_keys;}
		}

		public ArrayList Values
		{
			get {return m_values;}
		}

		public int Count
		{
			get {return m_keys.Count;}
		}

		/// <summary>
		/// This appends to both lists together, which keeps the indices aligned. Duplicate keys are
		/// accepted.
		/// </summary>
		public void Add(object key, PaintInfo value)
		{
			m_keys.Add(key);
			m_values.Add(value);
			
		}

		public bool Contains(PaintInfo key)
		{
			return m_keys.Contains(key);
		}

		public bool ContainsValue(PaintInfo value)
		{
			return m_values.Contains(value);
		}

		public int IndexOf(object key)
		{
			// A linear search works for keys in any order. If the key is
			// absent, it returns a negative number.
			return m_keys.IndexOf(key);
		}

		public PaintInfo GetByIndex(int index)
		{
			return (PaintInfo) m_values[index];
		}

	}
}
