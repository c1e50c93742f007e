using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using CYNEZA.Olap.AdvancedSelection;
using CYNEZA.Olap.InvestigatorInternals;
using Microsoft.AnalysisServices.AdomdClient;

namespace CYNEZA.Olap
{
	/// <summary>
	/// How the tree builds its member nodes: plain names, or (web mode) names carrying the leaf and
	/// non-leaf links.
	/// </summary>
	public enum SelectionTreeDisplayMode
	{
		NamesOnly,
		Hyperlinks
	}

	/// <summary>
	/// The member tree of one hierarchy of the cube. It holds the nodes loaded so far from the data
	/// source, the hierarchy's selection (mirrored on the nodes), its calculated members, named sets
	/// and parameter definition.
	/// </summary>
	public class SelectionTree
	{
		#region Enums
		public enum TreeLoadState
		{
			Open,
			Load
		}

		public enum MemberSelectionMethod
		{
			DropDown,
			Filter
		}

		public enum HeadTailEnumeration
		{
			None,
			Head,
			Tail
		}

		public enum FolderImages
		{
			None,
			All,
			NonLeaf
		}
		#endregion

		#region Fields
		private Investigator m_investigator;
		private SelectionAxis m_axis;
		private string m_dimensionUniqueName;
		private string m_dimensionCaption;
		private string m_dimensionDescription;
		private string m_hierarchyUniqueName;
		private string m_hierarchyCaption;
		private string m_description;
		private string m_displayFolder;
		private string m_defaultMemberUniqueName;
		private DimensionTypeEnum m_dimensionType;
		private bool m_isAttributeHierarchy;
		private bool m_isReadWrite;
		private TreeLoadState m_loadState = TreeLoadState.Open;
		private int m_levelLoaded = 0;
		private ArrayList m_levels;

		private SelectionTreeNodeCollection m_rootNodes = new SelectionTreeNodeCollection();
		private Hashtable m_nodeIndex = new Hashtable();
		private ArrayList m_nodeOrder = new ArrayList();
		private SelectionTreeLevelNodeCollection m_levelNodes = new SelectionTreeLevelNodeCollection();
		private SelectionTreeNodeCollection m_calculatedNodes = new SelectionTreeNodeCollection();
		private SelectionTreeNodeCollection m_serverCalculatedNodes = new SelectionTreeNodeCollection();
		private SortedList<string, SelectionTreeSet> m_namedSets = new SortedList<string, SelectionTreeSet>();
		private ParameterDefinition m_parameterDefinition;

		/// <summary>
		/// Selection entries in the order they were made. Member entries whose node is loaded take
		/// their state from the node; the others (default member, levels, named sets, members not
		/// loaded) are kept as they came.
		/// </summary>
		private ArrayList m_selections = new ArrayList();
		/// <summary>
		/// Carries the list options (distinct, hierarchize, sort, filter, ...) between SetSelections
		/// and GetSelections.
		/// </summary>
		private SelectionList m_listOptions;
		private bool m_selectAllMembers = false;
		private bool m_singleSelect = false;

		private MemberSelectionMethod m_selectionMethod = MemberSelectionMethod.DropDown;
		private SelectionTreeDisplayMode m_displayMode = SelectionTreeDisplayMode.NamesOnly;
		private bool m_allowNonleafLinks = false;
		private string m_leafUrl = "";
		private string m_leafTarget = "";
		private string m_nonLeafUrl = "";
		private string m_nonLeafTarget = "";
		private string m_scriptName = "";
		private FolderImages m_useFolderImage = FolderImages.None;
		private string m_folderImage = "";
		private string m_imagesFolder = "images";
		private bool m_useSelectionImage = false;

		private int m_defaultLabelWidth = 0;
		private int m_maxLabelWidth = 0;
		private bool m_includeInCellProtection = true;
		#endregion

		#region Events
		public event EventHandler CalculatedMemberAdded;
		public event EventHandler CalculatedMemberRemoved;
		public event EventHandler CalculatedMemberRenamed;
		#endregion

		#region Constructors
		/// <summary>
		/// An empty tree, filled by Load.
		/// </summary>
		public SelectionTree()
		{
		}

		public SelectionTree(string dimensionUniqueName, string dimensionCaption, string hierarchyUniqueName, string hierarchyCaption)
		{
			m_dimensionUniqueName = dimensionUniqueName;
			m_dimensionCaption = dimensionCaption;
			m_hierarchyUniqueName = hierarchyUniqueName;
			m_hierarchyCaption = hierarchyCaption;
		}
		#endregion

		#region Identity
		public string DimensionUniqueName
		{
			get { return m_dimensionUniqueName; }
		}

		public string HierarchyUniqueName
		{
			get { return m_hierarchyUniqueName; }
		}

