/*
 * A SortedList of IDataSource objects, which Load keys by name, with typed wrappers over the base
 * members. It saves to and loads from XML through its owning Document. Save writes an element
 * named after the full type and lets each source save itself in key order, skipping server data
 * sources the document reports as unused. Load asks the document to build a source from each child
 * element and keeps the first source seen for each name. Both methods need the constructor that
 * takes a document, because the default constructor leaves it null.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Web.UI;
using CYNEZA.Common.Utils;

namespace CYNEZA.DocModel
{
	public class IDataSourceCollection : SortedList, IDocSerialize
	{
		private Document m_document = null;
		public IDataSourceCollection(Document document)
		{
			m_document = document;
		}

		/// <summary>
		/// Default ctor needed for xml serialization
		/// </summary>
		public IDataSourceCollection() {}
		/// <summary>
		/// SortedList.Add throws on a null or duplicate key; the error is logged and then rethrown.
		/// </summary>
		public void Add(Object key, IDataSource value)
		{
			try 
			{
				base.Add(key, value);
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.LogSilent);
				throw ex;
			}
		}

		public override void Clear()
		{
			base.Clear();
		}
      
		/// <summary>
		/// Passes the argument to SortedList.Contains, which searches the keys, not the values.
		/// </summary>
		public bool Contains(IDataSource key)
		{
			return base.Contains(key);
		}
      
		public override bool ContainsKey(Object key)
		{
			return base.ContainsKey(key);
		}
      
		public bool ContainsValue(IDataSource value)
		{
			return base.ContainsValue(value);
		}
      
		public override void CopyTo(Array array, int arrayIndex)
		{
			base.CopyTo(array, arrayIndex);
		}
      
		/// <summary>
		/// Casts the stored value; keys are kept sorted, so index 0 holds the source with the
		/// lowest key.
		/// </summary>
		public IDataSource GetByIndex(int index)
		{
			return (IDataSource)base.GetByIndex(index);
		}
      
		public override System.Collections.IDictionaryEnumerator GetEnumerator()
		{
			return base.GetEnumerator();
		}
      
		public override Object GetKey(int index)
		{
			return base.GetKey(index);
		}
      
		public override System.Collections.IList GetKeyList()
		{
			return base.GetKeyList();
		}
      
		public override System.Collections.IList GetValueList()
		{
			return base.GetValueList();
		}
      
		public override int IndexOfKey(Object key)
		{
			return base.IndexOfKey(key);
		}
      
		public int IndexOfValue(IDataSource value)
		{
			return base.IndexOfValue(value);
		}
      
		public override void Remove(Object key)
		{
			base.Remove(key);
		}
      
		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
		}
      
		public void SetByIndex(int index, IDataSource value)
		{
			base.SetByIndex(index, value);
		}

		public virtual System.Xml.XmlElement Save(System.Xml.XmlElement parent)
		{
			System.Xml.XmlElement elemThis = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(elemThis, parent.LastChild);

            for (int i = 0; i < Count; i++)
            {
                IDataSource ids = GetByIndex(i);
                // A non-server source is always saved; a server source is saved only when the
                // document's DataSourceInUse returns true for it.
                if (!ids.IsServerDataSource)
                    ids.Save(elemThis);
                else if (ids.IsServerDataSource && m_document.DataSourceInUse(ids))
                    ids.Save(elemThis);
			}
			return elemThis;
		}

		public virtual void Load(System.Xml.XmlElement parent, string version, bool allowMessageBox)
		{
			IDataSource ids;
			foreach (System.Xml.XmlElement element in parent.ChildNodes)
			{
				ids = m_document.LoadDataSource(element, version, allowMessageBox);
				// When the name is already present, from an earlier child or an existing entry,
				// the current source stays and the newly loaded one is dropped.
				if (!this.ContainsKey(ids.Name))
					this.Add(ids.Name, ids);
			}
		}



	}
}
