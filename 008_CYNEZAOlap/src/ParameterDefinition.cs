using System.Xml;

namespace CYNEZA.Olap
{
	/// <summary>
	/// Makes a hierarchy a query parameter. The caption is the parameter's name with its sigil
	/// ("@Name"; Reporting Services takes Caption.Substring(1)); under the parameter indicator the
	/// hierarchy's set is written as this caption (SelectionList.GetMdx). The initial selection is
	/// the default value, the current selection the value in use, the filter list limits the values
	/// offered.
	/// </summary>
	public class ParameterDefinition
	{
		private string m_hierarchyUniqueName;
		private string m_caption;
		private SelectionList m_initialSelection = new SelectionList();
		private SelectionList m_currentSelection = new SelectionList();
		private SelectionList m_filterList = new SelectionList();

		public ParameterDefinition(string hierarchyUniqueName, string caption)
		{
			m_hierarchyUniqueName = hierarchyUniqueName;
			m_caption = caption;
		}

		public string HierarchyUniqueName
		{
			get { return m_hierarchyUniqueName; }
		}

		public string Caption
		{
			get { return m_caption; }
			set { m_caption = value; }
		}

		public SelectionList InitialSelection
		{
			get { return m_initialSelection; }
			set { m_initialSelection = value; }
		}

		public SelectionList CurrentSelection
		{
			get { return m_currentSelection; }
			set { m_currentSelection = value; }
		}

		public SelectionList FilterList
		{
			get { return m_filterList; }
			set { m_filterList = value; }
		}

		/// <summary>
		/// The query that lists the parameter's valid values on rows: the filter list when there is
		/// one, otherwise every member of the hierarchy.
		/// </summary>
		public static string GetFilterQuery(SelectionTree tree)
		{
			string set;
			if (tree.ParameterDefinition != null && tree.ParameterDefinition.FilterList.Count > 0)
			{
				bool parmMdx = tree.Investigator.ParmMdxIndicator;
				tree.Investigator.ParmMdxIndicator = false;
				set = tree.ParameterDefinition.FilterList.GetMdx(tree);
				tree.Investigator.ParmMdxIndicator = parmMdx;
			}
			else
			{
				set = tree.HierarchyUniqueName + ".AllMembers";
			}
			return "SELECT {} ON COLUMNS, " + set + " ON ROWS FROM [" + tree.Investigator.Cube + "]";
		}

		/// <summary>
		/// A copy with its own lists (SelectionList.Copy), so editing the copy leaves the original
		/// as it was.
		/// </summary>
		public static ParameterDefinition Copy(ParameterDefinition definition)
		{
			ParameterDefinition copy = new ParameterDefinition(definition.m_hierarchyUniqueName, definition.m_caption);
			copy.m_initialSelection = SelectionList.Copy(definition.m_initialSelection);
			copy.m_currentSelection = SelectionList.Copy(definition.m_currentSelection);
			copy.m_filterList = SelectionList.Copy(definition.m_filterList);
			return copy;
		}

		public XmlElement Save(XmlElement parent)
		{
			XmlElement element = parent.OwnerDocument.CreateElement(GetType().ToString());
			parent.InsertAfter(element, parent.LastChild);
			element.SetAttribute("hierarchyUniqueName", m_hierarchyUniqueName);
			element.SetAttribute("caption", m_caption);
			SaveList(element, "initialSelection", m_initialSelection);
			SaveList(element, "currentSelection", m_currentSelection);
			SaveList(element, "filterList", m_filterList);
			return element;
		}

		private static void SaveList(XmlElement element, string name, SelectionList list)
		{
			XmlElement node = element.OwnerDocument.CreateElement(name);
			element.InsertAfter(node, element.LastChild);
			list.Save(node);
		}

		public void Load(Investigator investigator, XmlElement parent, string version, bool allowMessageBox)
		{
			m_hierarchyUniqueName = parent.GetAttribute("hierarchyUniqueName");
			m_caption = parent.GetAttribute("caption");
			foreach (XmlElement element in parent.ChildNodes)
			{
				SelectionList list = new SelectionList();
				list.Load(investigator, (XmlElement)element.FirstChild, version, allowMessageBox);
				switch (element.Name)
				{
					case "initialSelection": m_initialSelection = list; break;
					case "currentSelection": m_currentSelection = list; break;
					case "filterList": m_filterList = list; break;
				}
			}
		}
	}
}