		/// <summary>
		/// The hierarchy caption, prefixed by the dimension caption when the two differ, for example
		/// "Date Calendar".
		/// </summary>
		public string Caption
		{
			get
			{
				if (m_dimensionCaption == null || m_dimensionCaption.Length == 0 || m_dimensionCaption == m_hierarchyCaption)
					return m_hierarchyCaption;
				return m_dimensionCaption + " " + m_hierarchyCaption;
			}
		}

		public string HierarchyCaption
		{
			get { return m_hierarchyCaption; }
			set { m_hierarchyCaption = value; }
		}

		public string DimensionCaption
		{
			get { return m_dimensionCaption; }
			set { m_dimensionCaption = value; }
		}

		/// <summary>
		/// The caption: lists such as the MemberProperty builder's dimension list show the tree itself.
		/// </summary>
		public override string ToString()
		{
			return Caption;
		}

		public string Description
		{
			get { return m_description; }
			set { m_description = value; }
		}

		public string DimensionDescription
		{
			get { return m_dimensionDescription; }
			set { m_dimensionDescription = value; }
		}

		public DimensionTypeEnum DimensionType
		{
			get { return m_dimensionType; }
			set { m_dimensionType = value; }
		}

		public string DisplayFolder
		{
			get { return m_displayFolder; }
			set { m_displayFolder = value; }
		}

		public bool IsAttributeHierarchy
		{
			get { return m_isAttributeHierarchy; }
			set { m_isAttributeHierarchy = value; }
		}

		public bool IsReadWrite
		{
			get { return m_isReadWrite; }
			set { m_isReadWrite = value; }
		}

		public string DefaultMemberUniqueName
		{
			get { return m_defaultMemberUniqueName; }
			set { m_defaultMemberUniqueName = value; }
		}
		#endregion

		#region Placement and owner
		public SelectionAxis Axis
		{
			get { return m_axis; }
			set { m_axis = value; }
		}

		public Investigator Investigator
		{
			get { return m_investigator; }
			set { m_investigator = value; }
		}
		#endregion

		#region Lifecycle
		public TreeLoadState LoadState
		{
			get { return m_loadState; }
			set { m_loadState = value; }
		}

		/// <summary>
		/// The number of levels loaded from the top, used to span the HTML labels.
		/// </summary>
		public int LevelLoaded
		{
			get { return m_levelLoaded; }
		}

		/// <summary>
		/// Reads the hierarchy's attributes, levels, top members and named sets from the data source.
		/// Calculated members and query sets are kept.
		/// </summary>
		public void Fill()
		{
			OlapDataSource source = m_investigator.OlapDataSource;
			source.SetAttributes(this);

			m_levelNodes.Clear();
			source.LoadLevelNodes(this);

			m_rootNodes.Clear();
			m_nodeIndex.Clear();
			m_nodeOrder.Clear();
			m_levels = null;
			m_levelLoaded = 0;
			if (source.LoadLevel(this, 0))
			{
				m_levelLoaded = 1;
			}
			for (int i = 0; i < m_calculatedNodes.Count; i++)
			{
				IndexNode(m_calculatedNodes.GetByIndex(i));
			}

			if (source is AdomdDataSource)
			{
				for (int i = m_namedSets.Count - 1; i >= 0; i--)
				{
					if (!m_namedSets.Values[i].QuerySet)
						m_namedSets.RemoveAt(i);
				}
				((AdomdDataSource)source).LoadSets(this);
			}
		}

		/// <summary>
		/// True when the tree holds anything the cube does not give back on Open: calculated
		/// members, query sets, a parameter or non-default options.
		/// </summary>
		public bool NeedSave
		{
			get
			{
				if (m_calculatedNodes.Count > 0 || m_parameterDefinition != null || m_selectAllMembers
					|| m_defaultLabelWidth != 0 || m_maxLabelWidth != 0 || !m_includeInCellProtection)
					return true;
				for (int i = 0; i < m_namedSets.Count; i++)
				{
					if (m_namedSets.Values[i].QuerySet)
						return true;
				}
				return false;
			}
		}

