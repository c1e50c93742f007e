/*
 * Builds a TreeView from the investigator's hierarchies and keeps it in step through two events.
 * CubeChanged rebuilds the whole tree, while Change only refreshes check marks. Check boxes serve
 * two purposes. Checks set in code (action Unknown) mirror whether a hierarchy is on an axis. A
 * user's check adds or removes the hierarchy. OnBeforeCheck and OnAfterCheck split on the action
 * so neither path triggers the other. The remaining overrides start drags, highlight the node
 * under the pointer and draw separators.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// The cube's hierarchies, grouped under their dimensions (user hierarchies, a separator, then
	/// attribute hierarchies), with the measures first. A hierarchy is dragged onto an axis as its
	/// SelectionTree and a measure as a DragMeasure; a hierarchy's check box shows whether it is on
	/// an axis, and checking it puts it on the rows.
	/// </summary>
	internal class HierarchyTreeControl : TreeView
	{
		private Investigator m_investigator;
		/// <summary>
		/// The highlighted node under the pointer. Populate resets it because Nodes.Clear drops the
		/// node it refers to.
		/// </summary>
		private HierarchyTreeNode m_mouseOverNode;

		internal HierarchyTreeControl()
		{
		}

		internal Investigator Investigator
		{
			get { return m_investigator; }
			set
			{
				// Unsubscribing from the old investigator first stops a replaced investigator from
				// still rebuilding or re-checking this tree.
				if (m_investigator != null)
				{
					m_investigator.Change -= new EventHandler(m_investigator_Change);
					m_investigator.CubeChanged -= new EventHandler(m_investigator_CubeChanged);
				}
				m_investigator = value;
				if (m_investigator != null)
				{
					m_investigator.Change += new EventHandler(m_investigator_Change);
					m_investigator.CubeChanged += new EventHandler(m_investigator_CubeChanged);
				}
				// Runs even when value is null, which leaves the tree empty.
				Populate();
			}
		}

		internal void Populate()
		{
			Populate(null);
		}

		/// <summary>
		/// Fills the tree. With a measure group caption, only that group's measures and the
		/// dimensions related to it are listed.
		/// </summary>
		internal void Populate(string measureGroup)
		{
			// BeginUpdate and EndUpdate bracket the whole rebuild so the tree repaints once. Every
			// path, including an empty one, reaches EndUpdate.
			BeginUpdate();
			Nodes.Clear();
			m_mouseOverNode = null;
			if (m_investigator != null && m_investigator.Cube != null && m_investigator.DimensionCount > 0)
			{
				Microsoft.AnalysisServices.AdomdClient.CubeDef cube = null;
				string groupName = null;
				ArrayList groupDimensions = null;
				// The group filter applies only when the type is exactly AdomdInvestigator, since
				// a subclass fails this test. Any other type, or a caption not found, leaves
				// groupName null, and every measure and dimension is listed.
				if (m_investigator.GetType() == typeof(AdomdInvestigator))
				{
					AdomdDataSource source = (AdomdDataSource)m_investigator.DataSource;
					if (measureGroup != null)
					{
						cube = source.Connection.Cubes.Find(m_investigator.Cube);
						SortedList captions = source.GetMeasureGroupCaptions((AdomdInvestigator)m_investigator);
						// The captions list is searched by value for the caption, and the matching
						// key becomes the group name. An unknown caption gives -1 and turns off
						// filtering.
						int index = captions.IndexOfValue(measureGroup);
						if (index >= 0)
						{
							groupName = (string)captions.GetKey(index);
							groupDimensions = new ArrayList();
							// Column 3 of each row is compared with the group name, and column 5
							// is collected for matching against DimensionUniqueName below.
							foreach (DataRow row in source.GetMeasureGroupDimensions(m_investigator.Cube).Rows)
							{
								if (row.ItemArray[3].ToString() == groupName)
									groupDimensions.Add(row.ItemArray[5].ToString());
							}
						}
					}
				}

				SelectionTree measures = m_investigator.MeasuresDimension;
				if (measures != null)
				{
					HierarchyTreeNode measuresNode = new HierarchyTreeNode(measures.Caption, measures.HierarchyUniqueName, HierarchyTreeNode.HierarchyNodeType.MeasureGroup, measures);
					for (int i = 0; i < measures.RootNodes.Count; i++)
					{
						SelectionTreeNode measure = measures.RootNodes.GetByIndex(i);
						// Filtering needs both the group name and the cube. A measure the cube
						// cannot find, or one lacking MEASUREGROUP_NAME, is left out while
						// filtering.
						if (groupName != null && cube != null)
						{
							Microsoft.AnalysisServices.AdomdClient.Measure m = cube.Measures.Find(measure.UniqueName);
							if (m == null || m.Properties["MEASUREGROUP_NAME"] == null || m.Properties["MEASUREGROUP_NAME"].Value.ToString() != groupName)
								continue;
						}
						measuresNode.Nodes.Add(new HierarchyTreeNode(measure.Caption, measure.UniqueName, HierarchyTreeNode.HierarchyNodeType.Measure, measures));
					}
					// Added first after Clear, so the measures node is always the top node. It is
					// added even when filtering leaves it without children.
					Nodes.Add(measuresNode);
				}

				for (int i = 0; i < m_investigator.DimensionCount; i++)
				{
					SelectionTree tree = m_investigator.GetDimension(i);
					// Skips the measures tree, which is already listed, and, when filtering, any
					// dimension not related to the group.
					if (tree == measures || (groupDimensions != null && !groupDimensions.Contains(tree.DimensionUniqueName)))
						continue;
					// Hierarchies of one dimension share a folder, looked up by unique name and
					// created the first time that dimension appears.
					HierarchyTreeNode dimensionNode = FindDimensionNode(tree.DimensionUniqueName);
					if (dimensionNode == null)
					{
						string caption = tree.DimensionCaption;
						if (caption == null || caption.Length == 0)
							caption = tree.DimensionUniqueName.Trim('[', ']');
						dimensionNode = new HierarchyTreeNode(caption, tree.DimensionUniqueName, HierarchyTreeNode.HierarchyNodeType.DimensionFolder);
						Nodes.Add(dimensionNode);
					}
					HierarchyTreeNode hierarchyNode = new HierarchyTreeNode(tree.HierarchyCaption, tree.HierarchyUniqueName,
						tree.IsAttributeHierarchy ? HierarchyTreeNode.HierarchyNodeType.AttributeHierarchy : HierarchyTreeNode.HierarchyNodeType.UserHierarchy, tree);
					hierarchyNode.ToolTipText = tree.Description;
					hierarchyNode.Checked = tree.Axis != null;
					if (tree.IsAttributeHierarchy)
					{
						// The separator goes in once, before the first attribute hierarchy that
						// follows a user hierarchy.
						if (dimensionNode.Nodes.Count > 0 && !(dimensionNode.Nodes[dimensionNode.Nodes.Count - 1] is HierarchySeparatorNode)
							&& ((HierarchyTreeNode)dimensionNode.Nodes[dimensionNode.Nodes.Count - 1]).NodeType == HierarchyTreeNode.HierarchyNodeType.UserHierarchy)
							dimensionNode.Nodes.Add(new HierarchySeparatorNode());
						// Example: children [U1, U2] plus attribute A1 become [U1, U2, separator,
						// A1]. A later A2 finds A1 last and adds no second separator.
						dimensionNode.Nodes.Add(hierarchyNode);
					}
					else
					{
						// User hierarchies stay above the separator.
						int insertAt = 0;
						// Steps past the leading user hierarchies, stopping at the first separator
						// or attribute hierarchy.
						while (insertAt < dimensionNode.Nodes.Count && !(dimensionNode.Nodes[insertAt] is HierarchySeparatorNode)
							&& ((HierarchyTreeNode)dimensionNode.Nodes[insertAt]).NodeType == HierarchyTreeNode.HierarchyNodeType.UserHierarchy)
							insertAt++;
						// If an attribute hierarchy follows with no separator, one is inserted
						// first, and inserting the hierarchy at the same index pushes it down.
						// Example: [A1] plus user U1 gives [U1, separator, A1]; then U2 stops at
						// the separator and gives [U1, U2, separator, A1].
						if (insertAt < dimensionNode.Nodes.Count && !(dimensionNode.Nodes[insertAt] is HierarchySeparatorNode))
							dimensionNode.Nodes.Insert(insertAt, new HierarchySeparatorNode());
						dimensionNode.Nodes.Insert(insertAt, hierarchyNode);
					}
				}
			}
			EndUpdate();
		}

		/// <summary>
		/// Scans top-level nodes only. The measures node has a different node type, so it never
		/// matches.
		/// </summary>
		private HierarchyTreeNode FindDimensionNode(string dimensionUniqueName)
		{
			foreach (TreeNode n in Nodes)
			{
				HierarchyTreeNode hn = n as HierarchyTreeNode;
				if (hn != null && hn.NodeType == HierarchyTreeNode.HierarchyNodeType.DimensionFolder && hn.UniqueName == dimensionUniqueName)
					return hn;
			}
			return null;
		}

		/// <summary>
		/// Only nodes that stand for a whole hierarchy take a check.
		/// </summary>
		private static SelectionTree CheckableTree(TreeNode node)
		{
			// Anything that is not a HierarchyTreeNode, and any measure leaf, returns null. The
			// measures group node is not excluded, so it returns the measures tree.
			HierarchyTreeNode hn = node as HierarchyTreeNode;
			if (hn == null || hn.NodeType == HierarchyTreeNode.HierarchyNodeType.Measure)
				return null;
			return hn.SelectionTree;
		}

		/// <summary>
		/// Visits every level and assigns Checked only where it differs from axis membership. These
		/// code-set checks arrive in OnAfterCheck with action Unknown, so they do not move
		/// hierarchies.
		/// </summary>
		private void UpdateCheckStates(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				SelectionTree tree = CheckableTree(n);
				if (tree != null && n.Checked != (tree.Axis != null))
					n.Checked = tree.Axis != null;
				UpdateCheckStates(n.Nodes);
			}
		}

		private void m_investigator_Change(object sender, EventArgs e)
		{
			UpdateCheckStates(Nodes);
		}

		private void m_investigator_CubeChanged(object sender, EventArgs e)
		{
			Populate();
		}

		protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
		{
			// A user's check on a node without a hierarchy is refused, while checks set in code
			// always pass.
			if (e.Action != TreeViewAction.Unknown && CheckableTree(e.Node) == null)
				e.Cancel = true;
			base.OnBeforeCheck(e);
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			// Only a user's click moves the hierarchy; checks set from the axes do not.
			if (e.Action == TreeViewAction.Unknown)
				return;
			// tree is non-null here because OnBeforeCheck already cancelled user checks on nodes
			// without one. Checking always adds to the row axis, while unchecking removes the
			// hierarchy from whichever axis holds it.
			SelectionTree tree = CheckableTree(e.Node);
			if (e.Node.Checked && tree.Axis == null)
				m_investigator.RowAxis.AddDimension(tree);
			else if (!e.Node.Checked && tree.Axis != null)
				tree.Axis.RemoveDimension(tree);
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			// A measure leaf is dragged as a DragMeasure carrying the measures tree and its own
			// unique name and caption. Any other node with a tree is dragged as that
			// SelectionTree. A node without a tree starts no drag.
			HierarchyTreeNode node = e.Item as HierarchyTreeNode;
			if (node == null || node.SelectionTree == null)
				return;
			if (node.NodeType == HierarchyTreeNode.HierarchyNodeType.Measure)
				DoDragDrop(new DragMeasure(node.SelectionTree, node.UniqueName, node.Text), DragDropEffects.Copy);
			else
				DoDragDrop(node.SelectionTree, DragDropEffects.Copy);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			HierarchyTreeNode node = GetNodeAt(e.Location) as HierarchyTreeNode;
			// Returns while the pointer stays on the same node, so the colours are not reset on
			// every move.
			if (node == m_mouseOverNode)
				return;
			if (m_mouseOverNode != null)
			{
				m_mouseOverNode.MouseOver = false;
				m_mouseOverNode.BackColor = Color.Empty;
			}
			m_mouseOverNode = node;
			// m_mouseOverNode follows any node, even one without a tree, but only nodes with a
			// tree are highlighted.
			if (node != null && node.SelectionTree != null)
			{
				node.MouseOver = true;
				node.BackColor = Office2007Global.TaskPanelBackgroundColor;
			}
		}

		/// <summary>
		/// Separators are drawn as a line; every other node is drawn the standard way.
		/// </summary>
		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			base.OnDrawNode(e);
			if (e.Node is HierarchySeparatorNode)
			{
				// The row is first filled across the full client width with the background. The
				// line is then drawn at mid-height, from one indent past the node's own indent to
				// 4 pixels short of the right edge. Example: level 1 with Indent 19 starts at x
				// 38.
				int y = e.Bounds.Top + e.Bounds.Height / 2;
				using (Brush back = new SolidBrush(BackColor))
					e.Graphics.FillRectangle(back, 0, e.Bounds.Top, ClientSize.Width, e.Bounds.Height);
				e.Graphics.DrawLine(SystemPens.ControlDark, e.Node.Level * Indent + Indent, y, ClientSize.Width - 4, y);
			}
			else
			{
				// DrawDefault hands every non-separator node back to the standard rendering.
				e.DrawDefault = true;
			}
		}
	}
}
