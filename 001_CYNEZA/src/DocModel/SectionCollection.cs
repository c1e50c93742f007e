using System;
using System.Collections;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Ordered collection of document sections.
	/// </summary>
	public class SectionCollection:DictionaryBase
	{
		/// <summary>
		///		Internal keys for section collection store
		/// </summary>
		private ArrayList m_keys = new ArrayList();
		/// <summary>
		///		Internal values for section collection store
		/// </summary>
		private ArrayList m_values = new ArrayList();
		public SectionCollection()
		{

		}
		#region	Accessors for Keys and Values
		/// <summary>
		///		Return collection keys
		/// </summary>
		public ArrayList Keys { get{ return m_keys; } }
		/// <summary>
		///		Return collection values
		/// </summary>
		public ArrayList Values { get{ return m_values; } }
		/// <summary>
		///		Size of the collection
		/// </summary>
		public int Count { get { return m_keys.Count; } }
		#endregion
		#region Public methods
		/// <summary>
		/// Appends to both lists together so a key and its section share one position. Duplicate
		/// keys are not rejected.
		/// </summary>
		public void Add( object key, Section value )
		{
			m_keys.Add (key);
			m_values.Add (value);
		}
		/// <summary>
		/// Reads the key before removing anything, so an index outside 0..Count-1 throws and leaves
		/// both lists unchanged.
		/// </summary>
		public object RemoveAt( int index )
		{
			object _key = m_keys[index];
			m_keys.RemoveAt(index);
			m_values.RemoveAt(index);
			return _key;
		}
		/// <summary>
		/// The index may range from 0 to Count. Both lists shift together, keeping pairs aligned.
		/// </summary>
		public void InsertAt( object key, Section value, int index  )
		{
			m_keys.Insert(index, key);
			m_values.Insert(index, value);
		}
		public bool Contains( Section key  )
		{
			return m_keys.Contains(key);
		}
		public bool ContainsValue( Section value )
		{
			return m_values.Contains(value);
		}
		public int IndexOf( object key )
		{
			return m_keys.IndexOf(key);
		}
		public Section GetByIndex( int index )
		{
			return (Section)m_values[index];
		}
		/// <summary>
		/// Runs when Clear is called on the base class. It empties both lists so Count drops to
		/// zero.
		/// </summary>
		protected override void OnClear()
		{
			m_keys.Clear();
			m_values.Clear();
		}
		/// <summary>
		/// Returns the position of the first section whose Name matches, or -1 if none matches or
		/// the collection is empty.
		/// </summary>
		public int FindByName(string name)
		{
			Section section;
			for (int i=0; i< m_values.Count; i++ ) {
				section = (Section)m_values[i];
				if(section.Name == name)
				{
					return i;
				}
			}
			return -1;
		}
		#endregion
	}
}