		public XmlElement Save(XmlElement parent)
		{
			XmlElement element = parent.OwnerDocument.CreateElement(GetType().ToString());
			parent.InsertAfter(element, parent.LastChild);
			element.SetAttribute("dimensionUniqueName", m_dimensionUniqueName);
			element.SetAttribute("hierarchyUniqueName", m_hierarchyUniqueName);
			if (m_dimensionCaption != null)
				element.SetAttribute("dimensionCaption", m_dimensionCaption);
			if (m_hierarchyCaption != null)
				element.SetAttribute("hierarchyCaption", m_hierarchyCaption);
			if (m_selectAllMembers)
				element.SetAttribute("selectAllMembers", m_selectAllMembers.ToString());
			if (m_defaultLabelWidth != 0)
				element.SetAttribute("defaultLabelWidth", m_defaultLabelWidth.ToString());
			if (m_maxLabelWidth != 0)
				element.SetAttribute("maxLabelWidth", m_maxLabelWidth.ToString());
			if (!m_includeInCellProtection)
				element.SetAttribute("includeInCellProtection", m_includeInCellProtection.ToString());

			if (m_calculatedNodes.Count > 0)
			{
				XmlElement calcs = parent.OwnerDocument.CreateElement("calculatedMembers");
				element.InsertAfter(calcs, element.LastChild);
				for (int i = 0; i < m_calculatedNodes.Count; i++)
				{
					CalculatedMember cm = (CalculatedMember)m_calculatedNodes.GetByIndex(i);
					if (cm.IsDeleted)
						continue;
					XmlElement e = cm.Save(calcs);
					if (cm.Parent != null)
						e.SetAttribute("parentUniqueName", cm.Parent.UniqueName);
				}
			}

			XmlElement sets = null;
			for (int i = 0; i < m_namedSets.Count; i++)
			{
				if (!m_namedSets.Values[i].QuerySet)
					continue;
				if (sets == null)
				{
					sets = parent.OwnerDocument.CreateElement("namedSets");
					element.InsertAfter(sets, element.LastChild);
				}
				m_namedSets.Values[i].Save(sets);
			}

			if (m_parameterDefinition != null)
			{
				XmlElement parm = parent.OwnerDocument.CreateElement("parameterDefinition");
				element.InsertAfter(parm, element.LastChild);
				m_parameterDefinition.Save(parm);
			}
			return element;
		}

		/// <summary>
		/// Reads what Save wrote and fills the tree from the data source; a hierarchy the cube no
		/// longer has raises DimensionNotFoundException. The Investigator must be set first.
		/// </summary>
		public void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			foreach (XmlAttribute attr in parent.Attributes)
			{
				switch (attr.Name)
				{
					case "dimensionUniqueName": m_dimensionUniqueName = attr.Value; break;
					case "hierarchyUniqueName": m_hierarchyUniqueName = attr.Value; break;
					case "dimensionCaption": m_dimensionCaption = attr.Value; break;
					case "hierarchyCaption": m_hierarchyCaption = attr.Value; break;
					case "selectAllMembers": m_selectAllMembers = bool.Parse(attr.Value); break;
					case "defaultLabelWidth": m_defaultLabelWidth = int.Parse(attr.Value); break;
					case "maxLabelWidth": m_maxLabelWidth = int.Parse(attr.Value); break;
					case "includeInCellProtection": m_includeInCellProtection = bool.Parse(attr.Value); break;
				}
			}

			Fill();

			foreach (XmlElement element in parent.ChildNodes)
			{
				switch (element.Name)
				{
					case "calculatedMembers":
						foreach (XmlElement e in element.ChildNodes)
						{
							CalculatedMember cm = new CalculatedMember(this, null, "");
							cm.Load(e, version, allowMessageBox);
							SelectionTreeNode parentNode = null;
							if (e.HasAttribute("parentUniqueName"))
								parentNode = FindNode(e.GetAttribute("parentUniqueName"));
							if (parentNode != null)
							{
								cm.Parent = parentNode;
								parentNode.AddChild(cm);
							}
							cm.SetNotModified();
							AddCalculatedNode(cm);
						}
						break;
					case "namedSets":
						foreach (XmlElement e in element.ChildNodes)
						{
							SelectionTreeSet set = new SelectionTreeSet(this, null, null, null, null);
							set.Load(e, version, allowMessageBox);
							m_namedSets[set.UniqueName] = set;
						}
						break;
					case "parameterDefinition":
						m_parameterDefinition = new ParameterDefinition(m_hierarchyUniqueName, null);
						m_parameterDefinition.Load(m_investigator, (XmlElement)element.FirstChild, version, allowMessageBox);
						break;
				}
			}
		}
		#endregion

		#region Nodes
		public SelectionTreeNodeCollection RootNodes
		{
			get { return m_rootNodes; }
		}

		internal SelectionTreeLevelNodeCollection LevelNodes
		{
			get { return m_levelNodes; }
		}

		/// <summary>
		/// The levels of the hierarchy (SelectionLevel), read once from the data source.
		/// </summary>
		public ArrayList Levels
		{
			get
			{
				if (m_levels == null)
					m_levels = m_investigator.OlapDataSource.GetLevels(this);
				return m_levels;
			}
		}

		public SelectionTreeNode AddNode(string parentUniqueName, string uniqueName, string caption, int childCount)
		{
			SelectionTreeNode parent = ParentNode(parentUniqueName);
			return AttachNode(new SelectionTreeNode(this, parent, uniqueName, caption, childCount), parent);
		}

		public SelectionTreeNode AddNode(string parentUniqueName, string uniqueName, string caption, string link, string target, int childCount)
		{
			SelectionTreeNode parent = ParentNode(parentUniqueName);
			return AttachNode(new SelectionTreeNode(this, parent, uniqueName, caption, link, target, childCount), parent);
		}

