/*
 * Holds the hyperlink settings a level can carry and stores them as XML. HyperlinkAttributes keeps
 * one level's active flag, level name, link type, member specification and link text. Save appends
 * these as a new child element and writes only the values that differ from their defaults. Load
 * reads them back from the attributes of the element it is handed and leaves any field whose
 * attribute is absent unchanged. HyperlinkAttributesCollection keeps these objects in a SortedList
 * by key, replaces an entry when a key is added again, and counts the active entries.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace CYNEZA.Olap
{
	/// <summary>
	/// The kind of link a level's members carry.
	/// </summary>
	public enum HyperlinkType
	{
		None,
		CYNEZA
	}

	/// <summary>
	/// Which members the link's OlapParam values name: the default set, the cell's own members
	/// only, or every member fully qualified.
	/// </summary>
	public enum HyperlinkSpecification
	{
		Default,
		CellOnly,
		FullyQualified
	}

	/// <summary>
	/// Hyperlink Attributes
	/// </summary>
	internal class HyperlinkAttributes 
	{
		#region Variables
		private bool m_active;
		private string m_levelName;
		/// <summary>
		/// None is the starting value and Save writes no attribute for it, so a saved None reloads
		/// as None only because a fresh instance already starts there; m_specification works the
		/// same way with Default.
		/// </summary>
		private HyperlinkType m_type=CYNEZA.Olap.HyperlinkType.None;
		private HyperlinkSpecification m_specification;
		private string m_link;
		#endregion

		#region Constructors
		internal HyperlinkAttributes(){}
		/// <summary>
		/// LevelName has no setter, so apart from this constructor only Load can change the name.
		/// </summary>
		internal HyperlinkAttributes(string levelName)
		{
			m_levelName=levelName;
		}
		#endregion

		#region Properties
		[Browsable(false)]
		internal bool Active
		{
			get {return m_active;}
			set {m_active = value;}
		}

		[Browsable(false)]
		internal string LevelName
		{
			get{return m_levelName;}
		}

		[Description("The type of hyperlink associated with this level."),
		Category("Hyperlink")]
		internal HyperlinkType HyperlinkType
		{
			get{return m_type;}				
			set{m_type=value;}
		}

		[Description("The specification of the dimension members that will be passed to the receiving link as parameters."),
		Category("Hyperlink")]
		internal HyperlinkSpecification HyperlinkSpecification
		{
			get{return m_specification;}
			set{m_specification=value;}
		}

		[Description("The link details of the hyperlink associated with this level."),
		Category("Hyperlink")]
		internal string Link
		{
			get{return m_link;}
			set{m_link=value;}
		}
		#endregion

		#region Load & Save
		/// <summary>
		/// Reads the attributes of parent itself, not of a child, so a caller pairing this with
		/// Save must pass the element Save created. Names are matched case-sensitively and unknown
		/// ones are ignored. Boolean.Parse accepts the True or False text that bool.ToString writes
		/// and throws FormatException otherwise. Enum.Parse throws ArgumentException on a name that
		/// is not a member.
		/// </summary>
		internal void Load(XmlElement parent, string version)
		{
			foreach (XmlAttribute attribute in parent.Attributes)
			{
				switch (attribute.Name)
				{
					case "Active":
						m_active = Boolean.Parse(attribute.Value);
						break;
					case "LevelName":
						m_levelName = attribute.Value;
						break;
					case "HyperlinkType":
						m_type = (HyperlinkType) Enum.Parse(typeof(HyperlinkType), attribute.Value);
						break;
					case "HyperlinkSpecification":
						m_specification = (HyperlinkSpecification) Enum.Parse(typeof(HyperlinkSpecification), attribute.Value);
						break;
					case "Link":
						m_link = attribute.Value;
						break;
				}
			}
		}

		internal void Save(XmlElement parent)
		{
			// The element is named after the runtime type's full name, so an instance of a derived
			// type would write a different element name.
			XmlElement element = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			// Appends after the last child; when parent has no children, LastChild is null and
			// InsertAfter puts the element at the start, which is the same place.
			parent.InsertAfter(element, parent.LastChild);

			if (m_active)
			{
				element.SetAttribute("Active", m_active.ToString());
			}

			element.SetAttribute("LevelName", m_levelName);

			if (m_type != HyperlinkType.None)
			{
				element.SetAttribute("HyperlinkType", m_type.ToString());
			}
			
			if (m_specification != HyperlinkSpecification.Default)
			{
				element.SetAttribute("HyperlinkSpecification", m_specification.ToString());
			}

			// Null and empty links are both omitted, so either one reloads as whatever the
			// instance already held.
			if ((m_link != null) && (m_link.Length > 0))
			{
				element.SetAttribute("Link", m_link);
			}
		}

		#endregion
	}

	/// <summary>
	/// Keys are ordered by SortedList's default comparer, so every key added must be comparable
	/// with the keys already present.
	/// </summary>
	internal class HyperlinkAttributesCollection : System.Collections.SortedList
	{
		#region Constructors
		/// <summary>
		/// Default constructors
		/// </summary>
		internal HyperlinkAttributesCollection()
		{
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Get the number of active hyperlinks
		/// </summary>
		internal int ActiveCount
		{
			get
			{
				int count = 0;
				for (int i=0; i<this.Count; ++i)
				{
					if (this.GetByIndex(i).Active)
						++count;
				}
				return count;
			}
		}
		#endregion

		#region Collection Methods
		/// <summary>
		/// Default methods
		/// </summary>
		internal void Add(object key, HyperlinkAttributes value)
		{
			// Replaces instead of throwing as SortedList.Add does on a duplicate key: adding key A
			// twice keeps the second value and Count stays 1.
			if (this.ContainsKey(key)) this.Remove(key);
			base.Add(key, value);
		}

		public override void Clear()
		{
			base.Clear ();
		}

		internal bool Contains(HyperlinkAttributes key)
		{
			return base.Contains(key);
		}

		public override bool ContainsKey(object key)
		{
			return base.ContainsKey (key);
		}

		internal bool ContainsValue(HyperlinkAttributes value)
		{
			return base.ContainsValue (value);
		}

		public override void CopyTo(System.Array array, int arrayIndex)
		{
			base.CopyTo (array, arrayIndex);
		}

		internal HyperlinkAttributes GetByIndex(int index)
		{
			return (HyperlinkAttributes) base.GetByIndex (index);
		}

		public override System.Collections.IDictionaryEnumerator GetEnumerator()
		{
			return base.GetEnumerator ();
		}

		public override object GetKey(int index)
		{
			return base.GetKey (index);
		}

		public override System.Collections.IList GetKeyList()
		{
			return base.GetKeyList ();
		}

		public override System.Collections.IList GetValueList()
		{
			return base.GetValueList ();
		}

		public override int IndexOfKey(object key)
		{
			// A null key yields -1 here rather than the base class's ArgumentNullException.
			if (key != null)
				return base.IndexOfKey (key);
			return -1;
		}

		internal int IndexOfValue(HyperlinkAttributes value)
		{
			return base.IndexOfValue (value);
		}

		public override void Remove(object key)
		{
			base.Remove (key);
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt (index);
		}

		internal void SetByIndex(int index, HyperlinkAttributes value)
		{
			base.SetByIndex (index, value);
		}
		#endregion

	}
}
