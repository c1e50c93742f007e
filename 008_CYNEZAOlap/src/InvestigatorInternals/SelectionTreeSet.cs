/*
 * Holds a named set whose MDX expression may contain placeholder keys, and reading Mdx replaces
 * each key with its parameter value. Save writes the set as an XML element with one parameter
 * child per entry. Load reads those attributes and children back into this instance.
 */
using System;
using System.Collections;
using System.Xml;

namespace CYNEZA.Olap.InvestigatorInternals
{
	public class SelectionTreeSet
	{
		string m_name;
		string m_description;
		string m_expression;
		SelectionTree m_selectionTree;
		/// <summary>
		/// The constructor overwrites this initial list, so it is null when null is passed in; Mdx
		/// and Save treat null as having no parameters.
		/// </summary>
		SortedList m_parameters=new SortedList();
		bool m_selected=false;
		bool m_querySet=false;
		
		public SelectionTreeSet(SelectionTree tree, string name, string description, string expression, SortedList parameters)
		{
			m_name=name;
			m_description=description;
			m_expression=expression;
			m_selectionTree=tree;
			m_parameters=parameters;
		}
		public string Name
		{
			get{return m_name;}
			set{m_name=value;}
		}
		public string Description
		{
			get{return m_description;}
			set{m_description=value;}
		}
		public string Expression
		{
			get{return m_expression;}
			set{m_expression=value;}
		}
		public string Mdx
		{
			get
			{
				if (m_parameters==null || m_parameters.Count==0)
					return m_expression;
				string tmpExpression=m_expression;
				// Replacements run in the list's sorted key order, each on the result of the
				// previous one. For example, "TopCount(@s, @n)" with @n=10 and @s=[Products] gives
				// "TopCount([Products], 10)".
				for(int i=0;i<m_parameters.Count;i++)
				{
					tmpExpression=tmpExpression.Replace((string)m_parameters.GetKey(i),(string)m_parameters.GetByIndex(i));
				}
				return tmpExpression;
			}
		}
		public SelectionTree SelectionTree
		{
			get{return m_selectionTree;}
		}
		public bool Selected
		{
			get{return m_selected;}
			set{m_selected=value;}
		}
		public string UniqueName
		{
			// Wraps the name in brackets, so "Top10" gives "[Top10]".
			get{return "["+m_name+"]";}
		}
		public SortedList Parameters
		{
			get{return m_parameters;}
			set{m_parameters=value;}
		}
		public bool QuerySet
		{
			get{return m_querySet;}
			set{m_querySet=value;}
		}
		public XmlElement Save(XmlElement parent)
		{
			// The element is named after the full type name, and inserting it after LastChild adds
			// it at the end of parent.
			XmlElement objNode=parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(objNode, parent.LastChild);
			objNode.SetAttribute("name",m_name);
			if (m_description!=null && m_description.Length>0)
				objNode.SetAttribute("description",m_description);
			objNode.SetAttribute("expression",m_expression);
			if (m_parameters!=null && m_parameters.Count>0)
			{
				for(int i=0;i<m_parameters.Count;i++)
				{
					XmlElement paramNode=objNode.OwnerDocument.CreateElement("parameter");
					objNode.InsertAfter(paramNode, objNode.LastChild);
					paramNode.SetAttribute("name",(string)m_parameters.GetKey(i));
					paramNode.SetAttribute("value",(string)m_parameters.GetByIndex(i));
				}
			}
			return objNode;
		}
		public void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			m_querySet=true;	//*** from nowon, it is not first loading.
			foreach(XmlAttribute attr in parent.Attributes)
			{
				switch (attr.Name)
				{
					case "name":
						this.m_name=attr.Value;break;
					case "description":
						this.m_description=attr.Value;break;
					case "expression":
						this.m_expression=attr.Value;break;
				}
			}
			if (parent.ChildNodes.Count>0)
			{
				if (m_parameters==null)
					m_parameters=new System.Collections.SortedList();
				// Entries are added to any list already present, and SortedList.Add throws when a
				// name is already in the list.
				foreach(XmlElement childNode in parent.ChildNodes)
				{
					m_parameters.Add(childNode.GetAttribute("name"),childNode.GetAttribute("value"));
				}
			}
		}
	}
}