		private SelectionTreeNode ParentNode(string parentUniqueName)
		{
			if (parentUniqueName == null || parentUniqueName.Length == 0)
				return null;
			return (SelectionTreeNode)m_nodeIndex[parentUniqueName];
		}

		/// <summary>
		/// A member already in the tree is returned as it is, so a level loaded twice does not
		/// duplicate nodes.
		/// </summary>
		private SelectionTreeNode AttachNode(SelectionTreeNode node, SelectionTreeNode parent)
		{
			SelectionTreeNode existing = (SelectionTreeNode)m_nodeIndex[node.UniqueName];
			if (existing != null)
				return existing;
			if (parent != null)
				parent.AddChild(node);
			else
				m_rootNodes.Add(node.UniqueName, node);
			node.ImagesFolder = m_imagesFolder;
			IndexNode(node);

			// A member selected before its node was loaded takes its state now.
			for (int i = 0; i < m_selections.Count; i++)
			{
				SelectionListItem item = (SelectionListItem)m_selections[i];
				if (item.ItemType == SelectionListItem.SelectionListItemType.Member && item.UniqueName == node.UniqueName)
				{
					ApplyItem(node, item);
					break;
				}
			}
			return node;
		}

		private void IndexNode(SelectionTreeNode node)
		{
			if (!m_nodeIndex.ContainsKey(node.UniqueName))
			{
				m_nodeIndex.Add(node.UniqueName, node);
				m_nodeOrder.Add(node);
			}
		}

		/// <summary>
		/// Finds a member, loading the branches above it from the data source when it is not loaded
		/// yet. Returns null for a name the hierarchy does not know.
		/// </summary>
		public SelectionTreeNode FindNode(string uniqueName)
		{
			if (uniqueName == null)
				return null;
			SelectionTreeNode node = (SelectionTreeNode)m_nodeIndex[uniqueName];
			if (node != null || m_investigator == null)
				return node;

			string parentUniqueName = m_investigator.OlapDataSource.GetParentUniqueName(this, uniqueName);
			if (parentUniqueName == null || parentUniqueName.Length == 0 || parentUniqueName == uniqueName)
				return null;
			SelectionTreeNode parent = FindNode(parentUniqueName);
			if (parent == null || parent.ChildrenLoaded)
				return (SelectionTreeNode)m_nodeIndex[uniqueName];
			if (parent.ChildCount == 0)
				parent.ChildCount = 1;
			SelectionTreeNodeCollection children = parent.Children;
			return (SelectionTreeNode)m_nodeIndex[uniqueName];
		}
		#endregion

		#region Selection
		public bool SelectAllMembers
		{
			get { return m_selectAllMembers; }
			set { m_selectAllMembers = value; }
		}

		public bool SingleSelect
		{
			get { return m_singleSelect; }
			set { m_singleSelect = value; }
		}

		public void Select(SelectionTreeNode node, SelectionState state)
		{
			Select(node, state, null, SelectionInclusion.Include);
		}

		public void Select(SelectionTreeNode node, SelectionState state, AdvancedSelectionDefinition advancedSelection)
		{
			Select(node, state, advancedSelection, SelectionInclusion.Include);
		}

		/// <summary>
		/// Selects or unselects all the members of a level.
		/// </summary>
		internal void Select(SelectionTreeLevelNode level, bool selected)
		{
			level.Selected = selected;
			SelectOther(level.UniqueName, level.Caption, (int)level.Level, SelectionListItem.SelectionListItemType.Level, level.SelectionInclusion, selected);
		}

		/// <summary>
		/// Selects or unselects a named set.
		/// </summary>
		public void Select(SelectionTreeSet set, bool selected)
		{
			set.Selected = selected;
			SelectOther(set.UniqueName, set.Name, 0, SelectionListItem.SelectionListItemType.NamedSet, SelectionInclusion.Include, selected);
		}

		private void SelectOther(string uniqueName, string caption, int level, SelectionListItem.SelectionListItemType itemType, SelectionInclusion inclusion, bool selected)
		{
			if (m_singleSelect && selected)
				ClearSelections();
			int index = IndexOfSelection(uniqueName);
			if (!selected)
			{
				if (index >= 0) m_selections.RemoveAt(index);
			}
			else if (index < 0)
			{
				m_selections.Add(new SelectionListItem(m_hierarchyUniqueName, uniqueName, caption, level, SelectionState.Selected, null, itemType, inclusion));
			}
		}

		/// <summary>
		/// Gives the node a state, an advanced selection and an inclusion. NotSelected removes the
		/// node from the selection.
		/// </summary>
		public void Select(SelectionTreeNode node, SelectionState state, AdvancedSelectionDefinition advancedSelection, SelectionInclusion inclusion)
		{
			if (m_singleSelect && state != SelectionState.NotSelected)
				ClearSelections();

			SelectionListItem item = new SelectionListItem(m_hierarchyUniqueName, node.UniqueName, node.Caption, node.Level,
				state, advancedSelection, SelectionListItem.SelectionListItemType.Member, inclusion);
			ApplyItem(node, item);

			int index = IndexOfSelection(node.UniqueName);
			if (state == SelectionState.NotSelected)
			{
				if (index >= 0) m_selections.RemoveAt(index);
			}
			else if (index < 0)
			{
				m_selections.Add(item);
			}
		}

