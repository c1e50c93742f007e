using System;
using System.Collections;
using System.Xml;

namespace CYNEZA.Olap
{
	/// <summary>
	/// One tuple of an axis: a SelectionList for each hierarchy of the axis, in the axis's
	/// hierarchy order.
	/// </summary>
	public class SelectionTuple
	{
		private SelectionAxis m_axis;
		private ArrayList m_lists = new ArrayList();

		/// <summary>
		/// The tuple starts with the default list of every hierarchy already on the axis.
		/// </summary>
		public SelectionTuple(SelectionAxis axis)
		{
			m_axis = axis;
			for (int i = 0; i < axis.DimensionCount; i++)
			{
				m_lists.Add(DefaultList(axis.GetDimensionByIndex(i)));
			}
		}

		public int Count
		{
			get { return m_lists.Count; }
		}

		/// <summary>
		/// A new hierarchy starts on its default member.
		/// </summary>
		private static SelectionList DefaultList(SelectionTree tree)
		{
			SelectionList list = new SelectionList();
			string caption = tree.HierarchyCaption;
			SelectionTreeNode node = null;
			if (tree.DefaultMemberUniqueName != null && tree.Investigator != null)
				node = tree.FindNode(tree.DefaultMemberUniqueName);
			if (node != null)
				caption = node.Caption;
			list.Add(new SelectionListItem(tree.HierarchyUniqueName, tree.HierarchyUniqueName + ".DefaultMember", caption, SelectionState.Selected));
			return list;
		}

		/// <summary>
		/// A hierarchy added to the axis keeps its current selection (the members chosen in its
		/// tree, or carried from the axis it leaves); with none it starts on its default member.
		/// </summary>
		private static SelectionList CurrentList(SelectionTree tree)
		{
			SelectionList list = tree.GetSelections(false);
			return list.Count > 0 ? list : DefaultList(tree);
		}

		public void AddDimension(SelectionTree tree)
		{
			m_lists.Add(CurrentList(tree));
		}

		public void AddDimension(SelectionTree tree, int insertOrdinal)
		{
			m_lists.Insert(insertOrdinal, CurrentList(tree));
		}

		public void RemoveDimension(int index)
		{
			m_lists.RemoveAt(index);
		}

		public SelectionList GetList(int index)
		{
			return (SelectionList)m_lists[index];
		}

		public void SetList(SelectionList list, int index)
		{
			SetList(list, index, true);
		}

		/// <summary>
		/// Replaces a hierarchy's list. The selected tuple also hands the list to the hierarchy's
		/// tree, so the tree's selection follows the axis. invokeChange = false leaves the change
		/// events for a later call (an intermediate step of a larger edit).
		/// </summary>
		public void SetList(SelectionList list, int index, bool invokeChange)
		{
			m_lists[index] = list;
			SelectionTree tree = m_axis.GetDimensionByIndex(index);
			if (tree != null && m_axis.TupleCount > 0 && m_axis.SelectedTuple == this)
			{
				tree.SetSelections(list);
			}
			if (invokeChange)
			{
				m_axis.Investigator.InvokeChange(EventArgs.Empty);
				m_axis.InvokeChange(new DimensionAddedArgs(tree));
			}
		}

		public void Reverse(int index, int count)
		{
			m_lists.Reverse(index, count);
		}

		/// <summary>
		/// The tuple's part of the axis set. On rows and columns one hierarchy gives its list and
		/// several give their CrossJoin (NonEmptyCrossJoin when the axis cascades non-empty); a
		/// single member is put in braces so that it reads as a set. On the slicer each hierarchy
		/// gives one member, its [~Aggregate] member (declared by Investigator.Mdx) when its list is
		/// more than one plain member, and the members form a parenthesised tuple.
		/// </summary>
		public string Mdx
		{
			get
			{
				string mdx = "";
				if (m_axis.Axis == AxisOrientation.Slicer)
				{
					for (int i = 0; i < m_lists.Count; i++)
					{
						SelectionTree tree = m_axis.GetDimensionByIndex(i);
						SelectionList list = GetList(i);
						if (i > 0)
							mdx += ", ";
						if (tree.SelectAllMembers || m_axis.TupleCount > 1 || list.Count > 1 || list.Count == 0
							|| list.GetByIndex(0).IsLevel || list.GetByIndex(0).SelectionState != SelectionState.Selected)
						{
							mdx += tree.HierarchyUniqueName + ".[~Aggregate]";
						}
						else
						{
							mdx += list.GetMdx(tree);
						}
					}
					if (mdx.Length > 0)
						mdx = "(" + mdx + ")";
					return mdx;
				}

				string join = m_axis.CascadeNonEmpty ? "NonEmptyCrossJoin(" : "CrossJoin(";
				for (int i = 0; i < m_lists.Count; i++)
				{
					SelectionTree tree = m_axis.GetDimensionByIndex(i);
					SelectionList list = GetList(i);
					string set = list.GetMdx(tree);
					if (!list.IsSet && !set.StartsWith("{"))
						set = "{" + set + "}";
					if (i == 0)
						mdx = set;
					else
						mdx = join + mdx + ", " + set + ")";
				}
				return mdx;
			}
		}

		public XmlElement Save(XmlElement parent)
		{
			XmlElement element = parent.OwnerDocument.CreateElement(GetType().ToString());
			parent.InsertAfter(element, parent.LastChild);
			for (int i = 0; i < m_lists.Count; i++)
			{
				GetList(i).Save(element);
			}
			return element;
		}

		/// <summary>
		/// Saved lists are matched to the axis's hierarchies by their hierarchy name, so a hierarchy
		/// the cube lost (skipped by SelectionAxis.Load) does not shift the others; a hierarchy with
		/// no saved list keeps its default.
		/// </summary>
		public void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			ArrayList loaded = new ArrayList();
			foreach (XmlElement element in parent.ChildNodes)
			{
				SelectionList list = new SelectionList();
				list.Load(m_axis.Investigator, element, version, allowMessageBox);
				loaded.Add(list);
			}

			m_lists.Clear();
			for (int i = 0; i < m_axis.DimensionCount; i++)
			{
				SelectionTree tree = m_axis.GetDimensionByIndex(i);
				SelectionList match = null;
				for (int j = 0; j < loaded.Count; j++)
				{
					if (((SelectionList)loaded[j]).HierarchyUniqueName == tree.HierarchyUniqueName)
					{
						match = (SelectionList)loaded[j];
						loaded.RemoveAt(j);
						break;
					}
				}
				if (match == null || match.Count == 0)
					match = DefaultList(tree);
				m_lists.Add(match);
			}
			if (m_axis.TupleCount > 0 && m_axis.SelectedTuple == this)
			{
				for (int i = 0; i < m_lists.Count; i++)
					m_axis.GetDimensionByIndex(i).SetSelections(GetList(i));
			}
		}
	}
}