		private void ApplyItem(SelectionTreeNode node, SelectionListItem item)
		{
			// The node's setter toggles inclusion and honours single select, which a restore must
			// not do, so the fields are written through a cleared single-select.
			bool singleSelect = m_singleSelect;
			m_singleSelect = false;
			node.SelectionState = SelectionState.NotSelected;
			node.SelectionState = item.SelectionState;
			m_singleSelect = singleSelect;
			node.SelectionInclusion = item.SelectionInclusion;
			node.AdvancedSelection = item.AdvancedSelection;
		}

		private int IndexOfSelection(string uniqueName)
		{
			for (int i = 0; i < m_selections.Count; i++)
			{
				if (((SelectionListItem)m_selections[i]).UniqueName == uniqueName)
					return i;
			}
			return -1;
		}

		public void ClearSelections()
		{
			m_selections.Clear();
			for (int i = 0; i < m_levelNodes.Count; i++)
				m_levelNodes.GetByIndex(i).Selected = false;
			for (int i = 0; i < m_namedSets.Count; i++)
				m_namedSets.Values[i].Selected = false;
			for (int i = 0; i < m_nodeOrder.Count; i++)
			{
				SelectionTreeNode node = (SelectionTreeNode)m_nodeOrder[i];
				if (node.SelectionState != SelectionState.NotSelected)
				{
					bool singleSelect = m_singleSelect;
					m_singleSelect = false;
					node.SelectionState = SelectionState.NotSelected;
					m_singleSelect = singleSelect;
				}
				node.SelectionInclusion = SelectionInclusion.Include;
				node.AdvancedSelection = null;
			}
		}

		/// <summary>
		/// Unselects every loaded member below the node, leaving the node itself as it is.
		/// </summary>
		public void ClearChildSelections(SelectionTreeNode node)
		{
			for (int i = 0; i < m_nodeOrder.Count; i++)
			{
				SelectionTreeNode child = (SelectionTreeNode)m_nodeOrder[i];
				for (SelectionTreeNode p = child.Parent; p != null; p = p.Parent)
				{
					if (p == node)
					{
						Select(child, SelectionState.NotSelected);
						break;
					}
				}
			}
		}

		public int SelectionCount
		{
			get { return GetSelections(false).Count; }
		}

		/// <summary>
		/// The selection as a list carrying the tree's list options. expandAbove = false gives the
		/// selections as made (states kept); true expands them into the single members they select,
		/// loading branches as needed, each member after its descendants.
		/// </summary>
		public SelectionList GetSelections(bool expandAbove)
		{
			SelectionList list = NewList();
			if (expandAbove)
			{
				for (int i = 0; i < m_rootNodes.Count; i++)
				{
					SelectionTreeNode root = m_rootNodes.GetByIndex(i);
					root.GetSelections(list, true);
					if (root.Selected)
						list.Add(new SelectionListItem(m_hierarchyUniqueName, root.UniqueName, root.Caption, root.Level,
							SelectionState.Selected, null, SelectionListItem.SelectionListItemType.Member, root.SelectionInclusion));
				}
				for (int i = 0; i < m_selections.Count; i++)
				{
					SelectionListItem item = (SelectionListItem)m_selections[i];
					if (m_nodeIndex[item.UniqueName] == null)
						list.Add(item);
				}
				return list;
			}

			Hashtable seen = new Hashtable();
			for (int i = 0; i < m_selections.Count; i++)
			{
				SelectionListItem item = (SelectionListItem)m_selections[i];
				SelectionTreeNode node = item.ItemType == SelectionListItem.SelectionListItemType.Member ? (SelectionTreeNode)m_nodeIndex[item.UniqueName] : null;
				if (node == null)
				{
					list.Add(new SelectionListItem(item.HierarchyUniqueName, item.UniqueName, item.Caption, item.Level, item.SelectionState,
						item.AdvancedSelection, item.ItemType, item.SelectionInclusion));
					list.GetByIndex(list.Count - 1).Default = item.Default;
				}
				else if (node.SelectionState != SelectionState.NotSelected)
				{
					list.Add(NodeItem(node));
					list.GetByIndex(list.Count - 1).Default = item.Default;
				}
				seen[item.UniqueName] = item;
			}
			// Members selected on the nodes themselves (the tree controls) follow in tree order.
			for (int i = 0; i < m_nodeOrder.Count; i++)
			{
				SelectionTreeNode node = (SelectionTreeNode)m_nodeOrder[i];
				if (node.SelectionState != SelectionState.NotSelected && !seen.ContainsKey(node.UniqueName))
				{
					list.Add(NodeItem(node));
				}
			}
			// A single-select tree with nothing chosen stands on its default member, as its
			// callers read it (the tree control compares a click with the first selection).
			if (m_singleSelect && list.Count == 0)
			{
				list.Add(new SelectionListItem(m_hierarchyUniqueName, m_hierarchyUniqueName + ".DefaultMember", m_hierarchyCaption, SelectionState.Selected));
				list.GetByIndex(0).Default = true;
			}
			return list;
		}

		private SelectionListItem NodeItem(SelectionTreeNode node)
		{
			return new SelectionListItem(m_hierarchyUniqueName, node.UniqueName, node.Caption, node.Level, node.SelectionState,
				node.AdvancedSelection, SelectionListItem.SelectionListItemType.Member, node.SelectionInclusion);
		}

		/// <summary>
		/// Makes the list the tree's selection, with its options.
		/// </summary>
		public void SetSelections(SelectionList list)
		{
			ClearSelections();
			m_listOptions = list;
			if (list == null)
				return;
			for (int i = 0; i < list.Count; i++)
			{
				SelectionListItem item = list.GetByIndex(i);
				SelectionListItem copy = new SelectionListItem(item.HierarchyUniqueName, item.UniqueName, item.Caption, item.Level,
					item.SelectionState, item.AdvancedSelection, item.ItemType, item.SelectionInclusion);
				copy.Default = item.Default;
				m_selections.Add(copy);
				if (item.ItemType == SelectionListItem.SelectionListItemType.Member)
				{
					SelectionTreeNode node = (SelectionTreeNode)m_nodeIndex[item.UniqueName];
					if (node != null)
						ApplyItem(node, copy);
				}
				else if (item.ItemType == SelectionListItem.SelectionListItemType.Level)
				{
					SelectionTreeLevelNode level = m_levelNodes[item.UniqueName];
					if (level != null)
						level.Selected = true;
				}
				else if (m_namedSets.ContainsKey(item.UniqueName))
				{
					m_namedSets[item.UniqueName].Selected = true;
				}
			}
		}

		/// <summary>
		/// A new list carrying the options of the last list set (or the user defaults).
		/// </summary>
		private SelectionList NewList()
		{
			SelectionList list = new SelectionList();
			SelectionList o = ListOptions;
			list.Hierarchize = o.Hierarchize;
			list.PostHierarchize = o.PostHierarchize;
			list.SortAscending = o.SortAscending;
			list.SortDescending = o.SortDescending;
			list.BreakHierarchy = o.BreakHierarchy;
			list.Distinct = o.Distinct;
			list.AddCalculatedMembers = o.AddCalculatedMembers;
			list.VisualTotals = o.VisualTotals;
			list.ToggleDrillState = o.ToggleDrillState;
			list.HeadTail = o.HeadTail;
			list.HeadTailCount = o.HeadTailCount;
			list.FilterField = o.FilterField;
			list.FilterComparator = o.FilterComparator;
			list.FilterValueExpression = o.FilterValueExpression;
			return list;
		}

		private SelectionList ListOptions
		{
			get
			{
				if ((object)m_listOptions == null)
					m_listOptions = new SelectionList();
				return m_listOptions;
			}
		}

		/// <summary>
		/// Writes the tree's selection into the selected tuple of its axis.
		/// </summary>
		public void UpdateAxis()
		{
			if (m_axis != null && m_axis.TupleCount > 0)
				m_axis.SelectedTuple.SetList(GetSelections(false), m_axis.IndexOfDimension(this));
		}

		public string GetSelectionMDX()
		{
			return GetSelectionMDX(false, false, false);
		}

		/// <summary>
		/// The MDX of the tree's selection: expanded to single members (expandAbove), as a bare
		/// list (listOnly), or under the parameter indicator (parameterised).
		/// </summary>
		public string GetSelectionMDX(bool expandAbove, bool listOnly, bool parameterised)
		{
			bool parmMdx = m_investigator.ParmMdxIndicator;
			m_investigator.ParmMdxIndicator = parameterised;
			// A tree on no axis is no hierarchy of the query: its list is written on its own.
			string mdx = GetSelections(expandAbove).GetMdx(m_axis != null || parameterised ? this : null, listOnly);
			m_investigator.ParmMdxIndicator = parmMdx;
			return mdx;
		}

		public DialogResult ShowSelectionDialog(bool showApply)
		{
			DimensionFastFind2 dialog = new DimensionFastFind2(this, showApply);
			return dialog.ShowDialog();
		}
		#endregion

		#region List options
		public bool Hierarchize
		{
			get { return ListOptions.Hierarchize; }
			set { ListOptions.Hierarchize = value; }
		}

		public bool PostHierarchize
		{
			get { return ListOptions.PostHierarchize; }
			set { ListOptions.PostHierarchize = value; }
		}

		public bool Distinct
		{
			get { return ListOptions.Distinct; }
			set { ListOptions.Distinct = value; }
		}

		public bool AddCalculatedMembers
		{
			get { return ListOptions.AddCalculatedMembers; }
			set { ListOptions.AddCalculatedMembers = value; }
		}

		public bool SortAscending
		{
			get { return ListOptions.SortAscending; }
			set { ListOptions.SortAscending = value; }
		}

		public bool SortDescending
		{
			get { return ListOptions.SortDescending; }
			set { ListOptions.SortDescending = value; }
		}

		public bool BreakHierarchy
		{
			get { return ListOptions.BreakHierarchy; }
			set { ListOptions.BreakHierarchy = value; }
		}

		public bool VisualTotals
		{
			get { return ListOptions.VisualTotals; }
			set { ListOptions.VisualTotals = value; }
		}

		public bool ToggleDrillState
		{
			get { return ListOptions.ToggleDrillState; }
			set { ListOptions.ToggleDrillState = value; }
		}

		public HeadTailEnumeration HeadTail
		{
			get { return ListOptions.HeadTail; }
			set { ListOptions.HeadTail = value; }
		}

		public int HeadTailCount
		{
			get { return ListOptions.HeadTailCount; }
			set { ListOptions.HeadTailCount = value; }
		}

		public string FilterField
		{
			get { return ListOptions.FilterField; }
			set { ListOptions.FilterField = value; }
		}

		public string FilterComparator
		{
			get { return ListOptions.FilterComparator; }
			set { ListOptions.FilterComparator = value; }
		}

		public string FilterValueExpression
		{
			get { return ListOptions.FilterValueExpression; }
			set { ListOptions.FilterValueExpression = value; }
		}
		#endregion

		#region Calculations
		public SelectionTreeNodeCollection CalculatedNodes
		{
			get { return m_calculatedNodes; }
		}

		public SelectionTreeNodeCollection ServerCalculatedNodes
		{
			get { return m_serverCalculatedNodes; }
		}

		public int CalculatedNodeCount
		{
			get { return m_calculatedNodes.Count; }
		}

		public void AddCalculatedNode(CalculatedMember member)
		{
			IndexNode(member);
			m_calculatedNodes.Add(member.UniqueName, member);
		}

		public bool IsCalculatedNode(string uniqueName)
		{
			return m_calculatedNodes.Keys.Contains(uniqueName);
		}

		/// <summary>
		/// Marks the member deleted and takes it out of the tree.
		/// </summary>
		public void RemoveCalculatedMember(CalculatedMember member)
		{
			member.SetDeleted();
			if (m_calculatedNodes.Keys.Contains(member.UniqueName))
				m_calculatedNodes.Remove(member.UniqueName);
			m_nodeIndex.Remove(member.UniqueName);
			m_nodeOrder.Remove(member);
		}

		public void RemoveServerCalculatedMember(CalculatedMember member)
		{
			if (m_serverCalculatedNodes.Keys.Contains(member.UniqueName))
				m_serverCalculatedNodes.Remove(member.UniqueName);
		}

		/// <summary>
		/// Re-keys a renamed member and tells the axes, which rename the selections that still carry
		/// the old name.
		/// </summary>
		public void RenameCalculatedMember(string oldUniqueName, string caption)
		{
			int index = m_calculatedNodes.Keys.IndexOf(oldUniqueName);
			if (index < 0)
				return;
			SelectionTreeNode member = m_calculatedNodes.GetByIndex(index);
			m_calculatedNodes.Keys[index] = member.UniqueName;
			m_nodeIndex.Remove(oldUniqueName);
			m_nodeIndex[member.UniqueName] = member;

			Investigator.CalculatedMemberEventArgs args = new Investigator.CalculatedMemberEventArgs((ICalculatedMemberUI)member, oldUniqueName);
			if (CalculatedMemberRenamed != null)
				CalculatedMemberRenamed(this, args);
			m_investigator.InvokeCalculatedMemberRenamed(args);
		}

		public void InvokeAddCalculatedMember(CalculatedMember member)
		{
			if (CalculatedMemberAdded != null)
				CalculatedMemberAdded(this, new Investigator.CalculatedMemberEventArgs(member));
		}

		public void InvokeRemoveCalculatedMember(CalculatedMember member)
		{
			if (CalculatedMemberRemoved != null)
				CalculatedMemberRemoved(this, new Investigator.CalculatedMemberEventArgs(member));
		}

		/// <summary>
		/// The WITH definitions of this hierarchy: its calculated members (MEMBER ...), its changed
		/// server members (CELL CALCULATION ...) and its query sets (SET ...), joined by spaces.
		/// Empty when there are none.
		/// </summary>
		public string CalculationMdx
		{
			get
			{
				string mdx = "";
				for (int i = 0; i < m_calculatedNodes.Count; i++)
				{
					CalculatedMember cm = (CalculatedMember)m_calculatedNodes.GetByIndex(i);
					if (!cm.IsDeleted)
						mdx = Join(mdx, cm.CalculationMdx);
				}
				for (int i = 0; i < m_serverCalculatedNodes.Count; i++)
				{
					mdx = Join(mdx, ((CalculatedMember)m_serverCalculatedNodes.GetByIndex(i)).CalculationMdx);
				}
				for (int i = 0; i < m_namedSets.Count; i++)
				{
					SelectionTreeSet set = m_namedSets.Values[i];
					if (set.QuerySet)
						mdx = Join(mdx, "SET " + set.UniqueName + " AS '" + set.Mdx + "'");
				}
				return mdx;
			}
		}

		private static string Join(string mdx, string part)
		{
			if (part == null || part.Length == 0)
				return mdx;
			if (mdx.Length > 0)
				mdx += " ";
			return mdx + part;
		}
		#endregion

		#region Sets and parameters
		public SortedList<string, SelectionTreeSet> NamedSets
		{
			get { return m_namedSets; }
		}

		public ParameterDefinition ParameterDefinition
		{
			get { return m_parameterDefinition; }
			set { m_parameterDefinition = value; }
		}

		/// <summary>
		/// A parameter name from a caption: the Reporting Services sigil followed by the caption's
		/// letters and digits, for example "Date Calendar" gives "@DateCalendar".
		/// </summary>
		public string GenerateParameterName(string caption)
		{
			System.Text.StringBuilder name = new System.Text.StringBuilder("@");
			foreach (char c in caption)
			{
				if (char.IsLetterOrDigit(c) || c == '_')
					name.Append(c);
			}
			return name.ToString();
		}

		/// <summary>
		/// What a saved ".[ParameterNode]" selection stands for: the parameter's caption, or the
		/// hierarchy's default member when there is no parameter.
		/// </summary>
		public string ParameterValueV2
		{
			get
			{
				if (m_parameterDefinition != null)
					return m_parameterDefinition.Caption;
				return m_hierarchyUniqueName + ".DefaultMember";
			}
		}
		#endregion

		#region Browsing and web mode
		public MemberSelectionMethod SelectionMethod
		{
			get { return m_selectionMethod; }
			set { m_selectionMethod = value; }
		}

		public SelectionTreeDisplayMode DisplayMode
		{
			get { return m_displayMode; }
			set { m_displayMode = value; }
		}

		public bool AllowNonleafLinks
		{
			get { return m_allowNonleafLinks; }
			set { m_allowNonleafLinks = value; }
		}

		public string LeafUrl
		{
			get { return m_leafUrl; }
			set { m_leafUrl = value; }
		}

		public string LeafTarget
		{
			get { return m_leafTarget; }
			set { m_leafTarget = value; }
		}

		public string NonLeafUrl
		{
			get { return m_nonLeafUrl; }
			set { m_nonLeafUrl = value; }
		}

		public string NonLeafTarget
		{
			get { return m_nonLeafTarget; }
			set { m_nonLeafTarget = value; }
		}

		public string ScriptName
		{
			get { return m_scriptName; }
			set { m_scriptName = value; }
		}

		public FolderImages UseFolderImage
		{
			get { return m_useFolderImage; }
			set { m_useFolderImage = value; }
		}

		public string FolderImage
		{
			get { return m_folderImage; }
			set { m_folderImage = value; }
		}

		public string ImagesFolder
		{
			get { return m_imagesFolder; }
			set { m_imagesFolder = value; }
		}

		public bool UseSelectionImage
		{
			get { return m_useSelectionImage; }
			set { m_useSelectionImage = value; }
		}
		#endregion

		#region Grid options
		public int DefaultLabelWidth
		{
			get { return m_defaultLabelWidth; }
			set { m_defaultLabelWidth = value; }
		}

		public int MaxLabelWidth
		{
			get { return m_maxLabelWidth; }
			set { m_maxLabelWidth = value; }
		}

		public bool IncludeInCellProtection
		{
			get { return m_includeInCellProtection; }
			set { m_includeInCellProtection = value; }
		}
		#endregion
	}

	/// <summary>
	/// The level nodes of a tree, in the order the data source gives them (top level first).
	/// </summary>
	internal class SelectionTreeLevelNodeCollection
	{
		private ArrayList m_keys = new ArrayList();
		private ArrayList m_values = new ArrayList();

		public int Count
		{
			get { return m_keys.Count; }
		}

		public void Add(object key, SelectionTreeLevelNode value)
		{
			m_keys.Add(key);
			m_values.Add(value);
		}

		public void Clear()
		{
			m_keys.Clear();
			m_values.Clear();
		}

		public SelectionTreeLevelNode GetByIndex(int index)
		{
			return (SelectionTreeLevelNode)m_values[index];
		}

		/// <summary>
		/// The level with this unique name, or null.
		/// </summary>
		public SelectionTreeLevelNode this[object key]
		{
			get
			{
				int index = m_keys.IndexOf(key);
				return index < 0 ? null : (SelectionTreeLevelNode)m_values[index];
			}
		}
	}
}
